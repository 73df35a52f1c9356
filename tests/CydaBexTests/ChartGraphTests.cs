/*
 * Drives the K-line control and its chart through reflection: Ui.Field reads private fields, and
 * the protected OnPaint and OnClick are invoked so a test can paint into a bitmap and press
 * buttons without a user. Tests that need live data start an Exchange with a clock, place trades
 * through its server's market, and poll with Ui.Wait until the chart's rows and the k-line
 * websocket match what BLLClass returns for the same query. Other tests build a bare TestChart
 * from generated daily bars and check scrolling, zoom and paging by the visible-record numbers.
 * Some run the indicator classes on small tables with known answers. Drawing is checked by pixel
 * colours at the places the chart's own GetValueYPixel and column spacing give.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using CydaBex.KForm;
using CydaBex.Kline;
using DevExpress.XtraEditors;
using WebSocketSharp;
using Xunit;

namespace CydaBexTests
{
    /// <summary>The K-line chart (UCKline over ChartGraph): periods, live bars, indicators, depth, orders, zoom and scroll.</summary>
    public class ChartGraphTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test method, so Ui.FreshStart runs before each
        /// test.
        /// </summary>
        public ChartGraphTests() { Ui.FreshStart(); }

        /// <summary>A ChartGraph whose keys and wheel a test can press.</summary>
        private class TestChart : ChartGraph
        {
            /// <summary>
            /// A fixed size lets the chart lay out and paint without being placed on a form.
            /// </summary>
            public TestChart() { Width = 1000; Height = 600; }
            public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
            public void KeyUp(Keys k) { OnKeyUp(new KeyEventArgs(k)); }
            /// <summary>
            /// The wheel event is raised at the chart's centre (500, 300); 120 is one notch,
            /// positive to zoom in and negative to zoom out.
            /// </summary>
            public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 500, 300, delta)); }
        }

        /// <summary>
        /// Invokes ChartGraph's protected OnPaint through reflection, drawing onto a bitmap of the
        /// control's size, so pixels can be read without a screen.
        /// </summary>
        private static Bitmap Paint(ChartGraph c)
        {
            var bmp = new Bitmap(c.Width, c.Height);
            using (var g = Graphics.FromImage(bmp))
            {
                typeof(ChartGraph).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(c, new object[] { new PaintEventArgs(g, c.ClientRectangle) });
            }
            return bmp;
        }

        private static void Click(Control button)
        {
            // Raises the Click event as a user click would, without the button having to be
            // visible or focused.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        private static UCKline NewKline(Form form)
        {
            // Showing the form creates the handles, and docking sizes the control to the 1000 x
            // 700 client area; timer2 is stopped before that.
            var uc = new UCKline { Dock = DockStyle.Fill, symbol = "CY0001", productName = "云岭普洱" };
            Ui.Field<Timer>(uc, "timer2").Stop();
            form.ClientSize = new Size(1000, 700);
            form.Controls.Add(uc);
            form.Show();
            return uc;
        }

        private static bool KlineStreamOpen()
        {
            // The socket sits in a private static field; the check is true only once it exists and
            // is Open, which is how the tests know that a period switch has reconnected the
            // stream.
            var ws = (WebSocket)typeof(WebSocketHelper).GetField("wsKline", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return ws != null && ws.ReadyState == WebSocketState.Open;
        }

        private static void Trade(Exchange x, decimal price)
        {
            var market = Ui.Field<ExchangeServer.Server>(x, "server").Market;
            // Places a BUY LIMIT order for 10 units of CY0001 under the market's Sync lock; after
            // each call the tests wait for the current bar's VOL to rise by 10.
            lock (market.Sync) market.Place(market.UserById(100001), "CY0001", "BUY", "LIMIT", 10, price);
        }

        private static List<EntityKline> Days(int count, DateTime first)
        {
            var list = new List<EntityKline>();
            for (int i = 0; i < count; i++)
            {
                // Closes cycle through 10.0 to 10.6 every seven days. For example, i = 8 gives
                // close 10.1, open 10.05, high 10.2, low 10.0 and volume 108. The open is always
                // 0.05 below the close, so every bar rises unless a test changes it.
                decimal c = 10m + (i % 7) * 0.1m;
                list.Add(new EntityKline { TStartTime = first.AddDays(i), Open = c - 0.05m, High = c + 0.1m, Low = c - 0.1m, Close = c, Volume = 100 + i });
            }
            return list;
        }

        private static TestChart Candles(int days)
        {
            // The keys test below expects, on these settings, a first Left press to move 10 bars
            // and a repeat without KeyUp to move 20.
            var c = new TestChart { UseScrollAddSpeed = true };
            c.SetXScaleField("TTime");
            c.SetSrollStep(10, 10);
            int main = c.AddChartPanel(100);
            c.AddCandle("K", "OPEN", "HIGH", "LOW", "CLOSE", main, true);
            c.SetPanelType(main, ChartPanelType.K);
            c.addData(Days(days, new DateTime(2025, 1, 1)));
            return c;
        }

        [Fact]
        public void TimeShareAndEveryPeriod_LoadFromTheStandIn_AndTheCurrentBarFollowsTrades()
        {
            using (var x = new Exchange("09:00"))
            using (var form = new Form())
            {
                BLLClass.GetDesCollectionList();
                UCKline uc = NewKline(form);
                ChartGraph chart = Ui.Field<ChartGraph>(uc, "chartGraph1");
                uc.changeToLine();
                int dayBefore = BLLClass.GetKlines(null, "line", "1m", "CY0001").Count;
                // Waiting for the open stream as well as the rows ensures a later trade reaches
                // this chart.
                Ui.Wait(() => chart.dtAllMsg.Rows.Count == dayBefore && KlineStreamOpen());
                Assert.Equal("line", chart.chartType);

                Trade(x, 9.14m);
                // The lock keeps the test from reading rows while the chart is updating them; row
                // dayBefore is the minute bar the trade creates.
                Ui.Wait(() => { lock (chart.refresh_lock) return chart.dtAllMsg.Rows.Count == dayBefore + 1 && chart.dtAllMsg.Rows[dayBefore]["VOL"].ToString() == "10"; });
                Assert.Equal("9.14", chart.dtAllMsg.Rows[dayBefore]["CLOSE"]);
                Paint(chart);
                ChartPanel line = chart.dicChartPanel.Values.First();
                double prevClose = (double)EntityColAll.ListCollection.First(c => c.Symbol == "CY0001").PreClose;
                // After painting, the time-share scale is centred on the previous close. For a
                // PreClose of 9.10, the panel's max and min lie the same distance above and below
                // 9.10.
                Assert.Equal(prevClose, (line.MaxValue + line.MinValue) / 2, 6);

                // Each entry is "button field:interval": p[0] names the button to click and p[1]
                // is both the interval expected in intervalStr and the query for the expected row
                // count.
                var periods = new[] { "btn_min1:1m", "btn_min5:5m", "btn_min15:15m", "btn_min30:30m", "btn_min60:1h", "btn_day:1d", "btn_week:1w" };
                foreach (string[] p in periods.Select(s => s.Split(':')))
                {
                    int bars = BLLClass.GetKlines(null, "kline", p[1], "CY0001").Count;
                    Click(Ui.Field<SimpleButton>(uc, p[0]));
                    Ui.Wait(() => Ui.Field<string>(uc, "intervalStr") == p[1] && chart.dtAllMsg.Rows.Count == bars && KlineStreamOpen());
                    Assert.Equal(ChartPanelType.K, chart.dicChartPanel.Values.First().PanelType);
                }
                Assert.Equal("1w", Ui.Field<string>(uc, "lastClick"));

                Click(Ui.Field<SimpleButton>(uc, "btn_min60"));
                Ui.Wait(() => Ui.Field<string>(uc, "intervalStr") == "1h" && KlineStreamOpen());
                // After the hour button, lastClick reads "60m" while intervalStr reads "1h", so
                // the two fields are named differently for the same period.
                Assert.Equal("60m", Ui.Field<string>(uc, "lastClick"));
                int n = chart.dtAllMsg.Rows.Count;
                int volume = Convert.ToInt32(chart.dtAllMsg.Rows[n - 1]["VOL"]);
                Trade(x, 9.14m);
                Ui.Wait(() => chart.dtAllMsg.Rows[n - 1]["VOL"].ToString() == (volume + 10).ToString());
                // A trade inside the current hour adds its 10 to the last bar's VOL and adds no
                // row.
                Assert.Equal(n, chart.dtAllMsg.Rows.Count);
                WebSocketHelper.CloseKline();
                uc.Dispose();
            }
        }

        [Fact]
        public void DayThenWeekAtOnce_TheWeekIsShownAndStreamed()
        {
            using (var x = new Exchange("09:00"))
            using (var form = new Form())
            {
                UCKline uc = NewKline(form);
                ChartGraph chart = Ui.Field<ChartGraph>(uc, "chartGraph1");
                SimpleButton line = Ui.Field<SimpleButton>(uc, "btn_timeline"), day = Ui.Field<SimpleButton>(uc, "btn_day"), week = Ui.Field<SimpleButton>(uc, "btn_week");
                int weeks = BLLClass.GetKlines(null, "kline", "1w", "CY0001").Count;
                uc.changeToLine();
                for (int round = 0; round < 2; round++)
                {
                    Ui.Wait(() => chart.dtAllMsg.Rows.Count > 0 && KlineStreamOpen());
                    Click(day);
                    Click(week);
                    Ui.Wait(() => KlineStreamOpen() && Ui.Field<string>(uc, "intervalStr") == "1w");
                    System.Threading.Thread.Sleep(1000);
                    Ui.Wait(() => KlineStreamOpen());
                    Assert.Equal(weeks, chart.dtAllMsg.Rows.Count);
                    // The week bars fill the table, so row weeks - 1 is the current week the trade
                    // must add to.
                    int n = weeks, volume = Convert.ToInt32(chart.dtAllMsg.Rows[n - 1]["VOL"]);
                    Trade(x, 9.14m);
                    Ui.Wait(() => { lock (chart.refresh_lock) return chart.dtAllMsg.Rows[n - 1]["VOL"].ToString() == (volume + 10).ToString(); });
                    // Going back to the time line resets the control, so the second round repeats
                    // the race from the same state.
                    Click(line);
                }
                WebSocketHelper.CloseKline();
                uc.Dispose();
            }
        }

        [Fact]
        public void TimeShare_EachTradeInItsOwnMinute_AndANewMinuteMovesTheLineOn()
        {
            using (var x = new Exchange("2030-01-02 10:08"))
            using (var form = new Form())
            {
                Trade(x, 9.14m);
                ExchangeServer.Server.SetClock("2030-01-02 10:11");
                Trade(x, 9.14m);
                UCKline uc = NewKline(form);
                ChartGraph chart = Ui.Field<ChartGraph>(uc, "chartGraph1");
                uc.changeToLine();
                int rows = BLLClass.GetKlines(null, "line", "1m", "CY0001").Count;
                Ui.Wait(() => chart.dtAllMsg.Rows.Count == rows && KlineStreamOpen());
                ExchangeServer.Server.SetClock("2030-01-02 10:12");
                // With no trade in 10:12, the new minute still adds a row that carries the last
                // price 9.14 with volume 0.
                Ui.Wait(() => { lock (chart.refresh_lock) return chart.dtAllMsg.Rows.Count == rows + 1; });
                Assert.Equal("0", chart.dtAllMsg.Rows[rows]["VOL"].ToString());
                Assert.Equal("9.14", chart.dtAllMsg.Rows[rows]["CLOSE"].ToString());

                // After the close the time-share starts at the day's 09:30: slot i is minute i of the 240.
                ExchangeServer.Server.SetClock("2030-01-02 15:30");
                uc.changeToLine();
                Ui.Wait(() => chart.dtAllMsg.Rows.Count == 240);
                // Slot 38 is 09:30 plus 38 minutes, that is 10:08, so slots 38 to 42 cover 10:08
                // to 10:12. The two trades at 10:08 and 10:11 give 10, 0, 0, 10, 0.
                Assert.Equal(new[] { "10", "0", "0", "10", "0" }, Enumerable.Range(38, 5).Select(i => chart.dtAllMsg.Rows[i]["VOL"].ToString()));
                WebSocketHelper.CloseKline();
                uc.Dispose();
            }
        }

        [Fact]
        public void EachIndicatorButton_DrawsItsOwnComputation_OnItsPanel()
        {
            using (var x = new Exchange("09:00"))
            using (var form = new Form())
            {
                UCKline uc = NewKline(form);
                ChartGraph chart = Ui.Field<ChartGraph>(uc, "chartGraph1");
                uc.changeToLine();
                Ui.Wait(() => chart.dtAllMsg.Rows.Count > 0 && KlineStreamOpen());
                Click(Ui.Field<SimpleButton>(uc, "btn_day"));
                Ui.Wait(() => Ui.Field<string>(uc, "intervalStr") == "1d" && chart.dtAllMsg.Rows.Count > 50);
                WebSocketHelper.CloseKline();

                Panel buttons = Ui.Field<Panel>(uc, "panelIndictor");
                Assert.Equal(14, buttons.Controls.Count);
                // Exactly one indicator must exist after each click, so each button replaces the
                // previous indicator instead of adding to it.
                foreach (SimpleButton b in buttons.Controls.Cast<SimpleButton>().Reverse())
                {
                    Click(b);
                    Paint(chart);
                    IndEntity ie = chart.indicators.Single();
                    Assert.Equal(b.Tag.ToString(), ie.type.ToString().ToLower());
                    ChartPanel panel = chart.dicChartPanel[ie.panelID];
                    bool overlay = new[] { "boll", "ema", "vwap" }.Contains(b.Tag);
                    Assert.Equal(overlay ? ChartPanelType.K : ChartPanelType.Indicator, panel.PanelType);
                    // The day view already has two panels. An overlay (boll, ema, vwap) is drawn
                    // on the K panel, while any other indicator adds a third panel.
                    Assert.Equal(overlay ? 2 : 3, chart.dicChartPanel.Count);

                    var own = (Indicator)Activator.CreateInstance(ie.ind.GetType());
                    int rows = chart.dtAllMsg.Rows.Count;
                    // A fresh instance of the same indicator type is run over the same rows, from
                    // the bar before the first visible one. Its label for the newest point must
                    // differ from its label at -1 and must match the panel title, so the title
                    // shows the newest computed value.
                    own.update(chart.dtAllMsg, chart.firstVisibleRecord - 1, rows);
                    string label = own.getLable(own.getData()[0].data.Count - 1);
                    Assert.NotEqual(own.getLable(-1), label);
                    Assert.Equal(label, panel.TitleFieldList.Single(t => t.Field == ie.type.ToString()).DisplayName);
                    if (ie.type == IndicatorType.OBV)
                    {
                        // the newest step of the balance is the newest bar's volume
                        List<double> obv = ie.ind.getData()[0].data;
                        // OBV moves by exactly one bar's volume at each step, up or down, so the
                        // size of the last step equals the newest bar's VOL.
                        Assert.Equal(Convert.ToDouble(chart.dtAllMsg.Rows[rows - 1]["VOL"]), Math.Abs(obv[obv.Count - 1] - obv[obv.Count - 2]), 6);
                    }
                }
                uc.Dispose();
            }
        }

        [Fact]
        public void CandlesAndMacdHistogram_AreDrawnAtTheirBars()
        {
            using (var form = new Form())
            {
                UCKline uc = NewKline(form);
                ChartGraph chart = Ui.Field<ChartGraph>(uc, "chartGraph1");
                uc.CandleGraph();
                // CandleGraph sets up a chart whose only indicator is MACD, which the Single call
                // below relies on.
                uc.UpdateDataToGraph(Days(60, new DateTime(2025, 3, 1)));
                Bitmap bmp = Paint(chart);
                IndEntity macd = chart.indicators.Single();
                ChartPanel p = chart.dicChartPanel[macd.panelID];
                List<double> hist = macd.ind.getData()[0].data;
                int rows = chart.dtAllMsg.Rows.Count;
                int checkedBars = 0;
                for (int r = 30; r < rows; r++)
                {
                    // The histogram series ends at the last row, so row r is found counted back
                    // from its end.
                    double h = hist[hist.Count - rows + r];
                    int y0 = (int)chart.GetValueYPixel(p, 0), y1 = (int)chart.GetValueYPixel(p, h);
                    // Bars shorter than 4 pixels are skipped, because too few pixels lie between
                    // the zero line and the bar's end.
                    if (Math.Abs(y1 - y0) < 4) continue;
                    // Column centre for row r. For example, with firstVisibleRecord 1, axisSpace
                    // 10 and LeftPixSpace 50, row 30 is at 50 + 31 * 10 - 5 = 355.
                    int x = (int)(chart.LeftPixSpace + (r + 2 - chart.firstVisibleRecord) * chart.axisSpace - chart.axisSpace / 2);
                    int span = Math.Abs(y1 - y0) - 1, match = 0;
                    for (int y = Math.Min(y0, y1) + 1; y < Math.Max(y0, y1); y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (h > 0 ? c.R > 200 && c.G < 100 : c.G > 150 && c.R < 120) match++;
                    }
                    // More than half of the pixels strictly between zero and the bar's end must be
                    // red for a positive value, or green for a negative one.
                    Assert.True(match * 2 > span, "row " + r);
                    checkedBars++;
                }
                Assert.True(checkedBars > 5);
                ChartPanel k = chart.dicChartPanel.Values.First();
                for (int r = 0; r < rows; r += 5)
                {
                    int x = (int)(chart.LeftPixSpace + (r + 2 - chart.firstVisibleRecord) * chart.axisSpace - chart.axisSpace / 2) + 1;
                    double open = Convert.ToDouble(chart.dtAllMsg.Rows[r]["OPEN"]), close = Convert.ToDouble(chart.dtAllMsg.Rows[r]["CLOSE"]);
                    Color body = bmp.GetPixel(x, (int)chart.GetValueYPixel(k, (open + close) / 2));
                    // Every generated bar rises, and the body of a rising candle is expected to be
                    // red, sampled one pixel right of the column centre at the midpoint of open
                    // and close.
                    Assert.True(body.R > 180 && body.G < 60, "candle " + r + " " + body);
                }
                uc.Dispose();
            }
        }

        [Fact]
        public void LineStyleVolume_TakesItsCandlesColour_AndHighLowMarksSitOnTheirCandlesAfterABlank()
        {
            var c = new TestChart();
            c.SetXScaleField("TTime");
            int main = c.AddChartPanel(60);
            c.AddCandle("K", "OPEN", "HIGH", "LOW", "CLOSE", main, true);
            c.SetPanelType(main, ChartPanelType.K);
            int vol = c.AddChartPanel(40);
            c.AddHistogram("VOL", "", "K", vol);
            c.SetHistogramStyle("VOL", Color.Red, Color.Lime, 3, true);
            c.SetPanelType(vol, ChartPanelType.VOL);
            List<EntityKline> days = Days(40, new DateTime(2025, 1, 1));
            // Gives every even bar an open above its close, so even bars fall and odd bars rise.
            for (int i = 0; i < days.Count; i += 2) days[i].Open = days[i].Close + 0.05m;
            c.addData(days);
            c.Blank = 4;
            Bitmap bmp = Paint(c);
            // Same column centre as above, shifted right by Blank columns; with Blank = 4 every
            // bar moves four columns right.
            Func<int, float> barX = r => c.LeftPixSpace + (r + 2 - c.firstVisibleRecord + c.Blank) * c.axisSpace - c.axisSpace / 2;
            ChartPanel vp = c.dicChartPanel[vol];
            for (int r = 0; r < days.Count; r++)
            {
                // Samples each volume bar at half its height: a rising bar must be red and a
                // falling bar lime, as SetHistogramStyle set.
                Color px = bmp.GetPixel((int)barX(r), (int)c.GetValueYPixel(vp, (double)days[r].Volume / 2));
                bool rising = days[r].Close > days[r].Open;
                Assert.True(rising ? px.R > 200 && px.G < 100 : px.G > 200 && px.R < 100, "bar " + r + " " + px);
            }
            // the white pointer of the highest and of the lowest price starts at its candle
            ChartPanel k = c.dicChartPanel[main];
            CandleSeries cs = k.CandleSeriesList.Single();
            foreach (double[] mark in new[] { new double[] { cs.MaxRecord, (double)days[cs.MaxRecord].High }, new double[] { cs.MinRecord, (double)days[cs.MinRecord].Low } })
            {
                int x = (int)barX((int)mark[0]), y = (int)c.GetValueYPixel(k, mark[1]);
                // A near-white pixel must lie around the candle's own column at the high or low
                // price, so the marks move with the Blank offset.
                Assert.Contains(Enumerable.Range(-1, 9), i => { Color p = bmp.GetPixel(x - 1 + i % 3, y - 1 + i / 3); return p.R > 240 && p.G > 240 && p.B > 240; });
            }
        }

        private static DataTable Bars(int n, Func<int, double> close, double up, double down)
        {
            var t = new DataTable();
            foreach (string col in new[] { "OPEN", "HIGH", "LOW", "CLOSE", "VOL" }) t.Columns.Add(col, typeof(double));
            // Open equals close; high is up above and low is down below; VOL is 100 + i. For
            // example, Bars(40, ..., 0.2, 0.1) row 3 has close 10.3, high 10.5, low 10.2 and VOL
            // 103.
            for (int i = 0; i < n; i++) t.Rows.Add(close(i), close(i) + up, close(i) - down, close(i), 100 + i);
            return t;
        }

        [Fact]
        public void Cci_Obv_Trix_Ema_GiveTheirTextbookValues()
        {
            // a rise of 0.1 a bar, high 0.2 above and low 0.1 below the close: the typical price lies 0.95 above
            // its 20-bar average and 0.5 from it on average, so CCI = 0.95 / (0.015 * 0.5)
            var cci = new CciInd();
            // The rows from 30 to 39 each have a full 20-bar window, so all ten values checked
            // give 126.67 to two places.
            cci.update(Bars(40, i => 10 + 0.1 * i, 0.2, 0.1), 30, 39);
            List<double> v = cci.getData()[0].data;
            Assert.All(v.Skip(v.Count - 10), value => Assert.Equal(126.67, value, 2));

            // from the bar before i0, each bar up to i1 adds its volume (100 + row) on a rise, takes it on a fall,
            // keeps the balance on an unchanged close
            var obv = new ObvInd();
            obv.update(Bars(6, i => new[] { 10, 11, 10.5, 10.5, 10.8, 12 }[i], 0.1, 0.1), 1, 5);
            // Row 0 starts the balance at its volume 100. Row 1 rises (+101 = 201), row 2 falls
            // (-102 = 99), row 3 is unchanged (99), row 4 rises (+104 = 203) and row 5 rises (+105
            // = 308).
            Assert.Equal(new double[] { 100, 201, 99, 99, 203, 308 }, obv.getData()[0].data);

            // a steady rise of 1% a bar: the triple average rises 1% a bar too, from the first shown bar on
            DataTable rise = Bars(100, i => 10 * Math.Pow(1.01, i), 0.1, 0.1);
            var trix = new TrixInd();
            trix.update(rise, 60, 99);
            List<double> t = trix.getData()[0].data;
            Assert.All(t.Skip(t.Count - 40), value => Assert.InRange(value, 0.85, 1.01));
            // The value is a percentage, so a 1% rise a bar reads as 1.0.
            Assert.Equal(1.0, t[t.Count - 1], 2);

            // the EMA runs its warm-up bars too: at the first shown bar it is the EMA of the whole history
            EmaInd shown = new EmaInd(), whole = new EmaInd();
            shown.update(rise, 60, 99);
            whole.update(rise, 0, 99);
            List<double> e = shown.getData()[0].data, w = whole.getData()[0].data;
            // w[w.Count - 40] is the whole-history EMA at row 60, and e[e.Count - 40] is the first
            // value of the run that starts at row 60.
            Assert.Equal(w[w.Count - 40], e[e.Count - 40], 0.01);
        }

        [Fact]
        public void EveryIndicator_EndsAtTheLastRow_AlsoWhenI1IsPastIt()
        {
            DataTable bars = Bars(80, i => 10 + Math.Sin(i / 5.0), 0.2, 0.1);
            // Every Indicator subclass whose name ends in "Ind" is created through its
            // parameterless constructor, so any new indicator is checked as well.
            foreach (Type type in typeof(Indicator).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Indicator)) && t.Name.EndsWith("Ind")))
            {
                var atLast = (Indicator)Activator.CreateInstance(type);
                var past = (Indicator)Activator.CreateInstance(type);
                atLast.update(bars, 40, 79);
                // The table has 80 rows, so index 79 is the last; passing 82 must give the same
                // series, which means each indicator limits i1 to the rows it has.
                past.update(bars, 40, 82);
                Assert.True(atLast.getData().Count > 0, type.Name);
                Assert.Equal(past.getData().Select(m => m.data), atLast.getData().Select(m => m.data));
            }
        }

        [Fact]
        public void OpenOrders_AreDrawnAtTheirPrices()
        {
            using (var form = new Form())
            {
                UCKline uc = NewKline(form);
                ChartGraph chart = Ui.Field<ChartGraph>(uc, "chartGraph1");
                uc.CandleGraph();
                uc.UpdateDataToGraph(Days(60, new DateTime(2025, 3, 1)));
                // The generated bars range from 9.9 to 10.7, so both order prices fall inside the
                // panel's scale.
                uc.AddOpenOrder(new List<EntityDelegateOrder>
                {
                    new EntityDelegateOrder { symbol = "CY0001", side = "BUY", price = 10.05m, origQty = 300 },
                    new EntityDelegateOrder { symbol = "CY0001", side = "SELL", price = 10.55m, origQty = 200, executedQty = 50 },
                });
                Bitmap bmp = Paint(chart);
                ChartPanel main = chart.dicChartPanel.Values.First();
                // right of the 60 bars only the order lines cross the panel
                Func<double, Func<Color, bool>, int> count = (price, colour) =>
                {
                    int y = (int)Math.Round(chart.GetValueYPixel(main, price)), n = 0;
                    // Counts coloured pixels in a three-pixel band around the price's row, from
                    // 500 pixels into the panel to 5 pixels before its right edge.
                    for (int x = chart.LeftPixSpace + 500; x < chart.Width - chart.RightPixSpace - 5; x++)
                        for (int dy = -1; dy <= 1; dy++)
                            if (colour(bmp.GetPixel(x, y + dy))) n++;
                    return n;
                };
                Func<Color, bool> red = c => c.R > 200 && c.G < 100, green = c => c.G > 150 && c.R < 120;
                // The BUY line must be red with no green on its row, and the SELL line must be
                // green with no red, so colour depends on side.
                Assert.True(count(10.05, red) > 100);
                Assert.Equal(0, count(10.05, green));
                Assert.True(count(10.55, green) > 100);
                Assert.Equal(0, count(10.55, red));
                uc.Dispose();
            }
        }

        [Fact]
        public void Depth_EmptyBookDrawsAxesOnly_LevelsStepOutwardsSummed()
        {
            using (var form = new Form())
            {
                UCKline uc = NewKline(form);
                ChartGraph chart = Ui.Field<ChartGraph>(uc, "chartGraph1");
                // The book is shared static state, so it is emptied under the same lock at the
                // start and again at the end.
                lock (EntityColAll.DicBid)
                {
                    EntityColAll.DicAsk.Clear();
                    EntityColAll.DicBid.Clear();
                }
                uc.changeToDepth();
                Bitmap empty = Paint(chart);
                ChartPanel p = chart.dicChartPanel.Values.Single();
                // An empty book still gets a scale from 0 to 102.
                Assert.Equal(102, p.MaxValue, 6);
                Assert.Equal(0, p.MinValue);
                // Some pixel in the first 120 columns of row 8 must be bright, so the axes are
                // drawn even with no levels.
                Assert.Contains(Enumerable.Range(0, 120), i => empty.GetPixel(i, 8).GetBrightness() > 0.4f);

                lock (EntityColAll.DicBid)
                {
                    EntityColAll.DicAsk[10.05m] = 100;
                    EntityColAll.DicAsk[10.06m] = 300;
                    EntityColAll.DicBid[10.03m] = 200;
                    EntityColAll.DicBid[10.02m] = 500;
                }
                uc.callBackDepth("");
                Bitmap bmp = Paint(chart);
                // Bids are summed from the best price outwards: 10.03 gives 200, then 10.02 gives
                // 200 + 500 = 700. Asks give 100 at 10.05, then 100 + 300 = 400 at 10.06.
                Assert.Equal(new[] { 200d, 700d }, chart.Bidsum.Select(b => b.vol));
                Assert.Equal(new[] { 100d, 400d }, chart.Asksum.Select(a => a.vol));
                // 714 is the largest sum, 700, times 1.02, as the empty book's 102 is 100 times
                // 1.02.
                Assert.Equal(714, p.MaxValue, 6);
                int y = (int)chart.GetValueYPixel(p, 50);
                Color bid = bmp.GetPixel(chart.LeftPixSpace + 5, y), ask = bmp.GetPixel(chart.Width - chart.RightPixSpace - 5, y);
                Assert.True(bid.G > bid.R && bid.G > 30, bid.ToString());
                Assert.True(ask.R > ask.G && ask.R > 30, ask.ToString());
                Color gap = bmp.GetPixel(chart.Width / 2, y);
                // The middle of the chart at volume 50 lies between the best bid and the best ask,
                // so it must stay dark.
                Assert.True(gap.GetBrightness() < 0.1f, gap.ToString());
                lock (EntityColAll.DicBid)
                {
                    EntityColAll.DicAsk.Clear();
                    EntityColAll.DicBid.Clear();
                }
                uc.Dispose();
            }
        }

        [Fact]
        public void KeysScroll_HeldKeysSpeedUp_TheOldestBarAsksForMore_WheelZooms()
        {
            TestChart c = Candles(300);
            var asked = new List<string>();
            c.ReachLeftEdge += asked.Add;
            Paint(c);
            int visible = c.GetMaxVisibleRecord();
            Assert.Equal(300, c.LastVisibleRecord);
            // Records are numbered from 1, so the last of 300 bars is 300 and the first shown is
            // 300 - visible + 1.
            Assert.Equal(300 - visible + 1, c.firstVisibleRecord);

            c.Key(Keys.Left);
            Assert.Equal(290, c.LastVisibleRecord);
            c.Key(Keys.Left);
            // The second press without a KeyUp moves 20 bars, from 290 to 270; releasing the key
            // brings the step back to 10.
            Assert.Equal(270, c.LastVisibleRecord);
            c.KeyUp(Keys.Left);
            c.Key(Keys.Left);
            Assert.Equal(260, c.LastVisibleRecord);
            c.KeyUp(Keys.Left);
            for (int i = 0; i < 30; i++) { c.Key(Keys.Left); c.KeyUp(Keys.Left); }
            Assert.Equal(1, c.firstVisibleRecord);
            Assert.Equal(visible, c.LastVisibleRecord);
            // ReachLeftEdge is raised once, with the oldest bar's time in yyyyMMddHHmmss form,
            // even though many presses reach the edge.
            Assert.Equal(new[] { "20250101000000" }, asked);

            c.SetValue("CLOSE", 10m, new DateTime(2026, 1, 1));
            c.RefreshGraph();
            // A new bar added while the view is away from the newest bars leaves the view where it
            // is.
            Assert.Equal(visible, c.LastVisibleRecord);
            for (int i = 0; i < 40; i++) c.Key(Keys.Right);
            Assert.Equal(301, c.LastVisibleRecord);
            c.SetValue("CLOSE", 10m, new DateTime(2026, 1, 2));
            c.RefreshGraph();
            // Once the view shows the newest bar, a further new bar moves it on to 302.
            Assert.Equal(302, c.LastVisibleRecord);

            c.Wheel(120);
            // One notch in shows 10 fewer bars and keeps the newest bar in place.
            Assert.Equal(visible - 10, c.GetMaxVisibleRecord());
            Assert.Equal(302, c.LastVisibleRecord);
            for (int i = 0; i < 40; i++) c.Wheel(-120);
            Assert.Equal(1, c.firstVisibleRecord);
            // Zooming out stops once all 302 bars fit, so the first visible record is 1.
            Assert.InRange(c.GetMaxVisibleRecord(), 302, 311);
        }

        [Fact]
        public void AddData_PutsOnlyOlderBarsFirst_AndKeepsTheViewOnTheSameBars()
        {
            TestChart c = Candles(200);
            var asked = new List<string>();
            c.ReachLeftEdge += asked.Add;
            Paint(c);
            for (int i = 0; i < 30; i++) { c.Key(Keys.Left); c.KeyUp(Keys.Left); }
            int first = c.firstVisibleRecord, last = c.LastVisibleRecord;
            Assert.Equal(1, first);

            List<EntityKline> page = Days(55, new DateTime(2024, 11, 12));
            // The page ends on 2025-01-05, so its last five days repeat bars the chart already
            // has.
            Assert.Equal(new DateTime(2025, 1, 5), page.Last().TStartTime);
            c.addData(page);
            // 200 bars plus the 50 older days make 250 rows; the five repeated days are not added
            // again.
            Assert.Equal(250, c.dtAllMsg.Rows.Count);
            Assert.Equal("20241112000000", c.dtAllMsg.Rows[0]["TTime"]);
            Assert.Equal("20250101000000", c.dtAllMsg.Rows[50]["TTime"]);
            // The page's bar for 2025-01-01 has close 10 + (50 % 7) * 0.1 = 10.1, but the row
            // keeps the existing 10, so bars already loaded are not overwritten. Trimming zeros
            // turns a decimal such as "10.00" into "10".
            Assert.Equal("10", c.dtAllMsg.Rows[50]["CLOSE"].ToString().TrimEnd('0').TrimEnd('.'));
            Assert.Equal(first + 50, c.firstVisibleRecord);
            // Both ends of the view move by the 50 inserted rows, so the same bars stay on screen.
            Assert.Equal(last + 50, c.LastVisibleRecord);

            for (int i = 0; i < 10; i++) { c.Key(Keys.Left); c.KeyUp(Keys.Left); }
            // Scrolling back to the new left edge raises ReachLeftEdge again, now with the new
            // oldest time.
            Assert.Equal(new[] { "20250101000000", "20241112000000" }, asked);
        }
    }
}
