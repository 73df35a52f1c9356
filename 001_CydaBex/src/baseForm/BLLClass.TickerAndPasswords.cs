/*
 * Wraps market queries and password changes. GetBestN and GetTradingDay build public GET query
 * strings and return the raw response text, or an empty string if the call throws; parsing is left
 * to the caller. UpdateLoginPwd, UpdatePayPwd and ResetPaymentPassword post userId and token plus
 * escaped secrets as a UTF-8 form body. They turn the reply's success and msg into an
 * EntityCallBackInfo and return at once with Success false and a network-error message on a "400"
 * reply.
 */
using System;
using CydaBex.Entity;
using System.Text;
using System.Windows.Forms;
using log4net;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 查询币对历史交易
        /// </summary>
        public static string GetBestN(string symbol, int limit)
        {
            string reValue = string.Empty;
            try
            {
                // The symbol is inserted into the query as given, without escaping.
                string requrl = "/exchange/public/bestN?symbol=" + symbol + "&limit=" + limit;
                // reValue stays empty if CallGet throws, so callers must handle an empty string.
                reValue = CallingRest.CallGet(EntityColAll.URIBLL + requrl);
            }
            catch (Exception ex)
            {
                log.Error("Got exception on GetBestN", ex);
            }
            return reValue;
        }

        /// <summary>
        /// 查询币对成交量
        /// </summary>
        public static string GetTradingDay(string symbol)
        {
            string reValue = string.Empty;
            try
            {
                // The same pattern as GetBestN, but for a different path and with no limit
                // parameter.
                string requrl = "/api/v1/ticker/tradingDay?symbol=" + symbol;
                reValue = CallingRest.CallGet(EntityColAll.URIBLL + requrl);
            }
            catch (Exception ex)
            {
                log.Error("Got exception on GetBestN", ex);
            }
            return reValue;
        }

        /// <summary>
        ///  修改登录密码
        /// </summary>
        public static EntityCallBackInfo UpdateLoginPwd(string oldPwd, string newPwd)
        {
            // If the reply does not parse or its fields fail to convert, this object is returned
            // as constructed.
            EntityCallBackInfo reValue = new EntityCallBackInfo();
            string relUrl = "/user/mobileUpdateUserPwd.html";

            StringBuilder partms = new StringBuilder();
            partms.Append("userId=" + ConstUser.UserID);
            partms.Append("&token=" + ConstUser.Token);
            // Both passwords are escaped so that &, = or spaces in them cannot break the form
            // fields.
            partms.Append("&oldPwd=" + Uri.EscapeDataString(oldPwd));
            partms.Append("&newPwd=" + Uri.EscapeDataString(newPwd));
            byte[] Params = System.Text.Encoding.UTF8.GetBytes(partms.ToString());
            string recj = CallingRest.CallPost(EntityColAll.URIBLL + relUrl, Params);
            if (recj == "400")
            {
                reValue.Success = false;
                reValue.Msg = "网络异常！";
                return reValue;
            }
            dynamic dyresult = ConvertJson(recj);
            if (dyresult != null)
            {
                try
                {
                    // Success is assigned before msg. If reading msg throws, Success keeps the
                    // converted value and Msg is left unset.
                    reValue.Success = Convert.ToBoolean(dyresult.success);
                    reValue.Msg = dyresult.msg;
                }
                catch (Exception ex)
                {
                    log.Error(" UpdateLoginPwd Got exception on http request", ex);
                }
            }
            return reValue;

        }
        /// <summary>
        ///  修改支付密码
        /// </summary>
        public static EntityCallBackInfo UpdatePayPwd(string oldPayPwd, string newPayPwd)
        {
            // Same flow as UpdateLoginPwd; only the path and the field names differ.
            EntityCallBackInfo reValue = new EntityCallBackInfo();
            string relUrl = "/user/mobileUpdatePayPwd.html";

            StringBuilder partms = new StringBuilder();
            partms.Append("userId=" + ConstUser.UserID);
            partms.Append("&token=" + ConstUser.Token);
            partms.Append("&oldPayPwd=" + Uri.EscapeDataString(oldPayPwd));
            partms.Append("&newPayPwd=" + Uri.EscapeDataString(newPayPwd));
            byte[] Params = System.Text.Encoding.UTF8.GetBytes(partms.ToString());
            string recj = CallingRest.CallPost(EntityColAll.URIBLL + relUrl, Params);
            if (recj == "400")
            {
                reValue.Success = false;
                reValue.Msg = "网络异常！";
                return reValue;
            }
            dynamic dyresult = ConvertJson(recj);
            if (dyresult != null)
            {
                try
                {
                    // Success is assigned before msg, so a failing msg still leaves Success set.
                    reValue.Success = Convert.ToBoolean(dyresult.success);
                    reValue.Msg = dyresult.msg;
                }
                catch (Exception ex)
                {
                    log.Error(" UpdatePayPwd Got exception on http request", ex);
                }
            }
            return reValue;

        }

        /// <summary>
        ///  重置支付密码
        /// </summary>
        public static EntityCallBackInfo ResetPaymentPassword(string action, string verifyCode = "", string password = "", string type = "")
        {
            // One endpoint serves several steps, chosen by action.
            EntityCallBackInfo reValue = new EntityCallBackInfo();
            string relUrl = "/user/resetPaymentPassword.html";

            StringBuilder partms = new StringBuilder();
            partms.Append("userId=" + ConstUser.UserID);
            partms.Append("&token=" + ConstUser.Token);
            // A null or empty action is left out of the body entirely.
            if (!string.IsNullOrEmpty(action))
            {
                // The action is appended without escaping, unlike verifyCode and password.
                partms.Append("&action=" + action);
            }
            // type is sent only when it is exactly "1"; any other value, including the default "",
            // is omitted.
            if (type == "1")
            {
                partms.Append("&type=" + type);
            }

            // Only "check" adds verifyCode and only "reset" adds password; any other action sends
            // just the common fields. For example, action "check" with verifyCode "123" produces
            // userId=…&token=…&action=check&verifyCode=123.
            switch (action)
            {
                case "check":
                    partms.Append("&verifyCode=" + Uri.EscapeDataString(verifyCode));
                    break;
                case "reset":
                    partms.Append("&password=" + Uri.EscapeDataString(password));
                    break;
            }

            byte[] Params = System.Text.Encoding.UTF8.GetBytes(partms.ToString());
            string recj = CallingRest.CallPost(EntityColAll.URIBLL + relUrl, Params);
            if (recj == "400")
            {
                reValue.Success = false;
                reValue.Msg = "网络异常！";
                return reValue;
            }
            dynamic dyresult = ConvertJson(recj);
            if (dyresult != null)
            {
                try
                {
                    // As in the other password methods, a conversion error after Success is set
                    // leaves Success in place and Msg unset.
                    reValue.Success = Convert.ToBoolean(dyresult.success);
                    reValue.Msg = dyresult.msg;
                }
                catch (Exception ex)
                {
                    log.Error(" ResetPaymentPassword Got exception on http request", ex);
                }
            }
            return reValue;

        }
    }
}
