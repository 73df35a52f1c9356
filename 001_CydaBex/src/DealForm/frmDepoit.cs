/*
 * Runs a two-step deposit. Step one is a UCDepoitFirst control, created once and reused, whose
 * CallBackEven event switches to step two. There the amount and the six-digit fund password are
 * checked and sent, and success or the back button returns to step one. The money log beside is
 * fetched on the calling thread and only bound on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;

namespace CydaBex.DealForm
{
    /// <summary>The deal area's deposit from the e-account: the first step (UCDepoitFirst, the
    /// account to transfer to), then the amount with the fund password; the money log beside.</summary>
    public partial class frmDepoit : Form
    {
        private UCDepoitFirst ucFirst;

        public frmDepoit()
        {
            InitializeComponent();
            DealGrid.Columns(gridControl1, "申请时间|ApplyTimeDt|yyyy-MM-dd HH:mm:ss", "类型|TypeName", "金额|TransferAmount|0.00", "状态|StatusName");
        }

        /// <summary>Shows the first step with the current account's data.</summary>
        public void AddFirstStep()
        {
            if (DealGrid.OnUi(this, AddFirstStep)) return;
            // Created and subscribed on first use only, so later calls reuse one control and one
            // handler.
            if (ucFirst == null)
            {
                ucFirst = new UCDepoitFirst();
                ucFirst.CallBackEven += new DepositStepDelegate(ucFirst_CallBackEven);
                panelStep.Controls.Add(ucFirst);
            }
            ucFirst.BindCard();
            panelSecond.Hide();
            ucFirst.Show();
        }

        /// <summary>
        /// The step number is not read; any callback opens step two with a freshly requested
        /// balance and empty inputs.
        /// </summary>
        private void ucFirst_CallBackEven(int step)
        {
            BLLClass.GetEAccountBalance();
            lblEBalance.Text = ConstUser.EBankBalance.ToString("0.00");
            txtAmount.Text = "";
            txtPayPwd.Text = "";
            ucFirst.Hide();
            panelSecond.Show();
            txtAmount.Focus();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            AddFirstStep();
        }

        private void btnSure_Click(object sender, EventArgs e)
        {
            decimal amount;
            if (!ComMethod.CheckNumber(txtAmount.Text.Trim()) || !decimal.TryParse(txtAmount.Text.Trim(), out amount) || amount <= 0)
            {
                XtraMessageBox.Show("请输入正确的转入金额！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtAmount.Focus();
                return;
            }
            if (!ComMethod.IsSixNum(txtPayPwd.Text.Trim()))
            {
                XtraMessageBox.Show("资金密码必须6位数字！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtPayPwd.Focus();
                return;
            }
            // The password is sent as its MD5 hash, and the box is cleared whatever the result.
            EntityCallBackInfo info = BLLClass.SaveChargeFromBankCardOrEAccount(amount, Security.EncryptMD5(txtPayPwd.Text.Trim()));
            txtPayPwd.Text = "";
            if (!info.Success)
            {
                XtraMessageBox.Show("入金失败！" + info.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            XtraMessageBox.Show(info.Msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // On success the form returns to step one and reloads the log so the new deposit can
            // appear.
            AddFirstStep();
            BindMoneyLog();
        }

        /// <summary>Deposits of the last month, newest first.</summary>
        public void BindMoneyLog()
        {
            // The range runs from midnight one month before now to now, where now is local time
            // shifted by EntityColAll.Span.
            DateTime now = DateTime.Now.Add(EntityColAll.Span);
            List<EntityWithdraw> list = BLLClass.GetMoneyLog(TimeHelper.DateTime2Long(now.Date.AddMonths(-1)), TimeHelper.DateTime2Long(now), 1);
            // A null result binds an empty list, which clears the grid. The request has already
            // run on the caller's thread, and only this binding moves to the UI thread.
            Action bind = () => gridControl1.DataSource = list ?? new List<EntityWithdraw>();
            if (DealGrid.OnUi(this, bind)) return;
            bind();
        }
    }
}
