using System;
using System.Drawing;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;

namespace CydaBex
{
    public partial class FormMain
    {
        /// <summary>The login that stands in the deal area's place while it is locked; null otherwise.</summary>
        private FrmLogin2 frmLock;

        /// <summary>
        /// Locks the deal area (the lock button, HTTP 401, a changed login password): it gives way
        /// to the login of the current account until its password is given again; then the deal
        /// area comes back as it was and the account's data and streams load again.
        /// </summary>
        public void ShowLockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(ShowLockForm));
                return;
            }
            if (frmLock != null)
            {
                return;
            }
            EntityColAll.IsLockedDeal = true;
            if (frmDM != null)
            {
                frmDM.Hide();
            }
            frmLock = new FrmLogin2();
            frmLock.TopLevel = false;
            frmLock.FormBorderStyle = FormBorderStyle.None;
            frmLock.StartPosition = FormStartPosition.Manual;
            frmLock.Controls["lblTitle"].Text = "交易已锁定，请输入密码解锁";
            frmLock.Controls["txtUser"].Text = ConstUser.UserID.ToString();
            ((TextBox)frmLock.Controls["txtUser"]).ReadOnly = true;
            frmLock.Controls["btnCancel"].Visible = false;
            frmLock.CallBackEvent += new CallBackDelegate(frmLock_CallBackEvent);
            frmLock.Location = new Point(Math.Max(0, (panelBottom.Width - frmLock.Width) / 2), Math.Max(0, (panelBottom.Height - frmLock.Height) / 2));
            panelBottom.Controls.Add(frmLock);
            frmLock.Show();
            frmLock.BringToFront();
            frmLock.Controls["txtPwd"].Focus();
            tsbtnLock.Enabled = false;
        }

        private void tsbtnLock_Click(object sender, EventArgs e)
        {
            ShowLockForm();
        }

        private void frmLock_CallBackEvent()
        {
            panelBottom.Controls.Remove(frmLock);
            frmLock = null;
            EntityColAll.IsLockedDeal = false;
            tsbtnLock.Enabled = true;
            if (frmDM != null)
            {
                frmDM.Show();
            }
            frmLogin2_CallBackEvent();
        }
    }
}
