namespace Client_UI
{
    partial class frmWifiClient
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnReceive = new System.Windows.Forms.Button();
            this.btnVerify = new System.Windows.Forms.Button();
            this.btnShoot = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pbxRecv = new System.Windows.Forms.PictureBox();
            this.btnRecvImg = new System.Windows.Forms.Button();
            this.btnRecvImgACK = new System.Windows.Forms.Button();
            this.txtRecv = new System.Windows.Forms.TextBox();
            this.btnConn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbxRecv)).BeginInit();
            this.SuspendLayout();
            // 
            // btnReceive
            // 
            this.btnReceive.Location = new System.Drawing.Point(27, 63);
            this.btnReceive.Name = "btnReceive";
            this.btnReceive.Size = new System.Drawing.Size(75, 23);
            this.btnReceive.TabIndex = 0;
            this.btnReceive.Text = "Receive";
            this.btnReceive.UseVisualStyleBackColor = true;
            this.btnReceive.Click += new System.EventHandler(this.btnReceive_Click);
            // 
            // btnVerify
            // 
            this.btnVerify.Location = new System.Drawing.Point(27, 24);
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.Size = new System.Drawing.Size(75, 23);
            this.btnVerify.TabIndex = 1;
            this.btnVerify.Text = "VerifyREQ";
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);
            // 
            // btnShoot
            // 
            this.btnShoot.Location = new System.Drawing.Point(116, 24);
            this.btnShoot.Name = "btnShoot";
            this.btnShoot.Size = new System.Drawing.Size(75, 23);
            this.btnShoot.TabIndex = 2;
            this.btnShoot.Text = "ShootREQ";
            this.btnShoot.UseVisualStyleBackColor = true;
            this.btnShoot.Click += new System.EventHandler(this.btnShoot_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(136, 66);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(111, 16);
            this.lblStatus.TabIndex = 3;
            this.lblStatus.Text = "status information";
            // 
            // pbxRecv
            // 
            this.pbxRecv.Location = new System.Drawing.Point(25, 152);
            this.pbxRecv.Name = "pbxRecv";
            this.pbxRecv.Size = new System.Drawing.Size(360, 204);
            this.pbxRecv.TabIndex = 4;
            this.pbxRecv.TabStop = false;
            // 
            // btnRecvImg
            // 
            this.btnRecvImg.Location = new System.Drawing.Point(304, 24);
            this.btnRecvImg.Name = "btnRecvImg";
            this.btnRecvImg.Size = new System.Drawing.Size(75, 23);
            this.btnRecvImg.TabIndex = 5;
            this.btnRecvImg.Text = "RecvImage";
            this.btnRecvImg.UseVisualStyleBackColor = true;
            this.btnRecvImg.Click += new System.EventHandler(this.btnRecvImg_Click);
            // 
            // btnRecvImgACK
            // 
            this.btnRecvImgACK.Location = new System.Drawing.Point(206, 24);
            this.btnRecvImgACK.Name = "btnRecvImgACK";
            this.btnRecvImgACK.Size = new System.Drawing.Size(82, 23);
            this.btnRecvImgACK.TabIndex = 6;
            this.btnRecvImgACK.Text = "RecvImgACK";
            this.btnRecvImgACK.UseVisualStyleBackColor = true;
            this.btnRecvImgACK.Click += new System.EventHandler(this.btnRecvImgACK_Click);
            // 
            // txtRecv
            // 
            this.txtRecv.Location = new System.Drawing.Point(27, 99);
            this.txtRecv.Multiline = true;
            this.txtRecv.Name = "txtRecv";
            this.txtRecv.Size = new System.Drawing.Size(352, 44);
            this.txtRecv.TabIndex = 7;
            // 
            // btnConn
            // 
            this.btnConn.Location = new System.Drawing.Point(304, 63);
            this.btnConn.Name = "btnConn";
            this.btnConn.Size = new System.Drawing.Size(75, 23);
            this.btnConn.TabIndex = 8;
            this.btnConn.Text = "Connect";
            this.btnConn.UseVisualStyleBackColor = true;
            this.btnConn.Click += new System.EventHandler(this.btnConn_Click);
            // 
            // frmWifiClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(403, 365);
            this.Controls.Add(this.btnConn);
            this.Controls.Add(this.txtRecv);
            this.Controls.Add(this.btnRecvImgACK);
            this.Controls.Add(this.btnRecvImg);
            this.Controls.Add(this.pbxRecv);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnShoot);
            this.Controls.Add(this.btnVerify);
            this.Controls.Add(this.btnReceive);
            this.Name = "frmWifiClient";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WifiClient";
            ((System.ComponentModel.ISupportInitialize)(this.pbxRecv)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnReceive;
        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.Button btnShoot;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox pbxRecv;
        private System.Windows.Forms.Button btnRecvImg;
        private System.Windows.Forms.Button btnRecvImgACK;
        private System.Windows.Forms.TextBox txtRecv;
        private System.Windows.Forms.Button btnConn;
    }
}
