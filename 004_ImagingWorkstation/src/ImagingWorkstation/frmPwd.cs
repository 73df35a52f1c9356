/*
 * Confirms a password in a modal dialog. OK compares the entry with the password given to the
 * constructor and, on a match, calls RemoveEntry on the owning DoctAdmin and closes. A mismatch
 * keeps the dialog open with the text selected for retyping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImagingWorkstation
{
    /// <summary>
    /// Asks the logged-in doctor's password before a doctor is deleted; on a match the owning
    /// DoctAdmin removes the selected doctor.
    /// </summary>
    public class frmPwd : Form
    {
        /// <summary>
        /// A null value makes every entry fail.
        /// </summary>
        private readonly string mCorrectPwd;
        private TextBox txtPwd;

        public frmPwd(string correctPwd)
        {
            mCorrectPwd = correctPwd;
            bool english = Language.getInstance().getLanguageState();
            Text = english ? "Password" : "密码确认";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 100);
            BackColor = Color.FromArgb(207, 221, 238);
            Controls.Add(new Label { Text = english ? "Password:" : "密码：", Location = new Point(16, 20), AutoSize = true });
            txtPwd = new TextBox { Name = "txtPwd", PasswordChar = '*', Location = new Point(100, 16), Size = new Size(180, 23) };
            Button btnOK = new Button { Name = "btnOK", Text = english ? "OK" : "确定", Location = new Point(100, 56), Size = new Size(85, 28) };
            Button btnCancel = new Button { Name = "btnCancel", Text = english ? "Cancel" : "取消", Location = new Point(195, 56), Size = new Size(85, 28) };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => Close();
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { txtPwd, btnOK, btnCancel });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // CompareTo returns 0 only for strings equal under the current culture's
            // case-sensitive comparison, so any difference, letter case included, fails.
            if (mCorrectPwd == null || txtPwd.Text.CompareTo(mCorrectPwd) != 0)
            {
                MessageBox.Show(Language.getInstance().getLanguageState() ? "The password is not correct!" : "密码不正确！");
                txtPwd.SelectAll();
                return;
            }
            // Without a DoctAdmin owner, the correct password only closes the dialog; the caller
            // must set Owner for the removal to happen.
            DoctAdmin admin = Owner as DoctAdmin;
            if (admin != null)
            {
                admin.RemoveEntry();
            }
            // No DialogResult is set, so ShowDialog returns Cancel both after a removal and after
            // Cancel.
            Close();
        }
    }
}
