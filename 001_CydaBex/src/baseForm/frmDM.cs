using System.Windows.Forms;
using CydaBex.DealForm;

namespace CydaBex.baseForm
{
    /// <summary>
    /// The deal area docked in FormMain's panelBottom: a navigator whose nodes ("NFDealbuy",
    /// "NFDealsell", ...) show the deal forms. Its content comes with the deal area work; these are
    /// the members FormMain and BLLClass call.
    /// </summary>
    public partial class frmDM : Form
    {
        public frmDealBuy frmDealBuy;
        public frmWithdraw frmWithdraw;
        public frmDepoit frmDepoit;
        public frmPosition frmPosition;
        public frmTdelegate frmTdelegate;
        public FrmPwdPay frmPwdPay;

        public frmDM()
        {
            BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
        }

        /// <summary>Name of the node whose form is shown; empty before any.</summary>
        public string SelectedFormName { get; private set; } = string.Empty;

        public void CreateForm(string nodeName)
        {
        }

        public void SetNode(string nodeName)
        {
        }

        public void RefreshDepth()
        {
        }
    }
}
