namespace CydaBex
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsDropDownUsers = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsDropDownUserOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsLogOut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnHide = new System.Windows.Forms.ToolStripButton();
            this.tsbtnLock = new System.Windows.Forms.ToolStripButton();
            this.tslblSpring = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsnetStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslblTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.imageStatus = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelXBacklist = new DevComponents.DotNetBar.LabelX();
            this.lblAdvice = new System.Windows.Forms.Label();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.expandableSplitter1 = new System.Windows.Forms.Splitter();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.statusStrip1.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsDropDownUsers,
            this.tsDropDownUserOptions,
            this.tsbtnHide,
            this.tsbtnLock,
            this.tslblSpring,
            this.tsnetStatus,
            this.tslblTime});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.TabIndex = 4;
            // 
            // tsDropDownUsers
            // 
            this.tsDropDownUsers.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.tsDropDownUsers.Name = "tsDropDownUsers";
            this.tsDropDownUsers.Text = "ID:";
            this.tsDropDownUsers.ToolTipText = "切换账号";
            // 
            // tsDropDownUserOptions
            // 
            this.tsDropDownUserOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLogin,
            this.tsLogOut});
            this.tsDropDownUserOptions.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.tsDropDownUserOptions.Name = "tsDropDownUserOptions";
            this.tsDropDownUserOptions.Text = "账号";
            // 
            // tsLogin
            // 
            this.tsLogin.Name = "tsLogin";
            this.tsLogin.Text = "添加账号";
            this.tsLogin.Click += new System.EventHandler(this.tsLogin_Click);
            // 
            // tsLogOut
            // 
            this.tsLogOut.Name = "tsLogOut";
            this.tsLogOut.Text = "注销账号";
            this.tsLogOut.Click += new System.EventHandler(this.tsLogOut_Click);
            // 
            // tsbtnHide
            // 
            this.tsbtnHide.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.tsbtnHide.Name = "tsbtnHide";
            this.tsbtnHide.Text = "隐藏";
            this.tsbtnHide.Click += new System.EventHandler(this.tsbtnHide_Click);
            // 
            // tsbtnLock
            // 
            this.tsbtnLock.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.tsbtnLock.Name = "tsbtnLock";
            this.tsbtnLock.Text = "锁定";
            this.tsbtnLock.Click += new System.EventHandler(this.tsbtnLock_Click);
            // 
            // tslblSpring
            // 
            this.tslblSpring.Name = "tslblSpring";
            this.tslblSpring.Spring = true;
            // 
            // tsnetStatus
            // 
            this.tsnetStatus.Name = "tsnetStatus";
            this.tsnetStatus.MouseHover += new System.EventHandler(this.tsnetStatus_MouseHover);
            this.tsnetStatus.MouseLeave += new System.EventHandler(this.tsnetStatus_MouseLeave);
            // 
            // tslblTime
            // 
            this.tslblTime.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.tslblTime.Name = "tslblTime";
            this.tslblTime.Text = "0000-00-00 00:00:00";
            // 
            // imageStatus
            // 
            this.imageStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageStatus.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            this.panelTop.Controls.Add(this.labelXBacklist);
            this.panelTop.Controls.Add(this.lblAdvice);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1200, 30);
            this.panelTop.TabIndex = 0;
            this.panelTop.Resize += new System.EventHandler(this.panelTop_Resize);
            // 
            // labelXBacklist
            // 
            this.labelXBacklist.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelXBacklist.ForeColor = System.Drawing.Color.FromArgb(73, 134, 183);
            this.labelXBacklist.Location = new System.Drawing.Point(10, 4);
            this.labelXBacklist.Name = "labelXBacklist";
            this.labelXBacklist.Size = new System.Drawing.Size(80, 23);
            this.labelXBacklist.Text = "返回列表";
            this.labelXBacklist.Visible = false;
            this.labelXBacklist.Click += new System.EventHandler(this.tslBacklist_Click);
            // 
            // lblAdvice
            // 
            this.lblAdvice.AutoSize = true;
            this.lblAdvice.ForeColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.lblAdvice.Name = "lblAdvice";
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.TabIndex = 1;
            this.panelCenter.Resize += new System.EventHandler(this.panelCenter_Resize);
            // 
            // expandableSplitter1
            // 
            this.expandableSplitter1.BackColor = System.Drawing.Color.FromArgb(73, 73, 73);
            this.expandableSplitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.expandableSplitter1.Name = "expandableSplitter1";
            this.expandableSplitter1.Size = new System.Drawing.Size(1200, 6);
            this.expandableSplitter1.TabStop = false;
            this.expandableSplitter1.DoubleClick += new System.EventHandler(this.expandableSplitter1_DoubleClick);
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(58, 58, 58);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1200, 300);
            this.panelBottom.TabIndex = 3;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1050, 760);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.expandableSplitter1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.statusStrip1);
            this.KeyPreview = true;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CydaBex";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripDropDownButton tsDropDownUsers;
        private System.Windows.Forms.ToolStripDropDownButton tsDropDownUserOptions;
        private System.Windows.Forms.ToolStripMenuItem tsLogin;
        private System.Windows.Forms.ToolStripMenuItem tsLogOut;
        private System.Windows.Forms.ToolStripButton tsbtnHide;
        private System.Windows.Forms.ToolStripButton tsbtnLock;
        private System.Windows.Forms.ToolStripStatusLabel tslblSpring;
        private System.Windows.Forms.ToolStripStatusLabel tsnetStatus;
        private System.Windows.Forms.ToolStripStatusLabel tslblTime;
        private System.Windows.Forms.ImageList imageStatus;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel panelTop;
        private DevComponents.DotNetBar.LabelX labelXBacklist;
        private System.Windows.Forms.Label lblAdvice;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.Splitter expandableSplitter1;
        private System.Windows.Forms.Panel panelBottom;
    }
}
