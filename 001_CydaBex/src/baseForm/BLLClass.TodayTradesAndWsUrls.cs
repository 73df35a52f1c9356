/*
 * GetTodayTrades replaces the shared EntityColAll.ListTodayTrade with today's public trades for
 * WebSocketHelper.Symbol, holding a lock on that list. It then records the quantity of the last
 * trade as PVolume. The other methods return the raw GET response from fixed paths: the web socket
 * addresses for the kline, user, list and depth streams, and the server time.
 */
using CydaBex.Entity;
using log4net;
using log4net.Config;
using System;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        public static void GetTodayTrades()
        {
            try
            {
                var symbol = WebSocketHelper.Symbol;
                // tradeId is always sent as 0 and the limit is fixed at 600 in the query.
                int tradeId = 0;
                string url = EntityColAll.URIBLL + "/exchange/public/todayTrades?limit=600&symbol=" + symbol + "&tradeId=" + tradeId;
                string res = CallingRest.CallGet(url);
                dynamic todays = ConvertJson(res);
                // Clearing and refilling happen under a lock on the list itself, so readers that
                // lock the same object never see a half-filled list.
                lock (EntityColAll.ListTodayTrade) {
                    EntityColAll.ListTodayTrade.Clear();

                    // The reply is used as an array. If it did not parse, reading Length throws
                    // after Clear, which leaves the list empty and PVolume unchanged.
                    for (int i = 0; i < todays.Length; i++)
                    {
                        EntityTodayTrade model = new EntityTodayTrade();
                        model.TradeId = Convert.ToInt64(todays[i].id);
                        model.EvenTime = Convert.ToInt64(todays[i].time);
                        model.Price = Convert.ToDecimal(todays[i].price);
                        model.Qty = Convert.ToInt32(todays[i].qty);
                        model.IsBuyerMaker = Convert.ToBoolean(todays[i].isBuyerMaker);
                        EntityColAll.ListTodayTrade.Add(model);
                    }
                    // PVolume is the Qty of the last item in the server's order, or 0 when no
                    // trades came back.
                    if (EntityColAll.ListTodayTrade.Count > 0)
                        EntityColAll.PVolume = EntityColAll.ListTodayTrade[EntityColAll.ListTodayTrade.Count - 1].Qty;
                    else
                        EntityColAll.PVolume = 0;
                }
            }
            catch (Exception Ex)
            {
                log.Error("Got exception on GetTodayTrades", Ex);
            }
        }

        /// <summary>
        /// 获取k线连接
        /// </summary>
        public static string GetKlineWsUrl()
        {
            //http地址
            string url = EntityColAll.URIBLL + "/exchange/public/klineUrl";
            // There is no catch here, so anything CallGet throws reaches the caller.
            return CallingRest.CallGet(url);
        }

        /// <summary>
        /// 获取webuser连接
        /// </summary>
        public static string GetUserWsUrl()
        {
            //http地址
            string url = EntityColAll.URIBLL + "/exchange/public/userUrl ";
            return CallingRest.CallGet(url);
        }
        /// <summary>
        /// 获取list连接
        /// </summary>
        public static string GetListWsUrl()
        {
            //http地址
            string url = EntityColAll.URIBLL + "/exchange/public/wssUrl";
            return CallingRest.CallGet(url);
        }

        /// <summary>
        /// 获取depth连接
        /// </summary>
        public static string GetDepthWsUrl()
        {
            //http地址
            string url = EntityColAll.URIBLL + "/exchange/public/depthUrl";
            return CallingRest.CallGet(url);
        }
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        public static string serverTime()
        {
            // Returns the response text unparsed; callers convert the time themselves.
            string url = EntityColAll.URIBLL +"/exchange/public/serverTime";
            return CallingRest.CallGet(url);
        }


    }
}
