/*
 * Loads K-line history for each chart period, keeps the depth view in step with the shared bid and
 * ask dictionaries, starts and stops the depth feed on a daily clock, rearranges indicator panels,
 * and switches chartGraph1 among timeline, candle and depth views. Each period loader fills the
 * shared fields listData, Interval, intervalStr and title for the graph and streamer calls that
 * follow. The lastClick field records the current view and decides what refreshData and
 * changeToSpecifedLine rebuild. stopDepthStream gates depth redraws. klineLoadLock and
 * chartGraph1.refresh_lock serialize reloads and redraws.
 */
using CydaBex.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using log4net;
using CydaBex.Kline;
using Microsoft.Win32;
using log4net.Appender;
using log4net.Util;
using log4net.Core;
using log4net.Filter;
using CydaBex.baseForm;
namespace CydaBex.KForm
{
    public partial class UCKline : UserControl
    {
        /// <summary>
        /// Fetches one-minute bars with a null first argument and the period code "1m". It sets
        /// Interval, intervalStr and title together, so later graph and streamer calls read one
        /// consistent period.
        /// </summary>
        private void GetKlineDataMin1()
        {
            listData = baseForm.BLLClass.GetKlines(null, chartType, "1m", symbol);

            Interval = IntervalType.Minute;
            intervalStr = "1m";

            title = " 1分钟  " + productName + "(" + symbol + ")";
        }
        private void GetKlineDataMin5()
        {
            listData = baseForm.BLLClass.GetKlines(null, chartType, "5m", symbol);
            Interval = IntervalType.Minute;
            intervalStr = "5m";

            title = " 5分钟  " + productName + "(" + symbol + ")";
        }
        private void GetKlineDataMin15()
        {
            listData = baseForm.BLLClass.GetKlines(null, chartType, "15m", symbol);
            Interval = IntervalType.Minute;
            intervalStr = "15m";

            title = " 15分钟  " + productName + "(" + symbol + ")";
        }
        private void GetKlineDataMin30()
        {
            listData = baseForm.BLLClass.GetKlines(null, chartType, "30m", symbol);
            Interval = IntervalType.Minute;
            intervalStr = "30m";

            title = " 30分钟  " + productName + "(" + symbol + ")";
        }
        /// <summary>
        /// The hourly loader sends "1h" as its period code but keeps Interval at Minute.
        /// changeToSpecifedLine keys this view as "60m".
        /// </summary>
        private void GetKlineDataMin60()
        {
            listData = baseForm.BLLClass.GetKlines(null, chartType, "1h", symbol);
            Interval = IntervalType.Minute;
            intervalStr = "1h";

            title = " 60分钟  " + productName + "(" + symbol + ")";
        }
        /// <summary>
        /// The daily and weekly loaders differ from the minute loaders only in period code,
        /// IntervalType and title label.
        /// </summary>
        private void GetKlineDataDay()
        {
            listData = baseForm.BLLClass.GetKlines(null, chartType, "1d", symbol);
            Interval = IntervalType.Day;
            intervalStr = "1d";

            title = " 日线  " + productName + "(" + symbol + ")";
        }
        private void GetKlineDataWeek()
        {
            listData = baseForm.BLLClass.GetKlines(null, chartType, "1w", symbol);
            Interval = IntervalType.Week;
            intervalStr = "1w";

            title = " 周线  " + productName + "(" + symbol + ")";
        }

        /// <summary>
        /// IsKlineHandClosing is set before CloseKline, so the flag is already up when the socket
        /// closes.
        /// </summary>
        private void StopKlineStreamer()
        {
            log.DebugFormat("ws_KlineOnClose Received data: {0}", "StopKlineStreamer");
            baseForm.WebSocketHelper.IsKlineHandClosing = true;
            baseForm.WebSocketHelper.CloseKline();
        }
        /// <summary>
        /// Rebuilds the graph's ask and bid lists from EntityColAll's dictionaries, converting each
        /// key to a double price. The lists are refreshed in any view, but the graph is redrawn
        /// only in depth view. Nothing is done while stopDepthStream is set.
        /// </summary>
        public void callBackDepth(string text)
        {
            log.Debug($"                     stopDepthStream:{stopDepthStream}               WebSocketHelper.IsDepthHandClosing:{baseForm.WebSocketHelper.IsDepthHandClosing}");
            if (stopDepthStream)
            {
                return;
            }
            // Both dictionaries are read under the DicBid lock, and refresh_lock is taken inside
            // it. Other code taking both locks must use the same order, or the two can deadlock.
            lock (EntityColAll.DicBid)
            {
                lock (chartGraph1.refresh_lock)
                {
                    chartGraph1.Asks = EntityColAll.DicAsk.Select(n =>
                    {
                        return new AskBidEntity()
                        {
                            price = Convert.ToDouble(n.Key),
                            vol = n.Value
                        };
                    }).ToList();
                    chartGraph1.Bids = EntityColAll.DicBid.Select(n =>
                    {
                        return new AskBidEntity()
                        {
                            price = Convert.ToDouble(n.Key),
                            vol = n.Value
                        };
                    }).ToList();
                    if (chartGraph1.IsKlineOrDepth == "depth")
                    {
                        chartGraph1.RefreshGraph();

                    }
                }
            }
        }
        /// <summary>
        /// Only Resume is handled. It reopens a stopped depth feed when the app clock falls
        /// strictly between 09:01:00 and 15:00:00.
        /// </summary>
        private void OnPowerChange(object s, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    if (stopDepthStream)
                    {
                        DateTime dt = FormMain.Instance.DT;
                        string str = dt.ToString("HH:mm:ss");
                        // Zero-padded HH:mm:ss strings sort the same way as the times they show.
                        // For example, "10:30:00" compares after "09:01:00" and before "15:00:00",
                        // so a resume at 10:30 restarts the feed.
                        if (string.Compare(str, "09:01:00") == 1 && string.Compare(str, "15:00:00") == -1)
                        {
                            stopDepthStream = false;
                            refreshData();
                        }
                    }
                    break;
                case PowerModes.StatusChange:
                    break;
                case PowerModes.Suspend:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The time comes from FormMain.Instance.DT, not the local clock. Each check is an exact
        /// match to the second, so a tick that skips that second misses the event until the next
        /// day.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            DateTime dt = FormMain.Instance.DT;
            string str = dt.ToString("HH:mm:ss");
            if (str == "09:01:00")
            {

                stopDepthStream = false;

                refreshData();

            }

            // At 12:41:00 the current view is rebuilt by replaying the last period selection.
            if (str == "12:41:00")
            {
                changeToSpecifedLine();
            }

            if (str == "15:00:00")
            {
                stopDepthStream = true;
            }
        }
        /// <summary>
        /// Only the timeline view reloads its bars, and it does so on a background task. The depth
        /// lists are refreshed synchronously in every view.
        /// </summary>
        private void refreshData()
        {
            if (lastClick == "line")
            {
                Task.Factory.StartNew(() =>
                {
                    lock (klineLoadLock)
                    {
                        // lastClick is checked again inside the lock because the user may leave
                        // the timeline view while the task waits. The reload then gives up instead
                        // of overwriting the new view.
                        if (lastClick != "line")
                        {
                            return;
                        }
                        // The order matters: the old stream closes, one-minute bars load, the
                        // graph gets them, and only then does a new "1m" stream start, so streamed
                        // bars extend the freshly loaded list.
                        baseForm.WebSocketHelper.IsKlineHandClosing = true;
                        StopKlineStreamer();
                        GetKlineDataMin1();

                        UpdateDataToGraph(listData);

                        streamer(symbol, "1m");
                    }
                });
            }
            callBackDepth("");
        }
        /// <summary>
        /// Swaps the active indicator. Types listed in chartGraph1.overlays draw on the main panel;
        /// all others need a separate indicator panel. indictorPanelID is -1 when no such panel
        /// exists.
        /// </summary>
        private void changeIndicator(IndicatorType newType)
        {
            chartGraph1.RemoveIndicator(indicatorType);
            // Previous indicator was panel-based. A new overlay goes to the main panel, and the
            // extra panel is removed. Main and volume panels return to 70% and 30%, and the volume
            // panel shows the 25-pixel X scale again.
            if (Array.IndexOf(chartGraph1.overlays, (int)indicatorType) < 0)  //prev is not overlay indicator
            {
                if (Array.IndexOf(chartGraph1.overlays, (int)newType) >= 0)  //new overlay
                {
                    //indictor顯示在mainpanel
                    chartGraph1.SetChartPanelPercent(70, mainPanelID);
                    chartGraph1.SetChartPanelPercent(30, volumePanelID);
                    chartGraph1.SetPanelScaleXHeight(volumePanelID, 25);
                    //主面板指标
                    if (indictorPanelID != -1)
                    {
                        chartGraph1.RemoveChartPanel(indictorPanelID);
                        indictorPanelID = -1;
                    }
                    chartGraph1.AddIndicator(newType, mainPanelID);
                }
                else //new indicator
                {
                    chartGraph1.AddIndicator(newType, indictorPanelID);
                }
            }
            else
            {
                // Previous indicator was an overlay. A panel-based type creates the indicator
                // panel if it is missing, splitting the height 50/25/25. The volume X scale is
                // hidden (height 0) because the new bottom panel takes that position.
                if (Array.IndexOf(chartGraph1.overlays, (int)newType) >= 0) //New overlay
                {
                    chartGraph1.AddIndicator(newType, mainPanelID);
                }
                else
                {
                    if (indictorPanelID == -1)
                    {
                        chartGraph1.SetChartPanelPercent(50, mainPanelID);    //50%
                        chartGraph1.SetChartPanelPercent(25, volumePanelID);  //25%
                                                                              //add indicator panel
                        indictorPanelID = chartGraph1.AddChartPanel(25);  //25%
                        chartGraph1.SetIntervalType(indictorPanelID, Interval);
                        chartGraph1.SetPanelScaleXHeight(volumePanelID, 0);
                    }
                    chartGraph1.AddIndicator(newType, indictorPanelID);
                }
            }
            // indicatorType is recorded only after the new layout is in place, because the next
            // call removes this type first.
            indicatorType = newType;
            chartGraph1.RefreshGraph();
        }

        /// <summary>
        /// Stops the K-line stream, builds the depth layout only when it is not already showing,
        /// then fills and redraws it from the current dictionaries.
        /// </summary>
        public void changeToDepth()
        {
            StopKlineStreamer();
            if (chartGraph1.IsKlineOrDepth != "depth")
            {
                InitDepthGraph();
            }
            callBackDepth("");
            chartGraph1.RefreshGraph();
        }
        public void changeToLine()
        {
            StopKlineStreamer();

            // An empty lastClick counts as the timeline view. Any other stored period rebuilds the
            // candle layout before the selection is replayed.
            if (lastClick == "line" || lastClick == string.Empty)
            {
                lastClick = "line";
                InitLineGraph();
            }
            else
            {
                CandleGraph();
            }
            changeToSpecifedLine();
        }
        /// <summary>
        /// lastClick is cleared before the matching button handler runs, so the handler does not
        /// see a previous selection. An unrecognised value runs no handler and leaves lastClick
        /// empty.
        /// </summary>
        public void changeToSpecifedLine()
        {
            StopKlineStreamer();
            string lastClickstr = lastClick;
            lastClick = string.Empty;
            switch (lastClickstr)
            {
                case "line":
                    btn_timeline_Click(null, null);
                    break;
                case "1m":
                    btn_min1_Click(null, null);
                    break;
                case "5m":
                    btn_min5_Click(null, null);
                    break;
                case "15m":
                    btn_min15_Click(null, null);
                    break;
                case "30m":
                    btn_min30_Click(null, null);
                    break;
                case "60m":
                    btn_min60_Click(null, null);
                    break;
                case "1d":
                    btn_day_Click(null, null);
                    break;
                case "1w":
                    btn_week_Click(null, null);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Shows the indicator and period button panels. hidePanels hides both together.
        /// </summary>
        public void showPanels()
        {
            panelIndictor.Visible = true;
            panelK.Visible = true;
        }
        public void hidePanels()
        {
            panelIndictor.Visible = false;
            panelK.Visible = false;
        }
        /// <summary>
        /// Replaces the graph's open-order list reference and redraws so the orders appear on the
        /// chart.
        /// </summary>
        public void AddOpenOrder(List<EntityDelegateOrder> openOrder)
        {
            chartGraph1.openOrder = openOrder;
            chartGraph1.RefreshGraph();
        }
        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization,
            // and only when the designer created it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }

}
