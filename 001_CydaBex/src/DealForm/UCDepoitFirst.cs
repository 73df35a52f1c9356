/*
 * Shows the current user's bank account number and real name, both read from baseForm.ConstUser,
 * and gates a next-step button. The constructor fills the labels through BindCard. A click runs
 * three checks in order: ClientKind must be 1, BLLClass.IsSignOn must be true, and EbankAccount
 * must be non-empty. The first failed check shows a message box and stops; only when all pass does
 * CallBackEven fire with 0.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace CydaBex.DealForm
{
    public partial class UCDepoitFirst : UserControl
    {
        /// <summary>
        /// Backing delegate that the add and remove accessors combine into, and that btn_sure_Click
        /// invokes directly.
        /// </summary>
        private DepositStepDelegate callBackEven;
        public event DepositStepDelegate CallBackEven
        {
            add
            {
                this.callBackEven = (DepositStepDelegate)System.Delegate.Combine(this.callBackEven, value);
            }
            remove
            {
                this.callBackEven = (DepositStepDelegate)System.Delegate.Remove(this.callBackEven, value);
            }
        }
         
        public UCDepoitFirst()
        {
            InitializeComponent();
            // Labels reflect ConstUser only as of construction; later changes need another
            // BindCard call.
            BindCard(); 
            
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (FrmDepositEdialog frmDepositEdialog = new FrmDepositEdialog())
                frmDepositEdialog.ShowDialog();
        }

        private void btn_sure_Click(object sender, EventArgs e)
        {
            if (baseForm.ConstUser.ClientKind != 1)
            {
                XtraMessageBox.Show("公司账户暂不支持该功能！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            bool isSignOn = baseForm.BLLClass.IsSignOn();
            if (!isSignOn)
            {
                XtraMessageBox.Show("非常抱歉！当前时间不允许出入金，我们的出入金时间为工作日9:00-15:00", "提示", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            if (string.IsNullOrEmpty(baseForm.ConstUser.EbankAccount))
            {
                XtraMessageBox.Show("请绑定银行卡！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            // Null when nothing has subscribed, so passing every check then does nothing.
            if (callBackEven != null)
                callBackEven(0);
        }


        private void UCDepoitFirst_Load(object sender, EventArgs e)
        {

        }

        

        public void BindCard()
        {
            // Calls from another thread re-run BindCard on the control's owning thread before the
            // labels are touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(BindCard));
                return;
            }
            
            lblbankAccount.Text = baseForm.ConstUser.EbankAccount;
            lblRealName.Text = baseForm.ConstUser.RealName;
        }
    }
}
