using System.Windows.Forms;

namespace CydaBex.DealForm
{
    /// <summary>The user's e-account ("专属e账户"), opened from the deposit step; its content comes with the deal area work.</summary>
    public partial class FrmDepositEdialog : Form
    {
        public FrmDepositEdialog()
        {
            Text = "专属e账户";
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
