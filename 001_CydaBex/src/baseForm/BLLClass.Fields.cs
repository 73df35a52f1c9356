/*
 * Holds the logger and the two static timers shared by BLLClass methods; timePing_Elapsed starts
 * and stops timePingStream depending on whether the server answers a ping.
 */
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Security.Principal;
using log4net;
using System.Management;
using System.Threading;
using System.Timers;
using System.Net.WebSockets;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        //日志
        static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        // 定时器
        public static System.Timers.Timer timePingStream = new System.Timers.Timer();
        public static System.Timers.Timer timePing = new System.Timers.Timer();
    }
}
