/*
 * Sends a chosen time to the device. OK settles the target address in ImageListView.useIp, gets
 * the Client for it and calls RTCTimeSyncREQ. It closes on success and stays open on failure so
 * the user can retry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImagingWorkstation.SystemConfig
{
    /// <summary>Sets the device clock (RTCTimeSyncREQ) to the chosen time, this computer's by default.</summary>
    public class frmTimeSync : Form
    {
        private DateTimePicker dtTime;

        public frmTimeSync()
        {
            bool english = Language.getInstance().getLanguageState();
            Text = english ? "Time sync" : "时间同步";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 110);
            BackColor = Color.FromArgb(207, 221, 238);
            // Starts at the current time; the seconds in the custom format let the user set them
            // too.
            dtTime = new DateTimePicker { Name = "dtTime", Location = new Point(16, 16), Size = new Size(288, 23), Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Value = DateTime.Now };
            Button btnOK = new Button { Name = "btnOK", Text = english ? "Sync" : "同步", Location = new Point(114, 66), Size = new Size(90, 28) };
            Button btnCancel = new Button { Name = "btnCancel", Text = english ? "Cancel" : "取消", Location = new Point(214, 66), Size = new Size(90, 28) };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => Close();
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { dtTime, btnOK, btnCancel });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DateTime t = dtTime.Value;
            // the device as frmWifiSet picks it: the user's choice of several, the only one, or the configured address
            if (ImageListView.ipArray.Count > 1)
            {
                // With several devices the user picks one in selectWifi, which sets
                // ImageListView.useIp on OK; cancelling leaves useIp with its previous value.
                Wifi.selectWifi selectdialog = new Wifi.selectWifi();
                selectdialog.StartPosition = FormStartPosition.CenterScreen;
                selectdialog.Run();
                selectdialog.ShowDialog();
            }
            else
            {
                // Overwrites useIp even if an earlier choice had set it.
                ImageListView.useIp = ImageListView.ipArray.Count == 1 ? ImageListView.ipArray[0] : ImageListView.DefaultDeviceIp;
            }
            Client clnt = Client.GetInstance(ImageListView.useIp);
            // Fields go as seconds, minutes, hours, day and month, then the year modulo 100, so
            // only the year's last two digits are sent.
            int ret = clnt.RTCTimeSyncREQ(0, t.Second, t.Minute, t.Hour, t.Day, t.Month, t.Year % 100);
            bool english = Language.getInstance().getLanguageState();
            // Only a return of 1 counts as success; any other value shows the failure message.
            if (ret == 1)
            {
                MessageBox.Show(english ? "Time sync completed!" : "时间同步完成！");
                Close();
            }
            else
            {
                MessageBox.Show(english ? "Time sync failed!" : "时间同步失败！");
            }
        }
    }
}
