using System.Windows.Forms;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's withdraw form; its content comes with the deal area work.</summary>
    public partial class frmWithdraw : Form
    {
        public void SetMoneyLabel() { }
        public void BindMoneyLog() { }
    }
}
