using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;
using log4net;

namespace CydaBex.KForm
{
    /// <summary>
    /// The chart host shown in FormMain's panelCenter in place of the list: the chart of the main
    /// window's symbol (UCKline; K-line or depth) and on its right the symbol's quote, its five-level
    /// book and the trade ticker. Every Refresh* may be called from a socket thread.
    /// </summary>
    public partial class frmkline : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(frmkline));
        private static readonly string[] levelNames = { "卖五", "卖四", "卖三", "卖二", "卖一", "买一", "买二", "买三", "买四", "买五" };
        private static readonly string[] infoNames = { "今开", "昨收", "最高", "最低", "成交量", "成交额(万)", "涨停", "跌停", "换手率", "委比" };
        private const int TickerRows = 60;

        private UCKline ucKline1;
        private Panel panelRight;
        private Panel panelChartBar;
        private SimpleButton btnKline;
        private SimpleButton btnDepth;
        private Label lblName;
        private Label lblPrice;
        private Label lblChange;
        private readonly Label[] lblInfo = new Label[infoNames.Length];
        private readonly Label[] lblLevelPrice = new Label[10];
        private readonly Label[] lblLevelQty = new Label[10];
        private Label lblOuter;
        private Label lblInner;
        private Label lblNowVol;
        private ListView listTrades;
        private bool isDepth;

        public frmkline()
        {
            InitializeComponent();
        }

        /// <summary>Who changed the symbol ("list": the quote list, "inside": the chart's own keys).</summary>
        public string callFrom { get; set; }

        private void InitializeComponent()
        {
            Color back = Color.FromArgb(35, 35, 35);
            Color gray = Color.FromArgb(150, 150, 150);
            this.BackColor = back;
            this.ForeColor = EntityColAll.ColorWhite;
            this.Text = "frmkline";

            this.panelRight = new Panel { Name = "panelRight", Dock = DockStyle.Right, Width = 270, BackColor = Color.FromArgb(40, 40, 40) };
            Panel panelQuote = new Panel { Dock = DockStyle.Top };
            this.lblName = NewLabel(panelQuote, 6, 4, 258, 20, Color.FromArgb(246, 188, 1));
            this.lblName.Font = new Font(this.Font.FontFamily, 10f, FontStyle.Bold);
            this.lblPrice = NewLabel(panelQuote, 6, 24, 110, 24, EntityColAll.ColorWhite);
            this.lblPrice.Font = new Font(this.Font.FontFamily, 13f, FontStyle.Bold);
            this.lblChange = NewLabel(panelQuote, 118, 28, 150, 18, EntityColAll.ColorWhite);
            int y = 50;
            for (int i = 0; i < infoNames.Length; i++)
            {
                int x = i % 2 == 0 ? 6 : 136;
                NewLabel(panelQuote, x, y, 62, 18, gray).Text = infoNames[i];
                this.lblInfo[i] = NewLabel(panelQuote, x + 62, y, 66, 18, EntityColAll.ColorWhite);
                this.lblInfo[i].Name = "lblInfo" + i;
                if (i % 2 == 1) y += 18;
            }
            y += 4;
            for (int i = 0; i < 10; i++)
            {
                if (i == 5) y += 4;
                NewLabel(panelQuote, 6, y, 50, 18, gray).Text = levelNames[i];
                this.lblLevelPrice[i] = NewLabel(panelQuote, 70, y, 90, 18, EntityColAll.ColorWhite);
                this.lblLevelPrice[i].Name = "lblLevelPrice" + i;
                this.lblLevelQty[i] = NewLabel(panelQuote, 170, y, 90, 18, Color.FromArgb(246, 188, 1));
                this.lblLevelQty[i].Name = "lblLevelQty" + i;
                this.lblLevelQty[i].TextAlign = ContentAlignment.MiddleRight;
                y += 18;
            }
            panelQuote.Height = y + 2;
            Panel panelDetail = new Panel { Dock = DockStyle.Top, Height = 22 };
            this.lblOuter = NewLabel(panelDetail, 6, 2, 86, 18, EntityColAll.ColorUp);
            this.lblInner = NewLabel(panelDetail, 94, 2, 86, 18, EntityColAll.ColorDown);
            this.lblNowVol = NewLabel(panelDetail, 182, 2, 86, 18, EntityColAll.ColorWhite);
            this.listTrades = new ListView
            {
                Name = "listTrades",
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                BackColor = Color.FromArgb(40, 40, 40),
                ForeColor = EntityColAll.ColorWhite,
                BorderStyle = BorderStyle.None,
                Dock = DockStyle.Fill,
            };
            this.listTrades.Columns.Add("时间", 90);
            this.listTrades.Columns.Add("价格", 90, HorizontalAlignment.Right);
            this.listTrades.Columns.Add("数量", 80, HorizontalAlignment.Right);
            this.panelRight.Controls.Add(this.listTrades);
            this.panelRight.Controls.Add(panelDetail);
            this.panelRight.Controls.Add(panelQuote);

            this.panelChartBar = new Panel { Dock = DockStyle.Top, Height = 28, BackColor = Color.FromArgb(45, 45, 45) };
            this.btnKline = NewButton("btnKline", "K线图", 4);
            this.btnKline.Click += (s, e) => ShowDepth(false);
            this.btnDepth = NewButton("btnDepth", "深度图", 80);
            this.btnDepth.Click += (s, e) => ShowDepth(true);

            this.ucKline1 = new UCKline { Name = "ucKline1", Dock = DockStyle.Fill };
            this.Controls.Add(this.ucKline1);
            this.Controls.Add(this.panelChartBar);
            this.Controls.Add(this.panelRight);
            SetChartButtons();
        }

        private static Label NewLabel(Control parent, int x, int y, int w, int h, Color color)
        {
            Label label = new Label { Location = new Point(x, y), Size = new Size(w, h), ForeColor = color, TextAlign = ContentAlignment.MiddleLeft };
            parent.Controls.Add(label);
            return label;
        }

        private SimpleButton NewButton(string name, string text, int x)
        {
            SimpleButton btn = new SimpleButton { Name = name, Text = text, Location = new Point(x, 2), Size = new Size(72, 24), AllowFocus = false };
            btn.Appearance.BackColor = Color.FromArgb(51, 51, 51);
            btn.Appearance.BorderColor = Color.FromArgb(73, 73, 73);
            btn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.panelChartBar.Controls.Add(btn);
            return btn;
        }

        private void SetChartButtons()
        {
            btnKline.Appearance.ForeColor = isDepth ? Color.FromArgb(183, 183, 183) : Color.FromArgb(108, 189, 255);
            btnDepth.Appearance.ForeColor = isDepth ? Color.FromArgb(108, 189, 255) : Color.FromArgb(183, 183, 183);
        }

        /// <summary>Runs the action on the UI thread; false when the window is gone.</summary>
        private bool OnUi(Action action)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return false;
            }
            if (InvokeRequired)
            {
                BeginInvoke(action);
                return false;
            }
            return true;
        }

        private static EntityCollection Current()
        {
            string symbol = WebSocketHelper.Symbol;
            return EntityColAll.ListCollection.Find(x => x.Symbol == symbol) ?? EntityColAll.ListPortfoliosCollection.Find(x => x.Symbol == symbol);
        }

        private static Color ColorOf(EntityCollection c, decimal price)
        {
            if (c == null || price == 0 || price == c.PreClose)
            {
                return EntityColAll.ColorWhite;
            }
            return price > c.PreClose ? EntityColAll.ColorUp : EntityColAll.ColorDown;
        }

        private void ShowDepth(bool depth)
        {
            isDepth = depth;
            SetChartButtons();
            if (depth)
            {
                ucKline1.hidePanels();
                ucKline1.changeToDepth();
            }
            else
            {
                ucKline1.showPanels();
                ucKline1.changeToLine();
            }
        }

        /// <summary>The chart and panels take the symbol the main window set (WebSocketHelper.Symbol).</summary>
        public void ChangedSymbol()
        {
            if (!OnUi(ChangedSymbol))
            {
                return;
            }
            EntityCollection c = Current();
            log.DebugFormat("ChangedSymbol {0} from {1}", WebSocketHelper.Symbol, callFrom);
            ucKline1.symbol = WebSocketHelper.Symbol;
            ucKline1.productName = c == null ? string.Empty : c.Name;
            listTrades.Items.Clear();
            RefreshColInfo();
            RefreshDepth();
            SetOrders();
            ShowDepth(isDepth);
        }

        /// <summary>The symbol's quote: last price, change, open, high, low, volume ...</summary>
        public void RefreshColInfo()
        {
            if (!OnUi(RefreshColInfo))
            {
                return;
            }
            EntityCollection c = Current();
            if (c == null)
            {
                return;
            }
            bool traded = c.Close != 0;
            lblName.Text = c.Name + "  " + c.Symbol + (c.IsSelected ? "  ★" : string.Empty);
            lblPrice.Text = traded ? c.Close.ToString("0.00") : "--";
            lblPrice.ForeColor = ColorOf(c, c.Close);
            lblChange.Text = traded ? c.Mixed.ToString("+0.00;-0.00;0.00") + "  " + (c.HighLow * 100).ToString("+0.00;-0.00;0.00") + "%" : "--";
            lblChange.ForeColor = lblPrice.ForeColor;
            SetInfo(0, traded && c.Open != 0 ? c.Open.ToString("0.00") : "--", ColorOf(c, c.Open));
            SetInfo(1, c.PreClose.ToString("0.00"), EntityColAll.ColorWhite);
            SetInfo(2, traded && c.High != 0 ? c.High.ToString("0.00") : "--", ColorOf(c, c.High));
            SetInfo(3, traded && c.Low != 0 ? c.Low.ToString("0.00") : "--", ColorOf(c, c.Low));
            SetInfo(4, c.Volume.ToString("0"), EntityColAll.ColorWhite);
            SetInfo(5, c.TradedMoney.ToString("0.00"), EntityColAll.ColorWhite);
            SetInfo(6, c.MaxPrice.ToString("0.00"), EntityColAll.ColorUp);
            SetInfo(7, c.MinPrice.ToString("0.00"), EntityColAll.ColorDown);
            SetInfo(8, c.TurnoverRate < 0 ? "--" : (c.TurnoverRate * 100).ToString("0.00") + "%", EntityColAll.ColorWhite);
            RefreshDetailPanel();
        }

        private void SetInfo(int i, string text, Color color)
        {
            lblInfo[i].Text = text;
            lblInfo[i].ForeColor = color;
        }

        /// <summary>The five-level book from EntityColAll.DicAsk / DicBid, and the depth chart.</summary>
        public void RefreshDepth()
        {
            if (!OnUi(RefreshDepth))
            {
                return;
            }
            List<KeyValuePair<decimal, int>> asks, bids;
            lock (EntityColAll.DicBid)
            {
                asks = EntityColAll.DicAsk.OrderBy(x => x.Key).Take(5).ToList();
                bids = EntityColAll.DicBid.OrderByDescending(x => x.Key).Take(5).ToList();
            }
            EntityCollection c = Current();
            for (int i = 0; i < 5; i++)
            {
                SetLevel(4 - i, i < asks.Count ? (KeyValuePair<decimal, int>?)asks[i] : null, c);
                SetLevel(5 + i, i < bids.Count ? (KeyValuePair<decimal, int>?)bids[i] : null, c);
            }
            int askSum = asks.Sum(x => x.Value), bidSum = bids.Sum(x => x.Value);
            SetInfo(9, askSum + bidSum == 0 ? "--" : ((bidSum - askSum) * 100m / (askSum + bidSum)).ToString("0.00") + "%",
                bidSum > askSum ? EntityColAll.ColorUp : bidSum < askSum ? EntityColAll.ColorDown : EntityColAll.ColorWhite);
            ucKline1.callBackDepth(string.Empty);
        }

        private void SetLevel(int row, KeyValuePair<decimal, int>? level, EntityCollection c)
        {
            lblLevelPrice[row].Text = level == null ? "--" : level.Value.Key.ToString("0.00");
            lblLevelPrice[row].ForeColor = level == null ? EntityColAll.ColorWhite : ColorOf(c, level.Value.Key);
            lblLevelQty[row].Text = level == null ? "--" : level.Value.Value.ToString();
        }

        /// <summary>The trade ticker: the latest of today's trades (EntityColAll.ListTodayTrade), newest first.</summary>
        public void RefreshDepthDetail()
        {
            if (!OnUi(RefreshDepthDetail))
            {
                return;
            }
            List<EntityTodayTrade> trades;
            lock (EntityColAll.ListTodayTrade)
            {
                trades = EntityColAll.ListTodayTrade.Skip(Math.Max(0, EntityColAll.ListTodayTrade.Count - TickerRows)).Reverse().ToList();
            }
            EntityCollection c = Current();
            listTrades.BeginUpdate();
            listTrades.Items.Clear();
            foreach (EntityTodayTrade t in trades)
            {
                ListViewItem item = new ListViewItem(new[] { t.EvenTimeDT.ToString("HH:mm:ss"), t.Price.ToString("0.00"), t.Qty.ToString() });
                item.UseItemStyleForSubItems = false;
                item.SubItems[1].ForeColor = ColorOf(c, t.Price);
                // a buyer-maker trade was a sell hitting the bids
                item.SubItems[2].ForeColor = t.IsBuyerMaker ? EntityColAll.ColorDown : EntityColAll.ColorUp;
                listTrades.Items.Add(item);
            }
            listTrades.EndUpdate();
        }

        /// <summary>Active buys (outer), active sells (inner) and the latest trade's quantity.</summary>
        public void RefreshDetailPanel()
        {
            if (!OnUi(RefreshDetailPanel))
            {
                return;
            }
            EntityCollection c = Current();
            lblOuter.Text = "外盘 " + (c == null ? 0 : c.ActiveBuy);
            lblInner.Text = "内盘 " + (c == null ? 0 : c.ActiveSell);
            lblNowVol.Text = "现量 " + EntityColAll.PVolume;
        }

        /// <summary>The symbol's entry again (lists reloaded, collection changed).</summary>
        public void RefreshPortfolio()
        {
            RefreshColInfo();
        }

        /// <summary>The user's open orders of the symbol drawn on the chart.</summary>
        public void SetOrders()
        {
            if (!OnUi(SetOrders))
            {
                return;
            }
            string symbol = WebSocketHelper.Symbol;
            List<EntityDelegateOrder> orders;
            lock (EntityColAll.ListDelegate)
            {
                orders = ConstUser.Success ? EntityColAll.ListDelegate.Where(x => x.symbol == symbol).ToList() : new List<EntityDelegateOrder>();
            }
            ucKline1.AddOpenOrder(orders);
        }

        /// <summary>Fits the ticker's columns to its width.</summary>
        public void RefreshSize()
        {
            if (!OnUi(RefreshSize))
            {
                return;
            }
            int width = listTrades.ClientSize.Width - 4;
            listTrades.Columns[0].Width = width * 36 / 100;
            listTrades.Columns[1].Width = width * 34 / 100;
            listTrades.Columns[2].Width = width - listTrades.Columns[0].Width - listTrades.Columns[1].Width;
        }
    }
}
