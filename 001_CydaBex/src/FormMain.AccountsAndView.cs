/*
 * Keeps the main window's status bar, account menu and focused trading symbol in step with the
 * shared EntityColAll and ConstUser state. When the focus changes, AssetChanged and the page keys
 * look the symbol up in the watch list, then in the portfolio list. They store the match in
 * FocusedCollection and the symbol in WebSocketHelper.Symbol, then redraw chart and depth on a
 * background task. Login, logout and picking an account each start task chains that reload server
 * data and then refresh the trading sub-forms, and several entry points called from tasks
 * re-invoke themselves on the UI thread. A clock timer adds a stored offset to local time and
 * reloads lists at fixed times of day, and closing the window asks for confirmation, clears the
 * session and kills processes by name.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using CydaBex.Entity;
using CydaBex.baseForm;
using DevExpress.XtraSplashScreen;
using System.Diagnostics;
using CydaBex.DealForm;
using log4net;
using CydaBex.KForm;

namespace CydaBex
{
    public partial class FormMain : DevExpress.XtraEditors.XtraForm
    {
        #region 用户行情

        #region K 线
        /// <summary>
        /// symbol 修改时执行
        /// </summary>
        /// <param name="symbol"></param>
        public void AssetChanged(string symbol)
        {
            // Re-enters itself on the UI thread because it touches the list form and chart; the
            // return stops the background call from doing the work a second time.
            if (this.InvokeRequired)
            {
                this.Invoke(new AssetChangedDelegate(AssetChanged), new object[] { symbol });
                return;

            }
            // The watch list is searched first, then the portfolio list; if the symbol is in
            // neither, FocusedCollection is left null and the method returns without switching
            // anything.
            FocusedCollection = EntityColAll.ListCollection.Find(x => x.Symbol == symbol);
            if (FocusedCollection == null)
            {
                FocusedCollection = EntityColAll.ListPortfoliosCollection.Find(x => x.Symbol == symbol);
            }
            if (FocusedCollection == null)
            {
                return;
            }
            // IsList picks the view: in list mode the grid focus moves and chart and depth reload
            // here, otherwise the switch goes through SetPageUpDown.
            if (EntityColAll.IsList)
            {
                // A switch happens only when a symbol is already subscribed and differs from the
                // new one, so an empty subscription or a repeated event for the same symbol does
                // nothing.
                if (!string.IsNullOrEmpty(CydaBex.baseForm.WebSocketHelper.Symbol) && CydaBex.baseForm.WebSocketHelper.Symbol != FocusedCollection.Symbol)
                {
                    frmList.GridView1FocusChanged(FocusedCollection.Symbol);
                    SetWebSocketSymbol(FocusedCollection.Symbol);
                    // ChartWithDepth runs on a task after SetWebSocketSymbol has stored the new
                    // symbol, so it reads the new value.
                    Task.Factory.StartNew(ChartWithDepth);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(CydaBex.baseForm.WebSocketHelper.Symbol) && CydaBex.baseForm.WebSocketHelper.Symbol != FocusedCollection.Symbol)
                {
                    SetWebSocketSymbol(FocusedCollection.Symbol);
                    // Kind 2 matches neither index branch in SetPageUpDown, so the index stays and
                    // only the chart, depth and name refresh run; that refresh is skipped when the
                    // back label is hidden, the chart form is null, or the last call was under 500
                    // ms ago.
                    SetPageUpDown(2);
                }
            }

        }

        /// <summary>
        /// Only the chart view reloads portfolio data on the K-line form; in list mode or before
        /// the chart form exists this does nothing.
        /// </summary>
        public void RefreshKline()
        {
            if (!EntityColAll.IsList && frmkline != null)
            {
                frmkline.RefreshPortfolio();
            }
        }
        public void SetOpenOrder()
        {
            if (frmkline != null)
            {
                frmkline.SetOrders();
            }
        }

        public void RefreshDealBuyColName()
        {
            // The buy form's symbol name is refreshed only once the deal window exists and has a
            // non-empty selected form name.
            if (frmDM != null && !string.IsNullOrEmpty(frmDM.SelectedFormName))
            {
                frmDM.frmDealBuy.RefreshSymbolName();
            }
        }

        /// <summary>
        /// Same two-list lookup as AssetChanged, but the subscribed symbol is set even when neither
        /// list holds it, leaving FocusedCollection null.
        /// </summary>
        public void SetWebSocketSymbol(string symbol)
        {
            FocusedCollection = EntityColAll.ListCollection.Find(x => x.Symbol == symbol);
            if (FocusedCollection == null)
            {
                FocusedCollection = EntityColAll.ListPortfoliosCollection.Find(x => x.Symbol == symbol);
            }
            WebSocketHelper.Symbol = symbol;
        }
        #endregion

        private void tsLogin_Click(object sender, EventArgs e)
        {
            // The flag is set before ShowDialog, so it is already in place while the login dialog
            // runs.
            ConstUser.IsThirdSign = true;
            FrmLogin2 formLogin = new FrmLogin2();
            formLogin.CallBackEvent += new CallBackDelegate(frmLogin2_CallBackEvent);
            formLogin.ShowDialog();
        }

        /// <summary>
        /// Runs after a login completes. BindUsers and the three chains run side by side; within a
        /// chain each step starts when the previous one ends, faulted or not, because ContinueWith
        /// has no condition here.
        /// </summary>
        private void frmLogin2_CallBackEvent()
        {
            Task.Factory.StartNew(BindUsers);
            // Watch list first, then the private socket reconnects, then the socket list is
            // fetched.
            Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetDesCollectionList).ContinueWith(t =>GetPrivateWebsocket()).ContinueWith(t => GetWebSocketList());
            Task.Factory.StartNew(GetDealData).ContinueWith((task) => BindDealData()).ContinueWith(t =>RefreshPositon()).ContinueWith(t=>RefreshDelegate());
            Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetUserMoney).ContinueWith((task)=>RefreshDeposit()).ContinueWith((task)=>ReFreshWithDraw()).ContinueWith(t4=>RefreshResetPayPwd());
        }

        private void tsLogOut_Click(object sender, EventArgs e)
        {
           
            // With one account left, logging out closes the whole application, which goes through
            // FormMain_FormClosing and its own confirmation.
            if (EntityColAll.ListUsers.Count == 1)
            {
                this.Close();
                return;
            }
            if (XtraMessageBox.Show("确定要注销当前账号吗!", "提示",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Nothing else changes if RemoveUser returns false; on success GetNextUser makes
                // the first remaining account current before the reload chains read ConstUser.
                if (BLLClass.RemoveUser(ConstUser.UserID))
                {
                    GetNextUser();
                    Task.Factory.StartNew(BindUsers);
                    Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetDesCollectionList).ContinueWith(t =>GetPrivateWebsocket()).ContinueWith(t => GetWebSocketList());
                    Task.Factory.StartNew(GetDealData).ContinueWith((task) => BindDealData()).ContinueWith(t => RefreshPositon()).ContinueWith(t=>RefreshDelegate());
                    Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetUserMoney).ContinueWith((task) => RefreshDeposit()).ContinueWith((task)=>ReFreshWithDraw()).ContinueWith(t4 => RefreshResetPayPwd());
                }
            }
        }
        /// <summary>
        /// 帐号数据绑定
        /// </summary>
        public void BindUsers()
        {
            if (this.statusStrip1.InvokeRequired)
            {
                // Marshals to the UI thread because the drop-down items are rebuilt below.
                this.Invoke(new Action(this.BindUsers));
                return;
            }
            // The menu is rebuilt from scratch on every call, so it always mirrors
            // EntityColAll.ListUsers; each item carries its user ID in Tag for
            // toolStripMenuItem_Click. Example: ID 1024 with a real name gives "ID:1024(name)",
            // without one "ID:1024".
            this.tsDropDownUsers.DropDownItems.Clear();
            for (int i = 0; i < EntityColAll.ListUsers.Count; i++)
            {
                EntityUser user = EntityColAll.ListUsers[i];
                ToolStripMenuItem c = new ToolStripMenuItem();
                c.Click += new EventHandler(toolStripMenuItem_Click);
                if (!string.IsNullOrEmpty(user.RealName))
                {
                    c.Text = "ID:" + user.UserID.ToString() + "(" + user.RealName + ")";
                }
                else
                {
                    c.Text = "ID:" + user.UserID.ToString();
                }
                c.Tag = user.UserID;
                this.tsDropDownUsers.DropDownItems.Add(c);
            }
            // The header shows the current account from ConstUser, not the last item added.
            if (!string.IsNullOrEmpty(ConstUser.RealName))
            {
                this.tsDropDownUsers.Text = "ID:" + ConstUser.UserID.ToString() + "(" + ConstUser.RealName + ")";
            }
            else
            {
                this.tsDropDownUsers.Text = "ID:" + ConstUser.UserID.ToString();
            }
        }
        /// <summary>
        /// 设置显示帐号显示「setUserDisplay」。
        /// </summary>
        private void SetUserDisplay()
        {
            // Sets the same header text as the end of BindUsers without rebuilding the menu.
            if (this.statusStrip1.InvokeRequired)
            {
                this.Invoke(new Action(this.SetUserDisplay));
                return;
            }
            if (!string.IsNullOrEmpty(ConstUser.RealName))
            {
                this.tsDropDownUsers.Text = "ID:" + ConstUser.UserID.ToString() + "(" + ConstUser.RealName + ")";
            }
            else
            {
                this.tsDropDownUsers.Text = "ID:" + ConstUser.UserID.ToString();
            }
        }
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // The header changes before the switch is confirmed, so it shows the chosen item even
            // when GetUser returns false and nothing reloads.
            this.tsDropDownUsers.Text = item.Text;
            if( BLLClass.GetUser((int)item.Tag))
            {
                 // Unlike login and logout, this chain does not fetch the socket list, and the
                 // account menu is not rebuilt.
                 Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetDesCollectionList).ContinueWith((t)=>GetPrivateWebsocket());
                    Task.Factory.StartNew(GetDealData).ContinueWith((task) => BindDealData()).ContinueWith(t1=> RefreshPositon()).ContinueWith(t2=>RefreshDelegate());
                    Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetUserMoney).ContinueWith((task) => RefreshDeposit()).ContinueWith((task)=>ReFreshWithDraw()).ContinueWith(t4 => RefreshResetPayPwd());
               
            }
        }
        private void GetNextUser()
        {
            // The first listed account always becomes current; with an empty list ConstUser keeps
            // its previous values.
            if (EntityColAll.ListUsers.Count > 0)
            {
                EntityUser user = EntityColAll.ListUsers[0];
                ConstUser.UserID = user.UserID;
                ConstUser.Token = user.Token;
                ConstUser.RealName = user.RealName;                
                ConstUser.BankNo = user.BankNo;
                ConstUser.BankName = user.BankName;
                ConstUser.BankAccount = user.BankAccount;
                ConstUser.EbankAccount = user.EbankAccount;
                ConstUser.Sex = user.Sex;
                ConstUser.PayPwd = user.PayPwd;
                ConstUser.BuyerCommission = user.BuyerCommission;
                ConstUser.ClientKind = user.ClientKind;
                ConstUser.Mobile = user.Mobile;
            }
        }

        private void GetDealData()
        {
            // The three fetches run in order on the calling task, so BindDealData in the
            // continuation starts only after all three return.
            CydaBex.baseForm.BLLClass.GetOpenOrder();
            CydaBex.baseForm.BLLClass.GetUserAsset();
            CydaBex.baseForm.BLLClass.GetTodayUserTrades(1, int.MaxValue);
        }
        private void GetPrivateWebsocket()
        {
            // IsPrivateHandClosing is true only while ChatWithPosition runs; if that call throws,
            // the flag is not reset.
            WebSocketHelper.IsPrivateHandClosing = true;
            WebSocketHelper.ChatWithPosition();
            WebSocketHelper.IsPrivateHandClosing = false;
        }
        private void BindDealData()
        {
            // Rebinds the buy form's deal, delegate and position grids and its money, quantity and
            // price displays from the lists GetDealData has just filled.
            if (frmDM != null && frmDM.frmDealBuy!=null)
            {
                Instance.frmDM.frmDealBuy.BindgridControlDeal();
                Instance.frmDM.frmDealBuy.BindgridControlDelegate();
                Instance.frmDM.frmDealBuy.BindgridControlPosition();
                Instance.frmDM.frmDealBuy.RefreshMoneyDisplay();
                Instance.frmDM.frmDealBuy.RefreshlblQuantity();
                Instance.frmDM.frmDealBuy.GetPrice();
            }
        }

        private void ReFreshWithDraw()
        {
            // Each refresh helper acts only when its sub-form exists and its Tag holds true; the
            // (bool) cast throws if Tag is null or not a bool, which faults that step while the
            // next ContinueWith still runs.
            if (Instance.frmDM != null && Instance.frmDM.frmWithdraw!=null && (bool)Instance.frmDM.frmWithdraw.Tag)
            {
                frmDM.frmWithdraw.SetMoneyLabel();
                frmDM.frmWithdraw.BindMoneyLog();
            }
        }

        private void RefreshDeposit()
        {
            if (Instance.frmDM != null && Instance.frmDM.frmDepoit != null && (bool)Instance.frmDM.frmDepoit.Tag)
            {
                frmDM.frmDepoit.AddFirstStep();
                frmDM.frmDepoit.BindMoneyLog();
            }
        }
        private void RefreshPositon()
        {
            if (Instance.frmDM != null && Instance.frmDM.frmPosition!=null && (bool)Instance.frmDM.frmPosition.Tag)
            {
                frmDM.frmPosition.RefreshMoneyDisplay();
                frmDM.frmPosition.BindgridControl();
            }
        }

        private void RefreshDelegate()
        {
            if (Instance.frmDM != null && Instance.frmDM.frmTdelegate != null && (bool)Instance.frmDM.frmTdelegate.Tag)
            {
                Instance.frmDM.frmTdelegate.RefreshBing();
            }
        }
        private void RefreshResetPayPwd()
        {
            if (frmDM != null && frmDM.frmPwdPay != null && (bool)frmDM.frmPwdPay.Tag)
            {
                Instance.frmDM.frmPwdPay.AddUCSend();
            }
        }

        /// <summary>
        /// 登录时设置状态栏按钮显示
        /// </summary>
        public void ChangeStatusBtnVisible(bool visible)
        {
            if (this.InvokeRequired)
            {
                // The else branch means the worker-thread call only marshals and never sets
                // Visible itself.
                this.Invoke(new LoginDelegate(ChangeStatusBtnVisible), new object[] { visible });
            }
            else
            {
                this.tsbtnHide.Visible = visible;
                this.tsbtnLock.Visible = visible;
                this.tsDropDownUserOptions.Visible = visible;
                this.tsDropDownUsers.Visible = visible;
            }
        }
        public void ChangeNetStatusLabel(bool visible)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LoginDelegate(ChangeNetStatusLabel), new object[] { visible });
            }
            else
            {
                // Status image index 1 when true, index 0 when false; the hover tooltip reads
                // EntityColAll.IsNetClosed separately, not this argument.
                if (visible)
                {
                    tsnetStatus.Image = imageStatus.Images[1];
                }
                else
                {
                    tsnetStatus.Image = imageStatus.Images[0];
                }
            }
        }
        private void tsnetStatus_MouseHover(object sender, EventArgs e)
        {
            // The tooltip is attached to the whole status strip and cleared on mouse leave so it
            // does not linger over the other items.
            if (EntityColAll.IsNetClosed)
            {
                toolTip1.SetToolTip(this.statusStrip1, "网络已断开");
            }
            else
            {
                toolTip1.SetToolTip(this.statusStrip1, "网络已连接");
            }
        }

        private void tsnetStatus_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(this.statusStrip1, "");
        }

        private void LoadForm()
        {
            // The deal main form is shown from a task while tslBacklist_Click runs at once on the
            // caller's thread.
            Task.Factory.StartNew(ShowDealMainForm);
            tslBacklist_Click(null, null);
        }

        private void expandableSplitter1_DoubleClick(object sender, EventArgs e)
        {
            // The toggle works only after login; the button text follows panel visibility, "返回"
            // while hidden and "隐藏" while shown.
            if (ConstUser.Success)
            {
                if (panelBottom.Visible)
                {
                    tsbtnHide.Text = "返回";
                    panelBottom.Visible = false;
                }
                else
                {
                    tsbtnHide.Text = "隐藏";
                    panelBottom.Visible = true;
                }
                this.panelBottom.Refresh();
            }
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any answer other than Yes cancels the close and records IsCloseSystem as false.
            if (XtraMessageBox.Show("确定要退出系统吗!", "提示",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                ConstUser.IsCloseSystem = false;
                e.Cancel = true;
                return;
            }
            ConstUser.IsCloseSystem = true;

            try
            {
                // The session fields are cleared before the processes are killed, and the empty
                // catch lets the kill run even if logging throws.
                log.Info("CydaBex exit");
                ConstUser.Success = false;
                ConstUser.Token = string.Empty;
                ConstUser.UserID=0;
            }
            catch (Exception)
            { }
            finally
            {
                 // In finally, so it runs even if clearing the session throws. It kills every
                 // process named CydaBex, this one and any other running instance, so nothing
                 // after it runs.
                 KillProcesses(new string[]{"CydaBex"});
            }
        }
        private void KillProcesses(string[] processNames)
        {
            // Names are compared with ProcessName exactly, which carries no file extension;
            // ProcessName on a process that has exited throws InvalidOperationException, caught
            // below.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process process in processes)
            {
                try
                {
                    if (processNames.Contains(process.ProcessName))
                    {
                        process.Kill();
                    }
                }
                catch (InvalidOperationException)
                {
                    // The process ended after the list was taken.
                }
            }
        }
        

        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape acts like the back control; Enter reaches the grid only in list mode; F1 and
            // F2 open the buy and sell forms and select their tree node; F10 acts like the
            // collection button; PageDown and PageUp step through the watch list as kinds 0 and 1.
            switch (e.KeyCode)
            { 
                case  Keys.Escape:{
                    tslBacklist_Click(null, null);
                    break;
                }
                case Keys.Enter: {
                    if (  EntityColAll.IsList)
                    {
                        if (frmList != null)
                        {
                            frmList.GridViewEnter();
                        }
                    }
                    break; 
                }
                case Keys.F1:
                    {
                        if(frmDM !=null)
                        {
                            frmDM.CreateForm("NFDealbuy");
                            frmDM.SetNode("NFDealbuy");
                        }
                        break;
                    }
                case Keys.F2:
                    {
                        if(frmDM !=null)
                        {
                            frmDM.CreateForm("NFDealsell");
                            frmDM.SetNode("NFDealsell");
                        }
                        break;
                    }
                case Keys.F10:
                    {
                        this.tsLCollection_Click(null, null);
                        break;
                    }
                case Keys.PageDown:
                    {
                        SetPageUpDown(0);
                        break;
                    }
                case Keys.PageUp:
                    {
                        SetPageUpDown(1);
                        break;
                    }
            }
        }


        public void SetPageUpDown(int kind)
        {
            // Acts only while the back label is visible and the chart form exists, and ignores
            // calls within 500 ms of the last accepted one: after 10:00:00.200, a call at .600
            // returns, one at .800 proceeds.
            if (labelXBacklist.Visible && frmkline!=null)
            {
                if (dtDepthLastClick != DateTime.MinValue && dtDepthLastClick.AddMilliseconds(500) > DateTime.Now)
                {
                    return;
                }
                dtDepthLastClick = DateTime.Now;
                // The index wraps: with 5 symbols, PageDown from 4 goes to 0 and PageUp from 0
                // goes to 4.
                if (kind == 0)
                {
                    PageDownUpIndex++;
                    if (PageDownUpIndex >= EntityColAll.ListCollection.Count)
                    {
                        PageDownUpIndex = 0;
                    }
                    SetWebSocketSymbol(EntityColAll.ListCollection[PageDownUpIndex].Symbol);
                }
                else if (kind == 1)
                {
                    PageDownUpIndex--;
                    if (PageDownUpIndex < 0)
                    {
                        PageDownUpIndex = EntityColAll.ListCollection.Count - 1;
                    }
                    SetWebSocketSymbol(EntityColAll.ListCollection[PageDownUpIndex].Symbol);
                }
                Task.Factory.StartNew(ChartWithDepth);
                // callFrom is set to "inside" before ChangedSymbol runs, so that call already sees
                // it.
                frmkline.callFrom = "inside";
                frmkline.ChangedSymbol();
                RefreshDealBuyColName();
            }
        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            // The shown and scheduled time is local time plus EntityColAll.Span; with a Span of 30
            // seconds, a local 09:00:30 formats as "09:01:00".
            _dt = DateTime.Now.Add(CydaBex.Entity.EntityColAll.Span);
            tslblTime.Text = _dt.ToString("yyyy-MM-dd HH:mm:ss");
            string s = _dt.ToString("HH:mm:ss");
            // Each check matches one exact second of the shifted time, so it fires on every tick
            // that formats to that second and not at all if no tick lands in it.
            if (s == "09:01:00")
            {
                // The day's session times are rebuilt for today's local date, independent of Span.
                CydaBex.Entity.EntityColAll.DT9 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0, 0);
                CydaBex.Entity.EntityColAll.DT9half = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 30, 0);
                CydaBex.Entity.EntityColAll.DT11half = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 11, 30, 0);
                CydaBex.Entity.EntityColAll.DT13 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 13, 0, 0);
                CydaBex.Entity.EntityColAll.DT15 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 15, 0, 0);
                log.Debug("timer fresh wslist,listCollection ");
                Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetDesCollectionList).ContinueWith((t)=>RefreshList());
                Task.Factory.StartNew(GetWebSocketList);
                // Resubscribes to the focused symbol, or to the first watch-list symbol when none
                // is focused; an empty list leaves the subscription as it was.
                if (FocusedCollection == null)
                {
                    if (CydaBex.Entity.EntityColAll.ListCollection.Count > 0)
                    {
                        SetWebSocketSymbol(CydaBex.Entity.EntityColAll.ListCollection[0].Symbol);
                    }
                }
                else
                {
                    SetWebSocketSymbol(FocusedCollection.Symbol);
                }
                Task.Factory.StartNew(ChartWithDepth);
            }

            // The watch list alone reloads at 11:31 and 15:02; at 12:50 the socket list and
            // subscription are renewed without reloading the watch list.
            if (s == "11:31:00")
            {
                Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetDesCollectionList).ContinueWith((t)=>RefreshList());
            }

            if (s == "12:50:00")
            {
                log.Debug("timer fresh wslist ");
                Task.Factory.StartNew(GetWebSocketList);
                if (FocusedCollection == null)
                {
                    if (CydaBex.Entity.EntityColAll.ListCollection.Count > 0)
                    {
                        SetWebSocketSymbol(CydaBex.Entity.EntityColAll.ListCollection[0].Symbol);
                    }
                }
                else
                {
                    SetWebSocketSymbol(FocusedCollection.Symbol);
                }
                Task.Factory.StartNew(ChartWithDepth);
            }
            if (s == "15:02:00")
            {
                Task.Factory.StartNew(CydaBex.baseForm.BLLClass.GetDesCollectionList).ContinueWith((t)=>RefreshList());
            }
        }


        #endregion

        private void panelCenter_Resize(object sender, EventArgs e)
        {
            if (frmkline != null)
            {
                // The chart form is resized along with the center panel once it exists.
                frmkline.RefreshSize();
            }
        }

        private void panelTop_Resize(object sender, EventArgs e)
        {
            // Keeps the label 15 px from the top panel's right edge at a fixed y of 6.
            lblAdvice.Location = new Point(panelTop.Width - lblAdvice.Width-15, 6);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit dispose, before
            // the base form releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    
}
