/*
 * Fetches one page of the signed-in user's order history for a time range. It posts the user id,
 * token, range and paging fields to the allOrders endpoint and parses the reply through
 * ConvertJson. Each element of data becomes an EntityDelegateOrder. As a side effect, the server's
 * total goes into the shared EntityColAll.HDelegateOrderCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Transactions;
using CydaBex.Entity;
using CydaBex.baseForm;
using System.Windows.Forms;
using log4net;
using System.Media;
using WebSocketSharp;
using System.Web.Script.Serialization;
using DevExpress.XtraEditors;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
       


        //All orders
        public static List<EntityDelegateOrder> GetAllOrders(long start, long end, int page, int rows)
        {
            List<EntityDelegateOrder> lstOrder = null;
            string Url = "/exchange/private/allOrders";
            StringBuilder d = new StringBuilder();
            d.Append("userId=" + ConstUser.UserID);
            d.Append("&token=" + ConstUser.Token);
            d.Append("&start=" + start);
            d.Append("&end=" + end);
            d.Append("&page=" + page);
            d.Append("&rows=" + rows);
            byte[] sendCode = Encoding.UTF8.GetBytes(d.ToString());
            // CallingRest.CallPost signals failure with the string "400" rather than an exception,
            // so that value is checked before any parsing.
            string Json = CallingRest.CallPost(EntityColAll.URIBLL + Url, sendCode);

            // A null result means the request failed or could not be parsed; an empty list means
            // the request succeeded with total 0.
            if (Json == "400")
                return null;
            dynamic json = ConvertJson(Json);
            if (json != null)
            {
                lstOrder = new List<EntityDelegateOrder>();
                // total is the overall count of matching orders, not the size of this page. It is
                // stored before the loop, so it is updated even on a page with no rows.
                EntityColAll.HDelegateOrderCount = Convert.ToInt32(json.total);
                if (EntityColAll.HDelegateOrderCount != 0)
                {
                    for (int i = 0; i < json.data.Count; i++)
                    {
                        EntityDelegateOrder order = new EntityDelegateOrder();
                        order.accountId = Convert.ToInt32(json.data[i]["accountId"]);
                        order.clientOrderId = Convert.ToString(json.data[i]["clientOrderId"]);
                        order.executedQty = Convert.ToInt32(json.data[i]["executedQty"]);
                        order.orderId = Convert.ToInt64(json.data[i]["orderId"]);
                        order.origQty = Convert.ToInt32(json.data[i]["origQty"]);
                        order.price = Convert.ToDecimal(json.data[i]["price"]);
                        order.symbol = Convert.ToString(json.data[i]["symbol"]);
                        // productName is filled only for symbols known in DicAllSymbolName; an
                        // unknown symbol leaves it at its default.
                        if (EntityColAll.DicAllSymbolName.ContainsKey(order.symbol))
                        {
                            order.productName = EntityColAll.DicAllSymbolName[order.symbol];
                        }
                        order.side = Convert.ToString(json.data[i]["side"]);
                        order.status = Convert.ToString(json.data[i]["status"]);
                        order.stopPrice = Convert.ToDecimal(json.data[i]["stopPrice"]);
                        order.avgPrice = Convert.ToDecimal(json.data[i]["avgPrice"]);
                        order.time = Convert.ToInt64(json.data[i]["time"]);
                        order.timeInForce = Convert.ToString(json.data[i]["timeInForce"]);
                        order.type = Convert.ToString(json.data[i]["type"]);
                        lstOrder.Add(order);
                    }
                }
            }
            return lstOrder;
        }
    }
}
