namespace CydaBex.baseForm
{
    partial class frmDM
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static System.Windows.Forms.TreeNode Node(string name, string text, params System.Windows.Forms.TreeNode[] children)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(text, children);
            node.Name = name;
            return node;
        }

        private void InitializeComponent()
        {
            this.treeNav = new System.Windows.Forms.TreeView();
            this.panelForm = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // treeNav
            // 
            this.treeNav.BackColor = System.Drawing.Color.FromArgb(49, 49, 49);
            this.treeNav.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeNav.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeNav.Font = new System.Drawing.Font("宋体", 10F);
            this.treeNav.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.treeNav.HideSelection = false;
            this.treeNav.ItemHeight = 20;
            this.treeNav.Name = "treeNav";
            this.treeNav.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                Node("NFDeal", "交易",
                    Node("NFDealbuy", "买入(F1)"),
                    Node("NFDealsell", "卖出(F2)"),
                    Node("NFTdelegate", "撤单"),
                    Node("NFPosition", "持仓")),
                Node("NFMoney", "资金",
                    Node("NFDepoit", "入金"),
                    Node("NFWithdraw", "出金")),
                Node("NFPwd", "密码",
                    Node("NFPwdLogin", "修改登录密码"),
                    Node("NFPwdFund", "修改资金密码"),
                    Node("NFPwdPay", "重置资金密码")),
                Node("NFRequitison", "提货申请")});
            this.treeNav.Size = new System.Drawing.Size(150, 300);
            this.treeNav.TabIndex = 0;
            this.treeNav.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeNav_AfterSelect);
            // 
            // panelForm
            // 
            this.panelForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelForm.Name = "panelForm";
            this.panelForm.TabIndex = 1;
            // 
            // frmDM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            this.ClientSize = new System.Drawing.Size(1200, 300);
            this.Controls.Add(this.panelForm);
            this.Controls.Add(this.treeNav);
            this.Name = "frmDM";
            this.Text = "frmDM";
            this.Load += new System.EventHandler(this.frmDM_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView treeNav;
        private System.Windows.Forms.Panel panelForm;
    }
}
