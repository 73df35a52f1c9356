/*
 * Collects a new payment password twice and validates it, then sends only its Security.EncryptMD5
 * hash to BLLClass.ResetPaymentPassword with the "reset" operation. On success it shows a message,
 * empties both boxes and raises CallBackEvent for any subscriber.
 */
#region Using directives

using CydaBex.baseForm;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
#endregion
namespace CydaBex.DealForm
{
    public partial class UCpayPwdCheck : UserControl
    {
        public event CallBackDelegate CallBackEvent;
        public UCpayPwdCheck()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // Clear may be called from a worker thread, so it re-runs itself on the UI thread and
            // returns, and the text boxes are only touched there.
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action(Clear));
                return;
            }
            txtPwdNew.Text = "";
            txtpwdNewConfirm.Text = "";
             
        }

        #region Event

        private void btn_sure_Click(object sender, EventArgs e)
        {
            // The checks run in this order: empty, then ComMethod.IsSixNum on the trimmed text,
            // then an exact match with the confirmation box. The first check that fails shows a
            // message and returns before any service call.
            if (this.txtPwdNew.Text == string.Empty)
            {
                XtraMessageBox.Show("新密码不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPwdNew.Focus();
                return;
            }
            if (!ComMethod.IsSixNum(this.txtPwdNew.Text.Trim()))  
            {
                XtraMessageBox.Show("资金密码必须6位数字！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (this.txtPwdNew.Text != this.txtpwdNewConfirm.Text)
            {
                XtraMessageBox.Show("新密码与确认新密码不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtpwdNewConfirm.Focus();
                return;
            }

            var result = BLLClass.ResetPaymentPassword("reset", "", Security.EncryptMD5(txtPwdNew.Text.Trim()), "");
            // If result.Success is false, nothing is shown and both boxes keep their text.
            if (result.Success == true)
            {
                XtraMessageBox.Show("恭喜您已成功设置资金密码！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Clear();
                if (CallBackEvent != null)
                {
                    CallBackEvent();
                }
            }
        }


        #endregion
    }
}
