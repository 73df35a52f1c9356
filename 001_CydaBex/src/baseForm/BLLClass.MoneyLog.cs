/*
 * Posts the user's credentials, a time range and a direction to the money-log endpoint, asking for
 * page 1 with int.MaxValue rows so the whole range comes back in one reply. Each entry is mapped
 * to an EntityWithdraw. A "400" reply returns null; otherwise a list is returned, which is empty
 * if the reply does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using CydaBex.Entity;
using System.Web.Script.Serialization;
using log4net;
namespace CydaBex.baseForm
{
    public partial class BLLClass
    {   
        /// <summary>
        /// 取得提现记录
        /// </summary>
        /// <returns></returns>
        public static List<EntityWithdraw> GetMoneyLog(long start, long end, int direction)
        {
            string method = "/user/getMoneyLog.html";
            StringBuilder sbjson = new StringBuilder();
            sbjson.Append("userId=" + ConstUser.UserID);
            sbjson.Append("&token=" + ConstUser.Token);
            sbjson.Append("&start=" + start + "");
            sbjson.Append("&page=1");
            sbjson.Append("&rows=" + int.MaxValue + "");
            sbjson.Append("&direction=" + direction);
            sbjson.Append("&end=" + end);
            byte[] data = Encoding.UTF8.GetBytes(sbjson.ToString());
            string json = CallingRest.CallPost(EntityColAll.URIBLL + method, data);
            if (json == "400")
            {
                return null;
            }
            List<EntityWithdraw> list = new List<EntityWithdraw>();
            dynamic dynamicdata = ConvertJson(json);
            if (dynamicdata != null)
            {
                for (int i = 0; i < dynamicdata.data.Count; i++)
                {
                    // Each entry is converted inside its own try block, so a bad amount or date is
                    // logged and only that entry is dropped while the rest are kept.
                    try
                    {
                        EntityWithdraw entry = new EntityWithdraw();
                        entry.TransferAmount = Convert.ToDecimal(dynamicdata.data[i]["transferAmount"]);
                        entry.StatusName = Convert.ToString(dynamicdata.data[i]["statusName"]);
                        entry.TypeName = Convert.ToString(dynamicdata.data[i]["typeName"]);
                        // applyTime has to be something Convert.ToDateTime accepts, such as a date
                        // string; a numeric timestamp throws here and the entry is skipped.
                        entry.ApplyTimeDt = Convert.ToDateTime(dynamicdata.data[i]["applyTime"]);
                        list.Add(entry);
                    }
                    catch (Exception ex)
                    {
                        log.Error(" GetMoneyLog joson error", ex);
                    }
                }
            }
            return list;
        }
    }
}
