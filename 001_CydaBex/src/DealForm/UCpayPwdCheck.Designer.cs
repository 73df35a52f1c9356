namespace CydaBex.DealForm
{
    partial class UCpayPwdCheck
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtpwdNewConfirm = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.btn_sure = new DevExpress.XtraEditors.SimpleButton();
            this.txtPwdNew = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lbl2 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // txtpwdNewConfirm
            // 
            this.txtpwdNewConfirm.BackColor = System.Drawing.Color.FromArgb(58,58,58);
            // 
            // 
            // 
            this.txtpwdNewConfirm.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtpwdNewConfirm.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.Class = "TextBoxBorder";
            this.txtpwdNewConfirm.FocusHighlightColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.txtpwdNewConfirm.ForeColor = System.Drawing.Color.FromArgb(205,205,205);
            this.txtpwdNewConfirm.Location = new System.Drawing.Point(64, 37);
            this.txtpwdNewConfirm.Name = "txtpwdNewConfirm";
            this.txtpwdNewConfirm.PasswordChar = '*';
            this.txtpwdNewConfirm.Size = new System.Drawing.Size(162, 21);
            this.txtpwdNewConfirm.TabIndex = 39;
            // 
            // labelX1
            // 
            this.labelX1.Font = new System.Drawing.Font("宋体", 9F);
            this.labelX1.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.labelX1.Location = new System.Drawing.Point(3, 37);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(66, 23);
            this.labelX1.TabIndex = 38;
            this.labelX1.Text = "确认新密码";
            // 
            // btn_sure
            // 
            this.btn_sure.AllowFocus = false;
            this.btn_sure.Appearance.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            this.btn_sure.Appearance.BackColor2 = System.Drawing.Color.FromArgb(80, 80, 80);
            this.btn_sure.Appearance.BorderColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.btn_sure.Appearance.Font = new System.Drawing.Font("宋体", 9F);
            this.btn_sure.Appearance.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.btn_sure.Appearance.Options.UseBackColor = true;
            this.btn_sure.Appearance.Options.UseBorderColor = true;
            this.btn_sure.Appearance.Options.UseFont = true;
            this.btn_sure.Appearance.Options.UseForeColor = true;
            this.btn_sure.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.btn_sure.Location = new System.Drawing.Point(168, 69);
            this.btn_sure.Name = "btn_sure";
            this.btn_sure.Size = new System.Drawing.Size(58, 20);
            this.btn_sure.TabIndex = 37;
            this.btn_sure.Text = "提交";
            this.btn_sure.Click += new System.EventHandler(this.btn_sure_Click);
            // 
            // txtPwdNew
            // 
            this.txtPwdNew.BackColor = System.Drawing.Color.FromArgb(58,58,58);
            // 
            // 
            // 
            this.txtPwdNew.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtPwdNew.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.Class = "TextBoxBorder";
            this.txtPwdNew.FocusHighlightColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.txtPwdNew.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtPwdNew.Location = new System.Drawing.Point(64, 8);
            this.txtPwdNew.Name = "txtPwdNew";
            this.txtPwdNew.PasswordChar = '*';
            this.txtPwdNew.Size = new System.Drawing.Size(162, 21);
            this.txtPwdNew.TabIndex = 36;
            // 
            // lbl2
            // 
            this.lbl2.Font = new System.Drawing.Font("宋体", 9F);
            this.lbl2.ForeColor = System.Drawing.Color.FromArgb(205,205,205);
            this.lbl2.Location = new System.Drawing.Point(15, 8);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(54, 23);
            this.lbl2.TabIndex = 35;
            this.lbl2.Text = "新 密 码";
            // 
            // UCpayPwdCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(73, 73, 73);
            this.Controls.Add(this.txtpwdNewConfirm);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.btn_sure);
            this.Controls.Add(this.txtPwdNew);
            this.Controls.Add(this.lbl2);
            this.Name = "UCpayPwdCheck";
            this.Size = new System.Drawing.Size(376, 380);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxX txtpwdNewConfirm;
        public DevComponents.DotNetBar.LabelX labelX1;
        private DevExpress.XtraEditors.SimpleButton btn_sure;
        private DevComponents.DotNetBar.Controls.TextBoxX txtPwdNew;
        public DevComponents.DotNetBar.LabelX lbl2;
    }
}
