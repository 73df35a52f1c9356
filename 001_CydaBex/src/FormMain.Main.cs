using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.DealForm;
using CydaBex.Entity;
using CydaBex.KForm;
using log4net;

namespace CydaBex
{
    public partial class FormMain : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>The main window; set when it is created.</summary>
        public static FormMain Instance;

        private readonly ILog log = LogManager.GetLogger(typeof(FormMain));
        /// <summary>The server's clock, advanced by timer1.</summary>
        private DateTime _dt = DateTime.Now.Add(EntityColAll.Span);
        private DateTime dtDepthLastClick = DateTime.MinValue;
        private int PageDownUpIndex = 0;
        private frmList frmList;
        private frmkline frmkline;
        public frmDM frmDM;

        public DateTime DT
        {
            get { return _dt; }
        }

        public FormMain()
        {
            InitializeComponent();
            // Placeholders of the net status icons: 0 disconnected, 1 connected.
            imageStatus.Images.Add(StatusImage(Color.Gray));
            imageStatus.Images.Add(StatusImage(Color.LimeGreen));
            Instance = this;
        }

        private static Image StatusImage(Color color)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, 2, 2, 12, 12);
            }
            return bmp;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            tslblTime.Text = _dt.ToString("yyyy-MM-dd HH:mm:ss");
            ChangeStatusBtnVisible(ConstUser.Success);
            ChangeNetStatusLabel(!EntityColAll.IsNetClosed);
            LoadForm();
            // The logged-in account's data and the feeds load as after adding an account.
            frmLogin2_CallBackEvent();
        }

        private void ShowDealMainForm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(ShowDealMainForm));
                return;
            }
            if (frmDM == null || frmDM.IsDisposed)
            {
                frmDM = new frmDM();
                frmDM.TopLevel = false;
                frmDM.FormBorderStyle = FormBorderStyle.None;
                frmDM.Dock = DockStyle.Fill;
                panelBottom.Controls.Add(frmDM);
            }
            frmDM.Show();
        }

        /// <summary>Back to the quote list (Esc, the back label).</summary>
        private void tslBacklist_Click(object sender, EventArgs e)
        {
            EntityColAll.IsList = true;
            labelXBacklist.Visible = false;
            if (frmkline != null && !frmkline.IsDisposed)
            {
                frmkline.Hide();
            }
            if (frmList == null || frmList.IsDisposed)
            {
                frmList = new frmList();
                frmList.TopLevel = false;
                frmList.FormBorderStyle = FormBorderStyle.None;
                frmList.Dock = DockStyle.Fill;
                panelCenter.Controls.Add(frmList);
            }
            frmList.Show();
            frmList.BringToFront();
        }

        private void tsbtnHide_Click(object sender, EventArgs e)
        {
            expandableSplitter1_DoubleClick(sender, e);
        }

        /// <summary>The user's collection list (F10); comes with the quote list.</summary>
        private void tsLCollection_Click(object sender, EventArgs e)
        {
        }

        /// <summary>Locks the deal area until the user logs in again; comes with the deal area.</summary>
        public void ShowLockForm()
        {
        }

        private void tsbtnLock_Click(object sender, EventArgs e)
        {
            ShowLockForm();
        }

        /// <summary>Depth and today's trades of the focused symbol, then the chart and depth views.</summary>
        private void ChartWithDepth()
        {
            BLLClass.GetDepth();
            BLLClass.GetTodayTrades();
            if (!EntityColAll.IsList && frmkline != null)
            {
                frmkline.RefreshDepth();
                frmkline.RefreshDepthDetail();
                frmkline.RefreshDetailPanel();
            }
        }

        /// <summary>Subscribes the stream handlers once and (re)opens the list and depth streams.</summary>
        private void GetWebSocketList()
        {
            if (!feedsSubscribed)
            {
                feedsSubscribed = true;
                WebSocketHelper.CallBackEvent += new WebSocketHelper.CallBack(WebSocketHelper_CallBackEvent);
                WebSocketHelper.CallBackDepthEvent += new WebSocketHelper.CallBack(WebSocketHelper_CallBackDepthEvent);
                WebSocketHelper.CallBackPrivateEvent += new WebSocketHelper.CallBack(WebSocketHelper_CallBackPrivateEvent);
            }
            WebSocketHelper.CloseList();
            WebSocketHelper.ConnectList();
            WebSocketHelper.ConnectDepth();
        }
        private bool feedsSubscribed;

        private void RefreshList()
        {
            if (EntityColAll.IsList && frmList != null && !frmList.IsDisposed)
            {
                frmList.RefreshGrid();
            }
        }

        private void RefreshBuyLastPrice()
        {
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.GetPrice();
            }
        }

        private void RefreshAllPostion()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllPostion));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.BindgridControlPosition();
            }
            RefreshPositon();
        }

        private void RefreshAllDeletegate()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllDeletegate));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.BindgridControlDelegate();
            }
            RefreshDelegate();
        }

        private void RefreshAllDeal()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllDeal));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.BindgridControlDeal();
            }
        }

        private void RefreshAllMoney()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllMoney));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.RefreshMoneyDisplay();
                frmDM.frmDealBuy.RefreshlblQuantity();
            }
            RefreshPositon();
            RefreshDeposit();
            ReFreshWithDraw();
        }

        /// <summary>Applies a fill of the private stream to the position; comes with the deal area.</summary>
        private void updatePosition(EntityDelegateOrder order, int qty, decimal price, decimal fee, string status)
        {
        }
    }
}
