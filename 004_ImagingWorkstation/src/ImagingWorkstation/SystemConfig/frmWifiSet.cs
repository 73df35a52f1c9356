using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ImagingWorkstation.SystemConfig
{
    public class frmWifiSet : Form
    {
        /// <summary>
        /// These are the first argument of APConfigREQ: btnOK sends 0x1008 and btnST sends 0x100B.
        /// </summary>
        private const int nWifiSetCmd = 0x1008;
        private const int nWifiSTSetCmd = 0x100B;

        private System.ComponentModel.IContainer components = null;
        private Button btnOK;
        private Button btnCancel;
        private Label lblSSID;
        private Label lblPwd;
        private TextBox txtSSID;
        private TextBox txtPwd;

        private Panel panel1;


        private Button btnST;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Texts, sizes and positions come from the form's resources through ApplyResources. The
        /// string keys passed there must match the resource entries.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImagingWorkstation.SystemConfig.frmWifiSet));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSSID = new System.Windows.Forms.Label();
            this.lblPwd = new System.Windows.Forms.Label();
            this.txtSSID = new System.Windows.Forms.TextBox();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnST = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblSSID
            // 
            resources.ApplyResources(this.lblSSID, "lblSSID");
            this.lblSSID.Name = "lblSSID";
            // 
            // lblPwd
            // 
            resources.ApplyResources(this.lblPwd, "lblPwd");
            this.lblPwd.Name = "lblPwd";
            // 
            // txtSSID
            // 
            resources.ApplyResources(this.txtSSID, "txtSSID");
            this.txtSSID.Name = "txtSSID";
            // 
            // txtPwd
            // 
            resources.ApplyResources(this.txtPwd, "txtPwd");
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPwd_KeyDown);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnST);
            this.panel1.Controls.Add(this.lblSSID);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.txtPwd);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.txtSSID);
            this.panel1.Controls.Add(this.lblPwd);
            this.panel1.Name = "panel1";
            // 
            // btnST
            // 
            resources.ApplyResources(this.btnST, "btnST");
            this.btnST.ForeColor = System.Drawing.Color.Black;
            this.btnST.Name = "btnST";
            this.btnST.UseVisualStyleBackColor = false;
            this.btnST.Click += new System.EventHandler(this.btnST_Click);
            // 
            // frmWifiSet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(207,221,238);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWifiSet";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWifiSet_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        public frmWifiSet()
        {
            InitializeComponent();
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }


        private void btnOK_Click(object sender, EventArgs e)
        {
            string SSID = this.txtSSID.Text.Trim();
            string Pwd = this.txtPwd.Text;
            // The length rule uses the trimmed password, but the text is sent as typed. For
            // example, " abcdefg " trims to 7 characters and is rejected, while "abcdefgh " passes
            // and is sent with its trailing space. The SSID, by contrast, is trimmed before
            // sending.
            if (Pwd.Trim().Length < 8)
            {
                // getLanguageState returning true selects the English message; false selects the
                // Chinese one.
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Password at least 8-character !");
                }
                else
                {
                    MessageBox.Show("密码至少8位！");
                }
                return;
            }
            // With several known addresses the user picks one in selectWifi, and the send then
            // uses the useIp that dialog set; cancelling it sends nothing.
            if (ImagingWorkstation.ImageListView.ipArray.Count > 1)
            {
                ImagingWorkstation.Wifi.selectWifi selectdialog = new ImagingWorkstation.Wifi.selectWifi();
                selectdialog.StartPosition = FormStartPosition.CenterScreen;
                selectdialog.Run();
                if (selectdialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

            }
            else
            {
                // With no known address the configured default is used; with exactly one, that
                // address is used.
                ImagingWorkstation.ImageListView.useIp = ImagingWorkstation.ImageListView.DefaultDeviceIp;
                if (ImagingWorkstation.ImageListView.ipArray.Count == 1)
                {
                    ImagingWorkstation.ImageListView.useIp = ImagingWorkstation.ImageListView.ipArray[0];
                }
            }

            string Server_IP = ImagingWorkstation.ImageListView.useIp;
            string Mask = "255.255.255.0";
            string Gateway = ImagingWorkstation.ImageListView.useIp;
            // The client is obtained for the address chosen above. Its return value is passed to
            // ShowResult, where 1 means success.
            Client clnt = Client.GetInstance(ImagingWorkstation.ImageListView.useIp);

            int nret = clnt.APConfigREQ(nWifiSetCmd, SSID, Pwd, Server_IP, Mask, Gateway);
            ShowResult(nret);
            // The form closes even after a failure, so a retry means opening it again.
            this.Close();

        }

        /// <summary>
        /// This path mirrors btnOK_Click and differs only in the command code. A change to the
        /// password rule or the address choice has to be made in both handlers.
        /// </summary>
        private void btnST_Click(object sender, EventArgs e)
        {
            string SSID = this.txtSSID.Text.Trim();
            string Pwd = this.txtPwd.Text;
            if (Pwd.Trim().Length < 8)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Password at least 8-character !");
                }
                else
                {
                    MessageBox.Show("密码至少8位！");
                }
                return;
            }
            if (ImagingWorkstation.ImageListView.ipArray.Count > 1)
            {
                ImagingWorkstation.Wifi.selectWifi selectdialog = new ImagingWorkstation.Wifi.selectWifi();
                selectdialog.StartPosition = FormStartPosition.CenterScreen;
                selectdialog.Run();
                if (selectdialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

            }
            else
            {
                // As in btnOK_Click, the configured default is used when no address is known, and
                // ipArray[0] when exactly one is.
                ImagingWorkstation.ImageListView.useIp = ImagingWorkstation.ImageListView.DefaultDeviceIp;
                if (ImagingWorkstation.ImageListView.ipArray.Count == 1)
                {
                    ImagingWorkstation.ImageListView.useIp = ImagingWorkstation.ImageListView.ipArray[0];
                }
            }

            string Server_IP = ImagingWorkstation.ImageListView.useIp;
            string Mask = "255.255.255.0";
            string Gateway = ImagingWorkstation.ImageListView.useIp;
            
            Client clnt = Client.GetInstance(ImagingWorkstation.ImageListView.useIp);
            // It sends the same fields as the OK path, but with command 0x100B.
            int nret = clnt.APConfigREQ(nWifiSTSetCmd, SSID, Pwd, Server_IP, Mask, Gateway);
            ShowResult(nret);
            this.Close();
        }

        /// <summary>Tells the user the device's answer: 1 accepted, otherwise refused or no answer.</summary>
        private void ShowResult(int nret)
        {
            if (Language.getInstance().getLanguageState())
            {
                MessageBox.Show(nret == 1 ? "WiFi setting completed!" : "WiFi setting failed!");
            }
            else
            {
                MessageBox.Show(nret == 1 ? "WiFi设置成功！" : "WiFi设置失败！");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }



        /// <summary>
        /// Enter runs the OK path with null sender and arguments. btnOK_Click does not read either.
        /// </summary>
        private void frmWifiSet_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.btnOK_Click(null, null);
            }
        }

        /// <summary>
        /// Enter in the password box always sends the OK command 0x1008, never the btnST command.
        /// </summary>
        private void txtPwd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.btnOK_Click(null, null);
            }
        }
    }

}
