using System.Drawing;
using System.Windows.Forms;

namespace CydaBex.DealForm
{
    partial class frmDepoit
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
            this.SuspendLayout();
            this.panelStep = new Panel { Dock = DockStyle.Left, Width = 360, Name = "panelStep" };
            this.panelSecond = new Panel { Dock = DockStyle.Fill, Name = "panelSecond", Visible = false };
            this.panelStep.Controls.Add(this.panelSecond);
            DealLayout.Label(panelSecond, "从e账户转入", 15, 6, 200).Font = new Font("宋体", 12F, FontStyle.Bold);
            DealLayout.Label(panelSecond, "e账户余额", 15, 40);
            this.lblEBalance = DealLayout.Label(panelSecond, "0.00", 95, 40, 150);
            DealLayout.Label(panelSecond, "转入金额", 15, 70);
            this.txtAmount = DealLayout.TextBox(panelSecond, "txtAmount", 95, 70, 150);
            DealLayout.Label(panelSecond, "资金密码", 15, 100);
            this.txtPayPwd = DealLayout.TextBox(panelSecond, "txtPayPwd", 95, 100, 150, true);
            this.btnSure = DealLayout.Button(panelSecond, "btnSure", "确认转入", 95, 136);
            this.btnSure.Click += new System.EventHandler(this.btnSure_Click);
            this.btnBack = DealLayout.Button(panelSecond, "btnBack", "上一步", 185, 136, 60);
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.panelLog = new Panel { Dock = DockStyle.Fill, Name = "panelLog" };
            this.gridControl1 = DealLayout.Grid(panelLog, "gridControl1");
            this.panelLog.Controls.Add(new Panel { Dock = DockStyle.Top, Height = 28 });
            DealLayout.Label(panelLog.Controls[1], "入金记录", 10, 4, 120);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = DealLayout.Back;
            this.ClientSize = new Size(1050, 300);
            this.Controls.Add(this.panelLog);
            this.Controls.Add(this.panelStep);
            this.Name = "frmDepoit";
            this.Text = "frmDepoit";
            this.ResumeLayout(false);
        }

        private Panel panelStep, panelSecond, panelLog;
        private Label lblEBalance;
        private DevComponents.DotNetBar.Controls.TextBoxX txtAmount, txtPayPwd;
        private DevExpress.XtraEditors.SimpleButton btnSure, btnBack;
        private DevExpress.XtraGrid.GridControl gridControl1;
    }
}
