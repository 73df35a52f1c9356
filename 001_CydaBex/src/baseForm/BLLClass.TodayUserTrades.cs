/*
 * Loads one page of the signed-in user's trades from local midnight until now into the shared
 * EntityColAll.ListDeal. Product names are looked up in DicAllSymbolName, which
 * GetDesCollectionList fills, so names appear only for symbols that list has already loaded.
 * Conversion errors are not caught here and reach the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using log4net;
using log4net.Config;
using System.Data;
using System.Security.Cryptography;
using CydaBex.Entity;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 获取当前日期成交数据
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="rows">每页数量</param>
        public static void GetTodayUserTrades(int page, int rows)
        {
            // DateTime.Now.Date is today's local midnight, so the range covers only the current
            // local day.
            long startTime = TimeHelper.DateTime2Long(DateTime.Now.Date);
            long endTime = TimeHelper.DateTime2Long(DateTime.Now);
            dynamic result = null;
            string svUri = "/exchange/private/userTrades";
            StringBuilder para = new StringBuilder();
            para.Append("userId=" + ConstUser.UserID);
            para.Append("&token=" + ConstUser.Token);
            para.Append("&start=" + startTime);
            para.Append("&end=" + endTime);
            para.Append("&page=" + page);
            para.Append("&rows=" + rows);
            byte[] reqData = Encoding.UTF8.GetBytes(para.ToString());
            string getResult = CallingRest.CallPost(EntityColAll.URIBLL + svUri, reqData);
            // A "400" reply returns before Clear, so the previous ListDeal content stays.
            if (getResult == "400")
                return;
            result = ConvertJson(getResult);
            if (result != null) {
                // The list is cleared even when total is zero, so an empty day yields an empty
                // list.
                EntityColAll.ListDeal.Clear();
                int intCount = Convert.ToInt32(result.total);
                if (intCount != 0) {
                    // total is only checked for zero; the loop runs over the rows actually present
                    // in data.
                    for (var i = 0; i < result.data.Count; i++) {
                        EntityDealOrder entityGetDealOrder = new EntityDealOrder();
                        entityGetDealOrder.fee = Convert.ToDecimal(result.data[i]["fee"]);
                        entityGetDealOrder.id = Convert.ToString(result.data[i]["id"]);
                        entityGetDealOrder.time = Convert.ToInt64(result.data[i]["time"]);
                        entityGetDealOrder.price = Convert.ToDecimal(result.data[i]["price"]);
                        entityGetDealOrder.symbol = result.data[i]["symbol"];
                        // A symbol that is not in the map leaves productName unset.
                        if (EntityColAll.DicAllSymbolName.ContainsKey(entityGetDealOrder.symbol))
                        {
                            entityGetDealOrder.productName = EntityColAll.DicAllSymbolName[entityGetDealOrder.symbol];
                        }
                        entityGetDealOrder.side = result.data[i]["side"];
                        entityGetDealOrder.qty = Convert.ToInt32(result.data[i]["qty"]);
                        // The fee is added whatever the side. For example, price 2.5, qty 100 and
                        // fee 0.3 give TradeMoney 250.3.
                        entityGetDealOrder.TradeMoney = entityGetDealOrder.price * entityGetDealOrder.qty + entityGetDealOrder.fee;
                        EntityColAll.ListDeal.Add(entityGetDealOrder);
                    }
                }
            }
            else
            {
                EntityColAll.ListDeal.Clear();
            }
        }
    }
}
