/*
 * Fetches the product snapshot response for the current WebSocket symbol and reads the returned
 * text as a yes-or-no flag.
 */
using System;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 轮询是否需要请求行情
        /// </summary>
        private static bool NeedSnapShot()
        {
            string result = CallingRest.CallGet(Entity.EntityColAll.URIBLL + "/exchange/public/productSnapshot?symbol=" + CydaBex.baseForm.WebSocketHelper.Symbol);
            // Convert.ToBoolean accepts only "true" or "false", ignoring case and surrounding
            // whitespace; null gives false, and other text throws FormatException.
            return Convert.ToBoolean(result);
        }
    }
}
