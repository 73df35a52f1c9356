/*
 * Checks sign-on state and reads the electronic account balance. Each check posts userId and token
 * as a UTF-8 form body under EntityColAll.URIBLL. IsSignOn reports true only when the reply's msg
 * is "1". GetEAccountBalance copies the reply's EBankBalance into ConstUser. Both treat "400" as
 * no result and log conversion errors without rethrowing.
 */
using CydaBex.Entity;
using log4net;
using System;
using System.Linq;
using System.Text;

namespace CydaBex.baseForm
{
    //和平台统一接口的调用接口
    // 调用一次接口的方式，全部用CallingRest.CallPost 这个方法执行。
    public partial class BLLClass
    {
        /// <summary>
        /// 查看用户是否是登陆状态，
        /// 0为未登陆
        /// 1为已经登陆
        /// </summary>
        /// <returns></returns>
        public static bool IsSignOn()
        {
            // Starting at false means a "400" reply, an unparsed reply or an exception all report
            // the user as not signed on.
            bool isSignedOn = false;
            string call = "/sign/isSignOn.html";
            StringBuilder sb = new StringBuilder();
            sb.Append("userId=" + ConstUser.UserID);
            sb.Append("&token=" + ConstUser.Token);

            byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
            string result = CallingRest.CallPost(EntityColAll.URIBLL + call, data);
            if (result == "400")//未取到结果
            {
                return isSignedOn;
            }
            dynamic json = ConvertJson(result);
            if (json != null)
            {
                try
                {

                    string loginStatus = Convert.ToString(json.msg);
                    // msg is compared as text, so "0", an empty value or anything other than "1"
                    // counts as signed off.
                    if (loginStatus == "1")
                    {
                        isSignedOn = true;
                    }
                }
                catch (Exception e)
                {
                    log.Error(" IsSignOn Got exception on http request", e);
                }
            }
            return isSignedOn;
        }


        /// <summary>
        /// 获取电子账户余额
        /// </summary>
        public static void GetEAccountBalance()
        {
            string call = "/user/getEAccountBalance.html";
            StringBuilder sb = new StringBuilder();
            sb.Append("userId=" + ConstUser.UserID);
            sb.Append("&token=" + ConstUser.Token);

            byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
            string result = CallingRest.CallPost(EntityColAll.URIBLL + call, data);
            if (result == "400")//未取到结果
            {
                // On "400" the method returns without touching ConstUser.EBankBalance, so the
                // previous balance stays.
                return;
            }
            dynamic json = ConvertJson(result);
            if (json != null)
            { 
                try
                {
                    // A missing or non-numeric EBankBalance throws into the catch and the stored
                    // balance is left unchanged.
                    ConstUser.EBankBalance = Convert.ToDecimal(json.EBankBalance);
                }
                catch (Exception e)
                {
                    log.Error("GetEAccountBalance Got exception on http request", e);
                }
            }
        }
    }
}
