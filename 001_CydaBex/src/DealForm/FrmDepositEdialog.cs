/*
 * Shows a fixed dialog with five caption labels in a column, each paired with a value label beside
 * it. On Load it first requests the e-account balance, then fills the values from ConstUser and
 * formats the balance with two decimals.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CydaBex.baseForm;

namespace CydaBex.DealForm
{
    /// <summary>The user's e-account ("专属e账户"), opened from the deposit step: its holder, number,
    /// balance and the bound bank card, as ConstUser holds them.</summary>
    public partial class FrmDepositEdialog : Form
    {
        public FrmDepositEdialog()
        {
            Text = "专属e账户";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            BackColor = DealLayout.Back;
            ClientSize = new Size(340, 190);
            string[] names = { "户名", "e账户账号", "e账户余额", "绑定银行", "银行卡号" };
            // Rows are 28 pixels apart from 15, so the fifth row sits at 127 and the OK button at
            // 155 stays clear of it.
            for (int i = 0; i < names.Length; i++)
            {
                DealLayout.Label(this, names[i], 20, 15 + i * 28, 80);
                values[i] = DealLayout.Label(this, "", 100, 15 + i * 28, 220);
            }
            Button ok = DealLayout.Button(this, "btnOK", "确定", 240, 155);
            ok.DialogResult = DialogResult.OK;
            AcceptButton = ok;
            Load += FrmDepositEdialog_Load;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the array already exists when
        /// the loop fills it.
        /// </summary>
        private readonly Label[] values = new Label[5];

        private void FrmDepositEdialog_Load(object sender, EventArgs e)
        {
            // The balance request comes before the labels read ConstUser.
            BLLClass.GetEAccountBalance();
            values[0].Text = ConstUser.RealName;
            values[1].Text = ConstUser.EbankAccount;
            values[2].Text = ConstUser.EBankBalance.ToString("0.00");
            values[3].Text = ConstUser.BankName;
            values[4].Text = ConstUser.BankNo;
        }
    }
}
