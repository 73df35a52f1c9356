/*
 * Gathers server calls about the account and the connection. GetBasedetail posts user id and token
 * and copies the profile reply into ConstUser. GetPing calls the ping endpoint directly through
 * HttpWebRequest, applying the configured HTTP proxy, and returns the body or "Error".
 * GetServerTimeSpan stores the gap between server time and the local clock in EntityColAll.Span.
 * ConvertJson is the shared parser the other calls use to read replies as dynamic objects.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using log4net;
using CydaBex.Entity;


namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 获取个人信息 2015-9-18
        /// </summary>
        private static void GetBasedetail()
        {
            string _uri = "/user/basedetail.html";
            StringBuilder _param = new StringBuilder();
            _param.Append("userId=" + ConstUser.UserID);
            _param.Append("&token=" + ConstUser.Token);
            byte[] _byte = System.Text.Encoding.UTF8.GetBytes(_param.ToString());

            string str = CallingRest.CallPost(EntityColAll.URIBLL + _uri, _byte);
            if (str == "400")
            {
                return;
            }
            var jsonCode = ConvertJson(str);
            if (jsonCode != null)
            {
                // Fields are copied in order, so a missing member or failed conversion stops the
                // remaining assignments. Values already written to ConstUser stay, and the
                // exception is only logged.
                try
                {
                    ConstUser.RealName = jsonCode.realName;
                    ConstUser.BankNo = jsonCode.bankNo;
                    ConstUser.BankName = jsonCode.bankName;
                    ConstUser.BankAccount = jsonCode.bankAccount;
                    ConstUser.EbankAccount = jsonCode.ebankAccount;
                    ConstUser.Sex = jsonCode.sex;
                    ConstUser.PayPwd = jsonCode.payPwd;
                    ConstUser.Mobile = jsonCode.mobile;
                    ConstUser.ClientKind = Convert.ToInt32(jsonCode.clientKind);
                    ConstUser.BuyerCommission = Convert.ToDecimal(jsonCode.buyerCommission);

                    //获取绑定用户信息
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    // A second parse into a plain dictionary tests whether the top-level userData
                    // key exists before fullDepth is read through the dynamic object.
                    var dict = js.Deserialize<Dictionary<string, object>>(str);
                    if (dict.ContainsKey("userData"))
                    {
                        ConstUser.FullDepth = jsonCode.userData.fullDepth;

                    }
                }
                catch (Exception ex)
                {
                    log.Error(" GetBasedetail Got exception on http request", ex);
                }
            }

        }

        /// <summary>
        /// 查询服务器状态
        /// </summary>
        /// <returns>success</returns>
        public static string GetPing()
        {
            string sJSON = string.Empty;
            string _uri = "/api/v1/ping";
            string strErrorContent = string.Empty;
            string strURL = EntityColAll.URIBLL + _uri;

            var request = WebRequest.Create(strURL) as HttpWebRequest;
            // The proxy is applied only when IsProxy is on and the kind is HTTP; any other kind
            // leaves request.Proxy as the platform default.
            if (ConstUser.IsProxy == true)
            {
                if (ConstUser.ProxyK == ProxyKind.HTTP)
                {
                    var httpProxy = new WebProxy(ConstUser.ProxyURI, ConstUser.ProxyPort);
                    // With no proxy user, the proxy authenticates with the current process's
                    // default credentials.
                    if (!string.IsNullOrEmpty(ConstUser.ProxyUser))
                    {
                        httpProxy.Credentials = new NetworkCredential(ConstUser.ProxyUser, ConstUser.ProxyPwd);
                    }
                    else
                    {
                        httpProxy.UseDefaultCredentials = true;
                    }

                    request.Proxy = httpProxy;
                }
            }

            try
            {
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    StreamReader _reader = new StreamReader(response.GetResponseStream());
                    sJSON = _reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                sJSON = "Error";
                var response = (HttpWebResponse)ex.Response;
                // A null Response means no HTTP answer arrived, as on a connect failure or
                // timeout, and only then is IsNetClosed set. Nothing in this method sets it back
                // to false.
                if (response == null)
                {
                    EntityColAll.IsNetClosed = true;
                }
                else
                {
                    // A server error status still carries a response, whose body is read only so
                    // it can go into the log.
                    using (Stream errorStream = response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(errorStream))
                    {
                        strErrorContent = reader.ReadToEnd();
                    }
                }

                log.Error("Got exception on GetPing:" + strErrorContent, ex);

            }
            return sJSON;
        }

        /// <summary>
        /// 重新获取时间差
        /// </summary>
        public static void GetServerTimeSpan()
        {
            string _uri = "/exchange/public/serverTime";

            // An empty or null reply skips the update and leaves the previous Span in place.
            string str = CallingRest.CallGet(EntityColAll.URIBLL + _uri);
            if (!string.IsNullOrEmpty(str))
            {
                // The body must be a bare integer; Convert.ToInt64 throws on anything else, and no
                // handler here catches it.
                DateTime dtServer = TimeHelper.Long2DateTime(Convert.ToInt64(str));
                // Span is server minus local. If the server reports 12:00:05 while the local clock
                // reads 12:00:00, Span is +5 s, and DateTime.Now + Span approximates server time.
                EntityColAll.Span = dtServer - DateTime.Now;
            }

        }

        public static dynamic ConvertJson(string json)
        {
            JavaScriptSerializer ser = new JavaScriptSerializer();
            // With the converter registered, JSON objects come back as dynamic values whose
            // members read like properties (json.total, data.success) instead of as dictionaries.
            ser.RegisterConverters(new JavaScriptConverter[] { new DynamicJsonConverter() });
            var jsonData = ser.Deserialize(json, typeof(object));
            // Under Mono a top-level array comes back as an ArrayList; callers index it and read .Length.
            if (jsonData is System.Collections.ArrayList)
            {
                return ((System.Collections.ArrayList)jsonData).ToArray();
            }
            return jsonData;
        }
    }
}
