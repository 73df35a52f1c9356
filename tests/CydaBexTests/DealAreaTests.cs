using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydaBex;
using CydaBex.baseForm;
using CydaBex.DealForm;
using CydaBex.Entity;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace CydaBexTests
{
    /// <summary>The deal area's jobs, each from the login on, against the exchange stand-in.
    /// 100001 starts with 200000 CNY, 2000 CY0001 (book: asks 9.14.., bids 9.12..), fund password 654321.</summary>
    public class DealAreaTests
    {
        private const string Clock = "2030-01-02 10:00";

        /// <summary>
        /// xUnit builds a new instance per test, so every test begins with Ui.FreshStart.
        /// </summary>
        public DealAreaTests() { Ui.FreshStart(); }

        /// <summary>
        /// Logs in as 100001 and blocks until the buy form shows CY0001 and the full 200000.00 free
        /// balance, and the private stream is open. The later waits on fills and balances depend on
        /// that stream's pushes.
        /// </summary>
        private static FormMain Open(FrmLogin login)
        {
            login.Show();
            Assert.Null(Ui.LogIn(login, "100001", "123456"));
            FormMain main = FormMain.Instance;
            Ui.Wait(() => main.frmDM != null && main.frmDM.frmDealBuy != null && F<TextBox>(main.frmDM.frmDealBuy, "txtCode").Text == "CY0001"
                && F<Label>(main.frmDM.frmDealBuy, "lblFree").Text == "200000.00" && PrivateStreamOpen());
            return main;
        }

        /// <summary>
        /// Reads WebSocketHelper's private static wsPrivate socket and reports whether it is in the
        /// Open state; null counts as not open.
        /// </summary>
        private static bool PrivateStreamOpen()
        {
            var ws = (WebSocketSharp.WebSocket)typeof(WebSocketHelper).GetField("wsPrivate", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return ws != null && ws.ReadyState == WebSocketSharp.WebSocketState.Open;
        }

        private static void Close(FormMain main)
        {
            Ui.Answer("btnYes", () => main.Close());
            Exchange.StopClientTimers();
        }

        /// <summary>
        /// Short alias for Ui.Field: reads a named field of the owner as T.
        /// </summary>
        private static T F<T>(object owner, string name) { return Ui.Field<T>(owner, name); }

        /// <summary>Clicks the named button of the form (buttons that never take the focus included);
        /// returns the message shown, answered with OK or Yes.</summary>
        private static string Click(object owner, string button, string answer = "btnOK")
        {
            // Raises the protected OnClick directly through reflection instead of PerformClick, so
            // a click also reaches buttons that cannot be selected.
            Control c = F<Control>(owner, button);
            return Ui.Answer(answer, () => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty }));
        }

        /// <summary>
        /// Calls the form's protected OnKeyDown with a synthetic KeyEventArgs, so the form's
        /// KeyDown handling runs without a real keystroke.
        /// </summary>
        private static void Key(Form form, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Row count of the GridView behind a named DevExpress GridControl field.
        /// </summary>
        private static int Rows(object owner, string grid) { return ((GridView)F<GridControl>(owner, grid).MainView).RowCount; }

        /// <summary>
        /// The client's CY0001 position entry, or null if the position list has none.
        /// </summary>
        private static EntityPosition Position() { return EntityColAll.ListPosition.Find(x => x.productSymbol == "CY0001"); }

        private static ExchangeServer.User Server(Exchange exchange) { return F<ExchangeServer.Server>(exchange, "server").Market.UserById(100001); }

        [Fact]
        public void BuyF1AndSellF2_AtALimitPrice_OrderDealPositionAndMoneyFollow_WrongInputsRefused()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                Key(main, Keys.F1);
                frmDealBuy buy = main.frmDM.frmDealBuy;
                TextBox price = F<TextBox>(buy, "txtPrice"), qty = F<TextBox>(buy, "txtQuantity");
                // An empty price is refused before the quantity is checked.
                price.Text = "";
                qty.Text = "100";
                Assert.Equal("委托价格不能为空！", Click(buy, "btnOrder"));
                price.Text = "9.10";
                // One more than the shown maximum buyable quantity triggers the over-maximum
                // message.
                qty.Text = (int.Parse(F<Label>(buy, "lblQuantity").Text) + 1).ToString();
                Assert.Equal("委托数量超过最大可买数量！", Click(buy, "btnOrder"));
                qty.Text = "100";
                Assert.Null(Click(buy, "btnOrder"));
                // A 9.10 bid lies below the book's asks, so it rests as one open order and does
                // not trade.
                Ui.Wait(() => Rows(buy, "gridControlDelegate") == 1);
                price.Text = "9.14";
                qty.Text = "100";
                Assert.Null(Click(buy, "btnOrder"));
                // 9.10 rests (910 + 0.28 frozen), 9.14 fills against the ask (914 + 0.27 fee).
                Ui.Wait(() => Rows(buy, "gridControlDeal") == 1 && Position().free == 2100
                    && F<Label>(buy, "lblFree").Text == "198175.45" && F<Label>(buy, "lblLocked").Text == "910.28");

                // F2 switches the same frmDealBuy instance to the sell side, and lblQuantity now
                // shows the sellable 2100.
                Key(main, Keys.F2);
                Assert.Equal("NFDealsell", main.frmDM.SelectedFormName);
                Assert.Equal("2100", F<Label>(buy, "lblQuantity").Text);
                price.Text = "9.12";
                qty.Text = "2101";
                Assert.Equal("委托数量超过最大可卖数量！", Click(buy, "btnOrder"));
                qty.Text = "100";
                // Selling 100 at the 9.12 bid credits 912 with no deduction: 198175.45 + 912 =
                // 199087.45, and the position goes back to 2000.
                Assert.Null(Click(buy, "btnOrder"));
                Ui.Wait(() => Rows(buy, "gridControlDeal") == 2 && Position().free == 2000 && F<Label>(buy, "lblFree").Text == "199087.45");
                Close(main);
            }
        }

        [Fact]
        public void Buy_AgainstTheOwnRestingSell_ListsBothDeals_AServerErrorIsShownAsAFailure()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                frmDealBuy buy = main.frmDM.frmDealBuy;
                // One trade, two fills of the user's own orders: the sell and the buy are both deals.
                Assert.Equal("", BLLClass.TakeOrder("CY0001", "SELL", "LIMIT", 100, 9.13m));
                // TakeOrder returns an empty string when the order is accepted.
                Assert.Equal("", BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 100, 9.13m));
                Ui.Wait(() => Rows(buy, "gridControlDeal") == 2);
                Assert.Equal(new[] { "BUY", "SELL" }, EntityColAll.ListDeal.Select(d => d.side).OrderBy(s => s));

                // A local HttpListener on a free port answers every request with status 500, and
                // URIBLL is pointed at it so the next order goes there.
                var failing = new System.Net.HttpListener();
                string uri = EntityColAll.URIBLL;
                EntityColAll.URIBLL = "http://127.0.0.1:" + Ui.FreePort();
                failing.Prefixes.Add(EntityColAll.URIBLL + "/");
                failing.Start();
                System.Threading.Tasks.Task.Run(() =>
                {
                    // The loop ends when failing.Close makes GetContext throw; the catch swallows
                    // that.
                    try { while (true) { var c = failing.GetContext(); c.Response.StatusCode = 500; c.Response.Close(); } }
                    catch (Exception) { }
                });
                F<TextBox>(buy, "txtPrice").Text = "9.10";
                F<TextBox>(buy, "txtQuantity").Text = "100";
                Assert.Equal("下单失败:服务器异常(500)", Click(buy, "btnOrder"));
                EntityColAll.URIBLL = uri;
                failing.Close();
                Close(main);
            }
        }

        [Fact]
        public void OpenOrders_CancelTheFocusedOne()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                // SetNode opens the open-orders page inside frmDM.
                main.frmDM.SetNode("NFTdelegate");
                frmTdelegate orders = main.frmDM.frmTdelegate;
                Assert.True((bool)orders.Tag);
                Assert.Equal("", BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 100, 9.10m));
                Ui.Wait(() => Rows(orders, "gridControl1") == 1);
                // With the single row focused, Cancel first asks for confirmation, answered here
                // with Yes.
                Assert.Equal("确定要撤销该委托吗?", Click(orders, "btnCancel", "btnYes"));
                // After the cancel the grid and the delegate list are empty, and nothing stays
                // locked.
                Ui.Wait(() => Rows(orders, "gridControl1") == 0 && EntityColAll.ListDelegate.Count == 0 && ConstUser.Locked == 0);
                // With no row left, Cancel shows the select-an-order message instead of the
                // confirmation.
                Assert.Equal("请选择要撤销的委托！", Click(orders, "btnCancel"));
                Close(main);
            }
        }

        [Fact]
        public void Positions_AndMoney_FollowThePrivateStream()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                main.frmDM.SetNode("NFPosition");
                frmPosition positions = main.frmDM.frmPosition;
                Assert.Equal("200000.00", F<Label>(positions, "lblFree").Text);
                // Before any trade the position grid's data source holds exactly one entry, with
                // 2000 units.
                Assert.Equal(2000, ((List<EntityPosition>)F<GridControl>(positions, "gridControl1").DataSource).Single().AllPosition);
                Assert.Equal("", BLLClass.TakeOrder("CY0001", "BUY", "LIMIT", 100, 9.14m));
                // Buying 100 at 9.14 costs 914 + 0.27 fee, so free drops to 200000 − 914.27 =
                // 199085.73.
                Ui.Wait(() => F<Label>(positions, "lblFree").Text == "199085.73"
                    && ((List<EntityPosition>)F<GridControl>(positions, "gridControl1").DataSource).Single().AllPosition == 2100);
                // Market value is 2100 × 9.14 = 19194.00.
                Assert.Equal("19194.00", F<Label>(positions, "lblMarketValue").Text);
                Close(main);
            }
        }

        [Fact]
        public void DepositFromTheEAccount_AndWithdraw_WithTheFundPassword_AndTheMoneyLog()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                main.frmDM.SetNode("NFDepoit");
                frmDepoit deposit = main.frmDM.frmDepoit;
                // The first step's confirm button shows no message at 10:00 and reveals the second
                // panel.
                Assert.Null(Click(F<UCDepoitFirst>(deposit, "ucFirst"), "btn_sure"));
                Assert.True(F<Panel>(deposit, "panelSecond").Visible);
                Assert.Equal("100000.00", F<Label>(deposit, "lblEBalance").Text);
                F<TextBox>(deposit, "txtAmount").Text = "5000";
                F<TextBox>(deposit, "txtPayPwd").Text = "111111";
                // A wrong fund password refuses the deposit with its own message.
                Assert.Equal("入金失败！资金密码错误", Click(deposit, "btnSure"));
                F<TextBox>(deposit, "txtPayPwd").Text = "654321";
                Assert.Equal("入金成功", Click(deposit, "btnSure"));
                Assert.Equal(1, Rows(deposit, "gridControl1"));
                // Free grows by the 5000 deposit: 200000 + 5000 = 205000.
                Ui.Wait(() => ConstUser.Free == 205000m);

                main.frmDM.SetNode("NFWithdraw");
                frmWithdraw withdraw = main.frmDM.frmWithdraw;
                F<TextBox>(withdraw, "txtAmount").Text = "1000";
                F<TextBox>(withdraw, "txtPayPwd").Text = "123456";
                Assert.Equal("出金失败！资金密码错误", Click(withdraw, "btnSure"));
                F<TextBox>(withdraw, "txtPayPwd").Text = "654321";
                Assert.Equal("出金成功", Click(withdraw, "btnSure"));
                // Withdrawing 1000 leaves 205000 − 1000 = 204000.00 withdrawable, and the withdraw
                // log gains one row.
                Ui.Wait(() => Rows(withdraw, "gridControl1") == 1 && F<Label>(withdraw, "lblWithdrawable").Text == "204000.00");
                Close(main);
            }
        }

        [Fact]
        public void Deposit_OutsideDepositHours_StaysOnTheFirstStep()
        {
            using (new Exchange("2030-01-02 16:00"))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                main.frmDM.SetNode("NFDepoit");
                frmDepoit deposit = main.frmDM.frmDepoit;
                Assert.Equal("非常抱歉！当前时间不允许出入金，我们的出入金时间为工作日9:00-15:00", Click(F<UCDepoitFirst>(deposit, "ucFirst"), "btn_sure"));
                // The refusal keeps the second panel hidden.
                Assert.False(F<Panel>(deposit, "panelSecond").Visible);
                Close(main);
            }
        }

        [Fact]
        public void ChangeLoginPassword_LocksUntilTheNewOne_ChangeFundPassword_EachCheckGivesItsMessage()
        {
            using (var exchange = new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                main.frmDM.SetNode("NFPwdLogin");
                FrmPwdLogin pwd = main.frmDM.frmPwdLogin;
                // One FrmPwdLogin serves both password pages; Kind is 0 on the login-password node
                // and 1 on the fund-password node.
                Assert.Equal(0, pwd.Kind);
                Assert.Equal("旧密码不能为空！", Click(pwd, "btn_sure"));
                pwd.txtpwdOld.Text = "123456";
                F<TextBox>(pwd, "txtPwdNew").Text = "abcdef";
                // abcdef fails the login-password format rule, and only the start of the message
                // is compared.
                Assert.StartsWith("登录密码必须有6-16个字符", Click(pwd, "btn_sure"));
                F<TextBox>(pwd, "txtPwdNew").Text = "abc1234";
                F<TextBox>(pwd, "txtpwdNewConfirm").Text = "abc1235";
                Assert.Equal("新密码与确认新密码不一致！", Click(pwd, "btn_sure"));
                F<TextBox>(pwd, "txtpwdNewConfirm").Text = "abc1234";
                // A successful change locks the main window: frmLock appears and frmDM hides until
                // the new password is entered.
                Assert.Equal("登录密码修改成功，请重新登录", Click(pwd, "btn_sure"));

                FrmLogin2 unlock = null;
                Ui.Wait(() => (unlock = F<FrmLogin2>(main, "frmLock")) != null && unlock.Visible && !main.frmDM.Visible);
                // The old password no longer unlocks.
                Assert.Equal("用户名或密码错误", Ui.LogIn(unlock, "100001", "123456"));
                Assert.Null(Ui.LogIn(unlock, "100001", "abc1234"));
                Assert.True(main.frmDM.Visible);
                // Unlocking returns to the page that was open before the lock.
                Assert.Equal("NFPwdLogin", main.frmDM.SelectedFormName);

                main.frmDM.SetNode("NFPwdFund");
                Assert.Equal(1, pwd.Kind);
                pwd.txtpwdOld.Text = "654321";
                F<TextBox>(pwd, "txtPwdNew").Text = "1111111";
                F<TextBox>(pwd, "txtpwdNewConfirm").Text = "1111111";
                // Seven digits break the six-digit rule for fund passwords.
                Assert.Equal("资金密码必须6位数字！", Click(pwd, "btn_sure"));
                F<TextBox>(pwd, "txtPwdNew").Text = "111111";
                F<TextBox>(pwd, "txtpwdNewConfirm").Text = "111111";
                Assert.Equal("资金密码修改成功", Click(pwd, "btn_sure"));
                Assert.Equal(Security.EncryptMD5("111111"), Server(exchange).payPwd, StringComparer.OrdinalIgnoreCase);
                Close(main);
            }
        }

        [Fact]
        public void ResetFundPassword_SmsCodeCheckedThenNewPassword_VoiceCodeToo()
        {
            using (var exchange = new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                // The fund password form's "forgot" link leads to the reset.
                main.frmDM.SetNode("NFPwdFund");
                // Calls the private link handler with null sender and args to follow the
                // forgot-password link without a real click.
                typeof(FrmPwdLogin).GetMethod("lklabel_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main.frmDM.frmPwdLogin, new object[] { null, null });
                Assert.Equal("NFPwdPay", main.frmDM.SelectedFormName);
                FrmPwdPay reset = main.frmDM.frmPwdPay;
                UCpayPwdSend send = F<UCpayPwdSend>(reset, "ucSend");
                Assert.Equal("13800000001", send.txtPhone.Text);
                Assert.Null(Click(send, "btnGetValidCode"));
                string code = Server(exchange).resetCode;
                Assert.NotNull(code);
                // Picks a six-digit code that surely differs from the real one: 000001 if the real
                // code is 000000, otherwise 000000.
                F<TextBox>(send, "txtValidCode").Text = code == "000000" ? "000001" : "000000";
                Assert.Equal("验证码错误", Click(send, "btn_sure"));
                F<TextBox>(send, "txtValidCode").Text = code;
                // The right code passes with no message and the check step shows.
                Assert.Null(Click(send, "btn_sure"));
                UCpayPwdCheck check = F<UCpayPwdCheck>(reset, "ucCheck");
                Assert.True(check.Visible);
                F<TextBox>(check, "txtPwdNew").Text = "222222";
                F<TextBox>(check, "txtpwdNewConfirm").Text = "222222";
                Assert.Equal("恭喜您已成功设置资金密码！", Click(check, "btn_sure"));
                Assert.Equal(Security.EncryptMD5("222222"), Server(exchange).payPwd, StringComparer.OrdinalIgnoreCase);

                // The voice code (its link opens after the SMS countdown) is a new code as well.
                main.frmDM.SetNode("NFPwdFund");
                main.frmDM.SetNode("NFPwdPay");
                Assert.True(send.Visible);
                // Calls the voice link's private handler directly, so the test does not wait for
                // the SMS countdown that enables it.
                typeof(UCpayPwdSend).GetMethod("lklblvocie_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(send, new object[] { null, EventArgs.Empty });
                Assert.Equal("没有接到语音电话？", F<Label>(send, "lblMessage").Text);
                Assert.NotNull(Server(exchange).resetCode);
                Close(main);
            }
        }

        [Fact]
        public void SecondAccount_AddSwitchAndLogOut()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                // A failed attempt leaves the first account logged in.
                Assert.Equal("用户名或密码错误", AddAccount(main, "100002", "000000"));
                Assert.True(ConstUser.Success);
                Assert.Null(AddAccount(main, "100002", "123456"));
                Assert.Equal(100002, ConstUser.UserID);
                frmDealBuy buy = main.frmDM.frmDealBuy;
                // The second account starts with 50000.00 free.
                Ui.Wait(() => F<Label>(buy, "lblFree").Text == "50000.00");

                var users = F<ToolStripDropDownButton>(main, "tsDropDownUsers");
                Ui.Wait(() => users.DropDownItems.Count == 2);
                // Picking the first account in the users drop-down switches back to it.
                users.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "ID:100001(张伟)").PerformClick();
                Assert.Equal(1, ConstUser.ClientKind);
                Ui.Wait(() => F<Label>(buy, "lblFree").Text == "200000.00");

                // Logging out the current account after a Yes answer makes 100002, the one left,
                // current again, and the drop-down goes back to one entry.
                Assert.Equal("确定要注销当前账号吗!", Ui.Answer("btnYes", () => F<ToolStripMenuItem>(main, "tsLogOut").PerformClick()));
                Assert.Equal(100002, ConstUser.UserID);
                Assert.Equal("13800000002", ConstUser.Mobile);
                Assert.Equal(2, ConstUser.ClientKind);
                Ui.Wait(() => users.DropDownItems.Count == 1 && F<Label>(buy, "lblFree").Text == "50000.00");
                Close(main);
            }
        }

        /// <summary>账号 → 添加账号: logs in the account in the dialog (closed after a failure); returns its message.</summary>
        private static string AddAccount(FormMain main, string user, string password)
        {
            // The menu click only returns after the dialog closes, so a 100 ms timer has to find
            // the visible modal FrmLogin2 while the click is still running.
            string msg = null;
            Exception error = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                FrmLogin2 add = Application.OpenForms.OfType<FrmLogin2>().FirstOrDefault(f => f.Visible && f.Modal);
                if (add == null) return;
                timer.Stop();
                // An exception from the login is kept and rethrown after the click returns,
                // instead of escaping inside the timer tick.
                try { msg = Ui.LogIn(add, user, password); }
                catch (Exception ex) { error = ex; }
                // The dialog is closed unless the login already disposed it, so a failed attempt
                // does not leave it open.
                if (!add.IsDisposed) add.Close();
            };
            timer.Start();
            F<ToolStripMenuItem>(main, "tsLogin").PerformClick();
            timer.Dispose();
            if (error != null) throw error;
            return msg;
        }

        [Fact]
        public void Lock_AsksForThePassword_UnlockReturnsWhereTheUserWas()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                main.frmDM.SetNode("NFWithdraw");
                // Locking hides frmDM, shows frmLock with the user name filled in and sets
                // IsLockedDeal.
                F<ToolStripButton>(main, "tsbtnLock").PerformClick();
                FrmLogin2 unlock = F<FrmLogin2>(main, "frmLock");
                Assert.True(unlock.Visible && !main.frmDM.Visible && EntityColAll.IsLockedDeal);
                Assert.Equal("100001", unlock.Controls["txtUser"].Text);
                // The fund password does not unlock; only the login password does.
                Assert.Equal("用户名或密码错误", Ui.LogIn(unlock, "100001", "654321"));
                Assert.Null(Ui.LogIn(unlock, "100001", "123456"));
                Assert.True(main.frmDM.Visible && main.frmDM.frmWithdraw.Visible && !EntityColAll.IsLockedDeal);
                // After unlocking, the frmLock field is null again and the withdraw page is back.
                Assert.Null(F<FrmLogin2>(main, "frmLock"));
                Close(main);
            }
        }

        [Fact]
        public void DeliveryRequest_Opens()
        {
            using (new Exchange(Clock))
            using (var login = new FrmLogin())
            {
                FormMain main = Open(login);
                main.frmDM.SetNode("NFRequitison");
                // The delivery-request node shows its form with Tag true and hides the buy form.
                Assert.True(main.frmDM.frmRequitison.Visible && (bool)main.frmDM.frmRequitison.Tag && !main.frmDM.frmDealBuy.Visible);
                Close(main);
            }
        }
    }
}
