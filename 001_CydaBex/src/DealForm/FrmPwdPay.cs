/*
 * Walks the user through resetting the fund password in three steps hosted in panelCenter: send,
 * check, then reset. Each step control is created on first use, added to panelCenter, and shown
 * through ShowUC, which hides every other child. Loading the form opens the send step. The send
 * step's callback opens the check step, and the check step's callback sets ConstUser.PayPwd before
 * opening the reset step.
 */
#region Using directives

using CydaBex.baseForm;

#endregion Using directives

namespace CydaBex.DealForm
{
    /// <summary>
    /// 设置资金密码窗体
    /// </summary>
    public partial class FrmPwdPay : System.Windows.Forms.Form
    {
        /// <summary>
        /// Declared here rather than beside the other controls; InitializeComponent still creates
        /// and docks it.
        /// </summary>
        private System.Windows.Forms.Panel panelTop;

        #region 窗体事件

        public FrmPwdPay()
        {
            InitializeComponent();
        }

        private void FrmPwdPay_Load(object sender, System.EventArgs e)
        {
            AddUCSend();
        }
        #endregion 窗体事件

        #region UC显示方法
        /// <summary>
        /// 验证资金密码
        /// </summary>
        private UCpayPwdCheck ucCheck;

        private UCpayPwdReset ucReset;

        private UCpayPwdSend ucSend;

        public void AddUCSend()
        {
            // When called from another thread, the method re-runs itself on the UI thread through
            // Invoke and then returns, so its body does not run twice.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action(AddUCSend));
                return;
            }
            if (ucSend == null)
            {
                ucSend = new UCpayPwdSend();
                ucSend.CallBackEvent += new CallBackDelegate(ucSend_CallBackEvent);
                panelCenter.Controls.Add(ucSend);
            }
            // Cleared every time it is shown, so going back to the send step starts empty, whereas
            // the check step is reused as it was left.
            ucSend.Clear();
            ShowUC(ucSend.Name);
        }
        public void AddUCCheck()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action(AddUCCheck));
                return;
            }
            if (ucCheck == null)
            {
                ucCheck = new UCpayPwdCheck();
                ucCheck.CallBackEvent += new CallBackDelegate(ucCheck_CallBackEvent);
                panelCenter.Controls.Add(ucCheck);
            }
            ShowUC(ucCheck.Name);
        }

        public void AddUCReset()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action(AddUCReset));
                return;
            }
            if (ucReset == null)
            {
                // No callback is attached, so the reset step is the last one this form moves to.
                ucReset = new UCpayPwdReset();
                panelCenter.Controls.Add(ucReset);
            }
            ShowUC(ucReset.Name);
        }
        private void ucCheck_CallBackEvent()
        {
            ConstUser.PayPwd = true;
            AddUCReset();
        }

        private void ucSend_CallBackEvent()
        {
            AddUCCheck();
        }
        public void ShowUC(string showName)
        {
            for (int i = 0; i < this.panelCenter.Controls.Count; i++)
            {
                // The cast needs every child of panelCenter to be a UserControl; only the three
                // step controls are added here.
                System.Windows.Forms.UserControl uc = (System.Windows.Forms.UserControl)this.panelCenter.Controls[i];
                if (uc.Name != showName)
                {
                    uc.Hide();
                }
                else
                {
                    uc.Show();
                }
            }
        }
        #endregion UC显示方法
    }
}
