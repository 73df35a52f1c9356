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
            string Json = CallingRest.CallPost(EntityColAll.URIBLL + Url, sendCode);

            if (Json == "400")
                return null;
            dynamic d1 = ConvertJson(Json);
            if (d1 != null)
            {
                lstOrder = new List<EntityDelegateOrder>();
                EntityColAll.HDelegateOrderCount = Convert.ToInt32(d1.total);
                if (EntityColAll.HDelegateOrderCount != 0)
                {
                    for (int i = 0; i < d1.data.Count; i++)
                    {
                        EntityDelegateOrder order = new EntityDelegateOrder();
                        order.accountId = Convert.ToInt32(d1.data[i]["accountId"]);
                        order.clientOrderId = Convert.ToString(d1.data[i]["clientOrderId"]);
                        order.executedQty = Convert.ToInt32(d1.data[i]["executedQty"]);
                        order.orderId = Convert.ToInt64(d1.data[i]["orderId"]);
                        order.origQty = Convert.ToInt32(d1.data[i]["origQty"]);
                        order.price = Convert.ToDecimal(d1.data[i]["price"]);
                        order.symbol = Convert.ToString(d1.data[i]["symbol"]);
                        if (EntityColAll.DicAllSymbolName.ContainsKey(order.symbol))
                        {
                            order.productName = EntityColAll.DicAllSymbolName[order.symbol];
                        }
                        order.side = Convert.ToString(d1.data[i]["side"]);
                        order.status = Convert.ToString(d1.data[i]["status"]);
                        order.stopPrice = Convert.ToDecimal(d1.data[i]["stopPrice"]);
                        order.avgPrice = Convert.ToDecimal(d1.data[i]["avgPrice"]);
                        order.time = Convert.ToInt64(d1.data[i]["time"]);
                        order.timeInForce = Convert.ToString(d1.data[i]["timeInForce"]);
                        order.type = Convert.ToString(d1.data[i]["type"]);
                        lstOrder.Add(order);
                    }
                }
            }
            return lstOrder;
        }
    }
}
