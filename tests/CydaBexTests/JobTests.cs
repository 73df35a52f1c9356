/*
 * Exercises the client's start, login and main window through its real forms, with Ui filling
 * fields, pressing buttons and answering message boxes, and Exchange running a local server on a
 * free port with the client's URIBLL pointed at it. The constructor calls Ui.FreshStart, and xUnit
 * builds a new instance for every test, so each test begins from the client's static state as at
 * program start. Tests that log in close the main window with Yes and then call
 * Exchange.StopClientTimers, so no ping timer or web socket runs on into the next test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CydaBex;
using CydaBex.baseForm;
using DevExpress.XtraEditors.Controls;
using Xunit;

namespace CydaBexTests
{
    public class JobTests
    {
        public JobTests() { Ui.FreshStart(); }

        [Fact]
        public void Start_OpensTheLoginWindow()
        {
            // Main is a non-public static method, so it is found by reflection. It runs on its own
            // STA thread because WinForms needs one and its message loop blocks until the login
            // window closes.
            MethodInfo main = typeof(FrmLogin).Assembly.GetType("CydaBex.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            var thread = new Thread(() => main.Invoke(null, null));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // The login form is created on Main's thread, so the test only polls
            // Application.OpenForms until one is visible.
            Ui.Wait(() => Application.OpenForms.OfType<FrmLogin>().Any(f => f.Visible));
            FrmLogin login = Application.OpenForms.OfType<FrmLogin>().First();
            // By the time the login window shows, Main's start has set the DevExpress localizer,
            // and the check reads that localizer's Yes button text.
            Assert.Equal("是", Localizer.Active.GetLocalizedString(StringId.XtraMessageBoxYesButtonText));
            // Close has to run on the form's own thread through Invoke. Closing the login window
            // ends Main's loop, which the 5 s Join then proves.
            login.Invoke(new Action(login.Close));
            Assert.True(thread.Join(5000));
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CydaBex.log")));
        }

        [Fact]
        public void Login_RefusesEmptyFieldsWrongPasswordAndNoServer_ThenOpensTheMainWindow()
        {
            using (var login = new FrmLogin())
            {
                login.Show();
                // The client now targets a port that was free a moment ago and has no listener, so
                // this first login fails with the network error.
                EntityURIBLLNowhere();
                Assert.Equal("网络异常，无法连接服务端！", Ui.LogIn(login, "100001", "123456"));
                using (new Exchange())
                {
                    // A user ID of a single space counts as empty. Each refused login shows its
                    // message and leaves the login window open.
                    Assert.Equal("用户ID或手机号不能为空！", Ui.LogIn(login, " ", "123456"));
                    Assert.Equal("密码不能为空！", Ui.LogIn(login, "100001", ""));
                    Assert.Equal("用户名或密码错误", Ui.LogIn(login, "100001", "654321"));
                    Assert.True(login.Visible);

                    // A null result means no message box appeared; a phone number is accepted as
                    // the user name.
                    Assert.Null(Ui.LogIn(login, "13800000001", "123456"));
                    Assert.False(login.Visible);
                    FormMain main = FormMain.Instance;
                    Assert.True(main.Visible);
                    // Closing the main window asks for confirmation, and btnYes lets the close go
                    // through.
                    Ui.Answer("btnYes", () => main.Close());
                    Exchange.StopClientTimers();
                }
            }
        }

        [Fact]
        public void MainWindow_ShowsServerClockNetStatusUsersAndHidesTheDealPanel()
        {
            // The server's clock is fixed to the given value, so the status bar time can be
            // checked exactly.
            using (var exchange = new Exchange("2030-01-02 10:00"))
            using (var login = new FrmLogin())
            {
                login.Show();
                Ui.LogIn(login, "100001", "123456");
                FormMain main = FormMain.Instance;
                var time = Ui.Field<ToolStripStatusLabel>(main, "tslblTime");
                // The time label follows the server's clock, so its text begins with the value
                // passed to Exchange.
                Ui.Wait(() => time.Text.StartsWith("2030-01-02 10:00"));

                var users = Ui.Field<ToolStripDropDownButton>(main, "tsDropDownUsers");
                Ui.Wait(() => users.DropDownItems.Count > 0);
                Assert.Equal("ID:100001(张伟)", users.Text);
                Assert.Contains(users.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "ID:100001(张伟)");

                var panelBottom = Ui.Field<Panel>(main, "panelBottom");
                var hide = Ui.Field<ToolStripButton>(main, "tsbtnHide");
                hide.PerformClick();
                Assert.False(panelBottom.Visible);
                Assert.Equal("返回", hide.Text);
                Splitter splitter = Ui.Field<Splitter>(main, "expandableSplitter1");
                // OnDoubleClick is protected, so reflection raises the splitter's double-click the
                // way a user would, and that shows the panel again.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(splitter, new object[] { EventArgs.Empty });
                Assert.True(panelBottom.Visible);
                Assert.Equal("隐藏", hide.Text);

                // The 5 s ping: icon green while the server answers, grey while it is down.
                Ui.Wait(() => BLLClass.timePing.Enabled && !CydaBex.Entity.EntityColAll.IsNetClosed, 15);
                // The icon colour is sampled only after the ping timer is running and the client
                // does not report the net as closed.
                Color connected = Ui.NetIcon(main);
                // Disposing the server mid-test stops the pings being answered, so the icon has to
                // change colour.
                exchange.Dispose();
                Ui.Wait(() => Ui.NetIcon(main) != connected, 15);
                // The new server reuses the same Port, so the client reconnects without URIBLL
                // being changed.
                using (new Exchange(null, exchange.Port))
                {
                    Ui.Wait(() => Ui.NetIcon(main) == connected, 15);
                    Ui.Answer("btnYes", () => main.Close());
                    Exchange.StopClientTimers();
                }
            }
        }

        [Fact]
        public void Exit_AsksToConfirm_NoKeepsTheWindow_YesEndsTheProgram()
        {
            using (new Exchange())
            using (var login = new FrmLogin())
            {
                login.Show();
                Ui.LogIn(login, "100001", "123456");
                FormMain main = FormMain.Instance;

                // btnNo cancels the close, and the returned text is the confirmation question.
                Assert.Equal("确定要退出系统吗!", Ui.Answer("btnNo", () => main.Close()));
                Assert.True(main.Visible);
                Assert.True(ConstUser.Success);

                // Answering Yes disposes both the main window and the login window and clears
                // ConstUser.Success.
                Ui.Answer("btnYes", () => main.Close());
                Assert.True(main.IsDisposed);
                Assert.True(login.IsDisposed);
                Assert.False(ConstUser.Success);
                Exchange.StopClientTimers();
            }
        }

        /// <summary>
        /// Points the client at a loopback port that nothing listens on.
        /// </summary>
        private static void EntityURIBLLNowhere()
        {
            CydaBex.Entity.EntityColAll.URIBLL = "http://127.0.0.1:" + Ui.FreePort();
        }
    }
}
