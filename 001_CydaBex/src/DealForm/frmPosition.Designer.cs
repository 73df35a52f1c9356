using System.Drawing;
using System.Windows.Forms;

namespace CydaBex.DealForm
{
    partial class frmPosition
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
            this.panelTop = new Panel { Dock = DockStyle.Top, Height = 34, Name = "panelTop" };
            DealLayout.Label(panelTop, "可用资金", 10, 6, 60);
            this.lblFree = DealLayout.Label(panelTop, "0.00", 70, 6, 110);
            DealLayout.Label(panelTop, "冻结资金", 185, 6, 60);
            this.lblLocked = DealLayout.Label(panelTop, "0.00", 245, 6, 110);
            DealLayout.Label(panelTop, "持仓市值", 360, 6, 60);
            this.lblMarketValue = DealLayout.Label(panelTop, "0.00", 420, 6, 110);
            DealLayout.Label(panelTop, "浮动盈亏", 535, 6, 60);
            this.lblProfitLoss = DealLayout.Label(panelTop, "0.00", 595, 6, 110);
            DealLayout.Label(panelTop, "总资产", 710, 6, 50);
            this.lblTotal = DealLayout.Label(panelTop, "0.00", 760, 6, 120);
            this.gridControl1 = DealLayout.Grid(this, "gridControl1");
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = DealLayout.Back;
            this.ClientSize = new Size(1050, 300);
            this.Controls.Add(this.panelTop);
            this.Name = "frmPosition";
            this.Text = "frmPosition";
            this.ResumeLayout(false);
        }

        private Panel panelTop;
        private Label lblFree, lblLocked, lblMarketValue, lblProfitLoss, lblTotal;
        private DevExpress.XtraGrid.GridControl gridControl1;
    }
}
