using System;
using System.Drawing;
using System.Windows.Forms;
using CydaBex.DealForm;
using CydaBex.Entity;

namespace CydaBex.baseForm
{
    /// <summary>
    /// The deal area docked in FormMain's panelBottom: a navigator on the left whose nodes create
    /// and show the deal forms on the right. Each form's Tag holds whether it is the one shown
    /// (FormMain refreshes only the shown ones).
    /// </summary>
    public partial class frmDM : Form
    {
        public frmDealBuy frmDealBuy;
        public frmWithdraw frmWithdraw;
        public frmDepoit frmDepoit;
        public frmPosition frmPosition;
        public frmTdelegate frmTdelegate;
        public FrmPwdPay frmPwdPay;
        public FrmPwdLogin frmPwdLogin;
        public FrmRequitison frmRequitison;

        public frmDM()
        {
            InitializeComponent();
            treeNav.ExpandAll();
        }

        /// <summary>Name of the node whose form is shown; empty before any.</summary>
        public string SelectedFormName { get; private set; } = string.Empty;

        private void frmDM_Load(object sender, EventArgs e)
        {
            CreateForm("NFDealbuy");
            SetNode("NFDealbuy");
        }

        /// <summary>Creates the node's form when it does not exist yet and shows it in place of the others.</summary>
        public void CreateForm(string nodeName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(CreateForm), nodeName);
                return;
            }
            if (EntityColAll.IsLockedDeal)
            {
                // F1/F2 while locked: the deal area stays as the user left it.
                return;
            }
            Form form;
            switch (nodeName)
            {
                case "NFDealbuy":
                case "NFDealsell":
                    form = frmDealBuy = Add(frmDealBuy ?? new frmDealBuy());
                    frmDealBuy.Side = nodeName == "NFDealbuy" ? "BUY" : "SELL";
                    break;
                case "NFTdelegate":
                    form = frmTdelegate = Add(frmTdelegate ?? new frmTdelegate());
                    frmTdelegate.RefreshBing();
                    break;
                case "NFPosition":
                    form = frmPosition = Add(frmPosition ?? new frmPosition());
                    frmPosition.RefreshMoneyDisplay();
                    frmPosition.BindgridControl();
                    break;
                case "NFDepoit":
                    form = frmDepoit = Add(frmDepoit ?? new frmDepoit());
                    frmDepoit.AddFirstStep();
                    frmDepoit.BindMoneyLog();
                    break;
                case "NFWithdraw":
                    form = frmWithdraw = Add(frmWithdraw ?? new frmWithdraw());
                    frmWithdraw.SetMoneyLabel();
                    frmWithdraw.BindMoneyLog();
                    break;
                case "NFPwdLogin":
                case "NFPwdFund":
                    if (frmPwdLogin == null)
                    {
                        frmPwdLogin = new FrmPwdLogin();
                        frmPwdLogin.CallBackEvent += new CallBackDelegate(frmPwdLogin_CallBackEvent);
                    }
                    form = Add(frmPwdLogin);
                    frmPwdLogin.Kind = nodeName == "NFPwdLogin" ? 0 : 1;
                    break;
                case "NFPwdPay":
                    form = frmPwdPay = Add(frmPwdPay ?? new FrmPwdPay());
                    frmPwdPay.AddUCSend();
                    break;
                case "NFRequitison":
                    form = frmRequitison = Add(frmRequitison ?? new FrmRequitison());
                    break;
                default:
                    return;
            }
            foreach (Control c in panelForm.Controls)
            {
                if (c != form)
                {
                    c.Tag = false;
                    c.Hide();
                }
            }
            form.Tag = true;
            form.Show();
            form.BringToFront();
            SelectedFormName = nodeName;
        }

        private T Add<T>(T form) where T : Form
        {
            if (form.Parent != panelForm)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Dock = DockStyle.Fill;
                form.Tag = false;
                panelForm.Controls.Add(form);
            }
            return form;
        }

        /// <summary>Selects the node in the navigator (which shows its form).</summary>
        public void SetNode(string nodeName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(SetNode), nodeName);
                return;
            }
            TreeNode[] nodes = treeNav.Nodes.Find(nodeName, true);
            if (nodes.Length > 0)
            {
                treeNav.SelectedNode = nodes[0];
            }
        }

        private void treeNav_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Nodes.Count == 0 && e.Node.Name != SelectedFormName)
            {
                CreateForm(e.Node.Name);
            }
        }

        /// <summary>"Forgot the fund password" on the fund password form: on to the reset.</summary>
        private void frmPwdLogin_CallBackEvent()
        {
            CreateForm("NFPwdPay");
            SetNode("NFPwdPay");
        }

        /// <summary>The five-level book of the buy/sell form follows the depth stream.</summary>
        public void RefreshDepth()
        {
            if (frmDealBuy != null && (bool)frmDealBuy.Tag)
            {
                frmDealBuy.RefreshDepth();
            }
        }
    }
}
