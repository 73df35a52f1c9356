/*
 * Hosts a candlestick chart control: it switches between day and week candle views, picks the
 * lower indicator panel and styles the toolbar buttons. A period button click stops the running
 * kline stream and records the new period in lastClick. If the time-line layout was showing, it
 * rebuilds the candle layout. A background task then loads bars under klineLoadLock, pushes them
 * into chartGraph1 through UpdateDataToGraph and starts a WebSocketHelper stream for that period.
 * Layout builders such as CandleGraph and InitLineGraph rebuild the chart panels and keep
 * mainPanelID, volumePanelID and indictorPanelID for later titles, interval settings and SetValue
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using CydaBex.baseForm;
using System.Web.Script.Serialization;
using CydaBex.Kline;
using CydaBex.Entity;
using log4net;

namespace CydaBex.KForm
{
    public partial class UCKline : UserControl
    {

        /// <summary>
        /// Switches to daily candles. Clicking the period that is already active does nothing, so
        /// no data is reloaded and no stream is restarted.
        /// </summary>
        private void btn_day_Click(object sender, EventArgs e)
        {
            if (lastClick != string.Empty && lastClick == "1d")
            {                return;
            }
            // The old stream is stopped before any new one is opened, so two periods never feed
            // the chart at once from this handler.
            StopKlineStreamer();
            // The time-line layout has different panels and series, so the candle layout is
            // rebuilt before daily bars are written into it.
            if (lastClick == "line")
            {                CandleGraph();
            }
            socketReady = false;
            // lastClick is set on the UI thread before the task starts, so the task can tell
            // whether a later click has replaced this one.
            lastClick = "1d";
            this.chartType = "kline";
            this.chartGraph1.MainPanelType = ChartPanelType.K;
            SetKBtnStyle(btn_day);
            // Loading runs off the UI thread; UpdateDataToGraph marshals the only control-enabling
            // step back with BeginInvoke.
            Task.Factory.StartNew(() =>
            {
                // klineLoadLock runs loads one at a time. If the user clicks day and then week
                // quickly, the queued day task sees lastClick is "1w" and quits without loading or
                // streaming.
                lock (klineLoadLock)
                {
                    if (lastClick != "1d")
                    {
                        return;
                    }
                    // GetKlineDataDay fills the listData field, which is read on the next line, so
                    // this order must be kept.
                    GetKlineDataDay();
                    UpdateDataToGraph(listData);
                    // The stream is started only after the history is drawn, while the lock is
                    // still held.
                    this.streamer(symbol, "1d");
                }
            }); ;
        }
        /// <summary>
        /// Weekly counterpart of btn_day_Click, with the same early return, stream stop, layout
        /// rebuild and guarded background load, using "1w" as the period key.
        /// </summary>
        private void btn_week_Click(object sender, EventArgs e)
        {
            if (lastClick != string.Empty && lastClick == "1w")
            {
                return;
            }            StopKlineStreamer();
            if (lastClick == "line")
            {                CandleGraph();
            }
            socketReady = false;
            this.chartGraph1.MainPanelType = ChartPanelType.K;
            lastClick = "1w";
            this.chartType = "kline";
            SetKBtnStyle(btn_week);
            Task.Factory.StartNew(() =>
           {
               lock (klineLoadLock)
               {
                   // The same stale-click check as the daily handler: a newer period click makes
                   // this task return without touching listData or the stream.
                   if (lastClick != "1w")
                   {
                       return;
                   }
                   GetKlineDataWeek();
                   UpdateDataToGraph(listData);
                   streamer(symbol, "1w");
               }
           }); ;
        }
        private void btn_kline_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Maps the clicked button's Tag to an IndicatorType. Any tag not listed falls back to
        /// MACD, so a mistyped tag silently shows MACD.
        /// </summary>
        private void btn_Indicator_Click(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.SimpleButton btn = (sender as DevExpress.XtraEditors.SimpleButton);
            IndicatorType type;
            switch (btn.Tag.ToString())
            {
                case "macd":
                    type = IndicatorType.MACD;
                    break;
                case "kdj":
                    type = IndicatorType.KDJ;
                    break;
                case "boll":
                    type = IndicatorType.BOLL;
                    break;
                case "ema":
                    type = IndicatorType.EMA;
                    break;
                case "trix":
                    type = IndicatorType.TRIX;
                    break;
                case "stochrsi":
                    type = IndicatorType.StochRSI;
                    break;
                case "rsi":
                    type = IndicatorType.RSI;
                    break;
                case "emv":
                    type = IndicatorType.EMV;
                    break;
                case "dmi":
                    type = IndicatorType.DMI;
                    break;
                case "wr":
                    type = IndicatorType.WR;
                    break;
                case "obv":
                    type = IndicatorType.OBV;
                    break;
                case "mtm":
                    type = IndicatorType.MTM;
                    break;
                case "cci":
                    type = IndicatorType.CCI;
                    break;
                case "vwap":
                    type = IndicatorType.VWAP;
                    break;
                default:
                    type = IndicatorType.MACD;
                    break;
            }
            // Re-clicking the current indicator returns before any restyling or panel rebuild.
            if (type == indicatorType)
                return;
            // The new button is highlighted and the one in lastClickBtn is dimmed. lastClickBtn is
            // then replaced so the next click dims this one.
            SetIndictorBtnStyle(btn, lastClickBtn);
            lastClickBtn = btn;

            // indicatorType is updated only after changeIndicator runs, so during that call it
            // still holds the old indicator.
            changeIndicator(type);
            indicatorType = type;
        }

        /// <summary>
        /// Highlights the button given and dims the other seven period buttons. It matches on the
        /// control's Name, so a renamed button falls to the default branch and no style changes.
        /// </summary>
        private void SetKBtnStyle(DevExpress.XtraEditors.SimpleButton btn)
        {
            switch (btn.Name)
            {
                case "btn_timeline":
                    btnKClickStyle(this.btn_timeline);
                    btnKUnclickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_week);
                    break;
                case "btn_min1":
                    btnKClickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_timeline);
                    btnKUnclickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_week);
                    break;
                case "btn_min5":
                    btnKClickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_timeline);
                    btnKUnclickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_week);
                    break;
                case "btn_min15":
                    btnKClickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_timeline);
                    btnKUnclickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_week);
                    break;
                case "btn_min30":
                    btnKClickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_timeline);
                    btnKUnclickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_week);
                    break;
                case "btn_min60":
                    btnKClickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_timeline);
                    btnKUnclickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_week);
                    break;
                case "btn_day":
                    btnKClickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_timeline);
                    btnKUnclickStyle(this.btn_week);
                    break;
                case "btn_week":
                    btnKClickStyle(this.btn_week);
                    btnKUnclickStyle(this.btn_min1);
                    btnKUnclickStyle(this.btn_min5);
                    btnKUnclickStyle(this.btn_min15);
                    btnKUnclickStyle(this.btn_min30);
                    btnKUnclickStyle(this.btn_min60);
                    btnKUnclickStyle(this.btn_day);
                    btnKUnclickStyle(this.btn_timeline);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Highlights the chosen indicator button. The previous one is dimmed only if it exists;
        /// lastClickBtn is null before the first selection.
        /// </summary>
        private void SetIndictorBtnStyle(DevExpress.XtraEditors.SimpleButton clickBtn, DevExpress.XtraEditors.SimpleButton unClickBtn)
        {
            btnIndicatorClickStyle(clickBtn);
            if (unClickBtn != null)
            {
                btnIndicatorUnclickStyle(unClickBtn);
            }
        }
        /// <summary>
        /// Selected period buttons differ from the rest only by text colour; the background is left
        /// unchanged.
        /// </summary>
        private void btnKClickStyle(DevExpress.XtraEditors.SimpleButton btn)
        {
            btn.Appearance.ForeColor = Color.FromArgb(108, 189, 255);
        }
        private void btnKUnclickStyle(DevExpress.XtraEditors.SimpleButton btn)
        {            btn.Appearance.ForeColor = Color.FromArgb(183, 183, 183);
        }
        /// <summary>
        /// Indicator buttons show selection through background and border colour, using a lighter
        /// grey than btnIndicatorUnclickStyle.
        /// </summary>
        private void btnIndicatorClickStyle(DevExpress.XtraEditors.SimpleButton btn)
        {
            btn.Appearance.BackColor = Color.FromArgb(73, 73, 73);
            btn.Appearance.BackColor2 = Color.FromArgb(73, 73, 73);
            btn.Appearance.BorderColor = Color.FromArgb(73, 73, 73);
        }
        private void btnIndicatorUnclickStyle(DevExpress.XtraEditors.SimpleButton btn)
        {
            btn.Appearance.BackColor = Color.FromArgb(51, 51, 51);
            btn.Appearance.BackColor2 = Color.FromArgb(51, 51, 51);
            btn.Appearance.BorderColor = Color.FromArgb(51, 51, 51);
        }        public void UpdateDataToGraph(object data)
        {
            // refresh_lock is the same lock the layout builders take, so data is never written
            // while panels are being rebuilt.
            lock (chartGraph1.refresh_lock)
            {
                // DtAllMsg is cleared first, so each call fully replaces the previous history
                // instead of appending to it.
                chartGraph1.DtAllMsg.Clear();
                List<EntityKline> klineList = data as List<EntityKline>;
                this.chartGraph1.SetTitle(mainPanelID, title);
                chartGraph1.SetTitle(volumePanelID, "VOL(5,10)");
                chartGraph1.SetTitle(indictorPanelID, indictorTitle);
                // All three panels get the same interval type. Any Interval other than Minute, Day
                // or Week leaves the panels' previous setting in place.
                switch (Interval)
                {
                    case IntervalType.Minute:
                        chartGraph1.SetIntervalType(mainPanelID, IntervalType.Minute);
                        chartGraph1.SetIntervalType(volumePanelID, IntervalType.Minute);
                        chartGraph1.SetIntervalType(indictorPanelID, IntervalType.Minute);
                        break;
                    case IntervalType.Day:
                        chartGraph1.SetIntervalType(mainPanelID, IntervalType.Day);
                        chartGraph1.SetIntervalType(volumePanelID, IntervalType.Day);
                        chartGraph1.SetIntervalType(indictorPanelID, IntervalType.Day);
                        break;
                    case IntervalType.Week:
                        chartGraph1.SetIntervalType(mainPanelID, IntervalType.Week);
                        chartGraph1.SetIntervalType(volumePanelID, IntervalType.Week);
                        chartGraph1.SetIntervalType(indictorPanelID, IntervalType.Week);
                        break;
                    default:
                        break;
                }
                chartGraph1.RefreshGraph();
                // Each bar sets OPEN, HIGH, LOW, CLOSE and VOL values keyed by start time; these
                // keys must match the field names used when the series were added.
                for (int i = 0; i <= klineList.Count - 1; i++)
                {
                    EntityKline entity = klineList[i];
                    this.chartGraph1.SetValue("OPEN", entity.Open, entity.TStartTime);
                    this.chartGraph1.SetValue("HIGH", entity.High, entity.TStartTime);
                    this.chartGraph1.SetValue("LOW", entity.Low, entity.TStartTime);
                    this.chartGraph1.SetValue("CLOSE", entity.Close, entity.TStartTime);
                    this.chartGraph1.SetValue("VOL", entity.Volume, entity.TStartTime);
                    // Typical price: for Low 10, Close 12, High 14 the value is (10 + 12 + 14) / 3
                    // = 12.
                    double value = (Convert.ToDouble(entity.Low) + Convert.ToDouble(entity.Close) + Convert.ToDouble(entity.High)) / 3;
                    this.chartGraph1.SetValue("(CLOSE+HIGH+LOW)/3", value, entity.TStartTime);
                }
                // RefreshGraph runs again after all values are set; the call before the loop only
                // applied the titles and interval settings.
                this.chartGraph1.RefreshGraph();

                // This method is called from the click handlers' background tasks, so enabling the
                // control is posted to the UI thread when needed.
                if (this.chartGraph1.InvokeRequired)
                {
                    this.chartGraph1.BeginInvoke(new MethodInvoker(() => this.chartGraph1.Enabled = true));
                }
                else
                {
                    this.chartGraph1.Enabled = true;
                }
            }
        }        public void CandleGraph()        {
            lock (chartGraph1.refresh_lock)
            {
                chartGraph1.Focus();
                this.chartGraph1.IsKlineOrDepth = "kline";
                this.chartGraph1.chartType = "kline";
                // ResetNullGraph clears the old panels first. Panel IDs from an earlier layout are
                // replaced below, and code that uses the three ID fields depends on this.
                chartGraph1.ResetNullGraph();
                chartGraph1.UseScrollAddSpeed = true;
                chartGraph1.SetXScaleField("TTime");
                this.chartGraph1.CanDragSeries = true;
                chartGraph1.SetSrollStep(10, 10);
                this.chartGraph1.ShowLeftScale = true;
                this.chartGraph1.ShowRightScale = true;
                this.chartGraph1.LeftPixSpace = 60;
                this.chartGraph1.RightPixSpace = 60;

                this.mainPanelID = chartGraph1.AddChartPanel(50);
                string candleName = "K线图-1";
                // The candle series name is reused when the volume histogram is added, which links
                // the two panels.
                chartGraph1.AddCandle(candleName, "OPEN", "HIGH", "LOW", "CLOSE", mainPanelID, true);
                chartGraph1.AddSimpleMovingAverage("K-MA1", "MA5", "CLOSE", 5, mainPanelID);
                chartGraph1.SetTrendLineStyle("K-MA1", ColorTranslator.FromHtml("#f6bc01"), ColorTranslator.FromHtml("#f6bc01"), 1, System.Drawing.Drawing2D.DashStyle.Solid, mainPanelID);
                chartGraph1.AddSimpleMovingAverage("K-MA2", "MA10", "CLOSE", 10, mainPanelID);
                chartGraph1.SetTrendLineStyle("K-MA2", ColorTranslator.FromHtml("#f11ac3"), ColorTranslator.FromHtml("#f11ac3"), 1, System.Drawing.Drawing2D.DashStyle.Solid, mainPanelID);
                // The main panel's Y scale comes from HIGH and LOW only, so the averages do not
                // stretch the price range.
                chartGraph1.SetYScaleField(mainPanelID, new string[] { "HIGH", "LOW" });
                chartGraph1.SetPanelType(this.mainPanelID, ChartPanelType.K);
                this.volumePanelID = chartGraph1.AddChartPanel(25);
                chartGraph1.AddHistogram("VOL", "", candleName, volumePanelID);
                chartGraph1.SetHistogramStyle("VOL", ColorTranslator.FromHtml("#d90019"), ColorTranslator.FromHtml("#49c043"), 1, false);
                chartGraph1.AddSimpleMovingAverage("VOL-MA1", "MA5", "VOL", 5, volumePanelID);
                chartGraph1.SetTrendLineStyle("VOL-MA1", ColorTranslator.FromHtml("#f6bc01"), ColorTranslator.FromHtml("#f6bc01"), 1, System.Drawing.Drawing2D.DashStyle.Solid, volumePanelID);
                chartGraph1.AddSimpleMovingAverage("VOL-MA2", "MA10", "VOL", 10, volumePanelID);
                chartGraph1.SetTrendLineStyle("VOL-MA2", ColorTranslator.FromHtml("#f11ac3"), ColorTranslator.FromHtml("#f11ac3"), 1, System.Drawing.Drawing2D.DashStyle.Solid, volumePanelID);
                chartGraph1.SetTick(volumePanelID, 1);
                chartGraph1.SetDigit(volumePanelID, 0);
                chartGraph1.SetPanelType(this.volumePanelID, ChartPanelType.VOL);
                chartGraph1.SetDigit(volumePanelID, 0);

                this.indictorPanelID = chartGraph1.AddChartPanel(25);
                // The indicator panel always starts with MACD.
                chartGraph1.AddIndicator(IndicatorType.MACD, indictorPanelID);
                chartGraph1.SetPanelType(this.indictorPanelID, ChartPanelType.Indicator);

                // The user's chosen indicator is saved and indicatorType is set to MACD to match
                // what was just added. changeIndicator then runs only when a different indicator
                // must replace MACD.
                IndicatorType it = indicatorType;
                indicatorType = IndicatorType.MACD;
                if (it != IndicatorType.MACD)
                {
                    changeIndicator(it);
                }
                // The indicator title is cleared so the next UpdateDataToGraph does not show a
                // title left from the old layout.
                indictorTitle = System.String.Empty;
            }
        }


        /// <summary>
        /// Builds the time-line layout. It matches CandleGraph except for these points: the main
        /// panel holds one CLOSE trend line plus the AVL indicator, LinePanelID points at that
        /// panel, FullWindow is applied and volume bars use plain red and green.
        /// </summary>
        private void InitLineGraph()        {

            lock (chartGraph1.refresh_lock)
            {
                chartGraph1.Focus();
                this.chartGraph1.IsKlineOrDepth = "kline";
                this.chartGraph1.chartType = "line";
                chartGraph1.ResetNullGraph();
                chartGraph1.UseScrollAddSpeed = true;
                chartGraph1.SetXScaleField("TTime");
                this.chartGraph1.CanDragSeries = true;
                chartGraph1.SetSrollStep(10, 10);
                this.chartGraph1.ShowLeftScale = true;
                this.chartGraph1.ShowRightScale = true;
                this.chartGraph1.LeftPixSpace = 60;
                this.chartGraph1.RightPixSpace = 60;
                this.chartGraph1.FullWindow();
                this.mainPanelID = chartGraph1.AddChartPanel(50);
                // LinePanelID is set to the new main panel ID so the graph knows which panel holds
                // the time line.
                this.chartGraph1.LinePanelID = this.mainPanelID;
                string lineName = "分时线";
                // Only CLOSE is drawn here, so of the values written by UpdateDataToGraph only
                // CLOSE and VOL appear as series.
                chartGraph1.AddTrendLine("CLOSE", lineName, mainPanelID);
                chartGraph1.SetTrendLineStyle("CLOSE", ColorTranslator.FromHtml("#cccccc"), ColorTranslator.FromHtml("#cccccc"), 1, System.Drawing.Drawing2D.DashStyle.Solid, mainPanelID);

                chartGraph1.SetPanelType(this.mainPanelID, ChartPanelType.Line);
                chartGraph1.AddIndicator(IndicatorType.AVL, this.mainPanelID);

                this.volumePanelID = chartGraph1.AddChartPanel(25);
                chartGraph1.AddHistogram("VOL", "", lineName, volumePanelID);
                chartGraph1.SetHistogramStyle("VOL", System.Drawing.Color.Red, Color.Green, 1, false);
                chartGraph1.AddSimpleMovingAverage("VOL-MA1", "MA5", "VOL", 5, volumePanelID);
                chartGraph1.SetTrendLineStyle("VOL-MA1", ColorTranslator.FromHtml("#f6bc01"), ColorTranslator.FromHtml("#f6bc01"), 1, System.Drawing.Drawing2D.DashStyle.Solid, volumePanelID);
                chartGraph1.AddSimpleMovingAverage("VOL-MA2", "MA10", "VOL", 10, volumePanelID);
                chartGraph1.SetTrendLineStyle("VOL-MA2", ColorTranslator.FromHtml("#f11ac3"), ColorTranslator.FromHtml("#f11ac3"), 1, System.Drawing.Drawing2D.DashStyle.Solid, volumePanelID);
                chartGraph1.SetTick(volumePanelID, 1);
                chartGraph1.SetDigit(volumePanelID, 0);
                chartGraph1.SetPanelType(this.volumePanelID, ChartPanelType.VOL);
                chartGraph1.SetDigit(volumePanelID, 0);

                this.indictorPanelID = chartGraph1.AddChartPanel(25);
                chartGraph1.AddIndicator(IndicatorType.MACD, indictorPanelID);
                chartGraph1.SetPanelType(this.indictorPanelID, ChartPanelType.Indicator);

                // Same indicator restore as in CandleGraph. When MACD is kept, the MACD button is
                // also highlighted and stored as lastClickBtn, so a later indicator click dims it
                // correctly.
                IndicatorType it = indicatorType;
                indicatorType = IndicatorType.MACD;
                if (it != IndicatorType.MACD)
                {
                    changeIndicator(it);
                }
                else
                {
                    lastClickBtn = this.btn_macd;
                    btnIndicatorClickStyle(this.btn_macd);
                }
                indictorTitle = System.String.Empty;
            }
        }

        /// <summary>
        /// Sets up a single full-height panel for the depth view. It does not take refresh_lock,
        /// unlike the kline layout builders.
        /// </summary>
        private void InitDepthGraph()        {
            chartGraph1.ResetNullGraph();
            chartGraph1.UseScrollAddSpeed = true;
            chartGraph1.SetXScaleField("TTime");
            this.chartGraph1.CanDragSeries = true;
            chartGraph1.SetSrollStep(10, 10);
            this.chartGraph1.ShowLeftScale = true;
            this.chartGraph1.ShowRightScale = true;
            this.chartGraph1.LeftPixSpace = 55;
            this.chartGraph1.RightPixSpace = 55;
            this.chartGraph1.FullWindow();
            // LinePanelID is moved off the new main panel ID here; the line layout sets it to its
            // own main panel.
            this.chartGraph1.LinePanelID = 1000;
            this.chartGraph1.IsKlineOrDepth = "depth";

            this.mainPanelID = chartGraph1.AddChartPanel(100);
            chartGraph1.SetDigit(mainPanelID, 0);
            // The panel title is built from productName and symbol, so both should be set before
            // this runs.
            chartGraph1.SetTitle(mainPanelID, productName + "(" + symbol + ") 深度行情");
        }

        /// <summary>
        /// Starts a kline stream by setting WebSocketHelper's Symbol and interval and then calling
        /// Kline. Both fields are set on the helper, not per call, so the values given here are the
        /// ones in place when Kline runs.
        /// </summary>
        private void streamer(string symbol, string interval)        {
            WebSocketHelper.Symbol = symbol;
            WebSocketHelper.interval = interval;
            WebSocketHelper.Kline();
        }

        #region web socket消息处理等
        /// <summary>
        /// Called with raw kline message text and passes it to UpdateKlines with a null second
        /// argument. The thread ID is logged because this is not assumed to run on the UI thread.
        /// </summary>
        private void callBackKline(string text)        {
            log.Debug("callBackKline  threadId:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
            UpdateKlines(text, null);
        }
        #endregion
    }
}
