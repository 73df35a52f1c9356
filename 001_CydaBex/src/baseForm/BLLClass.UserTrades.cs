/*
 * Fetches one page of the user's trades between the start and end the caller gives. It returns
 * them as a new list and does not touch shared state. It returns null on a "400" reply or a reply
 * that does not parse, and an empty list when total is zero. Conversion errors are not caught and
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using CydaBex.Entity;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 查询用户成交单
        /// </summary>
        /// <returns></returns>
        public static List<EntityDealOrder> GetUserTrades(long start, long end, int page, int rows)
        {
            dynamic objJson = null;
            List<EntityDealOrder> listOrder = null;

            string sUrl = "/exchange/private/userTrades";
            StringBuilder conditions = new StringBuilder();
            conditions.Append("userId=" + ConstUser.UserID);
            conditions.Append("&token=" + ConstUser.Token);
            conditions.Append("&start=" + start);
            conditions.Append("&end=" + end);
            conditions.Append("&page=" + page);
            conditions.Append("&rows=" + rows);
            Byte[] sPostData = System.Text.Encoding.UTF8.GetBytes(conditions.ToString());
            String strJson = CallingRest.CallPost(EntityColAll.URIBLL + sUrl, sPostData);
            // Returning null here, rather than an empty list, lets callers tell a failed call from
            // a day with no trades.
            if (strJson == "400")
                return null;

            objJson = ConvertJson(strJson);
            if (objJson != null)
            {
                // The list is created only once the reply has parsed, so a parse failure still
                // returns null.
                listOrder = new List<EntityDealOrder>();
                int sum = Convert.ToInt32(objJson.total);
                if (sum != 0)
                {
                    for (int i = 0; i < objJson.data.Count; i++)
                    {
                        EntityDealOrder item = new EntityDealOrder();
                        item.fee = Convert.ToDecimal(objJson.data[i]["fee"]);
                        item.id = Convert.ToString(objJson.data[i]["id"]);
                        item.time = Convert.ToInt64(objJson.data[i]["time"]);
                        item.price = Convert.ToDecimal(objJson.data[i]["price"]);
                        item.symbol = objJson.data[i]["symbol"];
                        // productName comes from the reply itself here, while GetTodayUserTrades
                        // looks it up in DicAllSymbolName.
                        item.productName = objJson.data[i]["productName"];
                        item.side = objJson.data[i]["side"];
                        item.qty = Convert.ToInt32(objJson.data[i]["qty"]);
                        // The amount is price times quantity plus fee; for example, price 4, qty
                        // 10 and fee 0.2 give 40.2.
                        item.TradeMoney = item.price * item.qty + item.fee;
                        listOrder.Add(item);
                    }
                }
            }
            return listOrder;
        }
    }
}
