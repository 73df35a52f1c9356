/*
 * Downloads the public product list and rebuilds the shared market snapshot in EntityColAll. That
 * snapshot holds one EntityCollection row per product in ListCollection, market-wide volume and
 * money totals, summed active buy and sell counts, and the symbol-to-name map. After a list has
 * been parsed without error, it calls GetPortfolios and starts the 5-second ping timer if it is
 * not already running. GetListenKey posts the user's id and token to open a private stream, stores
 * the returned key in ConstUser and starts a 45-minute stream timer.
 * SaveChargeFromBankCardOrEAccount posts a top-up request and maps the reply's success and msg
 * into an EntityCallBackInfo.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CydaBex.Entity;
using System.Web;
using System.Web.UI;
using System.Timers;
namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 获得产品列表
        /// </summary>
        /// <returns></returns>
        public static void GetDesCollectionList()
        {
            try
            {
               
                string uri = CydaBex.Entity.EntityColAll.URIBLL + "/exchange/public/product";
                String resJson = CallingRest.CallGet(uri);
                // An empty or null response skips everything below, so the previous snapshot,
                // totals and timers stay as they were.
                if (!String.IsNullOrEmpty(resJson))
                {
                    dynamic jsonVar = ConvertJson(resJson);
                    int count = jsonVar.data.Count;
                    // Totals and the row list are reset before the loop so that a repeated refresh
                    // replaces rather than adds up. DicAllSymbolName is not cleared here, so it
                    // only grows across calls.
                    CydaBex.Entity.EntityColAll.TotalMoney = 0;
                    CydaBex.Entity.EntityColAll.TotalVolume = 0;
                    CydaBex.Entity.EntityColAll.ListCollection.Clear();
                    CydaBex.Entity.EntityColAll.BuyQty = 0;
                    CydaBex.Entity.EntityColAll.SellQty = 0;
                    for (int i = 0; i < count; i++)
                    {
                        EntityCollection collection = new EntityCollection();
                        // RowNum is the 1-based position in the server's order.
                        collection.RowNum = i + 1;
                        // A missing key or a failed conversion in this loop throws to the outer
                        // catch. Rows already added stay in ListCollection, and GetPortfolios and
                        // the timer start are skipped for that call.
                        Dictionary<string, object> dic = jsonVar.data[i] as Dictionary<string, object>;
                        collection.Symbol = Convert.ToString(dic["symbol"]);
                        collection.Name = Convert.ToString(dic["name"]);
                        collection.Total = Convert.ToInt64(dic["total"]);
                        collection.Circulation = Convert.ToInt64(dic["circulation"]);
                        collection.PreClose = Convert.ToDecimal(dic["prevClose"]);
                        collection.Volume = Convert.ToInt32(dic["volume"]);
                        collection.AvgQty = Convert.ToDouble(dic["avgQty"]);
                        collection.MaxPrice = Convert.ToDecimal(dic["maxPrice"]);
                        collection.MinPrice = Convert.ToDecimal(dic["minPrice"]);
                        collection.LastTradeId = Convert.ToInt64(dic["lastTradeId"]);
                        // The per-row traded money is divided by EntityColAll.TenThousands, while
                        // TotalMoney below adds the undivided value.
                        collection.TradedMoney = Convert.ToDecimal(dic["tradedMoney"]) / EntityColAll.TenThousands;//一万元成交量；
                        collection.ProductType = Convert.ToInt32(dic["productType"]);
                        collection.ActiveBuy = Convert.ToInt32(dic["activeBuy"]);
                        collection.ActiveSell = Convert.ToInt32(dic["activeSell"]);
                        //买入总量
                        EntityColAll.BuyQty += collection.ActiveBuy;
                        EntityColAll.SellQty += collection.ActiveSell;

                        // With a close price, the change figures are derived from it. For example,
                        // PreClose 10, close 11, Volume 500 and Circulation 10000 give Mixed 1,
                        // HighLow 0.1 (a fraction, not a percent) and TurnoverRate 0.05.
                        if(dic.ContainsKey("close"))
                        {
                            decimal closePrice = Convert.ToDecimal(dic["close"]);
                            decimal circulationValue = collection.Circulation * closePrice / EntityColAll.TenThousands;
                            decimal marketValue = collection.Total * closePrice / EntityColAll.TenThousands;
                            collection.Close = closePrice;
                            collection.CirculationValue = circulationValue;
                            collection.MarketValue = marketValue;
                            collection.Mixed = closePrice - collection.PreClose;//涨跌额
                            // Skipping a zero PreClose avoids a decimal division by zero; in that
                            // case HighLow is left unset.
                            if (collection.PreClose != 0)//涨幅度
                            {
                                collection.HighLow = (closePrice - collection.PreClose) / collection.PreClose;
                            }
                            //换手率
                            if (collection.Circulation != 0)
                            {
                                collection.TurnoverRate = collection.Volume / (double)collection.Circulation;
                            }
                        }
                        else
                        {
                            collection.Close = 0;
                            // Without a close price, the values fall back to PreClose and fixed
                            // marker numbers replace the change figures.
                            collection.CirculationValue = collection.PreClose * collection.Circulation / EntityColAll.TenThousands;
                            collection.MarketValue = collection.PreClose * collection.Total / EntityColAll.TenThousands;
                            collection.Mixed = -1000000;
                            collection.HighLow = -1;
                            collection.TurnoverRate = -1;
                        }
                        // A missing open, high or low is stored as 0 rather than throwing.
                        if(dic.ContainsKey("open"))
                        {
                            collection.Open = Convert.ToDecimal(dic["open"]);
                        }
                        else
                        {
                            collection.Open = 0;
                        }
                        if (dic.ContainsKey("high"))
                        {
                            collection.High = Convert.ToDecimal(dic["high"]);
                        }
                        else
                        {
                            collection.High = 0;
                        }
                        if (dic.ContainsKey("low"))
                        {
                            collection.Low = Convert.ToDecimal(dic["low"]);
                        }
                        else
                        {
                            collection.Low = 0;
                        }
                        
                        // Volume is read from the dictionary again, so a value that cannot convert
                        // to Int32 throws here too.
                        EntityColAll.TotalVolume += Convert.ToInt32(dic["volume"]);
                        EntityColAll.TotalMoney += Convert.ToDecimal(dic["tradedMoney"]);
                        EntityColAll.ListCollection.Add(collection);
                        // For a duplicate symbol, the first name seen is kept, but ListCollection
                        // still gets a row for each occurrence.
                        if (!EntityColAll.DicAllSymbolName.ContainsKey(collection.Symbol))
                        {
                            EntityColAll.DicAllSymbolName.Add(collection.Symbol, collection.Name);
                        }
                    }
                    log.InfoFormat("交易总量={0},交易总额={1}", EntityColAll.TotalVolume, EntityColAll.TotalMoney);

                    GetPortfolios();
                    //开启Ping定时器
                    if(!timePing.Enabled)
                    {
                        timePing.Interval = 5 * 1000;//5S
                        timePing.Elapsed += new ElapsedEventHandler(timePing_Elapsed);
                        timePing.Start();
                    }
                }
            }
            catch(Exception e)
            {
                // Errors are only logged; the caller gets no signal that the refresh failed.
                log.Error("Parsing Json got exception", e);
            }
        }

        /// <summary>
        /// 获得listKey的值
        /// </summary>
        /// <returns></returns>
        public static string GetListenKey()
        {
            // The empty string is returned when the call yields "400", when the reply does not
            // parse, or when reading the key throws.
            string listenKey = string.Empty;
            dynamic jsonVar = null;
            string relativePath = "/exchange/private/startStream";
            StringBuilder sb = new StringBuilder();
            sb.Append("userId=" + ConstUser.UserID);
            sb.Append("&token=" + ConstUser.Token);
            byte[] entityByte = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            string resJson = CallingRest.CallPost(EntityColAll.URIBLL + relativePath, entityByte);
            // The string "400" from CallPost is treated as the failure marker, the same as in the
            // other posting methods.
            if (resJson == "400")
            {
                return listenKey;
            }
            jsonVar = ConvertJson(resJson);
            if (jsonVar != null)//网路异常无返回数据
            {

                try
                {
                    // The interval is 45 * 1000 * 60 = 2,700,000 ms, which is 45 minutes.
                    timePingStream.Interval = 45 * 1000 * 60;
                    timePingStream.Elapsed += new ElapsedEventHandler(timePingStream_Elapsed);
                    timePingStream.Start();

                    // The key is read through the dynamic object, so a reply without listenKey
                    // throws into the catch below.
                    listenKey = jsonVar.listenKey;
                    ConstUser.ListenKey = jsonVar.listenKey;
                }
                catch (Exception e)
                {
                    log.Error(" GetListenKey Got exception on http request", e);
                }
            }
            return listenKey;
        }
         
        /// <summary>
        /// 保存充值信息从银行卡或E账户功能；Amount：充值金额；payPassword:交易密码
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="payPassword"></param>
        /// <returns></returns>
        
        public static EntityCallBackInfo SaveChargeFromBankCardOrEAccount(decimal amount, string payPassword)
        {
            dynamic jsonVar = null;
            // The result object is built up front and returned whatever path is taken.
            EntityCallBackInfo backInfo = new EntityCallBackInfo();
            
            string relativePath = "/charge/saveChargeFromBankCardOrEAccount.html";
            StringBuilder sb = new StringBuilder();
            sb.Append("userId=" + ConstUser.UserID);
            sb.Append("&token=" + ConstUser.Token);
            // The transfer type is always sent as 4; only amount and password vary per call.
            sb.Append("&transferType=4");
            // The decimal is turned into text through ToString with the current culture.
            sb.Append("&transferAmount=" + amount);
            // The password is escaped so that characters such as & or = cannot split the form
            // body.
            sb.Append("&payPassword=" + Uri.EscapeDataString(payPassword));
            byte[] entityByte = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            string resJson = CallingRest.CallPost(EntityColAll.URIBLL + relativePath, entityByte);
            if (resJson == "400")//网路异常
            {
                // The network-error result is set here.
                backInfo.Success = false;
                backInfo.Msg = "网路异常";
               
            }
            jsonVar = ConvertJson(resJson);
            if (jsonVar != null)
            {
                try
                {
                    // If the reply parses, its success and msg set the result. A conversion error
                    // is logged and leaves whatever values backInfo already had.
                    backInfo.Success = Convert.ToBoolean(jsonVar.success); 
                    backInfo.Msg = Convert.ToString(jsonVar.msg);
                }
                catch (Exception e)
                {
                    log.Error("saveChargeFromBankCardOrEAccount Got exception on http request", e);
                }
            }
            return backInfo;
        }

    }
}
