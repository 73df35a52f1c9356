using System.Drawing;
using System.Windows.Forms;

namespace CydaBex.DealForm
{
    partial class frmWithdraw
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
            this.panelLeft = new Panel { Dock = DockStyle.Left, Width = 360, Name = "panelLeft" };
            DealLayout.Label(panelLeft, "出金", 15, 6, 200).Font = new Font("宋体", 12F, FontStyle.Bold);
            DealLayout.Label(panelLeft, "可用资金", 15, 40);
            this.lblFree = DealLayout.Label(panelLeft, "0.00", 95, 40, 150);
            DealLayout.Label(panelLeft, "可提现金额", 15, 66);
            this.lblWithdrawable = DealLayout.Label(panelLeft, "0.00", 95, 66, 150);
            DealLayout.Label(panelLeft, "收款账户", 15, 92);
            this.lblAccount = DealLayout.Label(panelLeft, "", 95, 92, 200);
            DealLayout.Label(panelLeft, "出金金额", 15, 122);
            this.txtAmount = DealLayout.TextBox(panelLeft, "txtAmount", 95, 122, 150);
            DealLayout.Label(panelLeft, "资金密码", 15, 152);
            this.txtPayPwd = DealLayout.TextBox(panelLeft, "txtPayPwd", 95, 152, 150, true);
            this.btnSure = DealLayout.Button(panelLeft, "btnSure", "确认出金", 95, 188);
            this.btnSure.Click += new System.EventHandler(this.btnSure_Click);
            this.panelLog = new Panel { Dock = DockStyle.Fill, Name = "panelLog" };
            this.gridControl1 = DealLayout.Grid(panelLog, "gridControl1");
            this.panelLog.Controls.Add(new Panel { Dock = DockStyle.Top, Height = 28 });
            DealLayout.Label(panelLog.Controls[1], "出金记录", 10, 4, 120);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = DealLayout.Back;
            this.ClientSize = new Size(1050, 300);
            this.Controls.Add(this.panelLog);
            this.Controls.Add(this.panelLeft);
            this.Name = "frmWithdraw";
            this.Text = "frmWithdraw";
            this.ResumeLayout(false);
        }

        private Panel panelLeft, panelLog;
        private Label lblFree, lblWithdrawable, lblAccount;
        private DevComponents.DotNetBar.Controls.TextBoxX txtAmount, txtPayPwd;
        private DevExpress.XtraEditors.SimpleButton btnSure;
        private DevExpress.XtraGrid.GridControl gridControl1;
    }
}
