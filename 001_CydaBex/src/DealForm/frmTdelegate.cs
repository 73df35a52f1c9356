/*
 * Shows today's open orders from EntityColAll.ListDelegate in a grid and lets the user cancel the
 * focused one after a confirmation. FormMain calls RefreshBing from pool-thread continuations, so
 * it first hands off to the UI thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's open orders of today, each one cancellable.</summary>
    public partial class frmTdelegate : Form
    {
        public frmTdelegate()
        {
            InitializeComponent();
            // The columns bind to EntityDelegateOrder properties; dTime, sideName and statusName
            // turn the raw time, side and status into display text.
            DealGrid.Columns(gridControl1, "委托时间|dTime|HH:mm:ss", "代码|symbol", "名称|productName", "方向|sideName", "委托价|price|0.00", "委托量|origQty", "成交量|executedQty", "状态|statusName", "委托号|orderId");
        }

        public void RefreshBing()
        {
            if (DealGrid.OnUi(this, RefreshBing)) return;
            // ToList binds a snapshot, so later changes to ListDelegate appear only on the next
            // call.
            gridControl1.DataSource = EntityColAll.ListDelegate.ToList();
        }

        /// <summary>Cancels the focused order; the private stream removes it from the list.</summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            EntityDelegateOrder order = ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).GetFocusedRow() as EntityDelegateOrder;
            if (order == null)
            {
                XtraMessageBox.Show("请选择要撤销的委托！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (XtraMessageBox.Show("确定要撤销该委托吗?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Any reply other than "400" shows no message.
            if (BLLClass.DeleteOrder(order.symbol, order.orderId) == "400")
            {
                XtraMessageBox.Show("撤单失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
