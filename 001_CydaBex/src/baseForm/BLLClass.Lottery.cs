/*
 * Posts the logged-in user's id and token, a time range and paging values to the lottery list
 * endpoint, then maps each item of the reply's data array to an EntityLottery. A "400" reply
 * returns null, while a reply that fails to parse returns an empty list, so callers have to handle
 * both results. LotteryCount is overwritten on each successful parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CydaBex.Entity;

namespace CydaBex.baseForm
{
    /// <summary>
    /// Descrition:业务逻辑处理层
    /// </summary>
    public partial class BLLClass
    {
        /// <summary>
        /// 获取购彩大厅数据
        /// </summary>
        /// <param name="start">开始查询的时间</param>
        /// <param name="end">结束查询的时间</param>
        /// <param name="page">页码</param>
        /// <param name="rows">页码记录</param>
        /// <param name="version">版本号</param>
        /// <returns></returns>
        public static List<EntityLottery> GetLotteryList(long start, long end, int page, int rows, string version = "pc_v1.0")
        {
            List<EntityLottery> _lotterys = new List<EntityLottery>();
            string url = "/project/getLotterylist.html";
            StringBuilder strBulider = new StringBuilder();
            strBulider.Append("userId=" + ConstUser.UserID);
            strBulider.Append("&token=" + ConstUser.Token);
            strBulider.Append("&start=" + start);
            strBulider.Append("&end=" + end);
            strBulider.Append("&page=" + page);
            strBulider.Append("&rows=" + rows);
            strBulider.Append("&version=" + version);
            // The values are concatenated without URL escaping and sent as UTF-8 form bytes, so
            // the token and version go out exactly as they are held.
            byte[] data = Encoding.UTF8.GetBytes(strBulider.ToString());
            string json_list = baseForm.CallingRest.CallPost(EntityColAll.URIBLL + url, data);
            if (json_list == "400")
            {//超时返回
                return null;
            }
            dynamic _json = ConvertJson(json_list);
            if (_json != null)
            {
                // The value stored is the length of the data array in this reply; a page of 10
                // returned items sets LotteryCount to 10.
                EntityColAll.LotteryCount = _json.data.Count;//总记录数
                for (int i = 0; i < _json.data.Count; i++)
                {
                    EntityLottery lottery = new EntityLottery();
                    lottery.FtDistributePrice = Convert.ToDecimal(_json.data[i]["ftDistributePrice"]);//玩法基础返点
                    lottery.ProductCode = _json.data[i]["productCode"];//玩法标识 
                    lottery.PurchaseDate = Convert.ToInt64(_json.data[i]["purchaseDate"]);//投注时间               
                    // purchaseNum, startNum and winNum are optional, and when one is absent the
                    // property keeps whatever value a new EntityLottery has.
                    if (_json.data[i]["purchaseNum"] != null)//投注注数               
                        lottery.PurchaseNum = Convert.ToInt32(_json.data[i]["purchaseNum"]);
                    if (_json.data[i]["startNum"] != null)//起始号               
                        lottery.StartNum = Convert.ToInt64(_json.data[i]["startNum"]);
                    // projectId and purcahseType are converted without a null check, unlike the
                    // optional fields above.
                    lottery.ProjectId = Convert.ToInt32(_json.data[i]["projectId"]);//方案唯一Id标识
                    lottery.PurcahseType = Convert.ToInt32(_json.data[i]["purcahseType"]);//是否是追号               
                    if (_json.data[i]["winNum"] != null)//方案中奖号码               
                        lottery.WinNum = Convert.ToInt32(_json.data[i]["winNum"]);
                    lottery.ProjectName = _json.data[i]["projectName"];//彩种名称
                    _lotterys.Add(lottery);
                }
            }
            return _lotterys;
        }

    }
}
