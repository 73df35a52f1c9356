namespace CydaBex.DealForm
{
    partial class UCpayPwdSend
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
            this.components = new System.ComponentModel.Container();
            this.btnGetValidCode = new DevExpress.XtraEditors.SimpleButton();
            this.btn_sure = new DevExpress.XtraEditors.SimpleButton();
            this.txtValidCode = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lbl2 = new DevComponents.DotNetBar.LabelX();
            this.lbl1 = new DevComponents.DotNetBar.LabelX();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblMessage = new System.Windows.Forms.Label();
            this.lklblvocie = new DevComponents.DotNetBar.LabelX();
            this.txtPhone = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // btnGetValidCode
            // 
            this.btnGetValidCode.Appearance.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            this.btnGetValidCode.Appearance.BackColor2 = System.Drawing.Color.FromArgb(80, 80, 80);
            this.btnGetValidCode.Appearance.BorderColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.btnGetValidCode.Appearance.Font = new System.Drawing.Font("宋体", 9F);
            this.btnGetValidCode.Appearance.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.btnGetValidCode.Appearance.Options.UseBackColor = true;
            this.btnGetValidCode.Appearance.Options.UseBorderColor = true;
            this.btnGetValidCode.Appearance.Options.UseFont = true;
            this.btnGetValidCode.Appearance.Options.UseForeColor = true;
            this.btnGetValidCode.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.btnGetValidCode.Location = new System.Drawing.Point(227, 44);
            this.btnGetValidCode.Name = "btnGetValidCode";
            this.btnGetValidCode.Size = new System.Drawing.Size(78, 20);
            this.btnGetValidCode.TabIndex = 54;
            this.btnGetValidCode.Text = "获取验证码";
            this.btnGetValidCode.Click += new System.EventHandler(this.btnGetValidCode_Click);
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
            this.btn_sure.Location = new System.Drawing.Point(163, 99);
            this.btn_sure.Name = "btn_sure";
            this.btn_sure.Size = new System.Drawing.Size(58, 20);
            this.btn_sure.TabIndex = 2;
            this.btn_sure.Text = "提交";
            this.btn_sure.Click += new System.EventHandler(this.btn_sure_Click);
            // 
            // txtValidCode
            // 
            this.txtValidCode.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            // 
            // 
            // 
            this.txtValidCode.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtValidCode.Border.BorderColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.txtValidCode.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtValidCode.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtValidCode.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtValidCode.Border.Class = "TextBoxBorder";
            this.txtValidCode.FocusHighlightColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.txtValidCode.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtValidCode.Location = new System.Drawing.Point(59, 43);
            this.txtValidCode.Name = "txtValidCode";
            this.txtValidCode.Size = new System.Drawing.Size(162, 21);
            this.txtValidCode.TabIndex = 1;
            // 
            // lbl2
            // 
            this.lbl2.Font = new System.Drawing.Font("宋体", 9F);
            this.lbl2.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lbl2.Location = new System.Drawing.Point(10, 43);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(54, 23);
            this.lbl2.TabIndex = 50;
            this.lbl2.Text = "验 证 码";
            // 
            // lbl1
            // 
            this.lbl1.Font = new System.Drawing.Font("宋体", 9F);
            this.lbl1.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lbl1.Location = new System.Drawing.Point(10, 12);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(56, 23);
            this.lbl1.TabIndex = 49;
            this.lbl1.Text = "手机号码";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblMessage.Location = new System.Drawing.Point(57, 74);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(71, 12);
            this.lblMessage.TabIndex = 55;
            this.lblMessage.Text = "没收到短信?";
            this.lblMessage.Visible = false;
            // 
            // lklblvocie
            // 
            this.lklblvocie.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lklblvocie.Font = new System.Drawing.Font("宋体", 9F);
            this.lklblvocie.ForeColor = System.Drawing.Color.FromArgb(73, 134, 183);
            this.lklblvocie.Location = new System.Drawing.Point(157, 70);
            this.lklblvocie.Name = "lklblvocie";
            this.lklblvocie.Size = new System.Drawing.Size(116, 23);
            this.lklblvocie.TabIndex = 57;
            this.lklblvocie.Text = "60s 获取语音验证码";
            this.lklblvocie.Visible = false;
            this.lklblvocie.Click += new System.EventHandler(this.lklblvocie_Click);
            // 
            // txtPhone
            // 
            this.txtPhone.BackColor = System.Drawing.Color.FromArgb(72, 72, 72);
            // 
            // 
            // 
            this.txtPhone.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPhone.Border.BorderColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.txtPhone.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPhone.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPhone.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtPhone.Border.Class = "TextBoxBorder";
            this.txtPhone.FocusHighlightColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.txtPhone.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.txtPhone.Location = new System.Drawing.Point(59, 12);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.ReadOnly = true;
            this.txtPhone.Size = new System.Drawing.Size(162, 21);
            this.txtPhone.TabIndex = 58;
            this.txtPhone.TabStop = false;
            // 
            // UCpayPwdSend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(73, 73, 73);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.lklblvocie);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnGetValidCode);
            this.Controls.Add(this.btn_sure);
            this.Controls.Add(this.txtValidCode);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.lbl1);
            this.Name = "UCpayPwdSend";
            this.Size = new System.Drawing.Size(414, 317);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnGetValidCode;
        private DevExpress.XtraEditors.SimpleButton btn_sure;
        private DevComponents.DotNetBar.Controls.TextBoxX txtValidCode;
        public DevComponents.DotNetBar.LabelX lbl2;
        public DevComponents.DotNetBar.LabelX lbl1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblMessage;
        public DevComponents.DotNetBar.LabelX lklblvocie;
        public DevComponents.DotNetBar.Controls.TextBoxX txtPhone;
    }
}
