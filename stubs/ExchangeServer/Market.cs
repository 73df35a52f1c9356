// Stands in for the exchange server of the CydaBex client: accounts, passwords, money and positions,
// per-symbol order books with price-time matching of LIMIT orders, trades and K-line bars.
// All state lives in memory (loaded from users.json / products.json at start); callers hold Sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

namespace ExchangeServer
{
    public class ApiError : Exception
    {
        public int Status;
        public ApiError(int status, string msg) : base(msg) { Status = status; }
    }

    /// <summary>The server's clock: the machine clock moved by Shift (setting ClockAt).</summary>
    public static class Clock
    {
        public static TimeSpan Shift;
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static DateTime Now { get { return DateTime.Now + Shift; } }
        public static long Ms(DateTime t) { return (long)(t.ToUniversalTime() - Epoch).TotalMilliseconds; }
        public static DateTime Local(long ms) { return Epoch.AddMilliseconds(ms).ToLocalTime(); }
        public static bool TradingDay(DateTime d) { return d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday; }
        public static DateTime PrevTradingDay(DateTime d)
        {
            do d = d.Date.AddDays(-1); while (!TradingDay(d));
            return d;
        }
        static bool Between(DateTime t, int h1, int m1, int h2, int m2)
        {
            var m = t.TimeOfDay.TotalMinutes;
            return m >= h1 * 60 + m1 && m < h2 * 60 + m2;
        }
        /// <summary>Continuous trading: weekdays 09:30-11:30 and 13:00-15:00.</summary>
        public static bool InSession(DateTime t) { return TradingDay(t) && (Between(t, 9, 30, 11, 30) || Between(t, 13, 0, 15, 0)); }
        /// <summary>Deposit/withdraw hours: weekdays 09:00-15:00.</summary>
        public static bool SignOnHours(DateTime t) { return TradingDay(t) && Between(t, 9, 0, 15, 0); }
    }

    public class Bar { public long t; public decimal o, h, l, c; public long v; public long f = -1, L = -1; public int n; }

    public class Position { public string symbol; public int free, locked; public decimal cost; }

    public class User
    {
        public int id, clientKind, fullDepth;
        public string mobile, loginPwd, payPwd, realName, sex, bankNo, bankName, bankAccount, ebankAccount;
        public decimal buyerCommission, free, locked, prevFree, eBankBalance;
        public List<Position> positions = new List<Position>();
        public List<string> portfolios = new List<string>();
        public string token, listenKey, resetCode;
        public DateTime resetCodeUntil, resetAllowedUntil, day;
    }

    public class ProductType { public int id; public string name, description; }

    public class Product
    {
        public string symbol, name;
        public int productType, maker;
        public long total, circulation;
        public decimal[][] asks, bids, days, minutes;
        public List<Order> book = new List<Order>();
        public List<Bar> bars1m = new List<Bar>(), daysBars = new List<Bar>();
        public long updateId = 1;
    }

    public class Order
    {
        public long id, time;
        public int userId, origQty, executedQty;
        public string symbol, side, status = "NEW", clientOrderId;
        public decimal price, frozen, quote;
        public int Left { get { return origQty - executedQty; } }
    }

    public class Trade { public long id, time, buyOrder, sellOrder; public string symbol; public decimal price, buyFee; public int qty, buyerId, sellerId; public bool buyerMaker; }

    public class MoneyLog { public int userId; public decimal amount; public string type, status; public DateTime time; public int direction; }

    /// <summary>Receives what the websocket streams push (set by Feeds).</summary>
    public interface IFeed
    {
        void Trade(Product p, Trade t);
        void Depth(Product p, List<decimal> askLevels, List<decimal> bidLevels);
        void Kline(Product p, Trade t);
        void Execution(Order o, string execType, Trade t, decimal fee);
        void Account(User u);
    }

    public class Market
    {
        public readonly object Sync = new object();
        public List<User> users;
        public List<Product> products;
        public List<ProductType> types;
        public List<Order> Orders = new List<Order>();
        public List<Trade> Trades = new List<Trade>();
        public List<MoneyLog> MoneyLogs = new List<MoneyLog>();
        public IFeed Feed;
        long nextOrderId = 1, nextTradeId = 1;

        static T Load<T>(string file)
        {
            // The data files open with // comment lines, which JavaScriptSerializer does not take.
            var text = string.Join("\n", File.ReadAllLines(file).Where(l => !l.TrimStart().StartsWith("//")));
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<T>(text);
        }
        class UsersFile { public List<User> users; }
        class ProductsFile { public List<ProductType> types; public List<Product> products; }

        public Market(string dataDir)
        {
            users = Load<UsersFile>(Path.Combine(dataDir, "users.json")).users;
            var pf = Load<ProductsFile>(Path.Combine(dataDir, "products.json"));
            types = pf.types;
            products = pf.products;
            foreach (var u in users) RollDay(u);
            foreach (var p in products)
            {
                Seed(p);
                var mm = users.First(u => u.id == p.maker);
                foreach (var a in p.asks) Place(mm, p.symbol, "SELL", "LIMIT", (int)a[1], a[0]);
                foreach (var b in p.bids) Place(mm, p.symbol, "BUY", "LIMIT", (int)b[1], b[0]);
            }
        }

        /// <summary>Lays the seeded history on the server's calendar: minute bars on the previous trading
        /// day, daily bars on the trading days before it.</summary>
        void Seed(Product p)
        {
            var prev = Clock.PrevTradingDay(Clock.Now);
            var d = prev;
            for (int i = p.days.Length - 1; i >= 0; i--)
            {
                d = Clock.PrevTradingDay(d);
                var x = p.days[i];
                p.daysBars.Insert(0, new Bar { t = Clock.Ms(d), o = x[0], h = x[1], l = x[2], c = x[3], v = (long)x[4] });
            }
            decimal last = p.daysBars.Count > 0 ? p.daysBars.Last().c : p.minutes[0][2];
            for (int i = 0; i < p.minutes.Length; i++)
            {
                var x = p.minutes[i];
                var t = prev.AddMinutes(i < 120 ? 9 * 60 + 30 + i : 13 * 60 + i - 120);
                p.bars1m.Add(new Bar { t = Clock.Ms(t), o = last, h = Math.Max(x[0], last), l = Math.Min(x[1], last), c = x[2], v = (long)x[3] });
                last = x[2];
            }
        }

        public static decimal Money(decimal x) { return Math.Round(x, 2, MidpointRounding.AwayFromZero); }
        static decimal CeilCent(decimal x) { return Math.Ceiling(x * 100) / 100; }
        static decimal FloorCent(decimal x) { return Math.Floor(x * 100) / 100; }

        public User UserById(int id) { return users.FirstOrDefault(u => u.id == id); }
        public Product Product(string symbol) { return products.FirstOrDefault(p => p.symbol == symbol); }
        Position Pos(User u, string symbol) { return u.positions.FirstOrDefault(x => x.symbol == symbol); }

        /// <summary>At the first touch of a new day the account's free money becomes yesterday's.</summary>
        public void RollDay(User u)
        {
            if (u.day == Clock.Now.Date) return;
            u.day = Clock.Now.Date;
            u.prevFree = u.free;
        }

        public long TodayStart { get { return Clock.Ms(Clock.Now.Date); } }
        public IEnumerable<Trade> TodayTrades(string symbol) { var t0 = TodayStart; return Trades.Where(t => t.symbol == symbol && t.time >= t0); }

        public decimal PrevClose(Product p)
        {
            var t0 = TodayStart;
            var b = p.bars1m.LastOrDefault(x => x.t < t0) ?? p.daysBars.LastOrDefault(x => x.t < t0);
            return b == null ? 0 : b.c;
        }
        public decimal MaxPrice(Product p) { return Money(PrevClose(p) * 1.1m); }
        public decimal MinPrice(Product p) { return Money(PrevClose(p) * 0.9m); }

        #region accounts
        public User Login(string login, string pwd)
        {
            int id;
            var u = login != null && login.Length == 11 ? users.FirstOrDefault(x => x.mobile == login)
                : int.TryParse(login, out id) ? UserById(id) : null;
            if (u == null || !string.Equals(u.loginPwd, pwd, StringComparison.OrdinalIgnoreCase)) return null;
            u.token = Guid.NewGuid().ToString("N");
            RollDay(u);
            return u;
        }

        public User Auth(string userId, string token)
        {
            int id;
            var u = int.TryParse(userId, out id) ? UserById(id) : null;
            if (u == null || u.token == null || u.token != token) throw new ApiError(401, "登录已失效，请重新登录");
            RollDay(u);
            return u;
        }

        public static bool Same(string stored, string sent) { return !string.IsNullOrEmpty(stored) && string.Equals(stored, sent, StringComparison.OrdinalIgnoreCase); }

        public string ChangeLoginPwd(User u, string oldPwd, string newPwd)
        {
            if (!Same(u.loginPwd, oldPwd)) return "原密码错误";
            if (string.IsNullOrEmpty(newPwd)) return "新密码不能为空";
            u.loginPwd = newPwd;
            u.token = null; // the client logs in again with the new password
            return null;
        }

        public string ChangePayPwd(User u, string oldPwd, string newPwd)
        {
            if (string.IsNullOrEmpty(u.payPwd)) return "尚未设置资金密码";
            if (!Same(u.payPwd, oldPwd)) return "原资金密码错误";
            if (string.IsNullOrEmpty(newPwd)) return "新密码不能为空";
            u.payPwd = newPwd;
            return null;
        }

        public string SetPayPwd(User u, string loginPwd, string payPwd)
        {
            if (!string.IsNullOrEmpty(u.payPwd)) return "资金密码已设置";
            if (!Same(u.loginPwd, loginPwd)) return "登录密码错误";
            if (string.IsNullOrEmpty(payPwd)) return "资金密码不能为空";
            u.payPwd = payPwd;
            return null;
        }

        /// <summary>Fund password reset: send a code to the bound mobile (the console shows it), check
        /// it, then set the new password within ten minutes of the check.</summary>
        public string ResetPayPwd(User u, string action, string type, string code, string password)
        {
            switch (action)
            {
                case "send":
                    if (string.IsNullOrEmpty(u.mobile)) return "未绑定手机号";
                    u.resetCode = new Random().Next(100000, 1000000).ToString();
                    u.resetCodeUntil = DateTime.Now.AddMinutes(5);
                    Console.WriteLine("[{0}] {1} to {2}: verification code {3}", DateTime.Now.ToString("HH:mm:ss"), type == "1" ? "voice call" : "SMS", u.mobile, u.resetCode);
                    return null;
                case "check":
                    if (u.resetCode == null || DateTime.Now > u.resetCodeUntil) return "验证码已失效，请重新获取";
                    if (u.resetCode != code) return "验证码错误";
                    u.resetCode = null;
                    u.resetAllowedUntil = DateTime.Now.AddMinutes(10);
                    return null;
                case "reset":
                    if (DateTime.Now > u.resetAllowedUntil) return "请先验证手机验证码";
                    if (string.IsNullOrEmpty(password)) return "资金密码不能为空";
                    u.payPwd = password;
                    u.resetAllowedUntil = DateTime.MinValue;
                    return null;
            }
            return "未知操作";
        }

        string CheckTransfer(User u, decimal amount, string payPassword)
        {
            if (string.IsNullOrEmpty(u.payPwd)) return "请先设置资金密码";
            if (!Same(u.payPwd, payPassword)) return "资金密码错误";
            if (amount <= 0 || amount != Money(amount)) return "金额错误";
            if (!Clock.SignOnHours(Clock.Now)) return "当前时间不允许出入金，出入金时间为工作日9:00-15:00";
            return null;
        }

        /// <summary>Deposit from the bound e-account (transferType 4).</summary>
        public string Deposit(User u, decimal amount, string payPassword)
        {
            var err = CheckTransfer(u, amount, payPassword);
            if (err != null) return err;
            if (string.IsNullOrEmpty(u.ebankAccount)) return "请绑定银行卡";
            if (u.eBankBalance < amount) return "e账户余额不足";
            u.eBankBalance -= amount;
            u.free += amount;
            MoneyLogs.Add(new MoneyLog { userId = u.id, amount = amount, type = "入金", status = "成功", time = Clock.Now, direction = 1 });
            Feed?.Account(u);
            return null;
        }

        /// <summary>Withdraw to the bound account, up to the free money.</summary>
        public string Withdraw(User u, decimal amount, string payPassword)
        {
            var err = CheckTransfer(u, amount, payPassword);
            if (err != null) return err;
            if (u.free < amount) return "可提现金额不足";
            u.free -= amount;
            u.eBankBalance += amount;
            MoneyLogs.Add(new MoneyLog { userId = u.id, amount = amount, type = "出金", status = "成功", time = Clock.Now, direction = 2 });
            Feed?.Account(u);
            return null;
        }
        #endregion

        #region orders
        public Order Place(User u, string symbol, string side, string type, int qty, decimal price)
        {
            var p = Product(symbol);
            if (p == null) throw new ApiError(400, "产品不存在");
            if (type != "LIMIT") throw new ApiError(400, "只支持限价委托");
            if (side != "BUY" && side != "SELL") throw new ApiError(400, "买卖方向错误");
            if (qty <= 0) throw new ApiError(400, "委托数量必须大于0");
            if (price <= 0 || price != Money(price)) throw new ApiError(400, "委托价格错误");
            if (price > MaxPrice(p) || price < MinPrice(p)) throw new ApiError(400, "委托价格超出涨跌幅限制");
            var o = new Order { id = nextOrderId++, userId = u.id, symbol = symbol, side = side, origQty = qty, price = price, time = Clock.Ms(Clock.Now) };
            o.clientOrderId = "C" + o.id;
            if (side == "BUY")
            {
                o.frozen = price * qty + CeilCent(price * qty * u.buyerCommission);
                if (u.free < o.frozen) throw new ApiError(400, "可用资金不足");
                u.free -= o.frozen;
                u.locked += o.frozen;
            }
            else
            {
                var pos = Pos(u, symbol);
                if (pos == null || pos.free < qty) throw new ApiError(400, "可用持仓不足");
                pos.free -= qty;
                pos.locked += qty;
            }
            Orders.Add(o);
            Feed?.Execution(o, "NEW", null, 0);
            var touched = new HashSet<User> { u };
            var asks = new List<decimal>();
            var bids = new List<decimal>();
            while (o.Left > 0)
            {
                var best = side == "BUY"
                    ? p.book.Where(x => x.side == "SELL").OrderBy(x => x.price).ThenBy(x => x.id).FirstOrDefault()
                    : p.book.Where(x => x.side == "BUY").OrderByDescending(x => x.price).ThenBy(x => x.id).FirstOrDefault();
                if (best == null || (side == "BUY" ? best.price > price : best.price < price)) break;
                (side == "BUY" ? asks : bids).Add(best.price);
                Fill(p, o, best, Math.Min(o.Left, best.Left), touched);
                if (best.Left == 0) p.book.Remove(best);
            }
            if (o.Left > 0)
            {
                p.book.Add(o);
                (side == "BUY" ? bids : asks).Add(price);
            }
            p.updateId++;
            Feed?.Depth(p, asks, bids);
            foreach (var x in touched) Feed?.Account(x);
            return o;
        }

        /// <summary>One fill of q at the resting (maker) order's price. The buyer pays the commission.</summary>
        void Fill(Product p, Order taker, Order maker, int q, HashSet<User> touched)
        {
            var px = maker.price;
            var buy = taker.side == "BUY" ? taker : maker;
            var sell = taker.side == "BUY" ? maker : taker;
            var buyer = UserById(buy.userId);
            var seller = UserById(sell.userId);
            touched.Add(buyer);
            touched.Add(seller);
            var t = new Trade { id = nextTradeId++, symbol = p.symbol, price = px, qty = q, time = Clock.Ms(Clock.Now), buyOrder = buy.id, sellOrder = sell.id, buyerId = buyer.id, sellerId = seller.id, buyerMaker = maker == buy };
            t.buyFee = FloorCent(px * q * buyer.buyerCommission);
            Trades.Add(t);

            buy.executedQty += q;
            buy.quote += px * q;
            var release = buy.Left == 0 ? buy.frozen : Math.Min(buy.frozen, buy.price * q + CeilCent(buy.price * q * buyer.buyerCommission));
            buy.frozen -= release;
            buyer.locked -= release;
            buyer.free += release - px * q - t.buyFee;
            var bp = Pos(buyer, p.symbol);
            if (bp == null) buyer.positions.Add(bp = new Position { symbol = p.symbol });
            bp.free += q;
            bp.cost += px * q + t.buyFee;

            sell.executedQty += q;
            sell.quote += px * q;
            var sp = Pos(seller, p.symbol);
            sp.cost -= Money(sp.cost * q / (sp.free + sp.locked));
            sp.locked -= q;
            if (sp.free + sp.locked == 0) seller.positions.Remove(sp);
            seller.free += px * q;

            AddToBars(p, t);
            foreach (var o in new[] { taker, maker })
            {
                o.status = o.Left == 0 ? "FILLED" : "PARTIALLY_FILLED";
                Feed?.Execution(o, "TRADE", t, o == buy ? t.buyFee : 0);
            }
            Feed?.Trade(p, t);
            Feed?.Kline(p, t);
        }

        public Order Cancel(User u, string symbol, long orderId)
        {
            var o = Orders.FirstOrDefault(x => x.id == orderId && x.userId == u.id && (string.IsNullOrEmpty(symbol) || x.symbol == symbol));
            if (o == null) throw new ApiError(400, "委托不存在");
            if (o.status != "NEW" && o.status != "PARTIALLY_FILLED") throw new ApiError(400, "委托已成交或已撤销");
            var p = Product(o.symbol);
            p.book.Remove(o);
            o.status = "CANCELED";
            if (o.side == "BUY")
            {
                u.locked -= o.frozen;
                u.free += o.frozen;
                o.frozen = 0;
            }
            else
            {
                var pos = Pos(u, o.symbol);
                pos.locked -= o.Left;
                pos.free += o.Left;
            }
            p.updateId++;
            Feed?.Execution(o, "CANCELED", null, 0);
            Feed?.Depth(p, o.side == "SELL" ? new List<decimal> { o.price } : new List<decimal>(), o.side == "BUY" ? new List<decimal> { o.price } : new List<decimal>());
            Feed?.Account(u);
            return o;
        }

        /// <summary>Resting quantity per price level, best first.</summary>
        public List<KeyValuePair<decimal, int>> Levels(Product p, string side)
        {
            var g = p.book.Where(x => x.side == side).GroupBy(x => x.price).Select(x => new KeyValuePair<decimal, int>(x.Key, x.Sum(o => o.Left)));
            return (side == "SELL" ? g.OrderBy(x => x.Key) : g.OrderByDescending(x => x.Key)).ToList();
        }
        public int LevelQty(Product p, string side, decimal price) { return p.book.Where(x => x.side == side && x.price == price).Sum(x => x.Left); }
        #endregion

        #region K-lines
        void AddToBars(Product p, Trade t)
        {
            var lt = Clock.Local(t.time);
            var start = Clock.Ms(lt.Date.AddMinutes(Math.Floor(lt.TimeOfDay.TotalMinutes)));
            var b = p.bars1m.LastOrDefault(x => x.t == start);
            if (b == null)
            {
                b = new Bar { t = start, o = t.price, h = t.price, l = t.price, f = t.id };
                int i = p.bars1m.FindLastIndex(x => x.t < start);
                p.bars1m.Insert(i + 1, b);
            }
            b.h = Math.Max(b.h, t.price);
            b.l = Math.Min(b.l, t.price);
            b.c = t.price;
            b.v += t.qty;
            b.n++;
            if (b.f < 0) b.f = t.id;
            b.L = t.id;
        }

        public static readonly string[] Intervals = { "1m", "5m", "15m", "30m", "1h", "1d", "1w" };

        /// <summary>Start of the bar of the given interval holding local time lt.</summary>
        public static DateTime BarStart(DateTime lt, string interval)
        {
            switch (interval)
            {
                case "1d": return lt.Date;
                case "1w": return lt.Date.AddDays(-(((int)lt.DayOfWeek + 6) % 7));
            }
            int mins = interval == "1h" ? 60 : int.Parse(interval.TrimEnd('m'));
            return lt.Date.AddMinutes(Math.Floor(lt.TimeOfDay.TotalMinutes / mins) * mins);
        }

        public static long BarEnd(Bar b, string interval)
        {
            var s = Clock.Local(b.t);
            var e = interval == "1w" ? s.AddDays(7) : interval == "1d" ? s.AddDays(1) : s.AddMinutes(interval == "1h" ? 60 : int.Parse(interval.TrimEnd('m')));
            return Clock.Ms(e) - 1;
        }

        static List<Bar> Group(IEnumerable<Bar> src, string interval)
        {
            var res = new List<Bar>();
            foreach (var b in src)
            {
                var t = Clock.Ms(BarStart(Clock.Local(b.t), interval));
                var last = res.LastOrDefault();
                if (last == null || last.t != t)
                    res.Add(last = new Bar { t = t, o = b.o, h = b.h, l = b.l, c = b.c, v = 0, f = b.f, L = b.L });
                last.h = Math.Max(last.h, b.h);
                last.l = Math.Min(last.l, b.l);
                last.c = b.c;
                last.v += b.v;
                last.n += b.n;
                if (last.f < 0) last.f = b.f;
                if (b.L >= 0) last.L = b.L;
            }
            return res;
        }

        /// <summary>The 1m bars with one bar for each trading minute of the server's day up to its clock:
        /// a minute without trades is a flat bar at the last price with volume 0.</summary>
        static List<Bar> Minutes(Product p)
        {
            var res = p.bars1m.ToList();
            var now = Clock.Now;
            for (var t = now.Date.AddHours(9.5); t <= now; t = t.AddMinutes(1))
            {
                var start = Clock.Ms(t);
                if (!Clock.InSession(t) || res.Any(x => x.t == start)) continue;
                int i = res.FindLastIndex(x => x.t < start);
                var c = res[i].c;
                res.Insert(i + 1, new Bar { t = start, o = c, h = c, l = c, c = c });
            }
            return res;
        }

        public List<Bar> Bars(Product p, string interval)
        {
            switch (interval)
            {
                case "1m": return Minutes(p);
                case "5m": case "15m": case "30m": case "1h": return Group(p.bars1m, interval);
                case "1d": return p.daysBars.Concat(Group(p.bars1m, "1d")).ToList();
                case "1w": return Group(Bars(p, "1d"), "1w");
            }
            throw new ApiError(400, "interval错误");
        }
        #endregion
    }
}
