/*
 * Loads a full order-book snapshot over REST for the current WebSocketHelper symbol and rebuilds
 * the shared ask and bid dictionaries from it, keyed by price. The snapshot's lastUpdateId is
 * stored in EntityColAll.DepthLastUpdateId alongside the rebuilt book.
 */
using System;
using log4net;
using System.Collections.Concurrent;
using System.Web.Script.Serialization;
using CydaBex.Entity;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        static void GetInitDepth()
        {
            #region
            /*
             * get data by REST
             */
            string strCommand = "/api/v1/depth?symbol=" + WebSocketHelper.Symbol;
            string strValue = CallingRest.CallGet(EntityColAll.URIBLL + strCommand);
            dynamic json = ConvertJson(strValue);
            // A null parse result leaves both dictionaries untouched, so a failed request keeps
            // the previous book instead of emptying it.
            if (json != null)
            {
                EntityColAll.DicAsk.Clear();
                EntityColAll.DicBid.Clear();
                EntityColAll.DepthLastUpdateId = json.lastUpdateId;
                int tempLength = json.asks.Count;
                log.DebugFormat("InitDicDepth ask count={0}", tempLength);
                for (int i = 0; i < tempLength; i++)
                {
                    decimal Price = Convert.ToDecimal(json.asks[i][0]);
                    // Quantity is read as a double and truncated to int, so 2.9 becomes 2 and any
                    // quantity below 1 becomes 0 and is skipped on the next line.
                    int tempQty = (int)Convert.ToDouble(json.asks[i][1]);
                    log.DebugFormat(" asks price={0},qty={1}",Price,tempQty);
                    if (tempQty == 0) { continue; }
                    // If the snapshot repeats a price, the later entry overwrites the earlier one,
                    // so the last quantity for a price wins.
                    if (EntityColAll.DicAsk.ContainsKey(Price))
                    {
                        EntityColAll.DicAsk[Price] = tempQty;
                    }
                    else
                    {
                        EntityColAll.DicAsk.Add(Price, tempQty);
                    }
                }
                // Bids get the same treatment as asks: zero quantities are skipped and duplicate
                // prices are overwritten.
                tempLength = json.bids.Count;
                log.DebugFormat("InitDicDepth bids count={0}", tempLength);
                for (int i = 0; i < tempLength; i++)
                {
                    decimal Price = Convert.ToDecimal(json.bids[i][0]);
                    int tempQty = (int)Convert.ToDouble(json.bids[i][1]);
                    log.DebugFormat(" bids price={0},qty={1}", Price, tempQty);
                    if (tempQty == 0) { continue; }
                    if (EntityColAll.DicBid.ContainsKey(Price))
                    {
                        EntityColAll.DicBid[Price] = tempQty;
                    }
                    else
                    {
                        EntityColAll.DicBid.Add(Price, tempQty);
                    }
                }
            }
            #endregion
        }
    }
}
