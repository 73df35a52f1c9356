using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CydaBexTests
{
    /// <summary>Drives the client's windows from a test as a user would: fields, buttons, message boxes.</summary>
    public static class Ui
    {
        /// <summary>Runs the action; each message box it shows is answered with the named button
        /// ("btnOK", "btnYes", "btnNo"). Returns the text of the last box, or null.</summary>
        public static string Answer(string button, Action action)
        {
            string text = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.OfType<XtraMessageBoxForm>().FirstOrDefault(f => f.Visible);
                if (box == null) return;
                text = Find<Label>(box).First().Text;
                Find<Button>(box).First(b => b.Name == button).PerformClick();
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return text;
        }

        public static System.Collections.Generic.IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T t in Find<T>(c)) yield return t;
            }
        }

        /// <summary>Pumps the UI until the condition holds (or fails the test after the timeout).</summary>
        public static void Wait(Func<bool> condition, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("condition not met in " + seconds + " s");
                Application.DoEvents();
                Thread.Sleep(30);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Fills the login window and presses 登录; returns the message shown, if any.</summary>
        public static string LogIn(CydaBex.FrmLogin login, string user, string password)
        {
            login.Controls["txtUser"].Text = user;
            login.Controls["txtPwd"].Text = password;
            return Answer("btnOK", () => ((Button)login.Controls["btnLogin"]).PerformClick());
        }

        /// <summary>The fewest busy pool threads seen: those of the test runner itself.</summary>
        private static int idle = int.MaxValue;

        /// <summary>The client's static state as at a fresh program start. What an earlier test's client still runs on
        /// the thread pool (task chains, a timer tick) ends first, its calls to the UI answered; then its streams, timers
        /// and main window are ended, each static field takes its default and the static initializers run again.</summary>
        public static void FreshStart()
        {
            BLLClass.timePing.Stop();
            BLLClass.timePingStream.Stop();
            DateTime end = DateTime.Now.AddSeconds(10);
            for (int quiet = 0; quiet < 10 && DateTime.Now < end; Thread.Sleep(20))
            {
                ThreadPool.GetMaxThreads(out int max, out int io);
                ThreadPool.GetAvailableThreads(out int free, out io);
                idle = Math.Min(idle, max - free);
                quiet = max - free > idle ? 0 : quiet + 1;
                Application.DoEvents();
            }
            foreach (Type t in new[] { typeof(CydaBex.FormMain), typeof(EntityColAll), typeof(ConstUser), typeof(WebSocketHelper), typeof(BLLClass) })
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral))
                {
                    (f.GetValue(null) as IDisposable)?.Dispose();
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                t.TypeInitializer?.Invoke(null, null);
            }
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The colour in the middle of the status strip's net icon.</summary>
        public static Color NetIcon(CydaBex.FormMain main)
        {
            return ((Bitmap)Field<ToolStripStatusLabel>(main, "tsnetStatus").Image).GetPixel(8, 8);
        }
    }

    /// <summary>The exchange stand-in on a free port of 127.0.0.1, with the client pointed at it.</summary>
    public sealed class Exchange : IDisposable
    {
        public readonly int Port;
        private ExchangeServer.Server server;

        public Exchange(string clockAt = null, int port = 0)
        {
            Port = port == 0 ? Ui.FreePort() : port;
            ExchangeServer.Server.SetClock(clockAt);
            server = new ExchangeServer.Server(Port, AppDomain.CurrentDomain.BaseDirectory);
            EntityColAll.URIBLL = "http://127.0.0.1:" + Port;
        }

        public void Dispose()
        {
            server?.Dispose();
            server = null;
        }

        /// <summary>Ends what the client left running for the next test.</summary>
        public static void StopClientTimers()
        {
            BLLClass.timePing.Stop();
            BLLClass.timePingStream.Stop();
            WebSocketHelper.CloseList();
            WebSocketHelper.ClosePrivate();
        }
    }
}
