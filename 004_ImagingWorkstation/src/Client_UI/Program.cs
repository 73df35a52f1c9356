/*
 * Starts the Windows Forms client on an STA thread, with frmWifiClient as its main form.
 */
using System;
using System.Windows.Forms;

namespace Client_UI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmWifiClient());
        }
    }
}
