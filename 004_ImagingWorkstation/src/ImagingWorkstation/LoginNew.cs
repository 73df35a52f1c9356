/*
 * Logs a doctor in. The constructor sets the UI culture, builds the form and fills the doctor list
 * from the doctor XML file. The login button checks the entered password against the one Doctor
 * returns for the chosen name. On a match it opens ImageListView for that doctor and hides this
 * window.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace ImagingWorkstation
{
    /// <summary>
    /// The first window: pick a doctor from the doctor file, give the password, and the main
    /// screen opens with this form as its Owner (closing the main screen disposes this form and so
    /// ends the program).
    /// </summary>
    public partial class LoginNew : Form
    {
        private string language;

        public LoginNew(string language)
        {
            this.language = language;
            // Must run before InitializeComponent so ApplyResources loads the texts of this
            // culture; a name that is not a known culture makes GetCultureInfo throw.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
            InitializeComponent();
            LoadDoctors();
        }

        private void LoadDoctors()
        {
            Doctor doct = new Doctor();
            if (!File.Exists(doct.fileName))
            {
                if (Language.getInstance().getLanguageState())
                    MessageBox.Show("The doctor list file does not exist！");
                else
                    MessageBox.Show("医生列表文件不存在！");
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(doct.fileName);
            // Expects a DoctorList root; each element child adds its Name attribute, while text
            // and comment nodes fail the cast below and are skipped.
            foreach (XmlNode node in doc.SelectSingleNode("DoctorList").ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    cmbDoctor.Items.Add(element.GetAttribute("Name"));
                }
            }
            if (cmbDoctor.Items.Count > 0)
            {
                cmbDoctor.SelectedIndex = 0;
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            bool english = Language.getInstance().getLanguageState();
            string name = cmbDoctor.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(english ? "Please select a doctor!" : "请选择医生！");
                return;
            }
            if (txtPwd.Text.Length == 0)
            {
                MessageBox.Show(english ? "Please enter the password!" : "请输入密码！");
                txtPwd.Focus();
                return;
            }
            string pwd = null;
            // Any exception from GetPassword leaves pwd null, which is then reported as a wrong
            // password.
            try
            {
                pwd = new Doctor().GetPassword(name);
            }
            catch (Exception)
            {
            }
            if (pwd == null || txtPwd.Text.CompareTo(pwd) != 0)
            {
                MessageBox.Show(english ? "The password is not correct!" : "密码不正确！");
                txtPwd.SelectAll();
                txtPwd.Focus();
                return;
            }
            txtPwd.Text = "";
            ImageListView view = new ImageListView(name);
            // Hidden rather than closed so it stays alive as the main screen's Owner; the password
            // box was cleared above, so it is empty if this window shows again.
            view.Owner = this;
            view.Show();
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
