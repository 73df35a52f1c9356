/*
 * Modal dialog that changes one doctor's password. The name comes from the row selected in
 * DoctAdmin and is shown in a disabled box. The user must type the current password, then the new
 * one twice. On success the new password is written through Doctor.SetPassword and the parent
 * list's selection is cleared.
 */
using System;
using System.Windows.Forms;

namespace ImagingWorkstation
{
	public class EditDoct : Form
	{
        private TextBox txtName;
        private TextBox txtPwd2;
        private TextBox txtPwd1;
        private TextBox txtPassword;
        private Label label1;
        private Button btnCancel;
        private Button btnOK;
        private Label lblPwd2;
        private Label lblPwd1;
        private Label lblName;
        private GroupBox groupBox1;
        private Panel panel1;
        private string doctName;
        private DoctAdmin mParent;

        /// <summary>
        /// Checks run in order: the typed current password must equal the stored one for the
        /// trimmed name, then the two new entries must match. Only after both pass is anything
        /// written. CompareTo returns 0 for equal strings under the current culture's comparison.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Doctor doct = new Doctor();
            string pwd = doct.GetPassword(txtName.Text.Trim());
            if (txtPassword.Text.CompareTo(pwd)!=0)
            {
                if (Language.getInstance().getLanguageState())//英文
                    MessageBox.Show("The original password is not correct!");
                else
                {//原始
                    MessageBox.Show("原始密码不正确！");
                }
                return;
            }
            if (txtPwd1.Text.CompareTo(txtPwd2.Text) == 0)
            {
                doct.mPwd = txtPwd1.Text;
            }
            else
            {
                doct.mPwd = null;
                if (Language.getInstance().getLanguageState())//英文
                    MessageBox.Show("The two password is not the same!");
                else
                {//原始
                    MessageBox.Show("两次密码输入不一致！");
                }
                return;
            }
            // The write is keyed by doctName, the value given to the constructor, not by the text
            // box.
            doct.mName = txtName.Text;
            doct.SetPassword(doctName, txtPwd1.Text);
            // Clearing the parent's selection means the next Edit or Delete needs a fresh
            // selection.
            mParent.GetListbox().SelectedItems.Clear();
            Close();
            this.Dispose();
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The name box is disabled, so the dialog can only change the password of the doctor it
        /// was opened for.
        /// </summary>
        public EditDoct(DoctAdmin dctAdmin, string name)
        {
            InitializeComponent();
            doctName = name;
            txtName.Text = name;
            mParent = dctAdmin;
            txtName.Enabled = false;
            txtPassword.Focus();
        }

        /// <summary>
        /// Closes without writing and clears the parent's selection.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            mParent.GetListbox().SelectedItems.Clear();
            Close();
        }

        /// <summary>
        /// KeyPreview is not set in this form's initialization, so this handler only sees key
        /// presses that the form itself receives.
        /// </summary>
        private void EditDoct_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Enter))
            {
                btnOK_Click(null, null);
            }
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDoct));
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtPwd2 = new System.Windows.Forms.TextBox();
            this.txtPwd1 = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPwd2 = new System.Windows.Forms.Label();
            this.lblPwd1 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // txtPwd2
            // 
            resources.ApplyResources(this.txtPwd2, "txtPwd2");
            this.txtPwd2.Name = "txtPwd2";
            // 
            // txtPwd1
            // 
            resources.ApplyResources(this.txtPwd1, "txtPwd1");
            this.txtPwd1.Name = "txtPwd1";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblPwd2
            // 
            resources.ApplyResources(this.lblPwd2, "lblPwd2");
            this.lblPwd2.Name = "lblPwd2";
            // 
            // lblPwd1
            // 
            resources.ApplyResources(this.lblPwd1, "lblPwd1");
            this.lblPwd1.Name = "lblPwd1";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.lblName);
            this.groupBox1.Controls.Add(this.lblPwd1);
            this.groupBox1.Controls.Add(this.lblPwd2);
            this.groupBox1.Controls.Add(this.txtPwd2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtPwd1);
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Name = "panel1";
            // 
            // EditDoct
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDoct";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditDoct_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
