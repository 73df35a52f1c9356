/*
 * Drives verification for the payment password. It requests a code through
 * BLLClass.ResetPaymentPassword("send"), then submits the typed code with "check" and raises
 * CallBackEvent on success. A one-second timer counts secondsLeft down from 60 and keeps both
 * request controls disabled until it reaches zero. The read-only phone box is filled only by
 * Clear, so submitting is refused until Clear has run.
 */
#region Using directives

using CydaBex.baseForm;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
#endregion
namespace CydaBex.DealForm
{
    public partial class UCpayPwdSend : UserControl
    {
        private int secondsLeft;
        public event CallBackDelegate CallBackEvent;
        public UCpayPwdSend()
        {
            InitializeComponent();
            // Attaches ComMethod's shared mouse handlers to the submit button, alongside the
            // designer's Click handler.
            this.btn_sure.MouseDown += ComMethod.Button_MouseDown;
            this.btn_sure.MouseLeave += ComMethod.Button_MouseLeave;
        }

        #region Event

        private void btn_sure_Click(object sender, EventArgs e)
        {
            // txtPhone is read-only and is set only by Clear from ConstUser.Mobile. An empty box
            // therefore means Clear has not run or ConstUser.Mobile was empty.
            if (this.txtPhone.Text == string.Empty)
            {
                XtraMessageBox.Show("请先绑定手机号！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;

            }
            if (this.txtValidCode.Text == string.Empty )
            {
                XtraMessageBox.Show("验证码不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtValidCode.Focus();
                return;
            }
            
            // The typed code is sent untrimmed. On failure the service's own result.Msg is shown;
            // on success the code box is left as it is for the host to Clear.
            var result = BLLClass.ResetPaymentPassword("check", this.txtValidCode.Text, "", "");
            if (result.Success == true)
            {
                if (CallBackEvent != null)
                {
                    CallBackEvent();

                }
            }
            else
            { 
                XtraMessageBox.Show(result.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnGetValidCode_Click(object sender, EventArgs e)
        {
            var result = BLLClass.ResetPaymentPassword("send","","","");
            if (result.Success == true)
            {
                // This Enabled test stops a running countdown from being reset to 60.
                if (this.timer1.Enabled == false)
                {
                    this.secondsLeft = 60;
                    this.btnGetValidCode.Enabled = false;
                    this.lklblvocie.Enabled = false;
                    this.lblMessage.Visible = true;
                    this.lklblvocie.Visible = true;
                    this.timer1.Start();
                }
            }
            else
            {
                XtraMessageBox.Show("获取失败，请重新获取！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action(Clear));
                return;
            }
            this.txtValidCode.Text = "";
            this.txtPhone.Text = ConstUser.Mobile;
        }
        #endregion

        #region 语音验证码点击

        /// <summary>
        /// Starting from 60, the first tick after one second shows 60. The tick that shows 0 stops
        /// the timer and re-enables both controls, and the final decrement leaves -1. Each
        /// countdown therefore spans 61 ticks, and the next start resets secondsLeft to 60.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.btnGetValidCode.Text = "重新获取(" + this.secondsLeft + ")";
            this.lklblvocie.Text = secondsLeft + "s获取语音验证码";
            if (secondsLeft == 0)
            {
                this.timer1.Stop();

                this.btnGetValidCode.Enabled = true;
                this.btnGetValidCode.Text = "获取验证码";
                this.lklblvocie.Enabled = true;
                this.lklblvocie.Text = "点此获取语音验证码";
            }
            this.secondsLeft--;
        }

        private void lklblvocie_Click(object sender, EventArgs e)
        {
            // This request differs from the code button only by passing "1" as the fourth
            // argument. The link becomes visible after a successful send and enabled after a
            // countdown ends, and a failed call shows nothing.
            if (BLLClass.ResetPaymentPassword("send", "", "", "1").Success == true)
            {
                this.lblMessage.Text = "没有接到语音电话？";
                if (this.timer1.Enabled == false)
                {
                    this.secondsLeft = 60;
                    this.btnGetValidCode.Enabled = false;
                    this.lklblvocie.Enabled = false;
                    this.timer1.Start();
                }
            }
        }

        #endregion
    }
}
