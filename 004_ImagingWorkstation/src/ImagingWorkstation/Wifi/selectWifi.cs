/*
 * Picks one device from the discovered lists. Run fills the list box from ImageListView.ipArray,
 * pairing each address with the name at the same index. OK or a double-click stores the selected
 * address in ImageListView.useIp and closes with OK. Run must be called before ShowDialog. The row
 * index is reused as the array index, so the lists must stay unchanged while the dialog is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImagingWorkstation.Wifi
{
    /// <summary>
    /// Lets the user pick one of the devices that announced themselves (ImageListView.nameArray /
    /// ipArray); OK makes the chosen device's address ImageListView.useIp.
    /// </summary>
    public class selectWifi : Form
    {
        private ListBox lstDevices;

        public selectWifi()
        {
            bool english = Language.getInstance().getLanguageState();
            Text = english ? "Select device" : "选择设备";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 240);
            BackColor = Color.FromArgb(207, 221, 238);
            lstDevices = new ListBox { Name = "lstDevices", Location = new Point(10, 10), Size = new Size(300, 180) };
            Button btnOK = new Button { Name = "btnOK", Text = english ? "OK" : "确定", Location = new Point(120, 200), Size = new Size(90, 28) };
            Button btnCancel = new Button { Name = "btnCancel", Text = english ? "Cancel" : "取消", Location = new Point(220, 200), Size = new Size(90, 28) };
            btnOK.Click += btnOK_Click;
            // Cancel sets DialogResult explicitly, so the caller can tell it from OK.
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            lstDevices.DoubleClick += btnOK_Click;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lstDevices, btnOK, btnCancel });
        }

        /// <summary>Fills the list with the devices found so far.</summary>
        public void Run()
        {
            lstDevices.Items.Clear();
            for (int i = 0; i < ImageListView.ipArray.Count; i++)
            {
                // A missing name gives an empty label, and trailing NUL characters are removed, so
                // "Cam\0\0" shows as "Cam (address)".
                string name = i < ImageListView.nameArray.Count ? ImageListView.nameArray[i].TrimEnd('\0') : "";
                lstDevices.Items.Add(name + " (" + ImageListView.ipArray[i] + ")");
            }
            if (lstDevices.Items.Count > 0)
            {
                lstDevices.SelectedIndex = 0;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int index = lstDevices.SelectedIndex;
            // -1 means no row is selected; the upper check also covers ipArray having shrunk since
            // Run.
            if (index < 0 || index >= ImageListView.ipArray.Count)
            {
                return;
            }
            ImageListView.useIp = ImageListView.ipArray[index];
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
