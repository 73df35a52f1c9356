/*
 * Reads the user's holdings and rebuilds EntityColAll.ListPosition. For each coin it derives
 * market value, floating profit, profit percent and cost price, and it sums market value and
 * profit into ConstUser.PoistionMoney and ConstUser.ProfitLoss. A "400" reply leaves the list and
 * totals as they were. A reply that does not parse empties the list but keeps the previous totals,
 * and any exception is only logged.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using CydaBex.Entity;
using log4net;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 【读取】获取客户资金
        /// </summary>
        /// <returns></returns>
        public static void GetUserAsset()
        {
            try
            {
                dynamic objUserAsset = null;
                string strUrl = "/exchange/private/userAsset";
                //参数
                StringBuilder strbPost = new StringBuilder();
                strbPost.Append("userId=" + ConstUser.UserID);
                strbPost.Append("&token=" + ConstUser.Token);
                //封装
                byte[] bytData = Encoding.UTF8.GetBytes(strbPost.ToString());
                string strRetData = CallingRest.CallPost(EntityColAll.URIBLL + strUrl, bytData);//必须转换路径
                if (strRetData == "400")
                {
                    return;
                }
                objUserAsset = ConvertJson(strRetData);
                if (objUserAsset != null)
                {
                    //持有资产
                    EntityColAll.ListPosition.Clear();
                    // The totals are reset together with the list so that repeated calls do not
                    // add up.
                    ConstUser.PoistionMoney = 0;
                    ConstUser.ProfitLoss = 0;
                    // The reply is used as an array; a conversion error partway through leaves a
                    // partial list and partial totals.
                    for (int i = 0; i < objUserAsset.Length; i++)
                    {
                        EntityPosition entPosition = new EntityPosition();
                        entPosition.active = objUserAsset[i].active;//币种
                        entPosition.cost = Convert.ToDecimal(objUserAsset[i].cost);//币总成本
                        entPosition.eodPnl = Convert.ToDecimal(objUserAsset[i].eodPnl);//昨日账面浮盈
                        entPosition.free = Convert.ToInt32(objUserAsset[i].free);//可用
                        entPosition.freeze = Convert.ToInt32(objUserAsset[i].freeze);//冻结
                        entPosition.withDrawing = Convert.ToInt32(objUserAsset[i].withdrawing);//提现冻结
                        entPosition.ipoable = Convert.ToInt32(objUserAsset[i].ipoable);//新股申购金额
                        entPosition.ipoing = Convert.ToInt32(objUserAsset[i].ipoing);//新股认购金额
                        entPosition.locked = Convert.ToInt32(objUserAsset[i].locked);//锁仓金额
                        entPosition.offMarket = objUserAsset[i].offMarket;//是否下架
                        entPosition.price = Convert.ToDecimal(objUserAsset[i].price);//币种价格
                        entPosition.productName = objUserAsset[i].productName;//币种
                        entPosition.productPic = objUserAsset[i].productPic;//币种图标
                        entPosition.productSymbol = objUserAsset[i].productSymbol;//币种类型
                        entPosition.storage = Convert.ToInt32(objUserAsset[i].storage);//冷储可用
                        entPosition.uid = Convert.ToInt32(objUserAsset[i].uid);//用户ID
                        // The units counted are locked, free, freeze and withDrawing; storage,
                        // ipoable and ipoing are not. For example, price 2 with 10 locked, 80
                        // free, 5 frozen and 5 withdrawing gives 100 units and a marketValue of
                        // 200.
                        entPosition.marketValue = entPosition.price * (entPosition.locked + entPosition.free + entPosition.freeze + entPosition.withDrawing);//市值(币种价格*总数)
                        // Continuing the example, a cost of 150 gives a profitLoss of 50, a
                        // percent of about 33.33 and a costPrice of 1.5.
                        entPosition.profitLoss = entPosition.marketValue - entPosition.cost;//浮盈
                        // A zero cost skips the division; the percent is then set to 9999 a few
                        // lines below.
                        if (entPosition.cost != 0)
                            entPosition.percent = entPosition.profitLoss * 100 / entPosition.cost;//浮盈百分比
                        // The same unit sum is recomputed as an int, and a zero count leaves
                        // costPrice unset.
                        int count = entPosition.locked + entPosition.free + entPosition.freeze + entPosition.withDrawing;
                        if (count != 0)
                            entPosition.costPrice = entPosition.cost / count;//成本价格（币总成本/总数量）
                        //涨幅超过9999不显示
                        if (entPosition.percent > 9999)
                        {
                            entPosition.percent = 9999;
                        }
                        // Any cost of zero or less forces 9999, overriding the computed value.
                        if (entPosition.cost <= 0)
                        {
                            entPosition.percent = 9999;
                        } 
                        // The totals include every position, whatever its percent.
                        ConstUser.PoistionMoney += entPosition.marketValue;
                        ConstUser.ProfitLoss += entPosition.profitLoss;
                        EntityColAll.ListPosition.Add(entPosition);
                    }
                }
                else
                {
                    EntityColAll.ListPosition.Clear();
                }

            }
            catch (Exception er)
            {
                log.Error("GetUserAsset got exception", er);
            }
        }
    }
}
