using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using CydaBex.Kline;
using DevExpress.XtraEditors;
using log4net;

namespace CydaBex.KForm
{
    /// <summary>
    /// The chart of the focused symbol: period buttons above, indicator buttons below. The host
    /// sets symbol and productName, then calls changeToLine (or changeToDepth).
    /// </summary>
    public partial class UCKline : UserControl
    {
        /// <summary>the shown period: "line", "1m", "5m", "15m", "30m", "60m", "1d", "1w"</summary>
        private string lastClick = string.Empty;
        private bool socketReady;
        /// <summary>"line" (time-share) or "kline"</summary>
        private string chartType = "line";
        private List<EntityKline> listData = new List<EntityKline>();
        public string symbol = string.Empty;
        public string productName = string.Empty;
        private string title = string.Empty;
        private string indictorTitle = string.Empty;
        /// <summary>interval code of the K-line stream and REST call ("1m" ... "1h", "1d", "1w")</summary>
        private string intervalStr = "1m";
        private IntervalType Interval = IntervalType.Minute;
        private IndicatorType indicatorType = IndicatorType.MACD;
        private SimpleButton lastClickBtn;
        private int mainPanelID = -1;
        private int volumePanelID = -1;
        private int indictorPanelID = -1;
        private bool stopDepthStream;
        /// <summary>held by each worker that loads a period, so one load draws at a time</summary>
        private readonly object klineLoadLock = new object();

        public UCKline()
        {
            InitializeComponent();
            log = LogManager.GetLogger(typeof(UCKline));
            WebSocketHelper.CallBackKlineEvent += callBackKline;
            Disposed += (s, e) => WebSocketHelper.CallBackKlineEvent -= callBackKline;
            // older bars are fetched off the UI thread when the view reaches the oldest bar
            chartGraph1.ReachLeftEdge += time => Task.Factory.StartNew(() => preLoadData(time));
            timer2.Tick += timer2_Tick;
            timer2.Start();
        }

        private void btn_timeline_Click(object sender, EventArgs e)
        {
            if (lastClick != string.Empty && lastClick == "line")
            {
                return;
            }
            StopKlineStreamer();
            if (lastClick != string.Empty)
            {
                InitLineGraph();
            }
            socketReady = false;
            lastClick = "line";
            this.chartType = "line";
            this.chartGraph1.MainPanelType = ChartPanelType.Line;
            SetKBtnStyle(btn_timeline);
            Task.Factory.StartNew(() =>
            {
                lock (klineLoadLock)
                {
                    if (lastClick != "line")
                    {
                        return;
                    }
                    GetKlineDataMin1();
                    chartGraph1.preClose = GetPreClose();
                    UpdateDataToGraph(listData);
                    streamer(symbol, "1m");
                }
            });
        }

        /// <summary>
        /// Middle of the time-share range: the symbol's previous close, else the day's first open.
        /// </summary>
        private double GetPreClose()
        {
            EntityCollection col = EntityColAll.ListCollection.ToList().FirstOrDefault(c => c.Symbol == symbol);
            if (col != null && col.PreClose > 0)
            {
                return (double)col.PreClose;
            }
            return listData.Count > 0 ? (double)listData[0].Open : 0;
        }

        private void btn_min1_Click(object sender, EventArgs e)
        {
            KlineClick("1m", btn_min1, GetKlineDataMin1, "1m");
        }

        private void btn_min5_Click(object sender, EventArgs e)
        {
            KlineClick("5m", btn_min5, GetKlineDataMin5, "5m");
        }

        private void btn_min15_Click(object sender, EventArgs e)
        {
            KlineClick("15m", btn_min15, GetKlineDataMin15, "15m");
        }

        private void btn_min30_Click(object sender, EventArgs e)
        {
            KlineClick("30m", btn_min30, GetKlineDataMin30, "30m");
        }

        private void btn_min60_Click(object sender, EventArgs e)
        {
            KlineClick("60m", btn_min60, GetKlineDataMin60, "1h");
        }

        /// <summary>
        /// The pattern of btn_day_Click for a minute period.
        /// </summary>
        private void KlineClick(string click, SimpleButton btn, Action getKlineData, string interval)
        {
            if (lastClick != string.Empty && lastClick == click)
            {
                return;
            }
            StopKlineStreamer();
            if (lastClick == "line")
            {
                CandleGraph();
            }
            socketReady = false;
            lastClick = click;
            this.chartType = "kline";
            this.chartGraph1.MainPanelType = ChartPanelType.K;
            SetKBtnStyle(btn);
            Task.Factory.StartNew(() =>
            {
                lock (klineLoadLock)
                {
                    if (lastClick != click)
                    {
                        return;
                    }
                    getKlineData();
                    UpdateDataToGraph(listData);
                    streamer(symbol, interval);
                }
            });
        }
    }
}
