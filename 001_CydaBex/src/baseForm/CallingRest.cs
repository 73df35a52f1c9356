/*
 * Sends synchronous HTTP POST and GET requests with HttpWebRequest and returns the response body
 * as a string. Both methods first apply an HTTP proxy from ConstUser when IsProxy is set and
 * ProxyK is HTTP; the SOCK4 and SOCK5 cases set nothing, so those requests go out with the default
 * proxy. Both share one error path. A WebException carrying a 401 response shows the lock form
 * through FormMain, closes the WebSocketHelper connections and returns an empty string. A
 * WebException with no response at all sets EntityColAll.IsNetClosed. After that, POST returns
 * "400" and GET returns "".
 */
using System;
using System.Net;
using System.IO;
using log4net;
using System.Reflection;
using System.Net.Sockets;

namespace CydaBex.baseForm
{
    public class CallingRest
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger
 (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Writes Requestdata as a form-urlencoded body. Only WebException is caught here. An
        /// exception of any other type thrown inside the try still reaches the caller.
        /// </summary>
        public static string CallPost(string uri, byte[] Requestdata)
        {
            string responseString = string.Empty;
            string respStr = string.Empty;
            // The Uri is parsed before the try block, so a malformed uri throws UriFormatException
            // straight to the caller.
            var achieveUri = new Uri(uri);
            HttpWebRequest httpWebRequest = WebRequest.Create(achieveUri) as HttpWebRequest;
            try
            {
                #region --设置代理--
                if (ConstUser.IsProxy)
                {
                    switch (ConstUser.ProxyK)
                    {
                        case ProxyKind.SOCK4:
                            break;
                        case ProxyKind.SOCK5:
                            break;
                        case ProxyKind.HTTP:
                            WebProxy proxy = new WebProxy(ConstUser.ProxyURI, ConstUser.ProxyPort);
                            // With a non-empty ProxyUser the proxy gets explicit credentials.
                            // Otherwise it falls back to the credentials of the logged-on Windows
                            // account.
                            if (!string.IsNullOrEmpty(ConstUser.ProxyUser))
                                proxy.Credentials = new NetworkCredential(ConstUser.ProxyUser, ConstUser.ProxyPwd); //登陆验证
                            else
                                proxy.UseDefaultCredentials = true;
                            httpWebRequest.Proxy = proxy; //将代理信息设置给代理请求对象
                            break;
                        default:
                            break;
                    }

                }
                #endregion
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength has to be set before GetRequestStream opens the body stream, and
                // it must equal the number of bytes written below.
                httpWebRequest.ContentLength = Requestdata.Length;
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(Requestdata, 0, Requestdata.Length);
                }
                // GetResponse throws WebException for non-success status codes, so 4xx and 5xx
                // replies are handled in the catch block, not here.
                using (HttpWebResponse response = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());/*有可能返回401 Unauthorized,基础服务器返回这个，说明交易账号被锁了*/
                    responseString = reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // ex.Response is null when no HTTP reply arrived at all, for example on a timeout
                // or a refused connection.
                HttpWebResponse webRespose = (System.Net.HttpWebResponse)ex.Response;
                if (webRespose != null)
                {
                    using (Stream stream = webRespose.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // The error body is read only so it can be added to the log line below.
                        respStr = reader.ReadToEnd();
                    }
                    if (webRespose.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        log.Info("http request-post: HttpStatusCode=Unauthorized 锁定交易区");
                        //跳转到 重新登录界面
                        FormMain.Instance.ShowLockForm();
                        WebSocketHelper.CloseList();
                        WebSocketHelper.ClosePrivate();
                        // Returns early, so a 401 is logged at Info level only and never reaches
                        // log.Error.
                        return "";
                    }
                }
                else
                {
                    //网络不通，不用自动交易
                    Entity.EntityColAll.IsNetClosed = true;
                    // "400" marks a transport failure, not a real status from the server. Any
                    // other HTTP error leaves responseString empty.
                    responseString = "400";//网络超时400
                }
                log.Error("Got exception on http request-post" + respStr, ex);
            }
            return responseString;
        }

        /// <summary>
        /// Same flow as CallPost, but it sends no body. The proxy setup runs outside the try block.
        /// </summary>
        public static string CallGet(string uri)
        {
            string responseString = "";
            string respStr = string.Empty;
            HttpWebRequest httpWebRequest = WebRequest.Create(uri) as HttpWebRequest;
            if (ConstUser.IsProxy)
            {
                switch (ConstUser.ProxyK)
                {
                    case ProxyKind.SOCK4:
                        break;
                    case ProxyKind.SOCK5:
                        break;
                    case ProxyKind.HTTP:
                        WebProxy proxy = new WebProxy(ConstUser.ProxyURI, ConstUser.ProxyPort);
                        if (!string.IsNullOrEmpty(ConstUser.ProxyUser))
                            proxy.Credentials = new NetworkCredential(ConstUser.ProxyUser, ConstUser.ProxyPwd); //登陆验证
                        else
                            proxy.UseDefaultCredentials = true;
                        httpWebRequest.Proxy = proxy; //将代理信息设置给代理请求对象
                        break;
                    default:
                        break;
                }

            }
            try
            {
                using (HttpWebResponse response = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());/*有可能返回401 Unauthorized,基础服务器返回这个，说明交易账号被锁了*/
                    responseString = reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // Every failure yields "", so callers cannot tell a network outage from a server
                // error by the return value; only IsNetClosed distinguishes them.
                responseString = "";
                HttpWebResponse webRespose = (System.Net.HttpWebResponse)ex.Response;
                if (webRespose == null)
                {
                    CydaBex.Entity.EntityColAll.IsNetClosed = true;
                }
                else
                {
                    using (Stream stream = webRespose.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        respStr = reader.ReadToEnd();
                    }
                    if (webRespose.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        log.Info("http request-get: HttpStatusCode=Unauthorized 锁定交易区");
                        //跳转到 重新登录界面
                        FormMain.Instance.ShowLockForm();
                        WebSocketHelper.CloseList();
                        WebSocketHelper.ClosePrivate();
                        return "";
                    }
                }
                log.Error("Got exception on http request-get:" + respStr, ex);
            }

            return responseString;
        }
    }
}
