/*
 * Lists wireless networks and connects to the chosen one. Run must be called before the dialog is
 * shown; it fills the list from every WLAN interface, and each row keeps its interface and profile
 * name in Tag. OK or a double-click connects that interface by profile and passes the network name
 * to the owning ImageListView.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NativeWifi;

namespace ManagedWiFi
{
    /// <summary>
    /// Lists the wireless networks of this computer's WLAN interfaces; choosing one connects the
    /// interface to it and shows it as the connection on the owning main screen (ImageListView.SetWifiLabel).
    /// </summary>
    public class frmWifiList : Form
    {
        private ListView lvNetworks;

        public frmWifiList()
        {
            bool english = ImagingWorkstation.Language.getInstance().getLanguageState();
            Text = english ? "WLAN" : "无线网络";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 280);
            lvNetworks = new ListView { Name = "lvNetworks", View = View.Details, FullRowSelect = true, MultiSelect = false, Location = new Point(10, 10), Size = new Size(340, 220) };
            lvNetworks.Columns.Add(english ? "Network" : "网络", 200);
            lvNetworks.Columns.Add(english ? "Signal" : "信号", 60);
            lvNetworks.Columns.Add(english ? "State" : "状态", 70);
            Button btnOK = new Button { Name = "btnOK", Text = english ? "OK" : "确定", Location = new Point(160, 240), Size = new Size(90, 28) };
            Button btnCancel = new Button { Name = "btnCancel", Text = english ? "Cancel" : "取消", Location = new Point(260, 240), Size = new Size(90, 28) };
            btnOK.Click += btnOK_Click;
            lvNetworks.DoubleClick += btnOK_Click;
            btnCancel.Click += (s, e) => Close();
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lvNetworks, btnOK, btnCancel });
        }

        /// <summary>Fills the list from every WLAN interface.</summary>
        public void Run()
        {
            bool english = ImagingWorkstation.Language.getInstance().getLanguageState();
            lvNetworks.Items.Clear();
            // Every interface is asked for its list, so a network seen by two interfaces appears
            // twice, once per interface.
            foreach (WlanClient.WlanInterface wlanIface in WlanClient.Instance.Interfaces)
            {
                foreach (Wlan.WlanAvailableNetwork network in wlanIface.GetAvailableNetworkList(0))
                {
                    // The SSID bytes are decoded as ASCII, taking only SSIDLength bytes of the
                    // fixed buffer.
                    string ssid = Encoding.ASCII.GetString(network.dot11Ssid.SSID, 0, (int)network.dot11Ssid.SSIDLength);
                    // Connected is one bit of the flags word, so it is masked out rather than
                    // compared whole.
                    bool connected = (network.flags & Wlan.WlanAvailableNetworkFlags.Connected) == Wlan.WlanAvailableNetworkFlags.Connected;
                    ListViewItem item = new ListViewItem(ssid);
                    item.SubItems.Add(network.wlanSignalQuality + "%");
                    item.SubItems.Add(connected ? (english ? "Connected" : "已连接") : "");
                    // Element 0 is the interface and element 1 the profile name; btnOK_Click casts
                    // them back in that order.
                    item.Tag = new object[] { wlanIface, network.profileName };
                    lvNetworks.Items.Add(item);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no row selected the handler returns and the dialog stays open.
            if (lvNetworks.SelectedItems.Count == 0)
            {
                return;
            }
            object[] choice = (object[])lvNetworks.SelectedItems[0].Tag;
            ((WlanClient.WlanInterface)choice[0]).Connect(Wlan.WlanConnectionMode.Profile, Wlan.Dot11BssType.Any, (string)choice[1]);
            // The label is updated only when the Owner is an ImageListView; it shows the row's
            // SSID text, not the profile name.
            ImagingWorkstation.ImageListView owner = Owner as ImagingWorkstation.ImageListView;
            if (owner != null)
            {
                owner.SetWifiLabel(lvNetworks.SelectedItems[0].Text);
            }
            // Setting DialogResult lets a ShowDialog caller see OK; Cancel only closes.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
