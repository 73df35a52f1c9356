/*
 * Sends form-encoded POST requests to place orders, cancel orders and log in, and turns each reply
 * into a status string or into the shared ConstUser state. TakeOrder and DeleteOrder each build a
 * body from their arguments plus ConstUser's userId and token, apply an optional HTTP proxy, and
 * read failures from the WebException's response. A 401 from either call locks the main form and
 * closes both WebSocketHelper connections. Login goes through CallingRest.CallPost instead. On
 * success it writes the token and user id into ConstUser, calls GetBasedetail, and then adds or
 * refreshes the matching entry in EntityColAll.ListUsers.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using CydaBex.Entity;
using System.Net;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using log4net;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        /// <summary>
        /// 挂单
        /// </summary>
        public static string TakeOrder(string symbol, string side, string type, int quantity, decimal price = 0)
        {
            // Returns an empty string when the request completes without a WebException, because
            // the success path never reads the body or sets msg. Any non-empty result is a failure
            // text. For example, a 400 reply whose JSON carries msg returns that msg, and a 503
            // returns the server-error text ending in (503).
            dynamic dlist = null;
            string msg = string.Empty;
            string method = "/exchange/private/order";
            string responseBody = string.Empty;
            StringBuilder data = new StringBuilder();
            data.Append("symbol=" + symbol);
            data.Append("&side=" + side);
            data.Append("&type=" + type);
            data.Append("&quantity=" + quantity);
            // The price field is sent only for the exact, case-sensitive type "LIMIT". For any
            // other type the price argument, which defaults to 0, is ignored.
            if (type == "LIMIT")
            {
                data.Append("&price=" + price);
            }
            // userId and token are read from ConstUser, where Login stores them. The body values
            // are appended as given, without URL escaping.
            data.Append("&userId=" + ConstUser.UserID);
            data.Append("&token=" + ConstUser.Token);
            byte[] bytes = Encoding.UTF8.GetBytes(data.ToString());
            Uri uri = new Uri(EntityColAll.URIBLL + method);
            HttpWebRequest req = WebRequest.Create(uri) as HttpWebRequest;
            try
            {
                // Only ProxyKind.HTTP builds a proxy. Other kinds match no case, so req keeps its
                // default proxy setting.
                if (ConstUser.IsProxy)
                {
                    switch (ConstUser.ProxyK)
                    {
                        case ProxyKind.HTTP:
                            {
                                var proxy = new WebProxy(ConstUser.ProxyURI, ConstUser.ProxyPort);
                                // With a proxy user name, the stored user and password are sent.
                                // With a null or empty name, the default credentials are used
                                // instead.
                                if (!string.IsNullOrEmpty(ConstUser.ProxyUser))
                                    proxy.Credentials = new NetworkCredential(ConstUser.ProxyUser, ConstUser.ProxyPwd);
                                else
                                    proxy.UseDefaultCredentials = true;
                                req.Proxy = proxy;
                                break;
                            }
                    }
                }
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must be set before GetRequestStream opens the body. It is the
                // UTF-8 byte count, so it matches what is written even when the text has
                // multi-byte characters.
                req.ContentLength = bytes.Length;
                using (var reqStream = req.GetRequestStream())
                {
                    reqStream.Write(bytes, 0, bytes.Length);
                }
                // HttpWebRequest throws WebException for error statuses such as 400 or 401, so
                // this block is reached only for replies that did not fail.
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());
                    var statusCode = response.StatusCode;
                }
            }
            catch (WebException ex)
            {
                // ex.Response is null when no HTTP reply arrived, for example on a timeout or a
                // connection failure. That case leads to the network-error message below.
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    if (response != null)
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                responseBody = reader.ReadToEnd();
                            }
                        }

                        // A 400 carries a JSON body whose msg field becomes the result. If
                        // ConvertJson yields null, msg stays empty and the empty string is
                        // returned.
                        if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            dlist = ConvertJson(responseBody);
                            if (dlist != null)
                            {
                                msg = dlist.msg;
                            }
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            // A 401 means the session was rejected. The main form is locked, the
                            // list and private sockets are closed, and the method returns at once,
                            // so this case skips the log call.
                            FormMain.Instance.ShowLockForm();
                            WebSocketHelper.CloseList();
                            WebSocketHelper.ClosePrivate();
                            return "下单失败:您的信息已失效，需重新登陆";
                        }
                        else
                        {
                            msg = "下单失败:服务器异常(" + (int)response.StatusCode + ")";
                        }
                    }
                    else
                    {
                        msg = "下单失败:网络连接异常";
                    }
                }
                // Every other WebException path is logged with whatever body was read, and then
                // msg is returned. Exceptions other than WebException are not caught here and
                // reach the caller.
                log.Error("Got exception on http request-post:" + responseBody, ex);
            }
            return msg;
        }
        /// <summary>
        /// 撤销订单
        /// </summary>
        public static string DeleteOrder(string symbol, long orderId)
        {
            // Returns the response body on 200, "404" for any other status that does not throw,
            // and "400" for every WebException, whatever the HTTP status. For example, a 401 reply
            // yields "400" after the form is locked.
            string strReturn = string.Empty;
            string msg = string.Empty;
            string method = "/exchange/private/deleteOrder";
            StringBuilder data = new StringBuilder();
            data.Append("symbol=" + symbol);
            data.Append("&orderId=" + orderId);
            data.Append("&userId=" + ConstUser.UserID);
            data.Append("&token=" + ConstUser.Token);
            byte[] bytes = Encoding.UTF8.GetBytes(data.ToString());
            Uri uri = new Uri(EntityColAll.URIBLL + method);
            HttpWebRequest req = WebRequest.Create(uri) as HttpWebRequest;
            try
            {
                if (ConstUser.IsProxy)
                {
                    switch (ConstUser.ProxyK)
                    {
                        case ProxyKind.HTTP:
                            {
                                var proxy = new WebProxy(ConstUser.ProxyURI, ConstUser.ProxyPort);
                                if (!string.IsNullOrEmpty(ConstUser.ProxyUser))
                                    proxy.Credentials = new NetworkCredential(ConstUser.ProxyUser, ConstUser.ProxyPwd);
                                else
                                    proxy.UseDefaultCredentials = true;
                                req.Proxy = proxy;
                                break;
                            }
                    }
                }
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                using (var reqStream = req.GetRequestStream())
                {
                    reqStream.Write(bytes, 0, bytes.Length);
                }
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());
                    // Because error statuses throw, the else branch only covers other non-throwing
                    // statuses, such as 201 or 204.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        strReturn = reader.ReadToEnd();
                    else
                        strReturn = "404";
                }
            }
            catch (WebException ex)
            {
                // Set first so that every failure, with or without a response, returns "400". The
                // body read into msg is used only for logging.
                strReturn = "400";
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    if (response != null)
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                msg = reader.ReadToEnd();
                            }
                        }

                        // Unlike TakeOrder, a 401 here still falls through to the log call and
                        // returns "400".
                        if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            FormMain.Instance.ShowLockForm();
                            WebSocketHelper.CloseList();
                            WebSocketHelper.ClosePrivate();
                        }
                    }
                }
                log.Error("Got exception on DeleteOrder:" + msg, ex);
            }
            return strReturn;
        }

        /// <summary>
        /// 用户名登录
        /// </summary>
        public static void Login(string userID, string pwd,string deviceID)
        {
            string method = "/user/terminallogin.html";
            StringBuilder data = new StringBuilder();
            // userID and pwd are escaped with Uri.EscapeDataString, so characters such as & or =
            // in a password cannot split the form fields. deviceID and the version fields are
            // appended as they are.
            data.Append("userId=" + Uri.EscapeDataString(userID));
            data.Append("&password=" + Uri.EscapeDataString(pwd));
            data.Append("&deviceId=" + deviceID);
            data.Append("&versionCode=" + EntityColAll.VersionCode);
            data.Append("&clientType=" + EntityColAll.ClientType);
            byte[] bytes = Encoding.UTF8.GetBytes(data.ToString());
            // The result is compared with "400" to detect a failed call, and that case sets the
            // connection-failure message and returns early. Any other result is parsed as JSON.
            string returnValue = CallingRest.CallPost(EntityColAll.URIBLL + method, bytes);
            if (returnValue == "400")
            {
                ConstUser.Success = false;
                ConstUser.Msg = "网络异常，无法连接服务端！";
                return;
            }
            // A null parse result is treated as a server fault. A reply with success false keeps
            // the server's own msg.
            dynamic dlist = ConvertJson(returnValue);
            if (dlist != null)
            {
                if (dlist.success)
                {
                    // Token and user id are stored before GetBasedetail runs. The profile fields
                    // copied into the cache below are read from ConstUser after it returns.
                    ConstUser.Token = dlist.token;
                    ConstUser.UserID = dlist.userId;
                    ConstUser.Success = dlist.success;
                    ConstUser.Msg = dlist.msg;
                    GetBasedetail();
                    // The cache keeps entries keyed by user id. An unknown id gets a new entry
                    // appended, and a known id has its entry overwritten in place.
                    if (!IsHaveUser(ConstUser.UserID))
                    {
                        //插入
                        EntityUser u = new EntityUser();
                        u.UserID = ConstUser.UserID;
                        u.Token = ConstUser.Token;
                        u.Success = true;
                        u.RealName = ConstUser.RealName;
                        u.BankNo = ConstUser.BankNo;
                        u.BankName = ConstUser.BankName;
                        u.BankAccount = ConstUser.BankAccount;
                        u.EbankAccount = ConstUser.EbankAccount;
                        u.Sex = ConstUser.Sex;
                        u.PayPwd = ConstUser.PayPwd;
                        u.BuyerCommission = ConstUser.BuyerCommission;
                        u.Mobile = ConstUser.Mobile;
                        u.ClientKind = ConstUser.ClientKind;
                        EntityColAll.ListUsers.Add(u);
                    }
                    else
                    {
                        //更新
                        for (int i = 0; i < EntityColAll.ListUsers.Count; i++)
                        {
                            EntityUser u = EntityColAll.ListUsers[i];
                            if (u.UserID == ConstUser.UserID)
                            {
                                u.UserID = ConstUser.UserID;
                                u.Token = ConstUser.Token;
                                u.Success = true;
                                u.RealName = ConstUser.RealName;
                                u.BankNo = ConstUser.BankNo;
                                u.BankName = ConstUser.BankName;
                                u.BankAccount = ConstUser.BankAccount;
                                u.EbankAccount = ConstUser.EbankAccount;
                                u.Sex = ConstUser.Sex;
                                u.PayPwd = ConstUser.PayPwd;
                                u.BuyerCommission = ConstUser.BuyerCommission;
                                u.Mobile = ConstUser.Mobile;
                                u.ClientKind = ConstUser.ClientKind;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    ConstUser.Msg = dlist.msg;
                    ConstUser.Success = false;
                }
            }
            else
            {
                ConstUser.Msg = "服务器异常，请联系客服";
                ConstUser.Success = false;
            }
        }
    }
}
