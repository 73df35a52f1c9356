using System.Windows.Forms;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's open orders form; its content comes with the deal area work.</summary>
    public partial class frmTdelegate : Form
    {
        public void RefreshBing() { }
    }
}
