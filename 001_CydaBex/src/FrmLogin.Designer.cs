namespace CydaBex
{
    partial class FrmLogin
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new DevComponents.DotNetBar.LabelX();
            this.lblUser = new DevComponents.DotNetBar.LabelX();
            this.lblPwd = new DevComponents.DotNetBar.LabelX();
            this.txtUser = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtPwd = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btnLogin = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.lblTitle.Location = new System.Drawing.Point(30, 18);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(300, 30);
            this.lblTitle.Text = "用户登录";
            this.lblTitle.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // lblUser
            // 
            this.lblUser.Font = new System.Drawing.Font("宋体", 10F);
            this.lblUser.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblUser.Location = new System.Drawing.Point(30, 66);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(100, 23);
            this.lblUser.Text = "用户ID/手机号";
            // 
            // lblPwd
            // 
            this.lblPwd.Font = new System.Drawing.Font("宋体", 10F);
            this.lblPwd.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblPwd.Location = new System.Drawing.Point(30, 102);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(100, 23);
            this.lblPwd.Text = "密    码";
            // 
            // txtUser
            // 
            this.txtUser.BackColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.txtUser.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtUser.Border.BorderColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.txtUser.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtUser.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtUser.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtUser.Border.Class = "TextBoxBorder";
            this.txtUser.FocusHighlightColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtUser.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtUser.Location = new System.Drawing.Point(135, 66);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(190, 21);
            this.txtUser.TabIndex = 0;
            // 
            // txtPwd
            // 
            this.txtPwd.BackColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.txtPwd.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtPwd.Border.BorderColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.txtPwd.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtPwd.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtPwd.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Single;
            this.txtPwd.Border.Class = "TextBoxBorder";
            this.txtPwd.FocusHighlightColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtPwd.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtPwd.Location = new System.Drawing.Point(135, 102);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new System.Drawing.Size(190, 21);
            this.txtPwd.TabIndex = 1;
            // 
            // btnLogin
            // 
            this.btnLogin.Appearance.BackColor = System.Drawing.Color.FromArgb(49, 49, 49);
            this.btnLogin.Appearance.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.btnLogin.Appearance.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.btnLogin.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.btnLogin.Location = new System.Drawing.Point(135, 145);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(85, 26);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "登录";
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Appearance.BackColor = System.Drawing.Color.FromArgb(49, 49, 49);
            this.btnCancel.Appearance.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.btnCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.btnCancel.Location = new System.Drawing.Point(240, 145);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmLogin
            // 
            this.AcceptButton = this.btnLogin;
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 200);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblPwd);
            this.Controls.Add(this.txtPwd);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CydaBex";
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.LabelX lblTitle;
        private DevComponents.DotNetBar.LabelX lblUser;
        private DevComponents.DotNetBar.LabelX lblPwd;
        protected DevComponents.DotNetBar.Controls.TextBoxX txtUser;
        protected DevComponents.DotNetBar.Controls.TextBoxX txtPwd;
        protected DevExpress.XtraEditors.SimpleButton btnLogin;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
