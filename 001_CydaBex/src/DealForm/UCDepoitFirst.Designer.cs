namespace CydaBex.DealForm
{
    partial class UCDepoitFirst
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
            this.lblFirst = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.btn_sure = new DevExpress.XtraEditors.SimpleButton();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.lblRealName = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.lblbankAccount = new DevComponents.DotNetBar.LabelX();
            this.lblbankName = new DevComponents.DotNetBar.LabelX();
            this.labelX11 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // lblFirst
            // 
            this.lblFirst.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lblFirst.Font = new System.Drawing.Font("宋体", 10F);
            this.lblFirst.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblFirst.Location = new System.Drawing.Point(15, 51);
            this.lblFirst.Name = "lblFirst";
            this.lblFirst.Size = new System.Drawing.Size(95, 23);
            this.lblFirst.TabIndex = 33;
            this.lblFirst.Text = "银行账号";
            this.lblFirst.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX7
            // 
            this.labelX7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelX7.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.labelX7.Location = new System.Drawing.Point(15, 2);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(202, 23);
            this.labelX7.TabIndex = 34;
            this.labelX7.Text = "请您通过网银或银行柜台，向您的以下";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.ForeColor = System.Drawing.Color.FromArgb(180, 174, 81);
            this.linkLabel1.LinkColor = System.Drawing.Color.FromArgb(180, 174, 81);
            this.linkLabel1.Location = new System.Drawing.Point(192, 6);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(83, 12);
            this.linkLabel1.TabIndex = 35;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "《专属e账户》";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // labelX1
            // 
            this.labelX1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelX1.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.labelX1.Location = new System.Drawing.Point(265, 2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(33, 23);
            this.labelX1.TabIndex = 36;
            this.labelX1.Text = "转账";
            // 
            // labelX2
            // 
            this.labelX2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelX2.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.labelX2.Location = new System.Drawing.Point(15, 25);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(133, 23);
            this.labelX2.TabIndex = 37;
            this.labelX2.Text = "（不支持支付宝）：";
            // 
            // labelX3
            // 
            this.labelX3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelX3.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.labelX3.Location = new System.Drawing.Point(138, 161);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(105, 23);
            this.labelX3.TabIndex = 38;
            this.labelX3.Text = "您已经完成转账？";
            // 
            // btn_sure
            // 
            this.btn_sure.AllowFocus = false;
            this.btn_sure.Appearance.BackColor = System.Drawing.Color.FromArgb(73, 134, 183);
            this.btn_sure.Appearance.BackColor2 = System.Drawing.Color.FromArgb(54, 109, 153);
            this.btn_sure.Appearance.BorderColor = System.Drawing.Color.FromArgb(80, 144, 196);
            this.btn_sure.Appearance.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_sure.Appearance.ForeColor = System.Drawing.Color.White;
            this.btn_sure.Appearance.Options.UseBackColor = true;
            this.btn_sure.Appearance.Options.UseBorderColor = true;
            this.btn_sure.Appearance.Options.UseFont = true;
            this.btn_sure.Appearance.Options.UseForeColor = true;
            this.btn_sure.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.btn_sure.Location = new System.Drawing.Point(247, 162);
            this.btn_sure.Name = "btn_sure";
            this.btn_sure.Size = new System.Drawing.Size(69, 20);
            this.btn_sure.TabIndex = 39;
            this.btn_sure.Text = "下一步";
            this.btn_sure.Click += new System.EventHandler(this.btn_sure_Click);
            // 
            // labelX4
            // 
            this.labelX4.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.labelX4.Font = new System.Drawing.Font("宋体", 10F);
            this.labelX4.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.labelX4.Location = new System.Drawing.Point(15, 99);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(95, 23);
            this.labelX4.TabIndex = 40;
            this.labelX4.Text = "收款银行";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX5
            // 
            this.labelX5.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.labelX5.Font = new System.Drawing.Font("宋体", 10F);
            this.labelX5.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.labelX5.Location = new System.Drawing.Point(15, 75);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(95, 23);
            this.labelX5.TabIndex = 41;
            this.labelX5.Text = "收款人姓名";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // lblRealName
            // 
            this.lblRealName.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lblRealName.Font = new System.Drawing.Font("宋体", 10F);
            this.lblRealName.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblRealName.Location = new System.Drawing.Point(111, 75);
            this.lblRealName.Name = "lblRealName";
            this.lblRealName.Size = new System.Drawing.Size(210, 23);
            this.lblRealName.TabIndex = 44;
            this.lblRealName.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX8
            // 
            this.labelX8.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.labelX8.Font = new System.Drawing.Font("宋体", 10F);
            this.labelX8.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.labelX8.Location = new System.Drawing.Point(111, 99);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(210, 23);
            this.labelX8.TabIndex = 43;
            this.labelX8.Text = "上海银行";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // lblbankAccount
            // 
            this.lblbankAccount.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lblbankAccount.Font = new System.Drawing.Font("宋体", 10F);
            this.lblbankAccount.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblbankAccount.Location = new System.Drawing.Point(111, 51);
            this.lblbankAccount.Name = "lblbankAccount";
            this.lblbankAccount.Size = new System.Drawing.Size(210, 23);
            this.lblbankAccount.TabIndex = 42;
            this.lblbankAccount.Text = "6200 0000 0000 0000 000";
            this.lblbankAccount.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // lblbankName
            // 
            this.lblbankName.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lblbankName.Font = new System.Drawing.Font("宋体", 10F);
            this.lblbankName.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblbankName.Location = new System.Drawing.Point(111, 123);
            this.lblbankName.Name = "lblbankName";
            this.lblbankName.Size = new System.Drawing.Size(210, 23);
            this.lblbankName.TabIndex = 46;
            this.lblbankName.Text = "上海银行股份有限公司";
            this.lblbankName.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX11
            // 
            this.labelX11.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.labelX11.Font = new System.Drawing.Font("宋体", 10F);
            this.labelX11.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.labelX11.Location = new System.Drawing.Point(15, 123);
            this.labelX11.Name = "labelX11";
            this.labelX11.Size = new System.Drawing.Size(95, 23);
            this.labelX11.TabIndex = 45;
            this.labelX11.Text = "开户支行";
            this.labelX11.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // UCDepoitFirst
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(73, 73, 73);
            this.Controls.Add(this.lblbankName);
            this.Controls.Add(this.labelX11);
            this.Controls.Add(this.lblRealName);
            this.Controls.Add(this.labelX8);
            this.Controls.Add(this.lblbankAccount);
            this.Controls.Add(this.labelX5);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.btn_sure);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.labelX7);
            this.Controls.Add(this.lblFirst);
            this.Name = "UCDepoitFirst";
            this.Size = new System.Drawing.Size(348, 219);
            this.Load += new System.EventHandler(this.UCDepoitFirst_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevComponents.DotNetBar.LabelX lblFirst;
        private DevComponents.DotNetBar.LabelX labelX7;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX3;
        public DevExpress.XtraEditors.SimpleButton btn_sure;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX lblRealName;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX lblbankAccount;
        private DevComponents.DotNetBar.LabelX lblbankName;
        private DevComponents.DotNetBar.LabelX labelX11;
    }
}
