using System;
using System.Windows.Forms;
using CydaBex.baseForm;
using DevExpress.XtraEditors;

namespace CydaBex
{
    /// <summary>
    /// The login screen: user id or mobile and password. On success it opens the main window and
    /// stays hidden until that window closes.
    /// </summary>
    public partial class FrmLogin : XtraForm
    {
        public FrmLogin()
        {
            InitializeComponent();
            this.btnLogin.MouseDown += ComMethod.Button_MouseDown;
            this.btnLogin.MouseLeave += ComMethod.Button_MouseLeave;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            string user = txtUser.Text.Trim();
            if (user == string.Empty)
            {
                XtraMessageBox.Show("用户ID或手机号不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtUser.Focus();
                return;
            }
            if (txtPwd.Text.Trim() == string.Empty)
            {
                XtraMessageBox.Show("密码不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPwd.Focus();
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            btnLogin.Enabled = false;
            try
            {
                BLLClass.Login(user, Security.EncryptMD5(txtPwd.Text.Trim()), Computer.Instance.MacAddress);
            }
            finally
            {
                btnLogin.Enabled = true;
                this.Cursor = Cursors.Default;
            }
            if (!ConstUser.Success)
            {
                XtraMessageBox.Show(ConstUser.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtPwd.Focus();
                return;
            }
            BLLClass.GetServerTimeSpan();
            OnLoggedIn();
        }

        protected virtual void OnLoggedIn()
        {
            this.Hide();
            FormMain main = new FormMain();
            main.FormClosed += (s, args) => this.Close();
            main.Show();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>Adds another account: the same login, then CallBackEvent instead of a new main window.</summary>
    public class FrmLogin2 : FrmLogin
    {
        public event CallBackDelegate CallBackEvent;

        /// <summary>A failed login clears ConstUser.Success; the account logged in before stays
        /// logged in when this closes without a login.</summary>
        private readonly bool wasLoggedIn = ConstUser.Success;
        private bool loggedIn;

        protected override void OnLoggedIn()
        {
            loggedIn = true;
            CallBackEvent?.Invoke();
            this.Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (!loggedIn)
            {
                ConstUser.Success = wasLoggedIn;
            }
            base.OnFormClosed(e);
        }
    }
}
