/*
 * Keeps the client's shared state in static fields of one class: settings read at startup, lists
 * of market rows, deals, positions, delegate orders and users, order-book dictionaries, counters,
 * today's session time marks and display colors. Every form that reads or writes these fields sees
 * the same values, because nothing here is per-instance. Most members are plain fields or
 * pass-through properties. IsNetClosed also pushes a change to the main window, and IsExsitDeal
 * scans ListDeal for a matching trade.
 */
using System;
using System.Collections.Generic;
using CydaBex.baseForm;
using DevComponents.DotNetBar;

namespace CydaBex.Entity
{
    public class EntityColAll
    {
        public static string ClientType = "PC";
        public static string VersionCode = "v2.0";
        private static bool _isNetClosed = false;
        private static bool _isLockedDeal = false;
        private static bool _isList = true;
        /// <summary>
        /// Read from the application config's URIBLL key. The ?? fallback applies only when the key
        /// is missing, since AppSettings then returns null.
        /// </summary>
        public static string URIBLL = System.Configuration.ConfigurationManager.AppSettings["URIBLL"] ?? "https://www.trading-portal.example";
        public static int DealOrderCount = 0;
        public static int HisDealOrderCount = 0;
        public static int LotteryCount = 0;
        public static string TotalProfitLossName = "总计：";
        public static int HDelegateOrderCount = 0;
        public static int TenThousands = 10000;
        public static List<EntityCollection> ListCollection = new List<EntityCollection>();
        public static List<EntityCollection> ListPortfoliosCollection = new List<EntityCollection>();
        public static List<EntityTodayTrade> ListTodayTrade = new List<EntityTodayTrade>();
        public static TimeSpan Span = new TimeSpan();
        public static System.Collections.Generic.Dictionary<String, String> DicAllSymbolName = new System.Collections.Generic.Dictionary<string, string>();
        public static List<EntityDealOrder> ListDeal = new List<EntityDealOrder>();
        public static List<EntityPosition> ListPosition = new List<EntityPosition>();
        public static List<EntityDelegateOrder> ListDelegate = new List<EntityDelegateOrder>();
        public static List<EntityCollectionType> ListCollectionType = new List<EntityCollectionType>();
        public static List<EntityUser> ListUsers = new List<EntityUser>();
        /// <summary>
        /// These five marks are built once, when the class is first used, from that moment's date
        /// at 9:00, 9:30, 11:30, 13:00 and 15:00. They keep that date until the process restarts.
        /// </summary>
        public static DateTime DT9 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0, 0);
        public static DateTime DT9half = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 30, 0);
        public static DateTime DT11half = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 11, 30, 0);
        public static DateTime DT13 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 13, 00, 0);
        public static DateTime DT15 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 15, 0, 0);
        #region 盘口信息
        /// <summary>
        /// Decimal keys are unique, so each key holds one int. Add throws on an existing key, while
        /// the indexer replaces its value.
        /// </summary>
        public static System.Collections.Generic.Dictionary<decimal, int> DicAsk = new System.Collections.Generic.Dictionary<decimal, int>();
        public static System.Collections.Generic.Dictionary<decimal, int> DicBid = new System.Collections.Generic.Dictionary<decimal, int>();
        public static int ListDetailCount = 600;
        public static long SellQty = 0;
        public static long BuyQty = 0;
        public static int PVolume = 0;

        #endregion
        public static long DepthLastUpdateId = 0;

        public static bool IsInitlize = true;

        private static int _totalVolume = 0;
        private static decimal _totalMoney = 0;

        public static bool IsLockedDeal
        {
            get { return _isLockedDeal; }
            set { _isLockedDeal = value; }
        }

        /// <summary>
        /// Only a real change reaches the main window, and the negated value is passed, so setting
        /// true calls ChangeNetStatusLabel(false). The field is stored even when no window exists,
        /// so a later change is measured against it.
        /// </summary>
        public static bool IsNetClosed
        {
            get { return _isNetClosed; }
            set
            {
                // Before the main window exists (a failed call during login) there is no icon to set.
                if (_isNetClosed != value && FormMain.Instance != null)
                {
                    FormMain.Instance.ChangeNetStatusLabel(!value);
                }
                _isNetClosed = value;
            }
        }

        public static bool IsList
        {
            get { return _isList; }
            set { _isList = value; }
        }
        public static System.Drawing.Color ColorUp = System.Drawing.Color.FromArgb(255, 45, 69);
        public static System.Drawing.Color ColorDown = System.Drawing.Color.FromArgb(73, 192, 67);
        public static System.Drawing.Color ColorWhite = System.Drawing.Color.FromArgb(207, 207, 207);

        public static int TotalVolume
        {
            get { return EntityColAll._totalVolume; }
            set { EntityColAll._totalVolume = value; }
        }

        public static decimal TotalMoney
        {
            get { return EntityColAll._totalMoney; }
            set { EntityColAll._totalMoney = value; }
        }

        /// <summary>
        /// Scans ListDeal in order and stops at the first entry with the same TradeId, symbol and
        /// side, using exact, case-sensitive string comparison. Entries whose TradeId is -1 or -2
        /// never match, and -2 is EntityDealOrder's unset default. Example: with one deal holding
        /// TradeId 5, symbol X and side BUY, (5, X, BUY) returns true, (5, X, SELL) returns false
        /// and (-2, X, BUY) returns false. An empty list returns false.
        /// </summary>
        public static bool IsExsitDeal(long tradeId, String symbol, String side)
        {
            bool result = false;
            for (int i = 0; i < ListDeal.Count; i++)
            {
                EntityDealOrder ent = ListDeal[i];
                if (ent.TradeId != -2 && ent.TradeId != -1 && ent.TradeId == tradeId && ent.symbol == symbol && ent.side == side)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
