/*
 * Switches the centre panel between the quote list and a symbol's chart. It also keeps the stream
 * handlers attached and the focused symbol's depth and trades loaded, and it applies
 * private-stream fills to the held positions. EntityColAll.IsList records which view is showing,
 * and the depth handler reads it to decide whether to redraw the chart. ShowKline and
 * GetWebSocketList both lead to ChartWithDepth, which reconnects the depth stream and reloads the
 * book and trades before redrawing. The Refresh methods move to the UI thread with BeginInvoke,
 * then redraw the deal area from shared state.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using CydaBex.KForm;

namespace CydaBex
{
    public partial class FormMain
    {
        /// <summary>
        /// This is set once the three stream handlers are attached, so later calls to
        /// GetWebSocketList do not attach them again and deliver each message twice.
        /// </summary>
        private bool feedsSubscribed;

        /// <summary>Back to the quote list (Esc, the back label).</summary>
        private void tslBacklist_Click(object sender, EventArgs e)
        {
            // IsList is set first, so from here on the depth handler stops redrawing the chart.
            EntityColAll.IsList = true;
            labelXBacklist.Visible = false;
            if (frmkline != null && !frmkline.IsDisposed)
            {
                frmkline.Hide();
            }
            // The list form is built once and embedded borderless in panelCenter, and a disposed
            // one is rebuilt.
            if (frmList == null || frmList.IsDisposed)
            {
                frmList = new frmList();
                frmList.TopLevel = false;
                frmList.FormBorderStyle = FormBorderStyle.None;
                frmList.Dock = DockStyle.Fill;
                panelCenter.Controls.Add(frmList);
            }
            frmList.Show();
            frmList.BringToFront();
            frmList.RefreshGrid();
            // The focused symbol's row is focused again, so the list opens on the symbol the chart
            // was showing.
            if (!string.IsNullOrEmpty(WebSocketHelper.Symbol))
            {
                frmList.GridView1FocusChanged(WebSocketHelper.Symbol);
            }
            frmList.Focus();
        }

        /// <summary>The user's collection list (F10); pressed again, the whole list.</summary>
        private void tsLCollection_Click(object sender, EventArgs e)
        {
            // This is read before tslBacklist_Click, which may build a new list form. A missing
            // form counts as not showing the collection, so the first press shows the collection
            // and the next press shows the whole list.
            bool collection = frmList == null || !frmList.IsCollection;
            tslBacklist_Click(sender, e);
            frmList.ShowCollection(collection);
        }

        /// <summary>Opens the chart of a symbol in place of the list (Enter or double-click on a row).</summary>
        public void ShowKline(string symbol)
        {
            SetWebSocketSymbol(symbol);
            // The symbol's position in the collection becomes the page up/down index. A symbol not
            // in the collection leaves the index as it was.
            int index = EntityColAll.ListCollection.FindIndex(x => x.Symbol == symbol);
            if (index >= 0)
            {
                PageDownUpIndex = index;
            }
            // IsList is cleared before the chart is shown, so depth messages arriving from now on
            // redraw it.
            EntityColAll.IsList = false;
            labelXBacklist.Visible = true;
            if (frmkline == null || frmkline.IsDisposed)
            {
                frmkline = new frmkline();
                frmkline.TopLevel = false;
                frmkline.FormBorderStyle = FormBorderStyle.None;
                frmkline.Dock = DockStyle.Fill;
                panelCenter.Controls.Add(frmkline);
            }
            if (frmList != null)
            {
                frmList.Hide();
            }
            frmkline.Show();
            frmkline.BringToFront();
            frmkline.callFrom = "list";
            frmkline.ChangedSymbol();
            // The book and trades load on a background task, so the UI thread does not wait on
            // them, and the chart redraws again once they are in.
            Task.Factory.StartNew(ChartWithDepth);
            RefreshDealBuyColName();
        }

        /// <summary>Depth stream, book and today's trades of the focused symbol, then the chart and depth views.</summary>
        private void ChartWithDepth()
        {
            // With no focused symbol, nothing is connected or loaded. This happens when
            // GetWebSocketList finds neither a focused entry nor any collection entry.
            if (string.IsNullOrEmpty(WebSocketHelper.Symbol))
            {
                return;
            }
            // the depth stream follows the symbol before the book is loaded again
            WebSocketHelper.ConnectDepth();
            // GetDepth and GetTodayTrades run one after the other on the calling thread. That is a
            // background task when called from ShowKline or the depth handler, but the caller's
            // own thread when called from GetWebSocketList.
            BLLClass.GetDepth();
            BLLClass.GetTodayTrades();
            if (!EntityColAll.IsList && frmkline != null)
            {
                frmkline.RefreshDepth();
                frmkline.RefreshDepthDetail();
                frmkline.RefreshDetailPanel();
            }
            if (ConstUser.Success && frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.RefreshDepth();
            }
        }

        /// <summary>
        /// Subscribes the stream handlers once, focuses the first symbol if none is, and (re)opens the
        /// list and depth streams after the list has loaded.
        /// </summary>
        private void GetWebSocketList()
        {
            if (!feedsSubscribed)
            {
                feedsSubscribed = true;
                WebSocketHelper.CallBackEvent += new WebSocketHelper.CallBack(WebSocketHelper_CallBackEvent);
                WebSocketHelper.CallBackDepthEvent += new WebSocketHelper.CallBack(WebSocketHelper_CallBackDepthEvent);
                WebSocketHelper.CallBackPrivateEvent += new WebSocketHelper.CallBack(WebSocketHelper_CallBackPrivateEvent);
            }
            // A symbol already chosen is kept. Otherwise the focused collection entry wins over
            // the first entry of the list.
            if (string.IsNullOrEmpty(WebSocketHelper.Symbol))
            {
                if (FocusedCollection != null)
                {
                    SetWebSocketSymbol(FocusedCollection.Symbol);
                }
                else if (EntityColAll.ListCollection.Count > 0)
                {
                    SetWebSocketSymbol(EntityColAll.ListCollection[0].Symbol);
                }
            }
            RefreshList();
            // The list stream is closed and then opened again, so each call starts it afresh.
            WebSocketHelper.CloseList();
            WebSocketHelper.ConnectList();
            WebSocketHelper.ConnectDepth();
            ChartWithDepth();
        }

        private void RefreshList()
        {
            if (frmList != null && !frmList.IsDisposed)
            {
                frmList.RefreshGrid();
            }
        }

        /// <summary>
        /// Each Refresh method, when called off the UI thread, posts itself there with BeginInvoke
        /// and returns at once, so the redraw happens later on the UI thread.
        /// </summary>
        private void RefreshBuyLastPrice()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshBuyLastPrice));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.GetPrice();
            }
        }

        private void RefreshAllPostion()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllPostion));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.BindgridControlPosition();
            }
            RefreshPositon();
        }

        private void RefreshAllDeletegate()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllDeletegate));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.BindgridControlDelegate();
            }
            RefreshDelegate();
        }

        private void RefreshAllDeal()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllDeal));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.BindgridControlDeal();
            }
        }

        /// <summary>
        /// A money change also redraws the buy form's quantity label and the position, deposit and
        /// withdrawal views.
        /// </summary>
        private void RefreshAllMoney()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RefreshAllMoney));
                return;
            }
            if (frmDM != null && frmDM.frmDealBuy != null)
            {
                frmDM.frmDealBuy.RefreshMoneyDisplay();
                frmDM.frmDealBuy.RefreshlblQuantity();
            }
            RefreshPositon();
            RefreshDeposit();
            ReFreshWithDraw();
        }

        /// <summary>
        /// Applies a fill of the private stream to the held position as the exchange does: a buy adds
        /// the quantity and its cost (price times quantity plus fee); a sell takes the quantity from
        /// the part its order locked and the cost in proportion; an emptied position goes.
        /// </summary>
        private void updatePosition(EntityDelegateOrder order, int qty, decimal price, decimal fee, string status)
        {
            // Every read and write of the position list here happens under its lock, so each fill
            // is applied as one step.
            lock (EntityColAll.ListPosition)
            {
                EntityPosition p = EntityColAll.ListPosition.Find(x => x.productSymbol == order.symbol);
                if (order.side == "BUY")
                {
                    if (p == null)
                    {
                        p = new EntityPosition { productSymbol = order.symbol, productName = order.productName, uid = ConstUser.UserID, active = true };
                        EntityColAll.ListPosition.Add(p);
                    }
                    // For example, buying 10 at 5 with fee 0.5 adds 10 to free and 50.5 to cost.
                    p.free += qty;
                    p.cost += price * qty + fee;
                }
                else
                {
                    if (p == null)
                    {
                        // A sell fill with no matching position is logged and otherwise ignored.
                        log.ErrorFormat("updatePosition: {0} sell fill without a position, orderId={1}", order.symbol, order.orderId);
                        return;
                    }
                    // Cost is reduced by the share of free plus locked quantity sold, rounded to 2
                    // places away from zero. For example, cost 50.5 with free 6 and locked 4,
                    // selling 4, removes 20.20 and leaves 30.30. With nothing held, the cost is
                    // left as is, which avoids a division by zero.
                    int held = p.free + p.locked;
                    if (held > 0)
                    {
                        p.cost -= Math.Round(p.cost * qty / held, 2, MidpointRounding.AwayFromZero);
                    }
                    // The sold quantity comes out of locked only, and free is untouched.
                    p.locked -= qty;
                    // Freeze and withDrawing count too: the position goes only when all four
                    // quantities add up to zero or less, and then no valuation is done.
                    if (p.free + p.locked + p.freeze + p.withDrawing <= 0)
                    {
                        EntityColAll.ListPosition.Remove(p);
                        return;
                    }
                }
                EntityCollection col = EntityColAll.ListCollection.Find(x => x.Symbol == order.symbol);
                // Valuation uses the list's last close when the symbol is listed with a non-zero
                // close, and otherwise the fill price.
                p.price = col != null && col.Close != 0 ? col.Close : price;
                // The count includes frozen and withdrawing quantity, so market value and average
                // cost cover the whole holding.
                int count = p.free + p.freeze + p.locked + p.withDrawing;
                p.marketValue = count * p.price;
                p.profitLoss = p.marketValue - p.cost;
                p.costPrice = count != 0 ? p.cost / count : 0;
                // Percent is capped at 9999, and it is 9999 outright when cost is zero or
                // negative. For example, 6 held at price 6 with cost 30.30 gives market value 36,
                // profit 5.70, cost price 5.05 and percent about 18.81.
                p.percent = p.cost > 0 ? Math.Min(9999, p.profitLoss * 100 / p.cost) : 9999;
                log.DebugFormat("updatePosition {0} {1} {2}@{3} {4}: free={5} locked={6} cost={7}", order.symbol, order.side, qty, price, status, p.free, p.locked, p.cost);
            }
        }
    }
}
