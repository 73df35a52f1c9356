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
            dynamic dynTemp = ConvertJson(strValue);
            if (dynTemp != null)
            {
                EntityColAll.DicAsk.Clear();
                EntityColAll.DicBid.Clear();
                EntityColAll.DepthLastUpdateId = dynTemp.lastUpdateId;
                int tempLength = 0;
                tempLength = dynTemp.asks.Count;
                log.DebugFormat("InitDicDepth ask count={0}", tempLength);
                for (int i = 0; i < tempLength; i++)
                {
                    decimal Price = Convert.ToDecimal(dynTemp.asks[i][0]);
                    int tempQty = (int)Convert.ToDouble(dynTemp.asks[i][1]);
                    log.DebugFormat(" asks price={0},qty={1}",Price,tempQty);
                    if (tempQty == 0) { continue; }
                    if (EntityColAll.DicAsk.ContainsKey(Price))
                    {
                        EntityColAll.DicAsk[Price] = tempQty;
                    }
                    else
                    {
                        EntityColAll.DicAsk.Add(Price, tempQty);
                    }
                }
                tempLength = dynTemp.bids.Count;
                log.DebugFormat("InitDicDepth bids count={0}", tempLength);
                for (int i = 0; i < tempLength; i++)
                {
                    decimal Price = Convert.ToDecimal(dynTemp.bids[i][0]);
                    int tempQty = (int)Convert.ToDouble(dynTemp.bids[i][1]);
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
