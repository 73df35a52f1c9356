/*
 * Lets the user place limit orders on one symbol in one direction and keeps the surrounding data
 * current. RefreshSymbolName and GetPrice call each other until symbol matches the main window's
 * focused symbol. side, symbol and priceSet decide when the price box is cleared and refilled, and
 * the box's price in turn drives the largest quantity. Every public refresh first passes through
 * DealGrid.OnUi, so feed and task threads can call it and the work runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;

namespace CydaBex.DealForm
{
    /// <summary>
    /// The deal area's buy and sell form (Side BUY or SELL): the focused symbol, a limit price and
    /// a quantity up to the largest one allowed, the money, a five-level book and the grids of
    /// today's deals, open orders and positions.
    /// </summary>
    public partial class frmDealBuy : Form
    {
        private string side = "BUY";
        private string symbol = string.Empty;
        /// <summary>False until GetPrice has put a price for this symbol and side into the price box.</summary>
        private bool priceSet;

        public frmDealBuy()
        {
            InitializeComponent();
            DealGrid.Columns(gridControlDelegate, "委托时间|dTime|HH:mm:ss", "代码|symbol", "名称|productName", "方向|sideName", "委托价|price|0.00", "委托量|origQty", "成交量|executedQty", "状态|statusName");
            DealGrid.Columns(gridControlDeal, "成交时间|dTime|HH:mm:ss", "代码|symbol", "名称|productName", "方向|sideName", "成交价|price|0.00", "成交量|qty", "手续费|fee|0.00", "成交金额|TradeMoney|0.00");
            DealGrid.Columns(gridControlPosition, "代码|productSymbol", "名称|productName", "持仓|AllPosition", "可用|free", "冻结|locked", "成本价|costPrice|0.00", "最新价|price|0.00", "市值|marketValue|0.00", "盈亏|profitLoss|0.00");
            this.btnOrder.MouseDown += ComMethod.Button_MouseDown;
            this.btnOrder.MouseLeave += ComMethod.Button_MouseLeave;
        }

        /// <summary>BUY or SELL: the captions, the colour and what the largest quantity is counted from.</summary>
        public string Side
        {
            get { return side; }
            set
            {
                // Only a real change of direction clears price and quantity, since a price taken
                // for one side (the best ask for a buy) does not fit the other. Setting the same
                // side still refreshes everything below.
                if (side != value)
                {
                    priceSet = false;
                    txtPrice.Text = "";
                    txtQuantity.Text = "";
                }
                side = value;
                bool buy = side == "BUY";
                lblTitle.Text = buy ? "买入" : "卖出";
                lblTitle.ForeColor = buy ? EntityColAll.ColorUp : EntityColAll.ColorDown;
                lblPriceName.Text = buy ? "买入价格" : "卖出价格";
                lblQuantityName.Text = buy ? "最大可买" : "最大可卖";
                lblQtyName.Text = buy ? "买入数量" : "卖出数量";
                btnOrder.Text = buy ? "买入" : "卖出";
                RefreshSymbolName();
                BindgridControlDeal();
                BindgridControlDelegate();
                BindgridControlPosition();
                RefreshMoneyDisplay();
                RefreshDepth();
            }
        }

        /// <summary>The focused symbol (the first of the list while none is focused): code and name.</summary>
        public void RefreshSymbolName()
        {
            if (DealGrid.OnUi(this, RefreshSymbolName)) return;
            EntityCollection col = FormMain.FocusedCollection;
            // With nothing focused the form falls back to the first listed symbol; with an empty
            // list it keeps its current symbol and labels.
            if (col == null && EntityColAll.ListCollection.Count > 0)
            {
                col = EntityColAll.ListCollection[0];
            }
            if (col == null)
            {
                return;
            }
            // A new symbol resets the price state so GetPrice takes this symbol's price instead of
            // keeping the previous one's.
            if (col.Symbol != symbol)
            {
                symbol = col.Symbol;
                priceSet = false;
                txtPrice.Text = "";
                txtQuantity.Text = "";
            }
            txtCode.Text = col.Symbol;
            lblName.Text = col.Name;
            GetPrice();
        }

        private EntityCollection Collection()
        {
            // Searches the main list, then the portfolio list. Returns null when the symbol is in
            // neither, and callers then skip their work.
            return EntityColAll.ListCollection.Find(x => x.Symbol == symbol) ?? EntityColAll.ListPortfoliosCollection.Find(x => x.Symbol == symbol);
        }

        /// <summary>A code typed into the code box focuses that symbol in the whole window.</summary>
        private void txtCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }
            e.Handled = true;
            string code = txtCode.Text.Trim().ToUpper();
            if (EntityColAll.ListCollection.Exists(x => x.Symbol == code) || EntityColAll.ListPortfoliosCollection.Exists(x => x.Symbol == code))
            {
                // Focuses the symbol in the list, the feeds and the chart; RefreshSymbolName follows it.
                FormMain.Instance.AssetChanged(code);
                RefreshSymbolName();
            }
            else
            {
                XtraMessageBox.Show("代码不存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>The last price; the price box takes it once per symbol and side, or the best
        /// opposite price of the book while the symbol has no trade today.</summary>
        public void GetPrice()
        {
            if (DealGrid.OnUi(this, GetPrice)) return;
            EntityCollection focused = FormMain.FocusedCollection;
            // RefreshSymbolName sets symbol to the focused or first listed symbol before calling
            // back here, so the second pass gets past this check. With no collection at all it
            // returns before calling back.
            if (symbol == string.Empty || (focused != null && focused.Symbol != symbol))
            {
                // Follows the focused symbol (RefreshSymbolName comes back here).
                RefreshSymbolName();
                return;
            }
            EntityCollection col = Collection();
            if (col == null)
            {
                return;
            }
            lblLastPrice.Text = col.Close == 0 ? "--" : col.Close.ToString("0.00");
            if (!priceSet)
            {
                // Price choice: Close first. If Close is zero and the depth stream covers this
                // symbol, a buy takes the lowest ask and a sell the highest bid; asks 10.50 and
                // 10.60 give 10.50 for a buy. If the price is still zero, PreClose is used.
                decimal price = col.Close;
                if (price == 0 && symbol == WebSocketHelper.Symbol)
                {
                    lock (EntityColAll.DicBid)
                    {
                        Dictionary<decimal, int> book = side == "BUY" ? EntityColAll.DicAsk : EntityColAll.DicBid;
                        if (book.Count > 0)
                        {
                            price = side == "BUY" ? book.Keys.Min() : book.Keys.Max();
                        }
                    }
                }
                if (price == 0)
                {
                    price = col.PreClose;
                }
                // When every source is zero the box is left unchanged and priceSet stays false, so
                // the next GetPrice, for example from RefreshDepth, tries again.
                if (price != 0)
                {
                    txtPrice.Text = price.ToString("0.00");
                    priceSet = true;
                }
            }
            RefreshlblQuantity();
        }

        /// <summary>The largest quantity: the money at the price with the commission for a buy,
        /// the free position for a sell.</summary>
        public void RefreshlblQuantity()
        {
            if (DealGrid.OnUi(this, RefreshlblQuantity)) return;
            lblQuantity.Text = MaxQuantity().ToString();
        }

        private int MaxQuantity()
        {
            // A sell is limited by the position's free quantity alone, 0 when no position holds
            // the symbol; price and money play no part.
            if (side == "SELL")
            {
                EntityPosition p = EntityColAll.ListPosition.Find(x => x.productSymbol == symbol);
                return p == null ? 0 : p.free;
            }
            decimal price;
            // An empty, unparsable or non-positive price gives 0 before any division.
            if (!decimal.TryParse(txtPrice.Text.Trim(), out price) || price <= 0)
            {
                return 0;
            }
            // This first estimate ignores the commission's rounding; the loop then lowers it until
            // price times quantity plus the commission rounded up to the cent fits Free. Example:
            // Free 10.005, price 1, commission 0.0001 give floor(10.005 / 1.0001) = 10. That costs
            // 10 + 0.01 = 10.01, too much, so 9 (cost 9.01) is returned.
            int qty = (int)Math.Floor(ConstUser.Free / (price * (1 + ConstUser.BuyerCommission)));
            // The commission is counted up to the cent.
            while (qty > 0 && price * qty + Math.Ceiling(price * qty * ConstUser.BuyerCommission * 100) / 100 > ConstUser.Free)
            {
                qty--;
            }
            // Covers a negative Free: Math.Floor then gives a negative estimate and the loop does
            // not run.
            return Math.Max(qty, 0);
        }

        private void txtPrice_TextChanged(object sender, EventArgs e)
        {
            RefreshlblQuantity();
        }

        private void btnOrder_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                XtraMessageBox.Show("请先选择交易品种！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Checks run in order: symbol, price, quantity, limit. The first failure shows a
            // message, focuses the box at fault and stops, so no order is sent.
            if (txtPrice.Text.Trim() == string.Empty)
            {
                XtraMessageBox.Show("委托价格不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPrice.Focus();
                return;
            }
            decimal price;
            if (!ComMethod.CheckNumber(txtPrice.Text.Trim()) || !decimal.TryParse(txtPrice.Text.Trim(), out price) || price <= 0)
            {
                XtraMessageBox.Show("委托价格格式不正确！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPrice.Focus();
                return;
            }
            int quantity;
            if (!ComMethod.IsNumeric(txtQuantity.Text.Trim()) || !int.TryParse(txtQuantity.Text.Trim(), out quantity) || quantity <= 0)
            {
                XtraMessageBox.Show("委托数量必须为正整数！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtQuantity.Focus();
                return;
            }
            // MaxQuantity is counted again from the current price box and money, so the check
            // matches what the label would show now.
            if (quantity > MaxQuantity())
            {
                XtraMessageBox.Show(side == "BUY" ? "委托数量超过最大可买数量！" : "委托数量超过最大可卖数量！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtQuantity.Focus();
                return;
            }
            // A non-empty returned text is shown as the reason and keeps the inputs. Otherwise
            // only the quantity is cleared, and the price stays for the next order.
            string msg = BLLClass.TakeOrder(symbol, side, "LIMIT", quantity, price);
            if (!string.IsNullOrEmpty(msg))
            {
                XtraMessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            txtQuantity.Text = "";
        }

        /// <summary>Free and frozen money.</summary>
        public void RefreshMoneyDisplay()
        {
            if (DealGrid.OnUi(this, RefreshMoneyDisplay)) return;
            lblFree.Text = ConstUser.Free.ToString("0.00");
            lblLocked.Text = ConstUser.Locked.ToString("0.00");
        }

        public void BindgridControlDeal()
        {
            if (DealGrid.OnUi(this, BindgridControlDeal)) return;
            // ToList binds a new list, not the shared one, and each call replaces the grid's whole
            // source.
            gridControlDeal.DataSource = EntityColAll.ListDeal.ToList();
        }

        public void BindgridControlDelegate()
        {
            if (DealGrid.OnUi(this, BindgridControlDelegate)) return;
            gridControlDelegate.DataSource = EntityColAll.ListDelegate.ToList();
        }

        public void BindgridControlPosition()
        {
            if (DealGrid.OnUi(this, BindgridControlPosition)) return;
            gridControlPosition.DataSource = EntityColAll.ListPosition.ToList();
            // The largest sell quantity comes from the positions' free amounts, so it is recounted
            // once positions are rebound.
            RefreshlblQuantity();
        }

        /// <summary>The five best asks and bids of the focused symbol (the depth stream keeps them).</summary>
        public void RefreshDepth()
        {
            if (DealGrid.OnUi(this, RefreshDepth)) return;
            EntityCollection focused = FormMain.FocusedCollection;
            if (focused != null && focused.Symbol != symbol)
            {
                // The book comes for a newly focused symbol: the form follows it.
                RefreshSymbolName();
            }
            List<KeyValuePair<decimal, int>> asks, bids;
            // The lock on DicBid guards reads of both books here and in GetPrice; levels are
            // copied inside it and the labels are set outside.
            lock (EntityColAll.DicBid)
            {
                // The depth stream keeps one symbol's book; for any other symbol both lists stay
                // empty and every level shows "--".
                bool mine = symbol == WebSocketHelper.Symbol;
                // Asks ascending: asks[0], the lowest, goes to row 4 (卖一) and asks[4] to row 0;
                // bids descending put the highest at row 5.
                asks = mine ? EntityColAll.DicAsk.OrderBy(x => x.Key).Take(5).ToList() : new List<KeyValuePair<decimal, int>>();
                bids = mine ? EntityColAll.DicBid.OrderByDescending(x => x.Key).Take(5).ToList() : new List<KeyValuePair<decimal, int>>();
            }
            for (int i = 0; i < 5; i++)
            {
                // Rows 0-4 are 卖五..卖一, rows 5-9 买一..买五.
                SetLevel(4 - i, i < asks.Count ? (KeyValuePair<decimal, int>?)asks[i] : null);
                SetLevel(5 + i, i < bids.Count ? (KeyValuePair<decimal, int>?)bids[i] : null);
            }
            // A book that arrives before any price was found lets GetPrice take the best opposite
            // price now.
            if (!priceSet)
            {
                GetPrice();
            }
        }

        private void SetLevel(int row, KeyValuePair<decimal, int>? level)
        {
            lblBookPrice[row].Text = level.HasValue ? level.Value.Key.ToString("0.00") : "--";
            EntityCollection col = Collection();
            decimal preClose = col == null ? 0 : col.PreClose;
            // Colour compares the level with PreClose: an equal or empty level is white, a higher
            // one gets the up colour and a lower one the down colour. With no collection found
            // PreClose counts as 0, so every price shows as up.
            lblBookPrice[row].ForeColor = !level.HasValue || level.Value.Key == preClose ? EntityColAll.ColorWhite : level.Value.Key > preClose ? EntityColAll.ColorUp : EntityColAll.ColorDown;
            lblBookQty[row].Text = level.HasValue ? level.Value.Value.ToString() : "--";
        }
    }
}
