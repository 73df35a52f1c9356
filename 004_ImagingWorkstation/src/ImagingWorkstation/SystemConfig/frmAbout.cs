/*
 * Shows the program's name in the current language and the version of the executing assembly, with
 * one OK button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ImagingWorkstation.SystemConfig
{
    /// <summary>Name and version of the program.</summary>
    public class frmAbout : Form
    {
        public frmAbout()
        {
            bool english = Language.getInstance().getLanguageState();
            Text = english ? "About" : "关于";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 130);
            BackColor = Color.FromArgb(207, 221, 238);
            // Version.ToString gives all four parts, e.g. 1.2.0.0.
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The "\n" splits name and version onto two lines of the 50-pixel-high label.
            Controls.Add(new Label
            {
                Name = "lblAbout",
                Text = (english ? "Fundus Imaging Workstation" : "眼底图像工作站") + "\n" + (english ? "Version " : "版本 ") + version,
                Location = new Point(16, 20),
                Size = new Size(288, 50),
            });
            // A button with DialogResult closes a modal dialog on click without a handler; as
            // AcceptButton, Enter does the same.
            Button btnOK = new Button { Name = "btnOK", Text = english ? "OK" : "确定", Location = new Point(214, 88), Size = new Size(90, 28), DialogResult = DialogResult.OK };
            AcceptButton = btnOK;
            Controls.Add(btnOK);
        }
    }
}
