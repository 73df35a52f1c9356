/*
 * Manages the user's watchlist through three private endpoints. AddPortfolio and DeletePortfolio
 * post the session credentials and a symbol and return the server's success flag and message, or a
 * network-error result when the reply is "400". GetPortfolios runs only for a logged-in user and
 * rebuilds ListPortfoliosCollection. Symbols already in ListCollection are reused and flagged as
 * selected, while unknown ones are built from the reply's own fields, including derived market
 * values, and their names are registered in DicAllSymbolName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CydaBex.Entity;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevComponents.DotNetBar;
using System.Web.Script.Serialization;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        #region 删除自选行情品种

        public static EntityCallBackInfo DeletePortfolio(string symbol)
        {
            var entity = new EntityCallBackInfo();
            dynamic jo = null;
            string method = "/exchange/private/deletePortfolio";
            System.Text.StringBuilder tb = new System.Text.StringBuilder();
            tb.Append("userId=" + ConstUser.UserID);
            tb.Append("&token=" + ConstUser.Token);
            // The symbol is appended to the form body without escaping.
            tb.Append("&symbol=" + symbol);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(tb.ToString());
            string returnValue = CallingRest.CallPost(CydaBex.Entity.EntityColAll.URIBLL + method, data);
            if (returnValue == "400")
            {
                entity.Success = false;
                entity.Msg = "网络异常";
                return entity;
            }
           // Any reply other than "400" is parsed and read directly for success and msg.
           jo = ConvertJson(returnValue);
           entity.Success = Convert.ToBoolean(jo.success);
           entity.Msg = jo.msg;
            return entity;
        }
        #endregion

        #region 添加自选行情品种

        /// <summary>
        /// Sends the same request as DeletePortfolio and handles the result the same way, but
        /// against the add endpoint.
        /// </summary>
        public static EntityCallBackInfo AddPortfolio(string symbol)
        {
            var entity = new EntityCallBackInfo();
            dynamic jo = null;
            string method = "/exchange/private/addPortfolio";
            System.Text.StringBuilder tb = new System.Text.StringBuilder();
            tb.Append("userId=" + ConstUser.UserID);
            tb.Append("&token=" + ConstUser.Token);
            tb.Append("&symbol=" + symbol);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(tb.ToString());
            string returnValue = CallingRest.CallPost(CydaBex.Entity.EntityColAll.URIBLL + method, data);
            if (returnValue == "400")
            {
                entity.Success = false;
                entity.Msg = "网络异常";
                return entity;
            }
          jo = ConvertJson(returnValue);
          entity.Success = Convert.ToBoolean(jo.success);
          entity.Msg = jo.msg;
            return entity;
        }
        #endregion

        #region 市场行情

        public static void GetPortfolios()
        {
            // Without a logged-in user nothing is requested, and the existing watchlist stays as
            // it is.
            if (ConstUser.Success)
            {
                dynamic jo = null;
                string method = "/exchange/private/portfolios";
                System.Text.StringBuilder tb = new System.Text.StringBuilder();
                tb.Append("userId=" + ConstUser.UserID);
                tb.Append("&token=" + ConstUser.Token);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(tb.ToString());
                string returnValue = CallingRest.CallPost(CydaBex.Entity.EntityColAll.URIBLL + method, data);
                if (returnValue == "400")
                {
                    // On "400" the watchlist is left unchanged, because the clear below has not
                    // run yet.
                    return;
                }
                jo = ConvertJson(returnValue);
                //清空自选
                EntityColAll.ListPortfoliosCollection.Clear();
                // The watchlist is already cleared at this point, so an empty reply leaves it
                // empty.
                if (!string.IsNullOrEmpty(returnValue))
                {
                    int count = (int)jo.data.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Each data item is read as a string-keyed dictionary, and an item without
                        // a symbol key is skipped.
                        var dicpo = jo.data[i] as Dictionary<string, object>;
                        if (dicpo.ContainsKey("symbol"))
                        {
                            var symbol = Convert.ToString(dicpo["symbol"]);
                            // A symbol found in ListCollection reuses that entry, marked selected,
                            // instead of a new entry being built from the reply.
                            var col = EntityColAll.ListCollection.Find((x) => { return x.Symbol == symbol; });
                            if (col != null)
                            {
                                col.IsSelected = true;
                                EntityColAll.ListPortfoliosCollection.Add(col);
                            }
                            else
                            {
                                var entitycol = new EntityCollection();
                                var po = jo.data[i] as Dictionary<string, object>;
                          
                                entitycol.Symbol = Convert.ToString(po["symbol"]);
                                entitycol.Name = Convert.ToString(po["name"]);
                                entitycol.Total = Convert.ToInt64(po["total"]);
                                entitycol.Circulation = Convert.ToInt64(po["circulation"]);
                                entitycol.PreClose = Convert.ToDecimal(po["prevClose"]);
                                entitycol.Volume = Convert.ToInt32(po["volume"]);
                                entitycol.AvgQty = Convert.ToDouble(po["avgQty"]);
                                entitycol.MaxPrice = Convert.ToDecimal(po["maxPrice"]);
                                entitycol.MinPrice = Convert.ToDecimal(po["minPrice"]);
                                entitycol.LastTradeId = Convert.ToInt64(po["lastTradeId"]);
                                // tradedMoney is divided by EntityColAll.TenThousands, the same
                                // divisor used for the market values below.
                                entitycol.TradedMoney = Convert.ToDecimal(po["tradedMoney"])/EntityColAll.TenThousands;
                                entitycol.ProductType = Convert.ToInt32(po["productType"]);
                                entitycol.ActiveBuy = Convert.ToInt32(po["activeBuy"]);
                                entitycol.ActiveSell = Convert.ToInt32(po["activeSell"]);

                                // When close is present, CirculationValue is Circulation × close /
                                // TenThousands, MarketValue is Total × close / TenThousands, Mixed
                                // is close − PreClose and HighLow is (close − PreClose) /
                                // PreClose. For example, close 11 with PreClose 10 gives Mixed 1
                                // and HighLow 0.1.
                                if (po.ContainsKey("close"))
                                {
                                    var closePrice = Convert.ToDecimal(po["close"]);
                                    var circulationValue = entitycol.Circulation * closePrice / CydaBex.Entity.EntityColAll.TenThousands;
                                    var marketValue = entitycol.Total * closePrice / CydaBex.Entity.EntityColAll.TenThousands;

                                    entitycol.Close = closePrice;
                                    entitycol.CirculationValue = circulationValue;
                                    entitycol.MarketValue = marketValue;
                                    entitycol.Mixed = closePrice - entitycol.PreClose;
                                    // HighLow and TurnoverRate are only computed when their
                                    // divisor is non-zero; otherwise they keep the values a new
                                    // EntityCollection has.
                                    if (entitycol.PreClose != 0) { entitycol.HighLow = (closePrice - entitycol.PreClose) / entitycol.PreClose; }
                                    if (entitycol.Circulation != 0) { entitycol.TurnoverRate = (long)(entitycol.Volume / entitycol.Circulation); }
                                }
                                else
                                {
                                    // Without a close price, the values are based on PreClose,
                                    // Close is 0, and Mixed, HighLow and TurnoverRate get the
                                    // fixed values -1000000, -1 and -1 instead of computed ones.
                                    entitycol.Close = 0;
                                    entitycol.CirculationValue = entitycol.PreClose * entitycol.Circulation / CydaBex.Entity.EntityColAll.TenThousands;
                                    entitycol.MarketValue = entitycol.PreClose * entitycol.Total / CydaBex.Entity.EntityColAll.TenThousands;
                                    entitycol.Mixed = -1000000;
                                    entitycol.HighLow = -1;
                                    entitycol.TurnoverRate = -1;
                                }

                                // Open, high and low each fall back to 0 when the reply omits
                                // them.
                                if (po.ContainsKey("open"))
                                {
                                    entitycol.Open = Convert.ToDecimal(po["open"]);
                                }
                                else
                                {
                                    entitycol.Open = 0;
                                }

                                if (po.ContainsKey("high"))
                                {
                                    entitycol.High = Convert.ToDecimal(po["high"]);
                                }
                                else
                                {
                                    entitycol.High = 0;
                                }
                                if (po.ContainsKey("low"))
                                {
                                    entitycol.Low = Convert.ToDecimal(po["low"]);
                                }
                                else
                                {
                                    entitycol.Low = 0;
                                }
                                EntityColAll.ListPortfoliosCollection.Add(entitycol);
                                // A symbol's name is registered in DicAllSymbolName only once; an
                                // existing name is not overwritten.
                                if (!EntityColAll.DicAllSymbolName.ContainsKey(entitycol.Symbol))
                                {
                                    EntityColAll.DicAllSymbolName.Add(entitycol.Symbol, entitycol.Name);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
