// Stand-in for the barcode scanner SDK's frmScannerApp, the form that talks to the scanner and
// hands each scanned code to its owner. Here the scanner is one that types the code followed by
// Enter (keyboard mode): the form reads such lines and passes each code to the owner's public
// UpdateTextBoxID(string).
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Scanner_SDK_Sample_Application
{
    public class frmScannerApp : Form
    {
        private readonly TextBox txtBarcode = new TextBox();

        public frmScannerApp()
        {
            Text = "Scanner";
            ShowInTaskbar = false;
            txtBarcode.Dock = DockStyle.Top;
            txtBarcode.Name = "txtBarcode";
            txtBarcode.KeyDown += TxtBarcode_KeyDown;
            Controls.Add(txtBarcode);
        }

        private void TxtBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            string code = txtBarcode.Text.Trim();
            txtBarcode.Clear();
            if (code.Length > 0) SendToOwner(code);
        }

        /// <summary>Gives one scanned code to the owner form.</summary>
        public void SendToOwner(string code)
        {
            if (Owner == null) return;
            MethodInfo update = Owner.GetType().GetMethod("UpdateTextBoxID", new[] { typeof(string) });
            if (update != null) update.Invoke(Owner, new object[] { code });
        }
    }
}
