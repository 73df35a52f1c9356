/*
 * Two timer handlers keep the connection state current, and a set of helpers manage the saved
 * users in EntityColAll.ListUsers. timePing_Elapsed calls GetPing. On success it clears
 * IsNetClosed and reconnects the public sockets, and for a logged-in user it starts timePingStream
 * with a round of data refreshes and opens the private socket. On failure it sets IsNetClosed,
 * stops timePingStream and closes the list and private sockets. timePingStream_Elapsed posts the
 * user's listen key to the pingStream endpoint and sets IsNetClosed when no HTTP response comes
 * back at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using log4net;
using System.IO;
using System.Windows.Forms;
using CydaBex.Entity;


using System.Collections;//ArrayList要引用这个命名空间

using System.Timers;
namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        private static void timePingStream_Elapsed(object sender, ElapsedEventArgs e)
        {
            string strTempResult = string.Empty;
            string strApi = "/exchange/private/pingStream";
            StringBuilder sb = new StringBuilder();

            sb.Append("userId=" + ConstUser.UserID);
            sb.Append("&token=" + ConstUser.Token);
            sb.Append("&listenKey=" + ConstUser.ListenKey);

            byte[] postBytes = Encoding.UTF8.GetBytes(sb.ToString());

            Uri apiURI = new Uri(EntityColAll.URIBLL + strApi);
            HttpWebRequest http = WebRequest.Create(apiURI) as HttpWebRequest;
            try
            {
                // A proxy is configured only when IsProxy is set and the kind is HTTP; in every
                // other case the request keeps HttpWebRequest's default proxy.
                if (ConstUser.IsProxy)
                {
                    if (ConstUser.ProxyK == ProxyKind.HTTP)
                    {
                        WebProxy proxy = new WebProxy(ConstUser.ProxyURI, ConstUser.ProxyPort);
                        // Without a proxy user name, the proxy authenticates with the process's
                        // default credentials.
                        if (!string.IsNullOrEmpty(ConstUser.ProxyUser))
                        {
                            proxy.Credentials = new NetworkCredential(ConstUser.ProxyUser, ConstUser.ProxyPwd);
                        }
                        else
                        {
                            proxy.UseDefaultCredentials = true;
                        }
                        http.Proxy = proxy;
                    }

                }

                http.Method = "POST";
                http.ContentType = "application/x-www-form-urlencoded";
                // ContentLength has to match the bytes written below, or HttpWebRequest raises a
                // protocol error when the request is sent.
                http.ContentLength = postBytes.Length;

                Stream newStream = http.GetRequestStream();

                newStream.Write(postBytes, 0, postBytes.Length);
                newStream.Close();

                using (HttpWebResponse WebResponse = http.GetResponse() as HttpWebResponse)
                {
                    StreamReader sr = new StreamReader(WebResponse.GetResponseStream());
                    // The response body is read and discarded; what matters is whether the request
                    // throws.
                    string result = sr.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse errorResponse = (HttpWebResponse)ex.Response;

                // A WebException without a response means no HTTP reply arrived, so the network is
                // marked closed. An HTTP error reply has its body read into strTempResult for the
                // log line below.
                if (errorResponse == null)
                {
                    EntityColAll.IsNetClosed = true;
                }
                else
                {
                    using (Stream s = errorResponse.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(s))
                        {
                            strTempResult = sr.ReadToEnd();
                        }
                    }
                }

                log.Error(" pingStream Got exception on http request:" + strTempResult, ex);
            }
            return;
        }


        private static void timePing_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
              
                string strResult = GetPing();

                // GetPing signals failure with the literal "Error"; any other string counts as
                // reachable.
                if (strResult != "Error")
                {
                    log.InfoFormat("ping is ok");
                    EntityColAll.IsNetClosed = false;
                    // These connect calls run on every successful tick, not only after an outage.
                    WebSocketHelper.ConnectList();
                    WebSocketHelper.ConnectKline();
                    WebSocketHelper.ConnectDepth();
  
                    if (ConstUser.Success)
                    {
                       
                        // timePingStream.Enabled marks a restored session. The first successful
                        // tick after login or after an outage starts the timer and refreshes
                        // collections, open orders, assets, money and the deal grids once. Later
                        // ticks skip this block.
                        if (!timePingStream.Enabled)
                        {
                            timePingStream.Start(); 
                            GetDesCollectionList();
                            GetOpenOrder();
                            GetUserAsset();
                            GetUserMoney();
                            
                            // The deal form and its buy form may not have been created yet, so
                            // both are checked before their grids are rebound.
                            if (FormMain.Instance.frmDM != null && FormMain.Instance.frmDM.frmDealBuy != null)
                            { 
                                FormMain.Instance.frmDM.frmDealBuy.BindgridControlDeal();
                                FormMain.Instance.frmDM.frmDealBuy.BindgridControlDelegate();
                                FormMain.Instance.frmDM.frmDealBuy.BindgridControlPosition();
                             
                            }

                            
                        }
                       
                      
                        // ConnectPrivate is called on every successful tick while a user is logged
                        // in, outside the Enabled check.
                        WebSocketHelper.ConnectPrivate();
                    }
                }
                else
                {
                    EntityColAll.IsNetClosed = true;

                    // Stopping timePingStream here is what makes the next successful ping run the
                    // one-time refresh block again.
                    if (timePingStream.Enabled)
                    {
                        timePingStream.Stop();
                    }
                    
                    
                    log.InfoFormat("网路无法ping通 关闭 websocklist websocktPrivate");
                    // Only the private and list sockets are closed here; the kline and depth
                    // sockets are not touched.
                    WebSocketHelper.ClosePrivate();
                    WebSocketHelper.CloseList();
                

                }
            }
            catch (Exception ex)
            {
                log.Error("timePing_Elapsed Got exception", ex);
            }
            return;
        }


        #region User Manager
        /// <summary>
        /// Searches ListUsers by id and returns true on the first match; an empty list gives false.
        /// </summary>
        public static bool IsHaveUser(int userID)
        {
            bool isHaveUser = false;
            for (int i = 0; i < EntityColAll.ListUsers.Count; i++)
            {
                if (EntityColAll.ListUsers[i].UserID == userID)
                {
                    isHaveUser = true;
                    break;
                }
            }

            return isHaveUser;

        }

        public static bool IsHaveLoginUser(string user)
        {
            bool isHaveUser = false;
            if (string.IsNullOrEmpty(user))
            {
                return false;
                
            }


            // An 11-character input is treated as a mobile number and matched exactly. Any other
            // length must parse as an int and is matched against UserID, so "12345" looks up id
            // 12345 and "abc" returns false.
            if (user.Length == 11)
            { 
                for (int i = 0; i < EntityColAll.ListUsers.Count; i++)
                {
                    if (EntityColAll.ListUsers[i].Mobile == user)
                    {
                        isHaveUser = true;
                        break;
                    }
                }
            }
            else
            {
                int userId;
            

                if (int.TryParse(user, out userId))
                {
                    for (int i = 0; i < EntityColAll.ListUsers.Count; i++)
                    {
                        if (EntityColAll.ListUsers[i].UserID == userId)
                        {
                            isHaveUser = true;
                            break;
                        }
                    }           
                }
                else
                {

                    return false;
                }
            }


       
            
            return isHaveUser;

        }

        /// <summary>
        /// Switches the session to a saved user. It returns false without changing anything when
        /// userID is already ConstUser.UserID or is not in ListUsers. Otherwise it copies the
        /// token, profile and bank fields into ConstUser, marks the session logged in and returns
        /// true.
        /// </summary>
        public static bool GetUser(int userID)
        {
            if (userID == ConstUser.UserID)
            {
                return false;
            }

            bool isHaveUser = false;
            EntityUser user = null;
            for (int i = 0; i < EntityColAll.ListUsers.Count; i++)
            {
                if (EntityColAll.ListUsers[i].UserID == userID)
                {
                    isHaveUser = true;
                    user = EntityColAll.ListUsers[i];
                    break;
                }
            }

            if (isHaveUser)
            {
             

                ConstUser.UserID = user.UserID;
                ConstUser.Token = user.Token;
                ConstUser.Success = true;

                ConstUser.RealName = user.RealName;
                ConstUser.BankNo = user.BankNo;
                ConstUser.BankName = user.BankName;
                ConstUser.BankAccount = user.BankAccount;
                ConstUser.EbankAccount = user.EbankAccount;
                ConstUser.Sex = user.Sex;
                ConstUser.PayPwd = user.PayPwd;
                ConstUser.BuyerCommission = user.BuyerCommission;
                ConstUser.Mobile = user.Mobile;
                ConstUser.ClientKind = user.ClientKind;
            }
          
            return isHaveUser;

        }

        /// <summary>
        /// Returns whether a user with this id was found; only the first matching entry is removed.
        /// </summary>
        public static bool RemoveUser(int userID)
        {
            bool isHaveUser = false;
            EntityUser user = null;
            for (int i = 0; i < EntityColAll.ListUsers.Count; i++)
            {
                if (EntityColAll.ListUsers[i].UserID == userID)
                {
                    isHaveUser = true;
                    user = EntityColAll.ListUsers[i];
                    break;
                }
            }
            EntityColAll.ListUsers.Remove(user);
            return isHaveUser;
        }
        #endregion

      

        /// <summary>
        /// 得到产品对象
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static object GetProduct(string symbol)
        {
            // Returns ConvertJson's object for the reply untyped, leaving the caller to read the
            // product fields.
            string strApi = "/exchange/public/product?symbol=" + symbol;
            string strResult = CallingRest.CallGet(EntityColAll.URIBLL + strApi);

            return ConvertJson(strResult);
        }

    }
}
