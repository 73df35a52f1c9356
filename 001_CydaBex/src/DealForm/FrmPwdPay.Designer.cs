namespace CydaBex.DealForm
{
    partial class FrmPwdPay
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
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPwdName
            // 
            this.lblPwdName.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.lblPwdName.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.lblPwdName.Location = new System.Drawing.Point(12, 12);
            this.lblPwdName.Name = "lblPwdName";
            this.lblPwdName.Size = new System.Drawing.Size(126, 23);
            this.lblPwdName.TabIndex = 43;
            this.lblPwdName.Text = "重置资金密码";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.lblPwdName);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(617, 40);
            this.panelTop.TabIndex = 44;
            // 
            // panelCenter
            // 
            this.panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCenter.Location = new System.Drawing.Point(0, 40);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new System.Drawing.Size(617, 401);
            this.panelCenter.TabIndex = 45;
            // 
            // FrmPwdPay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(73, 73, 73);
            this.ClientSize = new System.Drawing.Size(617, 441);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelTop);
            this.Name = "FrmPwdPay";
            this.Text = "FrmPwdPay";
            this.Load += new System.EventHandler(this.FrmPwdPay_Load);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public DevComponents.DotNetBar.LabelX lblPwdName;
        private System.Windows.Forms.Panel panelCenter;
    }
}
