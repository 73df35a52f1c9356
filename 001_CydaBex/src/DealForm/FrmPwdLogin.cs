/*
 * Changes either the login password (Kind 0) or the fund password (Kind 1) from one form. Setting
 * Kind retitles the form, shows the forgot-password link only for the fund password, and empties
 * all three boxes. Submitting runs its checks in a fixed order and stops at the first failure with
 * a message. It then passes the trimmed old and new text through Security.EncryptMD5 to the
 * matching BLLClass call. The forgot link does no work itself; it only raises CallBackEvent so the
 * hosting code can react.
 */
#region Using directives

using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

#endregion Using directives

namespace CydaBex.DealForm
{
    /// <summary>
    /// 修改密码窗体
    /// </summary>
    public partial class FrmPwdLogin : Form
    {
        /// <summary>
        /// 密码种类0登录密码，1资金密码
        /// </summary>
        private int _kind = 0;

        #region 属性

        /// <summary>
        /// Backing field for CallBackEvent; it stays null until a handler is added, which is why
        /// the link handler checks it before calling.
        /// </summary>
        private CallBackDelegate callBack;
        public event CallBackDelegate CallBackEvent
        {
            // Delegate.Combine with a null field returns just the new handler, and Remove returns
            // null once the last handler is gone.
            add { callBack = (CallBackDelegate)System.Delegate.Combine(callBack, value); }
            remove { callBack = (CallBackDelegate)System.Delegate.Remove(callBack, value); }
        }
        public int Kind//密码种类0登录密码，1资金密码
        {
            get { return _kind; }
            // Values other than 0 and 1 leave the title and link unchanged but still clear the
            // boxes.
            set
            {
                _kind = value;
                if (Kind == 0)
                {
                    this.lblPwdName.Text = "修改登录密码";
                    lklabel.Visible = false;
                }
                else if (Kind == 1)
                {
                    this.lblPwdName.Text = "修改资金密码";
                    lklabel.Visible = true;
                }
                txtPwdNew.Text = "";
                txtpwdNewConfirm.Text = "";
                txtpwdOld.Text = "";
            }
        }

        #endregion 属性

        #region 窗体事件

        public FrmPwdLogin()
        {
            InitializeComponent();
            this.btn_sure.MouseDown += ComMethod.Button_MouseDown;
            this.btn_sure.MouseLeave += ComMethod.Button_MouseLeave;
        }

        private void lklabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (callBack != null)
            {
                callBack();
            }
        }

        private void btn_sure_Click(object sender, EventArgs e)
        {
            // The empty checks use the raw text, so a box holding only spaces passes them, while
            // the format rules below see the trimmed text.
            if (txtpwdOld.Text == string.Empty)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("旧密码不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtpwdOld.Focus();
                return;
            }
            if (txtPwdNew.Text == string.Empty)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("新密码不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPwdNew.Focus();
                return;
            }
            if (_kind == 0 && !ComMethod.IsOkPwd(txtPwdNew.Text.Trim()))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("登录密码必须有6-16个字符，由大小写字母、数字和符号两种及以上组合！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (_kind == 1 && !ComMethod.IsSixNum(txtPwdNew.Text.Trim()))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("资金密码必须6位数字！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Compared without trimming, so trailing spaces must match in both boxes.
            if (txtPwdNew.Text != txtpwdNewConfirm.Text)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("新密码与确认新密码不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtpwdNewConfirm.Focus();
                return;
            }
            // Only kinds 0 and 1 select a server call; its Success flag decides which message is
            // shown.
            EntityCallBackInfo entity = null;
            if (_kind == 0)
            {
                entity = BLLClass.UpdateLoginPwd(Security.EncryptMD5(txtpwdOld.Text.Trim()), Security.EncryptMD5(txtPwdNew.Text.Trim()));
            }
            else if (_kind == 1)
            {
                entity = BLLClass.UpdatePayPwd(Security.EncryptMD5(txtpwdOld.Text.Trim()), Security.EncryptMD5(txtPwdNew.Text.Trim()));
            }
            if (entity.Success)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(entity.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPwdNew.Text = "";
                txtpwdNewConfirm.Text = "";
                txtpwdOld.Text = "";
                // After a login password change, the main window's lock form is shown, but only
                // when FormMain.Instance exists.
                if (_kind == 0 && FormMain.Instance != null)
                {
                    FormMain.Instance.ShowLockForm();
                }
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("修改失败！" + entity.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion 窗体事件
    }
}
