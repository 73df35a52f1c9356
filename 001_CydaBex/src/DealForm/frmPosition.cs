using System.Windows.Forms;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's positions form; its content comes with the deal area work.</summary>
    public partial class frmPosition : Form
    {
        public void RefreshMoneyDisplay() { }
        public void BindgridControl() { }
    }
}
