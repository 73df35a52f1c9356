/*
 * Fetches the user's open orders from the exchange's private REST endpoint and rebuilds the shared
 * EntityColAll.ListDelegate from the reply. The method posts the user ID and token, parses the
 * JSON reply with ConvertJson, maps each element onto an EntityDelegateOrder, and then asks
 * FormMain to redraw the orders from the rebuilt list.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CydaBex.Entity;
using System.Web.Script.Serialization;

namespace CydaBex.baseForm
{
   public partial class BLLClass
    {
       #region 获取 当前 策略单
       /// <summary>
       /// 获取 当前 委托
       /// </summary>
       public static void GetOpenOrder()
       {
           dynamic li = null;
           string ActionUri = "/exchange/private/openOrders";
           StringBuilder sbConditions = new StringBuilder();
           sbConditions.Append("userId=" + ConstUser.UserID);
           sbConditions.Append("&token=" + ConstUser.Token);
           // The request body is the UTF-8 bytes of a form-style string, for example
           // "userId=5&token=abc".
           byte[] buffer = Encoding.UTF8.GetBytes(sbConditions.ToString());
           string strResult = CallingRest.CallPost(EntityColAll.URIBLL + ActionUri, buffer);
           // A "400" reply returns early, so ListDelegate and the form keep their previous
           // contents and no refresh happens.
           if (strResult == "400")
           {
               return;
           }
           li = ConvertJson(strResult);
           log.InfoFormat("openorder={0}", strResult);
           if (li != null)
           {
               // Clearing first makes the list hold only this response's orders, so repeated calls
               // don't accumulate duplicates.
               EntityColAll.ListDelegate.Clear();
               for (int i = 0; i < li.Length; i++)
               {
                   EntityDelegateOrder order = new EntityDelegateOrder();
                   order.accountId = Convert.ToInt32(li[i].accountId);
                   order.clientOrderId = li[i].clientOrderId;
                   order.executedQty = Convert.ToInt32(li[i].executedQty);
                   order.orderId = Convert.ToInt64(li[i].orderId);
                   order.origQty = Convert.ToInt32(li[i].origQty);
                   order.price = Convert.ToDecimal(li[i].price);
                   order.symbol = li[i].symbol;
                   // When the symbol has no entry in DicAllSymbolName, productName is left unset.
                   if (EntityColAll.DicAllSymbolName.ContainsKey(order.symbol))
                   {
                       order.productName = EntityColAll.DicAllSymbolName[order.symbol];
                   }
                   order.side = li[i].side;
                   order.status = li[i].status;
                   order.stopPrice = Convert.ToDecimal(li[i].stopPrice);
                   order.time = Convert.ToInt64(li[i].time);
                   order.timeInForce = li[i].timeInForce;
                   order.type = li[i].type;
                   EntityColAll.ListDelegate.Add(order);
               }
           }
           else
           {
               // A null parse result still empties the list, so the form shows no orders instead
               // of stale ones.
               EntityColAll.ListDelegate.Clear();
           }
           // The refresh runs in both branches, after the list is complete.
           FormMain.Instance.SetOpenOrder();
       }
       #endregion
    }
}
