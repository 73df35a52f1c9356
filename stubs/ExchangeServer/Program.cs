// Stands in for the exchange server of the CydaBex client: one HTTP port on 127.0.0.1 serving the
// REST endpoints (Api.cs) and the websocket streams (Feeds.cs).
// Start: mono ExchangeServer.exe [port] [--clock "yyyy-MM-dd HH:mm" | --clock HH:mm]
// Settings (ExchangeServer.exe.config): Port (default 18080), ClockAt (empty = machine clock).
using System;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Threading;
using WebSocketSharp.Server;

namespace ExchangeServer
{
    public class Server : IDisposable
    {
        public readonly Market Market;
        readonly HttpServer http;
        readonly Feeds feeds;

        public Server(int port, string dataDir)
        {
            Market = new Market(dataDir);
            UserSession.Market = Market;
            var api = new Api(Market, port);
            http = new HttpServer(IPAddress.Loopback, port);
            EventHandler<HttpRequestEventArgs> handle = (s, e) =>
            {
                var req = e.Request;
                var r = api.Handle(req.Url.AbsolutePath, req.QueryString, req.HasEntityBody ? req.InputStream : null);
                var bytes = System.Text.Encoding.UTF8.GetBytes(r.Item3);
                e.Response.StatusCode = r.Item1;
                e.Response.ContentType = r.Item2 + "; charset=utf-8";
                e.Response.ContentLength64 = bytes.Length;
                e.Response.OutputStream.Write(bytes, 0, bytes.Length);
                e.Response.Close();
            };
            http.OnGet += handle;
            http.OnPost += handle;
            http.AddWebSocketService<FeedSession>("/ws/list");
            http.AddWebSocketService<FeedSession>("/ws/depth");
            http.AddWebSocketService<FeedSession>("/ws/kline");
            http.AddWebSocketService<UserSession>("/ws/user");
            Market.Feed = feeds = new Feeds(http, Market);
            http.Start();
        }

        public void Dispose()
        {
            feeds.Dispose();
            http.Stop();
        }

        /// <summary>Moves the server clock so that it reads the given time now ("HH:mm" keeps today's date).</summary>
        public static void SetClock(string at)
        {
            if (string.IsNullOrEmpty(at)) { Clock.Shift = TimeSpan.Zero; return; }
            var t = DateTime.ParseExact(at, new[] { "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "HH:mm", "HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            Clock.Shift = t - DateTime.Now;
        }

        static int Main(string[] args)
        {
            int port = int.Parse(ConfigurationManager.AppSettings["Port"] ?? "18080");
            string clockAt = ConfigurationManager.AppSettings["ClockAt"];
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--clock" && i + 1 < args.Length) clockAt = args[++i];
                else port = int.Parse(args[i]);
            }
            SetClock(clockAt);
            using (new Server(port, AppDomain.CurrentDomain.BaseDirectory))
            {
                Console.WriteLine("exchange stand-in on http://127.0.0.1:{0}, server clock {1:yyyy-MM-dd HH:mm:ss}", port, Clock.Now);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
