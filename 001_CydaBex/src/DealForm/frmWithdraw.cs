/*
 * Withdraws money to the user's bound account. The amount is checked against the cached
 * withdrawable sum, and the six-digit fund password is sent as an MD5 hash. On success the balance
 * is reloaded in the background and the log is rebound. FormMain also calls SetMoneyLabel and
 * BindMoneyLog from pool threads, so both hand off to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's withdraw to the bound account: amount and fund password; the money log beside.</summary>
    public partial class frmWithdraw : Form
    {
        public frmWithdraw()
        {
            InitializeComponent();
            DealGrid.Columns(gridControl1, "申请时间|ApplyTimeDt|yyyy-MM-dd HH:mm:ss", "类型|TypeName", "金额|TransferAmount|0.00", "状态|StatusName");
        }

        /// <summary>The money that can be withdrawn and the account it goes to.</summary>
        public void SetMoneyLabel()
        {
            if (DealGrid.OnUi(this, SetMoneyLabel)) return;
            lblWithdrawable.Text = ConstUser.Withdrawable.ToString("0.00");
            lblFree.Text = ConstUser.Free.ToString("0.00");
            lblAccount.Text = ConstUser.EbankAccount;
        }

        private void btnSure_Click(object sender, EventArgs e)
        {
            decimal amount;
            // Text that fails either check is rejected, and so is zero: "0" or "0.00" stops here.
            if (!ComMethod.CheckNumber(txtAmount.Text.Trim()) || !decimal.TryParse(txtAmount.Text.Trim(), out amount) || amount <= 0)
            {
                XtraMessageBox.Show("请输入正确的出金金额！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtAmount.Focus();
                return;
            }
            // The check uses the cached value. With 100.00 withdrawable, 100.01 is refused and
            // 100.00 passes.
            if (amount > ConstUser.Withdrawable)
            {
                XtraMessageBox.Show("出金金额超过可提现金额！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtAmount.Focus();
                return;
            }
            if (!ComMethod.IsSixNum(txtPayPwd.Text.Trim()))
            {
                XtraMessageBox.Show("资金密码必须6位数字！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPayPwd.Focus();
                return;
            }
            EntityCallBackInfo info = BLLClass.Withdraw(amount, Security.EncryptMD5(txtPayPwd.Text.Trim()));
            // The password is cleared before the result is read, so it is wiped on failure too.
            // The amount stays for a retry.
            txtPayPwd.Text = "";
            if (!info.Success)
            {
                XtraMessageBox.Show("出金失败！" + info.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            txtAmount.Text = "";
            XtraMessageBox.Show(info.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The withdrawable money comes with the account's money, not with the private stream.
            Task.Factory.StartNew(BLLClass.GetUserMoney).ContinueWith(t => SetMoneyLabel());
            // This runs on the UI thread here, so the log fetch holds it until GetMoneyLog
            // returns.
            BindMoneyLog();
        }

        /// <summary>Withdrawals of the last month, newest first.</summary>
        public void BindMoneyLog()
        {
            // The range runs from midnight one month before the shifted date up to now. At 10:00
            // on the 15th it starts at 00:00 on the 15th of the previous month.
            DateTime now = DateTime.Now.Add(EntityColAll.Span);
            List<EntityWithdraw> list = BLLClass.GetMoneyLog(TimeHelper.DateTime2Long(now.Date.AddMonths(-1)), TimeHelper.DateTime2Long(now), 2);
            // The fetch above runs on the calling thread and only this binding is handed off. A
            // null result binds an empty list.
            Action bind = () => gridControl1.DataSource = list ?? new List<EntityWithdraw>();
            if (DealGrid.OnUi(this, bind)) return;
            bind();
        }
    }
}
