// Stands in for the exchange server's REST endpoints that the CydaBex client calls (BLLClass*.cs).
// POST bodies are form-urlencoded; private endpoints take userId + token and answer HTTP 401 when
// they do not match; a rejected order/cancel answers HTTP 400 {"msg"}.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ExchangeServer
{
    public class Api
    {
        readonly Market m;
        readonly string wsBase;
        readonly Dictionary<string, Func<NameValueCollection, object>> routes;

        public Api(Market m, int port)
        {
            this.m = m;
            wsBase = "ws://127.0.0.1:" + port + "/ws/";
            routes = new Dictionary<string, Func<NameValueCollection, object>>
            {
                ["/user/terminallogin.html"] = Login,
                ["/user/basedetail.html"] = BaseDetail,
                ["/exchange/private/order"] = q => OrderJson(m.Place(Auth(q), q["symbol"], q["side"], q["type"], Int(q, "quantity"), Dec(q, "price"))),
                ["/exchange/private/deleteOrder"] = q => OrderJson(m.Cancel(Auth(q), q["symbol"], Long(q, "orderId"))),
                ["/exchange/private/openOrders"] = q => { var u = Auth(q); return m.Orders.Where(o => o.userId == u.id && (o.status == "NEW" || o.status == "PARTIALLY_FILLED") && (q["symbol"] == null || o.symbol == q["symbol"])).Reverse().Select(OrderJson).ToList(); },
                ["/exchange/private/allOrders"] = q => { var u = Auth(q); return Page(q, m.Orders.Where(o => o.userId == u.id && InRange(q, o.time)).Reverse(), OrderJson); },
                ["/exchange/private/userMoney"] = q => { var u = Auth(q); return new { free = u.free, prevFree = u.prevFree, freeze = 0, withdrawable = u.free, withdrawFreeze = 0, withdrawing = 0, locked = u.locked }; },
                ["/exchange/private/userAsset"] = UserAsset,
                ["/exchange/private/userTrades"] = UserTrades,
                ["/exchange/private/portfolios"] = q => new { data = Auth(q).portfolios.Select(m.Product).Where(p => p != null).Select(ProductJson).ToList() },
                ["/exchange/private/addPortfolio"] = q => Portfolio(q, true),
                ["/exchange/private/deletePortfolio"] = q => Portfolio(q, false),
                ["/exchange/private/startStream"] = q => { var u = Auth(q); return new { listenKey = u.listenKey ?? (u.listenKey = Guid.NewGuid().ToString("N")) }; },
                ["/exchange/private/pingStream"] = q => { if (Auth(q).listenKey != q["listenKey"]) throw new ApiError(400, "listenKey无效"); return new { }; },
                ["/user/mobileUpdateUserPwd.html"] = q => Result(m.ChangeLoginPwd(Auth(q), q["oldPwd"], q["newPwd"]), "登录密码修改成功，请重新登录"),
                ["/user/mobileUpdatePayPwd.html"] = q => Result(m.ChangePayPwd(Auth(q), q["oldPayPwd"], q["newPayPwd"]), "资金密码修改成功"),
                ["/user/setPayPwd.html"] = q => Result(m.SetPayPwd(Auth(q), q["loginPwd"], q["paypassword"]), "资金密码设置成功"),
                ["/user/resetPaymentPassword.html"] = q => Result(m.ResetPayPwd(Auth(q), q["action"], q["type"], q["verifyCode"], q["password"]), "操作成功"),
                ["/charge/saveChargeFromBankCardOrEAccount.html"] = q => { var u = Auth(q); return Result(q["transferType"] != "4" ? "不支持的入金方式" : m.Deposit(u, Dec(q, "transferAmount"), q["payPassword"]), "入金成功"); },
                ["/withdraw/withdraw.html"] = q => Result(m.Withdraw(Auth(q), Dec(q, "transferAmount"), q["payPassword"]), "出金成功"),
                ["/user/getMoneyLog.html"] = MoneyLog,
                ["/user/getEAccountBalance.html"] = q => new { EBankBalance = Auth(q).eBankBalance },
                ["/sign/isSignOn.html"] = q => { Auth(q); return new { success = true, msg = Clock.SignOnHours(Clock.Now) ? "1" : "0" }; },
                ["/user/sendAdvice.html"] = q => { var u = Auth(q); Console.WriteLine("advice from {0} ({1} {2}): {3}", u.id, q["type"], q["version"], q["content"]); return Result(null, "提交成功，感谢您的建议"); },
                ["/exchange/public/product"] = q => new { data = m.products.Where(p => q["symbol"] == null || p.symbol == q["symbol"]).Select(ProductJson).ToList() },
                ["/product/getProductTypes.html"] = q => m.types,
                ["/api/v1/ping"] = q => new { },
                ["/exchange/public/serverTime"] = q => Clock.Ms(Clock.Now).ToString(),
                ["/exchange/public/productSnapshot"] = q => Clock.InSession(Clock.Now) ? "false" : "true",
                ["/exchange/public/lastOpenTime"] = q => Clock.Ms(LastOpen()).ToString(),
                ["/api/v1/klines"] = Klines,
                ["/api/v1/depth"] = Depth,
                ["/exchange/public/depthSnapshot"] = Depth,
                ["/exchange/public/todayTrades"] = q => m.TodayTrades(Sym(q).symbol).Where(t => t.id > Long(q, "tradeId", 0)).Reverse().Take(Int(q, "limit", 500)).Reverse()
                    .Select(t => new { id = t.id, time = t.time, price = Feeds.F2(t.price), qty = t.qty, isBuyerMaker = t.buyerMaker }).ToList(),
                ["/exchange/public/wssUrl"] = q => wsBase + "list",
                ["/exchange/public/depthUrl"] = q => wsBase + "depth",
                ["/exchange/public/klineUrl"] = q => wsBase + "kline",
                ["/exchange/public/userUrl"] = q => wsBase + "user",
            };
        }

        /// <summary>Answers one request: (status, content type, body).</summary>
        public Tuple<int, string, string> Handle(string path, NameValueCollection query, Stream body)
        {
            var q = new NameValueCollection(query);
            if (body != null)
                foreach (var pair in new StreamReader(body, Encoding.UTF8).ReadToEnd().Split('&'))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    if (kv[0].Length > 0) q[kv[0]] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
                }
            Func<NameValueCollection, object> f;
            if (!routes.TryGetValue(Uri.UnescapeDataString(path).Trim(), out f)) return Tuple.Create(404, "text/plain", "not found");
            try
            {
                object r;
                lock (m.Sync) r = f(q);
                return r is string ? Tuple.Create(200, "text/plain", (string)r) : Tuple.Create(200, "application/json", Feeds.Json(r));
            }
            catch (ApiError e)
            {
                return Tuple.Create(e.Status, "application/json", Feeds.Json(new { success = false, msg = e.Message }));
            }
        }

        User Auth(NameValueCollection q) { return m.Auth(q["userId"], q["token"]); }

        static string Need(NameValueCollection q, string key)
        {
            var v = q[key];
            if (string.IsNullOrEmpty(v)) throw new ApiError(400, "缺少参数" + key);
            return v;
        }
        static int Int(NameValueCollection q, string key, int? dflt = null)
        {
            int v;
            if (dflt.HasValue && q[key] == null) return dflt.Value;
            if (!int.TryParse(Need(q, key), out v)) throw new ApiError(400, "参数错误" + key);
            return v;
        }
        static long Long(NameValueCollection q, string key, long? dflt = null)
        {
            long v;
            if (dflt.HasValue && q[key] == null) return dflt.Value;
            if (!long.TryParse(Need(q, key), out v)) throw new ApiError(400, "参数错误" + key);
            return v;
        }
        static decimal Dec(NameValueCollection q, string key)
        {
            decimal v;
            if (!decimal.TryParse(Need(q, key), NumberStyles.Number, CultureInfo.InvariantCulture, out v)) throw new ApiError(400, "参数错误" + key);
            return v;
        }
        Product Sym(NameValueCollection q) { return m.Product(q["symbol"] ?? "") ?? throw new ApiError(400, "产品不存在"); }

        static object Result(string error, string ok) { return new { success = error == null, msg = error ?? ok }; }

        static bool InRange(NameValueCollection q, long time)
        {
            return time >= Long(q, "start", 0) && time <= Long(q, "end", long.MaxValue);
        }

        static object Page<T>(NameValueCollection q, IEnumerable<T> all, Func<T, object> map)
        {
            var list = all.ToList();
            int page = Math.Max(1, Int(q, "page", 1)), rows = Math.Max(1, Int(q, "rows", int.MaxValue));
            return new { total = list.Count, data = list.Skip((int)Math.Min(int.MaxValue, (long)(page - 1) * rows)).Take(rows).Select(map).ToList() };
        }

        DateTime LastOpen()
        {
            var now = Clock.Now;
            var d = Clock.TradingDay(now) && now.TimeOfDay >= new TimeSpan(9, 30, 0) ? now.Date : Clock.PrevTradingDay(now);
            return d.AddHours(9.5);
        }

        object Login(NameValueCollection q)
        {
            var u = m.Login(q["userId"], q["password"]);
            if (u == null) return new { success = false, token = "", userId = 0, msg = "用户名或密码错误" };
            Console.WriteLine("login {0} ({1} {2} {3})", u.id, q["clientType"], q["versionCode"], q["deviceId"]);
            return new { success = true, token = u.token, userId = u.id, msg = "登录成功" };
        }

        object BaseDetail(NameValueCollection q)
        {
            var u = Auth(q);
            var d = new Dictionary<string, object>
            {
                ["realName"] = u.realName, ["bankNo"] = u.bankNo, ["bankName"] = u.bankName, ["bankAccount"] = u.bankAccount,
                ["ebankAccount"] = u.ebankAccount, ["sex"] = u.sex, ["payPwd"] = !string.IsNullOrEmpty(u.payPwd), ["mobile"] = u.mobile,
                ["clientKind"] = u.clientKind, ["buyerCommission"] = u.buyerCommission
            };
            if (u.fullDepth != 0) d["userData"] = new { fullDepth = u.fullDepth };
            return d;
        }

        static object OrderJson(Order o)
        {
            return new
            {
                accountId = o.userId, clientOrderId = o.clientOrderId, executedQty = o.executedQty, orderId = o.id, origQty = o.origQty,
                price = Feeds.F2(o.price), symbol = o.symbol, side = o.side, status = o.status, stopPrice = "0.00",
                avgPrice = Feeds.F2(o.executedQty == 0 ? 0 : Market.Money(o.quote / o.executedQty)), time = o.time, timeInForce = "GTC", type = "LIMIT"
            };
        }

        object ProductJson(Product p)
        {
            var tr = m.TodayTrades(p.symbol).ToList();
            var pc = m.PrevClose(p);
            var last5 = m.Bars(p, "1d").Where(b => b.t < m.TodayStart).Reverse().Take(5).ToList();
            var d = new Dictionary<string, object>
            {
                ["symbol"] = p.symbol, ["name"] = p.name, ["total"] = p.total, ["circulation"] = p.circulation, ["prevClose"] = pc,
                ["volume"] = tr.Sum(t => t.qty), ["avgQty"] = last5.Count == 0 ? 0 : last5.Average(b => b.v), ["maxPrice"] = m.MaxPrice(p), ["minPrice"] = m.MinPrice(p),
                ["lastTradeId"] = m.Trades.Where(t => t.symbol == p.symbol).Select(t => t.id).LastOrDefault(), ["tradedMoney"] = tr.Sum(t => t.price * t.qty),
                ["productType"] = p.productType, ["activeBuy"] = tr.Where(t => !t.buyerMaker).Sum(t => t.qty), ["activeSell"] = tr.Where(t => t.buyerMaker).Sum(t => t.qty)
            };
            if (tr.Count > 0)
            {
                d["close"] = tr.Last().price;
                d["open"] = tr[0].price;
                d["high"] = tr.Max(t => t.price);
                d["low"] = tr.Min(t => t.price);
            }
            return d;
        }

        object UserAsset(NameValueCollection q)
        {
            var u = Auth(q);
            return u.positions.Select(x =>
            {
                var p = m.Product(x.symbol);
                var last = m.Trades.LastOrDefault(t => t.symbol == x.symbol);
                var pc = m.PrevClose(p);
                return new
                {
                    active = true, cost = x.cost, eodPnl = pc * (x.free + x.locked) - x.cost, free = x.free, freeze = 0, withdrawing = 0, ipoable = 0, ipoing = 0,
                    locked = x.locked, offMarket = false, price = last == null ? pc : last.price, productName = p.name, productPic = "", productSymbol = x.symbol, storage = 0, uid = u.id
                };
            }).ToList();
        }

        object UserTrades(NameValueCollection q)
        {
            var u = Auth(q);
            var mine = m.Trades.Where(t => InRange(q, t.time)).Reverse()
                .SelectMany(t => new[] { t.buyerId == u.id ? Tuple.Create(t, "BUY") : null, t.sellerId == u.id ? Tuple.Create(t, "SELL") : null }.Where(x => x != null));
            return Page(q, mine, x => new
            {
                fee = x.Item2 == "BUY" ? x.Item1.buyFee : 0, id = x.Item1.id, time = x.Item1.time, price = Feeds.F2(x.Item1.price), symbol = x.Item1.symbol,
                productName = m.Product(x.Item1.symbol).name, side = x.Item2, qty = x.Item1.qty
            });
        }

        object Portfolio(NameValueCollection q, bool add)
        {
            var u = Auth(q);
            var p = Sym(q);
            if (add == u.portfolios.Contains(p.symbol)) return Result(add ? "已在自选中" : "不在自选中", null);
            if (add) u.portfolios.Add(p.symbol); else u.portfolios.Remove(p.symbol);
            return Result(null, add ? "添加自选成功" : "删除自选成功");
        }

        object MoneyLog(NameValueCollection q)
        {
            var u = Auth(q);
            var dir = Int(q, "direction", 0);
            return Page(q, m.MoneyLogs.Where(x => x.userId == u.id && (dir != 1 && dir != 2 || x.direction == dir) && InRange(q, Clock.Ms(x.time))).Reverse(),
                x => new { transferAmount = x.amount, statusName = x.status, typeName = x.type, applyTime = x.time.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        object Klines(NameValueCollection q)
        {
            var p = Sym(q);
            var interval = q["interval"] ?? "";
            if (!Market.Intervals.Contains(interval)) throw new ApiError(400, "interval错误");
            long from = Long(q, "startTime", 0), to = Long(q, "endTime", long.MaxValue);
            var bars = m.Bars(p, interval).Where(b => b.t >= from && b.t <= to).ToList();
            return bars.Skip(Math.Max(0, bars.Count - Int(q, "limit", 500)))
                .Select(b => new object[] { b.t, Feeds.F2(b.o), Feeds.F2(b.h), Feeds.F2(b.l), Feeds.F2(b.c), b.v.ToString(), Market.BarEnd(b, interval) }).ToList();
        }

        object Depth(NameValueCollection q)
        {
            var p = Sym(q);
            int n = Int(q, "limit", 100);
            Func<string, object> side = s => m.Levels(p, s).Take(n).Select(x => new[] { Feeds.F2(x.Key), x.Value.ToString() }).ToList();
            return new { lastUpdateId = p.updateId, asks = side("SELL"), bids = side("BUY") };
        }
    }
}
