/*
 * Fetches a depth snapshot for the current symbol over REST and rebuilds the shared bid and ask
 * price-to-quantity dictionaries from the parsed reply.
 */
using System;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        static void GetDepthSnapshot()
        {
            //getDepthSnapshot
            string strPath = "/exchange/public/depthSnapshot?symbol=" + WebSocketHelper.Symbol;
            string strout = CallingRest.CallGet(CydaBex.Entity.EntityColAll.URIBLL + strPath);
            
            dynamic jsonObject = ConvertJson(strout);//Json字符转成对象
            // When the reply cannot be parsed, both books keep their earlier contents.
            if (jsonObject != null)
            {
                // Both books are cleared first, so price levels from an earlier snapshot do not
                // linger.
                CydaBex.Entity.EntityColAll.DicBid.Clear();
                CydaBex.Entity.EntityColAll.DicAsk.Clear();
                for (int i = 0; i < jsonObject.asks.Count; i++)
                {
                    // Each level is a pair: index 0 becomes the decimal price key, index 1 the
                    // integer quantity.
                    CydaBex.Entity.EntityColAll.DicAsk.Add(Convert.ToDecimal(jsonObject.asks[i][0]), Convert.ToInt32(jsonObject.asks[i][1]));
                }
                for (int i = 0; i < jsonObject.bids.Count; i++)
                {
                    CydaBex.Entity.EntityColAll.DicBid.Add(Convert.ToDecimal(jsonObject.bids[i][0]), Convert.ToInt32(jsonObject.bids[i][1]));
                }
            }
            
        }
    }
}
