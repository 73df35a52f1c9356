using System.Windows.Forms;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's deposit form; its content comes with the deal area work.</summary>
    public partial class frmDepoit : Form
    {
        public void AddFirstStep() { }
        public void BindMoneyLog() { }
    }
}
