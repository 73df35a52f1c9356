using System.Drawing;
using System.Windows.Forms;

namespace CydaBex.DealForm
{
    partial class frmDealBuy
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
            this.panelLeft = new Panel { Dock = DockStyle.Left, Width = 470, Name = "panelLeft" };
            this.lblTitle = DealLayout.Label(panelLeft, "买入", 10, 6, 120);
            this.lblTitle.Font = new Font("宋体", 12F, FontStyle.Bold);
            DealLayout.Label(panelLeft, "代码", 10, 36);
            this.txtCode = DealLayout.TextBox(panelLeft, "txtCode", 85, 36, 80);
            this.txtCode.KeyDown += new KeyEventHandler(this.txtCode_KeyDown);
            this.lblName = DealLayout.Label(panelLeft, "", 170, 36, 100);
            DealLayout.Label(panelLeft, "最新价", 10, 62);
            this.lblLastPrice = DealLayout.Label(panelLeft, "--", 85, 62, 120);
            this.lblPriceName = DealLayout.Label(panelLeft, "买入价格", 10, 88);
            this.txtPrice = DealLayout.TextBox(panelLeft, "txtPrice", 85, 88);
            this.txtPrice.TextChanged += new System.EventHandler(this.txtPrice_TextChanged);
            this.lblQuantityName = DealLayout.Label(panelLeft, "最大可买", 10, 114);
            this.lblQuantity = DealLayout.Label(panelLeft, "0", 85, 114, 120);
            this.lblQtyName = DealLayout.Label(panelLeft, "买入数量", 10, 140);
            this.txtQuantity = DealLayout.TextBox(panelLeft, "txtQuantity", 85, 140);
            this.btnOrder = DealLayout.Button(panelLeft, "btnOrder", "买入", 85, 170, 120);
            this.btnOrder.Click += new System.EventHandler(this.btnOrder_Click);
            DealLayout.Label(panelLeft, "可用资金", 10, 206);
            this.lblFree = DealLayout.Label(panelLeft, "0.00", 85, 206, 150);
            DealLayout.Label(panelLeft, "冻结资金", 10, 230);
            this.lblLocked = DealLayout.Label(panelLeft, "0.00", 85, 230, 150);
            string[] names = { "卖五", "卖四", "卖三", "卖二", "卖一", "买一", "买二", "买三", "买四", "买五" };
            for (int i = 0; i < 10; i++)
            {
                int y = 8 + i * 24 + (i >= 5 ? 8 : 0);
                DealLayout.Label(panelLeft, names[i], 290, y, 40);
                this.lblBookPrice[i] = DealLayout.Label(panelLeft, "--", 330, y, 70);
                this.lblBookQty[i] = DealLayout.Label(panelLeft, "--", 400, y, 60);
            }
            this.tabGrids = new TabControl { Dock = DockStyle.Fill, Name = "tabGrids" };
            this.tabGrids.TabPages.Add("tabDelegate", "当日委托");
            this.tabGrids.TabPages.Add("tabDeal", "当日成交");
            this.tabGrids.TabPages.Add("tabPosition", "持仓");
            this.gridControlDelegate = DealLayout.Grid(tabGrids.TabPages[0], "gridControlDelegate");
            this.gridControlDeal = DealLayout.Grid(tabGrids.TabPages[1], "gridControlDeal");
            this.gridControlPosition = DealLayout.Grid(tabGrids.TabPages[2], "gridControlPosition");
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = DealLayout.Back;
            this.ClientSize = new Size(1050, 300);
            this.Controls.Add(this.tabGrids);
            this.Controls.Add(this.panelLeft);
            this.Name = "frmDealBuy";
            this.Text = "frmDealBuy";
            this.ResumeLayout(false);
        }

        private Panel panelLeft;
        private Label lblTitle, lblName, lblLastPrice, lblPriceName, lblQuantityName, lblQuantity, lblQtyName, lblFree, lblLocked;
        private DevComponents.DotNetBar.Controls.TextBoxX txtCode, txtPrice, txtQuantity;
        private DevExpress.XtraEditors.SimpleButton btnOrder;
        private readonly Label[] lblBookPrice = new Label[10], lblBookQty = new Label[10];
        private TabControl tabGrids;
        private DevExpress.XtraGrid.GridControl gridControlDelegate, gridControlDeal, gridControlPosition;
    }
}
