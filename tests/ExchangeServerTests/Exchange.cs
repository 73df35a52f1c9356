using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using CydaBex.baseForm;
using CydaBex.Entity;
using ExchangeServer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ExchangeServerTests
{
    /// <summary>An exchange stand-in on a free 127.0.0.1 port, with the client (BLLClass) pointed at it.</summary>
    public class Exchange : IDisposable
    {
        public readonly Server Server;
        public readonly string Url;

        /// <param name="clockAt">server clock; null = the machine clock. The default is a Wednesday inside trading hours.</param>
        public Exchange(string clockAt = "2026-12-16 10:00")
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Server.SetClock(clockAt);
            Server = new Server(port, AppDomain.CurrentDomain.BaseDirectory);
            Url = "http://127.0.0.1:" + port;
            EntityColAll.URIBLL = Url;
        }

        public void Dispose()
        {
            BLLClass.timePing.Stop();
            BLLClass.timePingStream.Stop();
            Server.Dispose();
        }

        public static string Md5(string s) { return Security.EncryptMD5(s); }

        /// <summary>Logs the client in as this account (BLLClass.Login, as the login window does).</summary>
        public static void As(string user, string password = "123456")
        {
            BLLClass.Login(user, Md5(password), "test");
            if (!ConstUser.Success) throw new Exception("login " + user + ": " + ConstUser.Msg);
        }

        /// <summary>Form POST as the client sends it; returns the HTTP status.</summary>
        public int Status(string path, string body)
        {
            var req = (HttpWebRequest)WebRequest.Create(Url + path);
            var bytes = Encoding.UTF8.GetBytes(body);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            req.ContentLength = bytes.Length;
            using (var s = req.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
            try
            {
                using (var r = (HttpWebResponse)req.GetResponse()) return (int)r.StatusCode;
            }
            catch (WebException e)
            {
                return (int)((HttpWebResponse)e.Response).StatusCode;
            }
        }
    }
}
