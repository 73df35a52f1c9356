/*
 * Runs the main window: the constructor draws its two net-status icons and publishes the window
 * through Instance. Load then shows the server-offset clock, sets the status buttons and net
 * label, loads the child forms and runs the account callback. ShowDealMainForm keeps one frmDM
 * docked in panelBottom and can be called from any thread.
 */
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
            // Instance is assigned only after InitializeComponent and the icons, so code reading
            // it never sees a half-built window.
            Instance = this;
        }

        private static Image StatusImage(Color color)
        {
            // The 12x12 square at offset 2 leaves a 2-pixel margin on each side of the 16x16
            // bitmap (2 + 12 + 2 = 16); the bitmap is returned undisposed for the caller to hold.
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
            // Invoke re-enters this method on the UI thread, because frmDM and panelBottom may be
            // touched only there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(ShowDealMainForm));
                return;
            }
            // A closed frmDM is disposed, so it is rebuilt here; TopLevel must be false before a
            // Form can be added as a child control.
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

        private void tsbtnHide_Click(object sender, EventArgs e)
        {
            expandableSplitter1_DoubleClick(sender, e);
        }

    }
}
