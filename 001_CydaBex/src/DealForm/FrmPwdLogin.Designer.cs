namespace CydaBex.DealForm
{
    partial class FrmPwdLogin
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
            this.lblPwdName = new DevComponents.DotNetBar.LabelX();
            this.btn_sure = new DevExpress.XtraEditors.SimpleButton();
            this.txtPwdNew = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtpwdOld = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lbl2 = new DevComponents.DotNetBar.LabelX();
            this.lbl1 = new DevComponents.DotNetBar.LabelX();
            this.txtpwdNewConfirm = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.lklabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblPwdName
            // 
            this.lblPwdName.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.lblPwdName.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.lblPwdName.Location = new System.Drawing.Point(12, 12);
            this.lblPwdName.Name = "lblPwdName";
            this.lblPwdName.Size = new System.Drawing.Size(126, 23);
            this.lblPwdName.TabIndex = 18;
            this.lblPwdName.Text = "修改登录密码";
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
            this.btn_sure.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.btn_sure.Location = new System.Drawing.Point(169, 140);
            this.btn_sure.Name = "btn_sure";
            this.btn_sure.Size = new System.Drawing.Size(58, 20);
            this.btn_sure.TabIndex = 3;
            this.btn_sure.Text = "提交";
            this.btn_sure.Click += new System.EventHandler(this.btn_sure_Click);
            // 
            // txtPwdNew
            // 
            this.txtPwdNew.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            this.txtPwdNew.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtPwdNew.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPwdNew.Border.Class = "TextBoxBorder";
            this.txtPwdNew.FocusHighlightColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.txtPwdNew.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtPwdNew.Location = new System.Drawing.Point(65, 79);
            this.txtPwdNew.Name = "txtPwdNew";
            this.txtPwdNew.PasswordChar = '*';
            this.txtPwdNew.Size = new System.Drawing.Size(162, 21);
            this.txtPwdNew.TabIndex = 1;
            // 
            // txtpwdOld
            // 
            this.txtpwdOld.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            this.txtpwdOld.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdOld.Border.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtpwdOld.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdOld.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdOld.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdOld.Border.Class = "TextBoxBorder";
            this.txtpwdOld.FocusHighlightColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.txtpwdOld.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtpwdOld.Location = new System.Drawing.Point(65, 49);
            this.txtpwdOld.Name = "txtpwdOld";
            this.txtpwdOld.PasswordChar = '*';
            this.txtpwdOld.Size = new System.Drawing.Size(162, 21);
            this.txtpwdOld.TabIndex = 0;
            // 
            // lbl2
            // 
            this.lbl2.Font = new System.Drawing.Font("宋体", 9F);
            this.lbl2.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lbl2.Location = new System.Drawing.Point(16, 79);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(54, 23);
            this.lbl2.TabIndex = 27;
            this.lbl2.Text = "新 密 码";
            // 
            // lbl1
            // 
            this.lbl1.Font = new System.Drawing.Font("宋体", 9F);
            this.lbl1.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lbl1.Location = new System.Drawing.Point(16, 48);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(56, 23);
            this.lbl1.TabIndex = 26;
            this.lbl1.Text = "旧 密 码";
            // 
            // txtpwdNewConfirm
            // 
            this.txtpwdNewConfirm.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            this.txtpwdNewConfirm.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtpwdNewConfirm.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtpwdNewConfirm.Border.Class = "TextBoxBorder";
            this.txtpwdNewConfirm.FocusHighlightColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.txtpwdNewConfirm.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtpwdNewConfirm.Location = new System.Drawing.Point(65, 108);
            this.txtpwdNewConfirm.Name = "txtpwdNewConfirm";
            this.txtpwdNewConfirm.PasswordChar = '*';
            this.txtpwdNewConfirm.Size = new System.Drawing.Size(162, 21);
            this.txtpwdNewConfirm.TabIndex = 2;
            // 
            // labelX1
            // 
            this.labelX1.Font = new System.Drawing.Font("宋体", 9F);
            this.labelX1.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.labelX1.Location = new System.Drawing.Point(4, 108);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(66, 23);
            this.labelX1.TabIndex = 33;
            this.labelX1.Text = "确认新密码";
            // 
            // lklabel
            // 
            this.lklabel.ActiveLinkColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lklabel.AutoSize = true;
            this.lklabel.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lklabel.LinkColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lklabel.Location = new System.Drawing.Point(234, 53);
            this.lklabel.Name = "lklabel";
            this.lklabel.Size = new System.Drawing.Size(89, 12);
            this.lklabel.TabIndex = 4;
            this.lklabel.TabStop = true;
            this.lklabel.Text = "忘记资金密码？";
            this.lklabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklabel_LinkClicked);
            // 
            // FrmPwdLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(73, 73, 73);
            this.ClientSize = new System.Drawing.Size(843, 444);
            this.Controls.Add(this.lklabel);
            this.Controls.Add(this.txtpwdNewConfirm);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.btn_sure);
            this.Controls.Add(this.txtPwdNew);
            this.Controls.Add(this.txtpwdOld);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.lbl1);
            this.Controls.Add(this.lblPwdName);
            this.Name = "FrmPwdLogin";
            this.Text = "FrmPwdLogin";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public DevComponents.DotNetBar.LabelX lblPwdName;
        private DevExpress.XtraEditors.SimpleButton btn_sure;
        private DevComponents.DotNetBar.Controls.TextBoxX txtPwdNew;
        public DevComponents.DotNetBar.Controls.TextBoxX txtpwdOld;
        public DevComponents.DotNetBar.LabelX lbl2;
        public DevComponents.DotNetBar.LabelX lbl1;
        private DevComponents.DotNetBar.Controls.TextBoxX txtpwdNewConfirm;
        public DevComponents.DotNetBar.LabelX labelX1;
        private System.Windows.Forms.LinkLabel lklabel;
    }
}
