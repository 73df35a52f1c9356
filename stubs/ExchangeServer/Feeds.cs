// Stands in for the exchange server's four websocket streams (websocket-sharp):
//   /ws/list                          all-market "trade" events
//   /ws/depth?symbol=S                "depthUpdate" and "trade" of one symbol
//   /ws/kline?symbol=S&interval=I     "kline" of one symbol and interval (1m 5m 15m 30m 1h 1d 1w); a trading
//                                     minute's 1m bar also when the minute begins
//   /ws/user?listenKey=K              "executionReport" and "outboundAccountInfo" of the key's account
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ExchangeServer
{
    public class FeedSession : WebSocketBehavior
    {
        public string Symbol, Interval;
        public int UserId;
        public void Push(string json) { if (State == WebSocketState.Open) Send(json); }
        protected override void OnOpen()
        {
            Symbol = Context.QueryString["symbol"];
            Interval = Context.QueryString["interval"];
        }
    }

    public class UserSession : FeedSession
    {
        public static Market Market;
        protected override void OnOpen()
        {
            var key = Context.QueryString["listenKey"];
            lock (Market.Sync)
            {
                var u = Market.users.FirstOrDefault(x => x.listenKey != null && x.listenKey == key);
                if (u == null) { Sessions.CloseSession(ID, CloseStatusCode.PolicyViolation, "invalid listenKey"); return; }
                UserId = u.id;
            }
        }
    }

    public class Feeds : IFeed, IDisposable
    {
        readonly HttpServer http;
        readonly Market m;
        readonly Timer timer;
        long minute;
        public Feeds(HttpServer http, Market m)
        {
            this.http = http;
            this.m = m;
            timer = new Timer(MinuteTick, null, 1000, 1000);
        }

        public static string F2(decimal x) { return x.ToString("0.00", CultureInfo.InvariantCulture); }
        public static string Json(object o) { return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(o); }
        static long Now { get { return Clock.Ms(Clock.Now); } }

        IEnumerable<FeedSession> On(string path) { return http.WebSocketServices[path].Sessions.Sessions.OfType<FeedSession>().ToList(); }

        static object TradeMsg(Trade t)
        {
            return new { e = "trade", E = Now, s = t.symbol, t = t.id, p = F2(t.price), q = t.qty.ToString(), b = t.buyOrder, a = t.sellOrder, T = t.time, m = t.buyerMaker };
        }

        public void Trade(Product p, Trade t)
        {
            var msg = Json(TradeMsg(t));
            foreach (var s in On("/ws/list")) s.Push(msg);
            foreach (var s in On("/ws/depth").Where(x => x.Symbol == p.symbol)) s.Push(msg);
        }

        public void Depth(Product p, List<decimal> askLevels, List<decimal> bidLevels)
        {
            var msg = Json(new
            {
                e = "depthUpdate", E = Now, s = p.symbol, U = p.updateId, u = p.updateId,
                a = askLevels.Distinct().Select(x => new[] { F2(x), m.LevelQty(p, "SELL", x).ToString() }),
                b = bidLevels.Distinct().Select(x => new[] { F2(x), m.LevelQty(p, "BUY", x).ToString() })
            });
            foreach (var s in On("/ws/depth").Where(x => x.Symbol == p.symbol)) s.Push(msg);
        }

        public void Kline(Product p, Trade t) { Kline(p, t.time, Market.Intervals); }

        /// <summary>Sends the bar holding the time ms to the symbol's kline sessions of the given intervals.</summary>
        void Kline(Product p, long ms, string[] intervals)
        {
            foreach (var g in On("/ws/kline").Where(x => x.Symbol == p.symbol && intervals.Contains(x.Interval)).GroupBy(x => x.Interval))
            {
                var start = Clock.Ms(Market.BarStart(Clock.Local(ms), g.Key));
                var b = m.Bars(p, g.Key).LastOrDefault(x => x.t == start);
                if (b == null) continue;
                var msg = Json(new
                {
                    e = "kline", E = Now, s = p.symbol,
                    k = new { t = b.t, T = Market.BarEnd(b, g.Key), s = p.symbol, i = g.Key, f = b.f, L = b.L, o = F2(b.o), c = F2(b.c), h = F2(b.h), l = F2(b.l), v = b.v.ToString(), n = b.n, x = false }
                });
                foreach (var s in g) s.Push(msg);
            }
        }

        /// <summary>Each second: when a new trading minute has begun, its 1m bar goes out even without a trade.</summary>
        void MinuteTick(object state)
        {
            lock (m.Sync)
            {
                var now = Clock.Now;
                var start = Clock.Ms(Market.BarStart(now, "1m"));
                if (start == minute) return;
                minute = start;
                if (Clock.InSession(now))
                    foreach (var p in m.products) Kline(p, start, new[] { "1m" });
            }
        }

        public void Dispose() { timer.Dispose(); }

        public void Execution(Order o, string execType, Trade t, decimal fee)
        {
            var msg = Json(new
            {
                e = "executionReport", E = Now, s = o.symbol, c = o.clientOrderId, S = o.side, o = "LIMIT", f = "GTC",
                q = o.origQty, p = F2(o.price), P = "0.00", x = execType, X = o.status, i = o.id,
                l = t == null ? 0 : t.qty, z = o.executedQty, L = F2(t == null ? 0 : t.price), n = F2(fee), N = "CNY",
                T = t == null ? Now : t.time, t = t == null ? -1 : t.id, O = o.time
            });
            foreach (var s in On("/ws/user").Where(x => x.UserId == o.userId)) s.Push(msg);
        }

        public void Account(User u)
        {
            var b = new[] { new { a = "CNY", f = F2(u.free), l = F2(u.locked) } }
                .Concat(u.positions.Select(x => new { a = x.symbol, f = x.free.ToString(), l = x.locked.ToString() }));
            var msg = Json(new { e = "outboundAccountInfo", E = Now, B = b });
            foreach (var s in On("/ws/user").Where(x => x.UserId == u.id)) s.Push(msg);
        }
    }
}
