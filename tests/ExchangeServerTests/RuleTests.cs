using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using WebSocketSharp;
using Xunit;

namespace ExchangeServerTests
{
    /// <summary>The stand-in's rules, over HTTP and websocket as the client talks to it.
    /// Seed: CY0001 asks 9.14x500, 9.15x200 ..., bids 9.12x100 ... of the market maker; prevClose 9.13.</summary>
    public class RuleTests
    {
        static string Row(IList level) { return level[0] + "x" + level[1]; }

        [Fact]
        public void CrossingOrderMatchesByPriceThenTimeAndFillsPartly()
        {
            using (var x = new Exchange())
            {
                var u1 = x.Login(100001, "123456");
                var u2 = x.Login(100002, "123456");
                Assert.Contains("\"status\":\"NEW\"", x.Order(u1, "SELL", 300, 9.14m).Item2);      // behind the maker's 500 at 9.14
                var buy = Exchange.Parse(x.Order(u2, "BUY", 600, 9.15m).Item2) as Dictionary<string, object>;
                Assert.Equal("FILLED", buy["status"]);
                Assert.Equal("9.14", buy["avgPrice"]);                                          // the 9.15 level stays untouched
                var open = (Dictionary<string, object>)x.Array("/exchange/private/openOrders", u1)[0];
                Assert.Equal("PARTIALLY_FILLED", open["status"]);
                Assert.Equal(100, open["executedQty"]);
                var asks = (IList)x.Json("/api/v1/depth?symbol=CY0001")["asks"];
                Assert.Equal("9.14x200", Row((IList)asks[0]));
                Assert.Equal("9.15x200", Row((IList)asks[1]));
            }
        }

        [Fact]
        public void FillMovesMoneyAndPositionsAtTheMakersPrice()
        {
            using (var x = new Exchange())
            {
                var buyer = x.Login(100002, "123456");
                var seller = x.Login(100001, "123456");
                x.Order(buyer, "BUY", 100, 9.20m);                  // fills at the ask 9.14, commission 0.0005
                Assert.Equal(50000m - 914m - 0.45m, x.Money(buyer, "free"));
                Assert.Equal(0m, x.Money(buyer, "locked"));
                Assert.Equal(914.45m, Convert.ToDecimal(x.Position(buyer)["cost"]));
                x.Order(seller, "SELL", 100, 9.00m);                // fills at the bid 9.12
                Assert.Equal(200000m + 912m, x.Money(seller, "free"));
                var pos = x.Position(seller);
                Assert.Equal(1900, pos["free"]);
                Assert.Equal(18050m, Convert.ToDecimal(pos["cost"]));   // cost goes down by the share sold
            }
        }

        [Fact]
        public void OpenOrdersFreezeMoneyAndPositionUntilCanceled()
        {
            using (var x = new Exchange())
            {
                var u = x.Login(100001, "123456");
                var buy = (Dictionary<string, object>)Exchange.Parse(x.Order(u, "BUY", 1000, 9.00m).Item2);
                var sell = (Dictionary<string, object>)Exchange.Parse(x.Order(u, "SELL", 500, 9.50m).Item2);
                Assert.Equal(9002.70m, x.Money(u, "locked"));     // price x qty + commission
                Assert.Equal(200000m - 9002.70m, x.Money(u, "free"));
                Assert.Equal(500, x.Position(u)["locked"]);
                var refused = x.Order(u, "SELL", 1600, 9.50m);     // 1500 left free
                Assert.Equal(400, refused.Item1);
                Assert.Contains("可用持仓不足", refused.Item2);
                foreach (var o in new[] { buy, sell })
                    Assert.Equal(200, x.Call("/exchange/private/deleteOrder", u + "&symbol=CY0001&orderId=" + o["orderId"]).Item1);
                Assert.Equal(200000m, x.Money(u, "free"));
                Assert.Equal(0m, x.Money(u, "locked"));
                Assert.Equal(2000, x.Position(u)["free"]);
                Assert.Equal(400, x.Call("/exchange/private/deleteOrder", u + "&symbol=CY0001&orderId=" + buy["orderId"]).Item1);
            }
        }

        [Fact]
        public void LoginChecksThePassword()
        {
            using (var x = new Exchange())
            {
                var bad = x.Json("/user/terminallogin.html", "userId=13800000001&password=" + Exchange.Md5("12345"));
                Assert.Equal(false, bad["success"]);
                var ok = x.Json("/user/terminallogin.html", "userId=13800000001&password=" + Exchange.Md5("123456"));
                Assert.Equal(true, ok["success"]);
                Assert.Equal(100001, ok["userId"]);
            }
        }

        [Fact]
        public void WrongTokenGets401()
        {
            using (var x = new Exchange())
            {
                x.Login(100001, "123456");
                Assert.Equal(401, x.Call("/exchange/private/openOrders", "userId=100001&token=nope").Item1);
            }
        }

        [Fact]
        public void LoginPasswordChangeReplacesTheStoredPassword()
        {
            using (var x = new Exchange())
            {
                var u = x.Login(100001, "123456");
                Assert.Equal(false, x.Json("/user/mobileUpdateUserPwd.html", u + "&oldPwd=" + Exchange.Md5("000000") + "&newPwd=" + Exchange.Md5("abc123"))["success"]);
                Assert.Equal(true, x.Json("/user/mobileUpdateUserPwd.html", u + "&oldPwd=" + Exchange.Md5("123456") + "&newPwd=" + Exchange.Md5("abc123"))["success"]);
                Assert.Equal(401, x.Call("/exchange/private/userMoney", u).Item1);       // logged out
                Assert.Equal(false, x.Json("/user/terminallogin.html", "userId=100001&password=" + Exchange.Md5("123456"))["success"]);
                Assert.Equal(true, x.Json("/user/terminallogin.html", "userId=100001&password=" + Exchange.Md5("abc123"))["success"]);
            }
        }

        [Fact]
        public void WithdrawNeedsTheFundPasswordAndIsLogged()
        {
            using (var x = new Exchange())
            {
                var u = x.Login(100001, "123456");
                var wrong = x.Json("/withdraw/withdraw.html", u + "&transferAmount=1000&payPassword=" + Exchange.Md5("111111") + "&bankOption=O");
                Assert.Equal(false, wrong["success"]);
                Assert.Equal(200000m, x.Money(u, "free"));
                Assert.Equal(true, x.Json("/withdraw/withdraw.html", u + "&transferAmount=1000&payPassword=" + Exchange.Md5("654321") + "&bankOption=O")["success"]);
                Assert.Equal(199000m, x.Money(u, "free"));
                Assert.Equal(101000m, Convert.ToDecimal(x.Json("/user/getEAccountBalance.html", u)["EBankBalance"]));
                var log = (Dictionary<string, object>)((IList)x.Json("/user/getMoneyLog.html", u + "&start=0&page=1&rows=10&direction=2&end=" + long.MaxValue)["data"])[0];
                Assert.Equal("出金", log["typeName"]);
                Assert.Equal(1000m, Convert.ToDecimal(log["transferAmount"]));
            }
        }

        [Fact]
        public void DepositIsRefusedOutsideSignOnHours()
        {
            using (var x = new Exchange("2026-12-16 16:00"))
            {
                var u = x.Login(100001, "123456");
                Assert.Equal("0", x.Json("/sign/isSignOn.html", u)["msg"]);
                Assert.Equal(false, x.Json("/charge/saveChargeFromBankCardOrEAccount.html", u + "&transferType=4&transferAmount=500&payPassword=" + Exchange.Md5("654321"))["success"]);
                Assert.Equal(200000m, x.Money(u, "free"));
            }
        }

        [Fact]
        public void FundPasswordResetNeedsTheCodeSentToTheMobile()
        {
            using (var x = new Exchange())
            {
                var u = x.Login(100001, "123456");
                const string path = "/user/resetPaymentPassword.html";
                Assert.Equal(false, x.Json(path, u + "&action=reset&password=" + Exchange.Md5("222222"))["success"]);
                var console = Console.Out;
                var captured = new StringWriter();
                Console.SetOut(captured);
                try { Assert.Equal(true, x.Json(path, u + "&action=send")["success"]); }
                finally { Console.SetOut(console); }
                var code = Regex.Match(captured.ToString(), @"13800000001: verification code (\d{6})").Groups[1].Value;
                Assert.Equal(false, x.Json(path, u + "&action=check&verifyCode=" + (code == "000000" ? "111111" : "000000"))["success"]);
                Assert.Equal(true, x.Json(path, u + "&action=check&verifyCode=" + code)["success"]);
                Assert.Equal(true, x.Json(path, u + "&action=reset&password=" + Exchange.Md5("222222"))["success"]);
                Assert.Equal(Exchange.Md5("222222"), x.Server.Market.UserById(100001).payPwd);
            }
        }

        [Fact]
        public void StreamsCarryTheOrderTheTradeTheDepthAndTheBar()
        {
            using (var x = new Exchange())
            {
                var u = x.Login(100002, "123456");
                var key = x.Json("/exchange/private/startStream", u)["listenKey"];
                long lastUpdateId = Convert.ToInt64(x.Json("/api/v1/depth?symbol=CY0001")["lastUpdateId"]);
                var got = new List<string>();
                var sockets = new[] { x.Call("/exchange/public/userUrl ").Item2 + "?listenKey=" + key, x.Call("/exchange/public/depthUrl").Item2 + "?symbol=CY0001",
                    x.Call("/exchange/public/wssUrl").Item2, x.Call("/exchange/public/klineUrl").Item2 + "?symbol=CY0001&interval=1m" }
                    .Select((url, i) =>
                    {
                        var ws = new WebSocket(url);
                        ws.OnMessage += (s, e) => { lock (got) got.Add(i + e.Data); };
                        ws.Connect();
                        return ws;
                    }).ToList();
                x.Order(u, "BUY", 100, 9.14m);
                for (int i = 0; i < 50 && got.Count < 7; i++) Thread.Sleep(100);
                sockets.ForEach(s => s.Close());
                var all = string.Join("\n", got);
                Assert.Contains("0{\"e\":\"executionReport\"", all);
                Assert.Contains("\"X\":\"NEW\"", all);
                Assert.Matches("\"X\":\"FILLED\",\"i\":\\d+,\"l\":100,\"z\":100,\"L\":\"9.14\"", all);
                Assert.Contains("0{\"e\":\"outboundAccountInfo\"", all);
                Assert.Contains("\"u\":" + (lastUpdateId + 1) + ",\"a\":[[\"9.14\",\"400\"]]", all);
                Assert.Contains("1{\"e\":\"trade\"", all);
                Assert.Matches("2\\{\"e\":\"trade\".*\"t\":1,\"p\":\"9.14\",\"q\":\"100\"", all);
                Assert.Matches("3\\{\"e\":\"kline\".*\"i\":\"1m\".*\"c\":\"9.14\"", all);
            }
        }

        [Fact]
        public void KlinesJoinTheSeededHistoryAndTodaysTrades()
        {
            using (var x = new Exchange())
            {
                x.Order(x.Login(100002, "123456"), "BUY", 700, 9.15m);      // 500 at 9.14, 200 at 9.15
                var days = x.Array("/api/v1/klines?symbol=CY0001&interval=1d");
                Assert.Equal(62, days.Count);                               // 60 seeded days, yesterday's minutes, today
                var today = (IList)days[61];
                Assert.Equal(new object[] { "9.14", "9.15", "9.14", "9.15", "700" }, today.Cast<object>().Skip(1).Take(5).ToArray());
                Assert.Equal("9.13", ((IList)days[60])[4]);
                var product = (Dictionary<string, object>)((IList)x.Json("/exchange/public/product?symbol=CY0001")["data"])[0];
                Assert.Equal(9.13m, Convert.ToDecimal(product["prevClose"]));
                Assert.Equal(9.15m, Convert.ToDecimal(product["close"]));
                Assert.Equal(700, product["activeBuy"]);
            }
        }
    }
}
