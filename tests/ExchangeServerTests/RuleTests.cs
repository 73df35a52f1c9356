using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CydaBex.baseForm;
using CydaBex.Entity;
using Xunit;

namespace ExchangeServerTests
{
    /// <summary>The stand-in's rules, driven through the client's own BLLClass and WebSocketHelper.
    /// Seed: CY0001 asks 9.14x500, 9.15x200 ..., bids 9.12x100 ... of the market maker; prevClose 9.13.
    /// 100001: free 200000, CY0001 2000 (cost 19000), commission 0.0003; 100002: free 50000, commission 0.0005.</summary>
    public class RuleTests
    {
        static List<EntityDelegateOrder> Orders() { return BLLClass.GetAllOrders(0, long.MaxValue, 1, 100); }
        static EntityPosition Position() { BLLClass.GetUserAsset(); return EntityColAll.ListPosition.Find(p => p.productSymbol == "CY0001"); }

        [Fact]
        public void LoginChecksThePasswordAndLoadsTheBaseDetail()
        {
            using (new Exchange())
            {
                BLLClass.Login("13800000001", Exchange.Md5("12345"), "test");
                Assert.False(ConstUser.Success);
                Exchange.As("13800000001");
                Assert.Equal(100001, ConstUser.UserID);
                Assert.Equal("张伟", ConstUser.RealName);
                Assert.True(ConstUser.PayPwd);
                Assert.Equal(1, ConstUser.ClientKind);
                Assert.Equal(0.0003m, ConstUser.BuyerCommission);
            }
        }

        [Fact]
        public void CrossingOrderMatchesByPriceThenTimeAndFillsPartly()
        {
            using (new Exchange())
            {
                Exchange.As("100001");
                Assert.Equal("", BLLClass.TakeOrder("CY0001", "SELL", "LIMIT", 300, 9.14m));   // behind the maker's 500 at 9.14
                Exchange.As("100002");
                Assert.Equal("", BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 600, 9.15m));
                Assert.Equal("FILLED", Orders()[0].status);
                Assert.Equal(9.14m, Orders()[0].avgPrice);                                        // the 9.15 level stays untouched
                Exchange.As("100001");
                Assert.Equal("PARTIALLY_FILLED", Orders()[0].status);
                Assert.Equal(100, Orders()[0].executedQty);
                WebSocketHelper.Symbol = "CY0001";
                BLLClass.GetDepth();
                Assert.Equal(200, EntityColAll.DicAsk[9.14m]);
                Assert.Equal(200, EntityColAll.DicAsk[9.15m]);
            }
        }

        [Fact]
        public void FillMovesMoneyAndPositionsAtTheMakersPrice()
        {
            using (new Exchange(null))    // today's deals are asked for by the machine clock
            {
                Exchange.As("100002");
                BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 100, 9.20m);                       // fills at the ask 9.14
                BLLClass.GetUserMoney();
                Assert.Equal(50000m - 914m - 0.45m, ConstUser.Free);
                Assert.Equal(0m, ConstUser.Locked);
                Assert.Equal(914.45m, Position().cost);
                BLLClass.GetTodayUserTrades(1, int.MaxValue);
                Assert.Equal(9.14m, EntityColAll.ListDeal.Single().price);
                Assert.Equal(0.45m, EntityColAll.ListDeal.Single().fee);
                Exchange.As("100001");
                BLLClass.TakeOrder("CY0001", "SELL", "LIMIT", 100, 9.00m);                      // fills at the bid 9.12
                BLLClass.GetUserMoney();
                Assert.Equal(200000m + 912m, ConstUser.Free);
                Assert.Equal(1900, Position().free);
                Assert.Equal(18050m, Position().cost);                                           // cost goes down by the share sold
            }
        }

        [Fact]
        public void OpenOrdersFreezeMoneyAndPositionUntilCanceled()
        {
            using (new Exchange())
            {
                Exchange.As("100001");
                BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 1000, 9.00m);
                BLLClass.TakeOrder("CY0001", "SELL", "LIMIT", 500, 9.50m);
                BLLClass.GetUserMoney();
                Assert.Equal(9002.70m, ConstUser.Locked);                                        // price x qty + commission
                Assert.Equal(200000m - 9002.70m, ConstUser.Free);
                Assert.Equal(500, Position().locked);
                Assert.Equal("可用持仓不足", BLLClass.TakeOrder("CY0001", "SELL", "LIMIT", 1600, 9.50m));   // 1500 left free
                foreach (var o in Orders())
                    Assert.Contains("\"status\":\"CANCELED\"", BLLClass.DeleteOrder("CY0001", o.orderId));
                BLLClass.GetUserMoney();
                Assert.Equal(200000m, ConstUser.Free);
                Assert.Equal(0m, ConstUser.Locked);
                Assert.Equal(2000, Position().free);
                Assert.Equal("400", BLLClass.DeleteOrder("CY0001", Orders()[0].orderId));
            }
        }

        [Fact]
        public void WrongTokenGets401()
        {
            using (var x = new Exchange())
            {
                Exchange.As("100001");
                Assert.Equal(401, x.Status("/exchange/private/openOrders", "userId=100001&token=nope"));
            }
        }

        [Fact]
        public void LoginPasswordChangeReplacesTheStoredPassword()
        {
            using (var x = new Exchange())
            {
                Exchange.As("100001");
                var token = ConstUser.Token;
                Assert.False(BLLClass.UpdateLoginPwd(Exchange.Md5("000000"), Exchange.Md5("abc123")).Success);
                Assert.True(BLLClass.UpdateLoginPwd(Exchange.Md5("123456"), Exchange.Md5("abc123")).Success);
                Assert.Equal(401, x.Status("/exchange/private/userMoney", "userId=100001&token=" + token));   // logged out
                BLLClass.Login("100001", Exchange.Md5("123456"), "test");
                Assert.False(ConstUser.Success);
                Exchange.As("100001", "abc123");
            }
        }

        [Fact]
        public void DepositAndWithdrawNeedTheFundPasswordAndAreLogged()
        {
            using (new Exchange())
            {
                Exchange.As("100001");
                Assert.False(BLLClass.Withdraw(1000, Exchange.Md5("111111")).Success);
                Assert.True(BLLClass.Withdraw(1000, Exchange.Md5("654321")).Success);
                Assert.True(BLLClass.SaveChargeFromBankCardOrEAccount(300, Exchange.Md5("654321")).Success);
                BLLClass.GetUserMoney();
                Assert.Equal(199300m, ConstUser.Free);
                BLLClass.GetEAccountBalance();
                Assert.Equal(100700m, ConstUser.EBankBalance);
                var outs = BLLClass.GetMoneyLog(0, long.MaxValue, 2);
                Assert.Equal("出金", outs.Single().TypeName);
                Assert.Equal(1000m, outs.Single().TransferAmount);
            }
        }

        [Fact]
        public void DepositIsRefusedOutsideSignOnHours()
        {
            using (new Exchange("2026-12-16 16:00"))
            {
                Exchange.As("100001");
                Assert.False(BLLClass.IsSignOn());
                Assert.False(BLLClass.SaveChargeFromBankCardOrEAccount(500, Exchange.Md5("654321")).Success);
                BLLClass.GetUserMoney();
                Assert.Equal(200000m, ConstUser.Free);
            }
        }

        [Fact]
        public void FundPasswordResetNeedsTheCodeSentToTheMobile()
        {
            using (var x = new Exchange())
            {
                Exchange.As("100001");
                Assert.False(BLLClass.ResetPaymentPassword("reset", "", Exchange.Md5("222222")).Success);
                var console = Console.Out;
                var captured = new StringWriter();
                Console.SetOut(captured);
                try { Assert.True(BLLClass.ResetPaymentPassword("send").Success); }
                finally { Console.SetOut(console); }
                var code = Regex.Match(captured.ToString(), @"13800000001: verification code (\d{6})").Groups[1].Value;
                Assert.False(BLLClass.ResetPaymentPassword("check", code == "000000" ? "111111" : "000000").Success);
                Assert.True(BLLClass.ResetPaymentPassword("check", code).Success);
                Assert.True(BLLClass.ResetPaymentPassword("reset", "", Exchange.Md5("222222")).Success);
                Assert.Equal(Exchange.Md5("222222"), x.Server.Market.UserById(100001).payPwd);
            }
        }

        [Fact]
        public void StreamsCarryTheOrderTheTradeTheDepthAndTheBar()
        {
            using (new Exchange())
            {
                var got = new List<string>();
                WebSocketHelper.CallBack[] sinks = Enumerable.Range(0, 4).Select(i => (WebSocketHelper.CallBack)(t => { lock (got) got.Add(i + t); })).ToArray();
                WebSocketHelper.CallBackPrivateEvent += sinks[0];
                WebSocketHelper.CallBackDepthEvent += sinks[1];
                WebSocketHelper.CallBackEvent += sinks[2];
                WebSocketHelper.CallBackKlineEvent += sinks[3];
                try
                {
                    Exchange.As("100002");
                    WebSocketHelper.Symbol = "CY0001";
                    WebSocketHelper.interval = "1m";
                    BLLClass.GetDepth();
                    var lastUpdateId = EntityColAll.DepthLastUpdateId;
                    WebSocketHelper.ConnectPrivate();
                    WebSocketHelper.ConnectDepth();
                    WebSocketHelper.ConnectList();
                    WebSocketHelper.Kline();
                    BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 100, 9.14m);
                    for (int i = 0; i < 50 && got.Count < 7; i++) Thread.Sleep(100);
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
                finally
                {
                    WebSocketHelper.CallBackPrivateEvent -= sinks[0];
                    WebSocketHelper.CallBackDepthEvent -= sinks[1];
                    WebSocketHelper.CallBackEvent -= sinks[2];
                    WebSocketHelper.CallBackKlineEvent -= sinks[3];
                    WebSocketHelper.ClosePrivate();
                    WebSocketHelper.CloseList();
                    WebSocketHelper.CloseKline();
                }
            }
        }

        [Fact]
        public void KlinesAndProductsJoinTheSeededHistoryAndTodaysTrades()
        {
            using (new Exchange())
            {
                Exchange.As("100002");
                BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 700, 9.15m);                       // 500 at 9.14, 200 at 9.15
                var days = BLLClass.GetKlines(null, "kline", "1d", "CY0001");
                Assert.Equal(62, days.Count);                                                    // 60 seeded days, yesterday's minutes, today
                Assert.Equal(new[] { 9.14m, 9.15m, 9.14m, 9.15m, 700m }, new[] { days[61].Open, days[61].High, days[61].Low, days[61].Close, days[61].Volume });
                Assert.Equal(9.13m, days[60].Close);
                BLLClass.GetDesCollectionList();
                var product = EntityColAll.ListCollection.Find(c => c.Symbol == "CY0001");
                Assert.Equal(9.13m, product.PreClose);
                Assert.Equal(9.15m, product.Close);
                Assert.Equal(700, product.ActiveBuy);
            }
        }
    }
}
