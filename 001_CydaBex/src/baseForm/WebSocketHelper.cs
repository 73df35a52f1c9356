/*
 * Keeps up to four websocket connections, one per stream, each held in its own field and
 * re-created on demand by a Connect method. Connect and Close calls share one lock, so checking a
 * socket and replacing it happen as one step. Open closes the previous socket, builds the address
 * from the server-supplied base plus a query, forwards text frames to the stream's event and logs
 * errors.
 */
using System;
using CydaBex.Entity;
using log4net;
using WebSocketSharp;

namespace CydaBex.baseForm
{
    /// <summary>
    /// The four streams of the exchange, each a websocket raising its event with every message:
    /// all-market trades (CallBackEvent), depth of Symbol (CallBackDepthEvent), K-lines of Symbol
    /// and interval (CallBackKlineEvent), the user's own stream (CallBackPrivateEvent). Base
    /// addresses come from the server (BLLClass.Get*WsUrl); the symbol, interval and listen key go
    /// in the query string. Connect* do nothing while their socket is open (the 5 s ping calls them).
    /// </summary>
    public static class WebSocketHelper
    {
        public delegate void CallBack(string text);

        public static event CallBack CallBackEvent;
        public static event CallBack CallBackDepthEvent;
        public static event CallBack CallBackKlineEvent;
        public static event CallBack CallBackPrivateEvent;

        public static string Symbol;
        public static string interval;
        public static bool IsDepthStop = false;
        public static bool IsDepthHandClosing = false;
        public static bool IsKlineHandClosing = false;
        public static bool IsPrivateHandClosing = false;

        private static readonly ILog log = LogManager.GetLogger(typeof(WebSocketHelper));
        /// <summary>
        /// Guards all four socket fields so that a Connect and a Close cannot interleave.
        /// </summary>
        private static readonly object sync = new object();
        private static WebSocket wsList, wsDepth, wsKline, wsPrivate;

        public static void ConnectList()
        {
            lock (sync)
            {
                if (IsOpen(wsList)) return;
                wsList = Open(wsList, BLLClass.GetListWsUrl(), text => CallBackEvent?.Invoke(text));
            }
        }

        public static void ConnectDepth()
        {
            lock (sync)
            {
                string url = "?symbol=" + Uri.EscapeDataString(Symbol ?? string.Empty);
                // Depth reconnects when its symbol changes, even if the socket is open. Uri.Query
                // includes the leading '?', so an open socket for "?symbol=AB" is reused only
                // while Symbol is still AB.
                if (string.IsNullOrEmpty(Symbol) || (IsOpen(wsDepth) && wsDepth.Url.Query == url)) return;
                // Stays true only while this call closes the old depth socket and opens the new
                // one.
                IsDepthHandClosing = true;
                wsDepth = Open(wsDepth, BLLClass.GetDepthWsUrl(), text => CallBackDepthEvent?.Invoke(text), url);
                IsDepthHandClosing = false;
            }
        }

        public static void ConnectKline()
        {
            lock (sync)
            {
                // Unlike depth, an open K-line socket is kept even if Symbol or interval changed;
                // Kline() closes it first to force the new query.
                if (string.IsNullOrEmpty(Symbol) || string.IsNullOrEmpty(interval) || IsOpen(wsKline)) return;
                wsKline = Open(wsKline, BLLClass.GetKlineWsUrl(), text => CallBackKlineEvent?.Invoke(text),
                    "?symbol=" + Uri.EscapeDataString(Symbol) + "&interval=" + Uri.EscapeDataString(interval));
            }
        }

        public static void ConnectPrivate()
        {
            lock (sync)
            {
                // Needs a logged-in user and asks the server for a fresh listen key on each
                // attempt. With no key, the stream stays closed until the next call.
                if (!ConstUser.Success || IsOpen(wsPrivate)) return;
                string listenKey = BLLClass.GetListenKey();
                if (string.IsNullOrEmpty(listenKey)) return;
                wsPrivate = Open(wsPrivate, BLLClass.GetUserWsUrl(), text => CallBackPrivateEvent?.Invoke(text),
                    "?listenKey=" + Uri.EscapeDataString(listenKey));
            }
        }

        /// <summary>Restarts the private stream for the current user.</summary>
        public static void ChatWithPosition()
        {
            ClosePrivate();
            ConnectPrivate();
        }

        /// <summary>Restarts the K-line stream for Symbol and interval.</summary>
        public static void Kline()
        {
            CloseKline();
            IsKlineHandClosing = false;
            ConnectKline();
        }

        public static void CloseList() { lock (sync) Close(ref wsList); }
        public static void ClosePrivate() { lock (sync) Close(ref wsPrivate); }
        public static void CloseKline() { lock (sync) Close(ref wsKline); }

        private static bool IsOpen(WebSocket ws)
        {
            return ws != null && ws.ReadyState == WebSocketState.Open;
        }

        /// <summary>
        /// The old socket is closed through a local copy, so callers must store the returned
        /// socket. An empty base address or a failed connect returns null, which IsOpen treats as
        /// closed, so the next Connect call retries.
        /// </summary>
        private static WebSocket Open(WebSocket old, string baseUrl, Action<string> onMessage, string query = "")
        {
            Close(ref old);
            baseUrl = (baseUrl ?? string.Empty).Trim();
            if (baseUrl.Length == 0) return null;
            try
            {
                WebSocket ws = new WebSocket(baseUrl + query);
                ws.Log.Output = (data, file) => log.Debug(data.Message);
                ws.OnMessage += (sender, e) =>
                {
                    // Binary frames are dropped; only text reaches the callback.
                    if (e.IsText) onMessage(e.Data);
                };
                ws.OnError += (sender, e) => log.Error("websocket " + baseUrl + ": " + e.Message);
                ws.Connect();
                return ws;
            }
            catch (Exception ex)
            {
                log.Error("websocket " + baseUrl + " connect", ex);
                return null;
            }
        }

        /// <summary>
        /// Close errors are logged and swallowed, and the field is nulled in every case, so the
        /// stream counts as closed afterwards.
        /// </summary>
        private static void Close(ref WebSocket ws)
        {
            if (ws == null) return;
            try
            {
                ws.Close();
            }
            catch (Exception ex)
            {
                log.Error("websocket close", ex);
            }
            ws = null;
        }
    }
}
