// Stand-in for the barcode scanner SDK's frmScannerApp, the form that talks to the scanner and
// hands each scanned code to its owner. Here the scanner is the program's standard input: each
// line typed there is one scanned code, passed (on the owner's thread) to the owner's public
// UpdateTextBoxID(string) by every scanner form that is not yet disposed.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Scanner_SDK_Sample_Application
{
    public class frmScannerApp : Form
    {
        private static readonly List<frmScannerApp> scanners = new List<frmScannerApp>();
        private static Thread reader;

        public frmScannerApp()
        {
            Text = "Scanner";
            ShowInTaskbar = false;
            lock (scanners)
            {
                scanners.Add(this);
                if (reader == null)
                {
                    reader = new Thread(ReadCodes) { IsBackground = true, Name = "scanner" };
                    reader.Start();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (scanners) scanners.Remove(this);
            base.Dispose(disposing);
        }

        private static void ReadCodes()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string code = line.Trim();
                if (code.Length == 0) continue;
                frmScannerApp[] targets;
                lock (scanners) targets = scanners.ToArray();
                foreach (frmScannerApp scanner in targets)
                {
                    Form owner = scanner.Owner;
                    if (owner == null || owner.IsDisposed || !owner.IsHandleCreated) continue;
                    try
                    {
                        owner.BeginInvoke(new Action(() => scanner.SendToOwner(code)));
                    }
                    catch (InvalidOperationException)
                    {
                        // the owner was closed meanwhile
                    }
                }
            }
        }

        /// <summary>Gives one scanned code to the owner form.</summary>
        private void SendToOwner(string code)
        {
            if (Owner == null || IsDisposed) return;
            MethodInfo update = Owner.GetType().GetMethod("UpdateTextBoxID", new[] { typeof(string) });
            if (update != null) update.Invoke(Owner, new object[] { code });
        }
    }
}
