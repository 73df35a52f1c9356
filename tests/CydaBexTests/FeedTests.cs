using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydaBex;
using CydaBex.baseForm;
using CydaBex.Entity;
using CydaBex.KForm;
using CydaBex.Kline;
using DevExpress.XtraEditors;
using Xunit;

namespace CydaBexTests
{
    /// <summary>The quote list, collection, chart host, depth and open orders in the logged-in main window, fed by the stand-in.</summary>
    public class FeedTests
    {
        /// <summary>
        /// Binding flags that find a member whether it is public or not.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public FeedTests() { Ui.FreshStart(); }

        private static FormMain LogIn(FrmLogin login)
        {
            login.Show();
            Ui.LogIn(login, "100001", "123456");
            FormMain main = FormMain.Instance;
            // The 15 passed to Ui.Wait sets a longer wait limit for the first load: three rows,
            // CY0001 selected and three sockets open.
            Ui.Wait(() => Grid(main).RowCount == 3 && WebSocketHelper.Symbol == "CY0001" && Open("wsList") && Open("wsDepth") && Open("wsPrivate"), 15);
            return main;
        }

        private static bool Open(string stream, string symbol = null)
        {
            // Reads WebSocketHelper's named private static socket. If a symbol is given, the
            // socket's URL query must also carry symbol=<symbol>.
            var ws = (WebSocketSharp.WebSocket)typeof(WebSocketHelper).GetField(stream, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return ws != null && ws.ReadyState == WebSocketSharp.WebSocketState.Open && (symbol == null || ws.Url.Query.Contains("symbol=" + symbol));
        }

        private static void Close(FormMain main)
        {
            Ui.Answer("btnYes", () => main.Close());
            Exchange.StopClientTimers();
        }

        private static frmList List(FormMain main) { return Ui.Field<frmList>(main, "frmList"); }
        private static DataGridView Grid(FormMain main) { return Ui.Field<DataGridView>(List(main), "gridControl1"); }
        private static frmkline Host(FormMain main) { return Ui.Field<frmkline>(main, "frmkline"); }
        private static ChartGraph Chart(FormMain main) { return Ui.Field<ChartGraph>(Ui.Field<UCKline>(Host(main), "ucKline1"), "chartGraph1"); }

        private static void Key(FormMain main, Keys key)
        {
            // Runs FormMain_KeyDown directly with the main form as sender.
            typeof(FormMain).GetMethod("FormMain_KeyDown", Any).Invoke(main, new object[] { main, new KeyEventArgs(key) });
        }

        private static void Invoke(Control c, string method, EventArgs e)
        {
            // Calls a single-argument On method by name, public or not, on the control's runtime
            // type.
            c.GetType().GetMethod(method, Any).Invoke(c, new object[] { e });
        }

        /// <summary>The shown text of a symbol's cell in the list ("" when the symbol is not listed).</summary>
        private static string Cell(FormMain main, string symbol, string caption)
        {
            DataGridView g = Grid(main);
            // Columns are found by header text; First throws if no column has that caption.
            int col = g.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == caption).Index;
            int code = g.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "代码").Index;
            // Cell values are read as strings, so the symbol match and the returned text are the
            // grid's shown text.
            DataGridViewRow row = g.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[code].Value == symbol);
            return row == null ? "" : (string)row.Cells[col].Value;
        }

        private static void Focus(FormMain main, string symbol)
        {
            DataGridView g = Grid(main);
            // Takes column 1 as the symbol column and throws if no row has the symbol.
            int row = Enumerable.Range(0, g.RowCount).First(i => (string)g.Rows[i].Cells[1].Value == symbol);
            g.CurrentCell = g.Rows[row].Cells[0];
        }

        /// <summary>
        /// Searches child controls recursively and returns the first match's text.
        /// </summary>
        private static string Text(Control host, string name) { return host.Controls.Find(name, true)[0].Text; }

        private static ExchangeServer.Market Market(Exchange x) { return Ui.Field<ExchangeServer.Server>(x, "server").Market; }

        private static void Place(Exchange x, int user, string symbol, string side, int qty, decimal price)
        {
            var m = Market(x);
            lock (m.Sync) m.Place(m.UserById(user), symbol, side, "LIMIT", qty, price);
        }

        private static void Open(FormMain main, string symbol)
        {
            // Enter on the focused row opens the chart host for that symbol.
            Focus(main, symbol);
            Key(main, Keys.Enter);
            // the time-share loads in the background and opens the K-line stream last: a period clicked before would be undone
            Ui.Wait(() => Host(main) != null && Ui.Field<Label>(Host(main), "lblName").Text.Contains(symbol) && Open("wsKline", symbol));
        }

        [Fact]
        public void QuoteList_TradesChangeLastPriceChangeAndVolume()
        {
            using (var x = new Exchange("10:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = LogIn(login);
                Assert.Equal("--", Cell(main, "CY0002", "最新"));
                // The buy at 32.37 is the only trade, so volume and 外盘 both equal its 150.
                Place(x, 100002, "CY0002", "BUY", 150, 32.37m);
                // the feed thread writes the row's fields one by one, the change rate last
                Ui.Wait(() => Cell(main, "CY0002", "涨幅") == "0.06%");
                // Change 0.02 means a previous close of 32.35, and 0.02 / 32.35 ≈ 0.0618% shows as
                // 0.06%.
                Assert.Equal("32.37", Cell(main, "CY0002", "最新"));
                Assert.Equal("0.02", Cell(main, "CY0002", "涨跌"));
                Assert.Equal("150", Cell(main, "CY0002", "成交量"));
                Assert.Equal("150", Cell(main, "CY0002", "外盘"));
                Close(main);
            }
        }

        [Fact]
        public void CollectionList_F10ShowsThePortfolio_AddAndRemoveReachTheServer_KeptWhileTheServerIsDown()
        {
            using (var x = new Exchange("10:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = LogIn(login);
                var menu = Ui.Field<ContextMenuStrip>(List(main), "menuPortfolio");
                // F10 switches the list between all symbols and the collection.
                Key(main, Keys.F10);
                Assert.True(List(main).IsCollection);
                Assert.Equal(new[] { "CY0001", "CY0003" }, EntityColAll.ListPortfoliosCollection.Select(c => c.Symbol));
                Assert.Equal(2, Grid(main).RowCount);

                Focus(main, "CY0003");
                Ui.Field<ToolStripMenuItem>(List(main), "menuDelete").PerformClick();
                // Removing CY0003 from the collection leaves one row.
                Ui.Wait(() => Grid(main).RowCount == 1);
                Key(main, Keys.F10);
                Assert.False(List(main).IsCollection);
                Focus(main, "CY0002");
                Ui.Field<ToolStripMenuItem>(List(main), "menuAdd").PerformClick();
                Ui.Wait(() => EntityColAll.ListPortfoliosCollection.Count == 2);
                Key(main, Keys.F10);
                Assert.Equal("和田籽料", Cell(main, "CY0002", "名称"));
                Assert.Equal("", Cell(main, "CY0003", "名称"));
                var m = Market(x);
                lock (m.Sync) Assert.Equal(new[] { "CY0001", "CY0002" }, m.UserById(100001).portfolios);

                // no answer from the server: the collection stays as it was
                x.Dispose();
                BLLClass.GetPortfolios();
                Assert.Equal(new[] { "CY0001", "CY0002" }, EntityColAll.ListPortfoliosCollection.Select(c => c.Symbol));
                using (new Exchange("10:00", x.Port)) Close(main);
            }
        }

        [Fact]
        public void Chart_EnterAndDoubleClickOpen_EscBack_PageDownUpMove()
        {
            using (new Exchange("10:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = LogIn(login);
                Open(main, "CY0002");
                Assert.False(EntityColAll.IsList);
                Assert.False(List(main).Visible);
                Assert.Equal("CY0002", WebSocketHelper.Symbol);

                Key(main, Keys.Escape);
                Assert.True(EntityColAll.IsList);
                Assert.True(List(main).Visible && !Host(main).Visible);
                // Escape returns to the list with the opened row, index 1, still focused.
                Assert.Equal(1, Grid(main).CurrentCell.RowIndex);

                // A double-click on row 2 opens CY0003.
                Invoke(Grid(main), "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 2));
                Ui.Wait(() => Ui.Field<Label>(Host(main), "lblName").Text.Contains("CY0003"));
                // PageDown from the last row wraps to CY0001.
                Key(main, Keys.PageDown);
                Ui.Wait(() => Ui.Field<Label>(Host(main), "lblName").Text.Contains("CY0001"));
                System.Threading.Thread.Sleep(600);
                Key(main, Keys.PageUp);
                // PageUp goes back to CY0003, and the socket symbol follows the chart.
                Ui.Wait(() => Ui.Field<Label>(Host(main), "lblName").Text.Contains("CY0003") && WebSocketHelper.Symbol == "CY0003");
                Close(main);
            }
        }

        [Fact]
        public void ChartPeriods_LoadInTheHost_AndTheCurrentBarFollowsTrades()
        {
            using (var x = new Exchange("10:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = LogIn(login);
                Open(main, "CY0001");
                UCKline uc = Ui.Field<UCKline>(Host(main), "ucKline1");
                ChartGraph chart = Chart(main);
                foreach (string p in new[] { "btn_min5:5m", "btn_week:1w", "btn_day:1d" })
                {
                    string[] s = p.Split(':');
                    // The expected bar count comes from the same BLL request the chart makes for
                    // that interval.
                    int bars = BLLClass.GetKlines(null, "kline", s[1], "CY0001").Count;
                    Invoke(Ui.Field<SimpleButton>(uc, s[0]), "OnClick", EventArgs.Empty);
                    // A period counts as loaded only when intervalStr matches and the table has as
                    // many rows as the request returned.
                    Ui.Wait(() => Ui.Field<string>(uc, "intervalStr") == s[1] && chart.dtAllMsg.Rows.Count == bars);
                }
                int n = chart.dtAllMsg.Rows.Count;
                System.Threading.Thread.Sleep(500);
                Place(x, 100002, "CY0001", "BUY", 10, 9.14m);
                // The table is read under refresh_lock, and the new trade starts one more bar
                // closing at 9.14.
                Ui.Wait(() => { lock (chart.refresh_lock) return chart.dtAllMsg.Rows[chart.dtAllMsg.Rows.Count - 1]["CLOSE"].ToString() == "9.14"; });
                Assert.Equal(n + 1, chart.dtAllMsg.Rows.Count);
                Close(main);
            }
        }

        [Fact]
        public void Indicators_SwitchOnFromTheHostedButtons()
        {
            using (new Exchange("10:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = LogIn(login);
                Open(main, "CY0001");
                UCKline uc = Ui.Field<UCKline>(Host(main), "ucKline1");
                ChartGraph chart = Chart(main);
                Invoke(Ui.Field<SimpleButton>(uc, "btn_day"), "OnClick", EventArgs.Empty);
                // Day bars are loaded first, with more than 30 rows, so the indicators have data.
                Ui.Wait(() => Ui.Field<string>(uc, "intervalStr") == "1d" && chart.dtAllMsg.Rows.Count > 30);
                Invoke(Ui.Field<SimpleButton>(uc, "btn_rsi"), "OnClick", EventArgs.Empty);
                // RSI goes on the indicator panel.
                Assert.Contains(chart.indicators, i => i.type == IndicatorType.RSI && i.panelID == Ui.Field<int>(uc, "indictorPanelID"));
                Invoke(Ui.Field<SimpleButton>(uc, "btn_boll"), "OnClick", EventArgs.Empty);
                // BOLL goes on the main panel, and after switching no RSI entry is left.
                Assert.Contains(chart.indicators, i => i.type == IndicatorType.BOLL && i.panelID == Ui.Field<int>(uc, "mainPanelID"));
                Assert.DoesNotContain(chart.indicators, i => i.type == IndicatorType.RSI);
                Close(main);
            }
        }

        [Fact]
        public void Depth_BookChartAndTickerFollowTheStandIn_EvenWhenASideEmpties()
        {
            using (var x = new Exchange("10:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = LogIn(login);
                Open(main, "CY0003");
                frmkline host = Host(main);
                Invoke(Ui.Field<SimpleButton>(host, "btnDepth"), "OnClick", EventArgs.Empty);
                Assert.Equal("depth", Chart(main).IsKlineOrDepth);
                // Before any order, level 5 shows 7.37 and level 4 shows 7.39, and the depth
                // socket is on CY0003.
                Ui.Wait(() => Text(host, "lblLevelPrice5") == "7.37" && Open("wsDepth", "CY0003"));
                Assert.Equal("7.39", Text(host, "lblLevelPrice4"));

                // A 700-unit sell at 7.38 becomes the new level 4, in both the labels and the
                // chart's asks.
                Place(x, 900001, "CY0003", "SELL", 700, 7.38m);
                Ui.Wait(() => Text(host, "lblLevelPrice4") == "7.38");
                Assert.Equal("700", Text(host, "lblLevelQty4"));
                Assert.Contains(Chart(main).Asks, a => a.price == 7.38 && a.vol == 700);

                // every bid taken: the book shows none, the ticker the last fill
                Place(x, 900001, "CY0003", "SELL", 9300, 7.32m);
                Ui.Wait(() => Text(host, "lblLevelPrice5") == "--");
                Assert.Empty(Chart(main).Bids);
                ListView ticker = Ui.Field<ListView>(host, "listTrades");
                Ui.Wait(() => ticker.Items.Count == 6);
                // The newest ticker row is the 7.32 fill of 3000.
                Assert.Equal(new[] { "7.32", "3000" }, new[] { ticker.Items[0].SubItems[1].Text, ticker.Items[0].SubItems[2].Text });
                Close(main);
            }
        }

        [Fact]
        public void OpenOrders_AreDrawnOnTheChart_AndGoWhenCancelled()
        {
            using (new Exchange("10:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = LogIn(login);
                Open(main, "CY0001");
                ChartGraph chart = Chart(main);
                BLLClass.TakeOrder("CY0001", "SELL", "LIMIT", 100, 9.30m);
                // The order reaches the chart's openOrder list with its side, quantity and price.
                Ui.Wait(() => chart.openOrder.Count == 1);
                EntityDelegateOrder order = chart.openOrder[0];
                Assert.Equal(new object[] { "SELL", 100, 9.30m }, new object[] { order.side, order.origQty, order.price });

                // Cancelling through the BLL removes it from the chart.
                BLLClass.DeleteOrder("CY0001", order.orderId);
                Ui.Wait(() => chart.openOrder.Count == 0);
                Close(main);
            }
        }
    }
}
