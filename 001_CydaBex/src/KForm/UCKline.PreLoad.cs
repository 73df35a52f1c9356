/*
 * Gives the kline control a preload entry point that logs the calling thread's id, then hands the
 * time string to UpdateKlines with a null first argument.
 */
using System;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Diagnostics;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using WebSocketSharp;
using WebSocketSharp.Net;
using log4net.Repository.Hierarchy;
namespace CydaBex.KForm
{
    public partial class UCKline : UserControl
    {
        log4net.ILog log;
        public void preLoadData(String time) {
            // The thread id is logged before any kline work starts.
            log.Debug("preloadData  threadId:" + Thread.CurrentThread.ManagedThreadId);
            UpdateKlines(null, time);
        }

    }


}
