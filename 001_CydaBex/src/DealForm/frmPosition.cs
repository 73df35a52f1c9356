/*
 * Shows the positions grid and a money bar whose totals are summed from that same position list.
 * BindgridControl rebinds the grid and then the bar, and both hand themselves to the UI thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's positions and money.</summary>
    public partial class frmPosition : Form
    {
        public frmPosition()
        {
            InitializeComponent();
            DealGrid.Columns(gridControl1, "代码|productSymbol", "名称|productName", "持仓|AllPosition", "可用|free", "冻结|locked", "成本价|costPrice|0.00", "最新价|price|0.00", "市值|marketValue|0.00", "盈亏|profitLoss|0.00", "盈亏(%)|percent|0.00");
        }

        /// <summary>Free and frozen money, the positions' market value and profit, and their sum.</summary>
        public void RefreshMoneyDisplay()
        {
            if (DealGrid.OnUi(this, RefreshMoneyDisplay)) return;
            // One copy feeds both sums, so market value and profit come from the same set of
            // positions even if the shared list changes meanwhile.
            List<EntityPosition> positions = EntityColAll.ListPosition.ToList();
            decimal marketValue = positions.Sum(x => x.marketValue);
            lblFree.Text = ConstUser.Free.ToString("0.00");
            lblLocked.Text = ConstUser.Locked.ToString("0.00");
            lblMarketValue.Text = marketValue.ToString("0.00");
            lblProfitLoss.Text = positions.Sum(x => x.profitLoss).ToString("0.00");
            // The total is free plus frozen money plus market value, with profit shown on its own
            // and not added again; for example 100 + 20 + 380 gives 500.00.
            lblTotal.Text = (ConstUser.Free + ConstUser.Locked + marketValue).ToString("0.00");
        }

        public void BindgridControl()
        {
            if (DealGrid.OnUi(this, BindgridControl)) return;
            gridControl1.DataSource = EntityColAll.ListPosition.ToList();
            RefreshMoneyDisplay();
        }
    }
}
