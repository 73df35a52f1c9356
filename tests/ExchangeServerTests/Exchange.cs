using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using ExchangeServer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ExchangeServerTests
{
    /// <summary>An exchange stand-in on a free 127.0.0.1 port, with a few HTTP helpers.</summary>
    public class Exchange : IDisposable
    {
        public readonly Server Server;
        public readonly string Url;

        public Exchange(string clockAt = "2026-12-16 10:00")   // a Wednesday, inside trading hours
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Server.SetClock(clockAt);
            Server = new Server(port, AppDomain.CurrentDomain.BaseDirectory);
            Url = "http://127.0.0.1:" + port;
        }

        public void Dispose() { Server.Dispose(); }

        public static string Md5(string s)
        {
            var sb = new StringBuilder();
            foreach (var b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>Form POST (or GET when body is null) as the client sends it; returns (status, body).</summary>
        public Tuple<int, string> Call(string path, string body = null)
        {
            var req = (HttpWebRequest)WebRequest.Create(Url + path);
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bytes.Length;
                using (var s = req.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
            }
            try
            {
                using (var r = (HttpWebResponse)req.GetResponse()) return Tuple.Create((int)r.StatusCode, new StreamReader(r.GetResponseStream()).ReadToEnd());
            }
            catch (WebException e)
            {
                var r = (HttpWebResponse)e.Response;
                return Tuple.Create((int)r.StatusCode, new StreamReader(r.GetResponseStream()).ReadToEnd());
            }
        }

        public static object Parse(string json) { return new JavaScriptSerializer().DeserializeObject(json); }
        public Dictionary<string, object> Json(string path, string body = null) { return (Dictionary<string, object>)Parse(Call(path, body).Item2); }
        public IList Array(string path, string body = null) { return (IList)Parse(Call(path, body).Item2); }

        /// <summary>Logs in and returns "userId=..&amp;token=.." for private calls.</summary>
        public string Login(int userId, string password)
        {
            var r = Json("/user/terminallogin.html", "userId=" + userId + "&password=" + Md5(password) + "&deviceId=t&versionCode=v2.0&clientType=PC");
            return "userId=" + userId + "&token=" + r["token"];
        }

        public Tuple<int, string> Order(string auth, string side, int qty, decimal price, string symbol = "CY0001")
        {
            return Call("/exchange/private/order", auth + "&symbol=" + symbol + "&side=" + side + "&type=LIMIT&quantity=" + qty + "&price=" + price);
        }

        public decimal Money(string auth, string key) { return Convert.ToDecimal(Json("/exchange/private/userMoney", auth)[key]); }

        public Dictionary<string, object> Position(string auth, string symbol = "CY0001")
        {
            foreach (Dictionary<string, object> p in Array("/exchange/private/userAsset", auth))
                if ((string)p["productSymbol"] == symbol) return p;
            return null;
        }
    }
}
