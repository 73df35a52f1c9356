/*
 * Keeps the UI culture name in a shared Form instance and applies it: loadDesign sets the current
 * thread's UI culture and reapplies LoginNew's resources to this form's controls by name.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
namespace ImagingWorkstation
{
    public partial class Language : Form
    {
        public Language()
        {
            InitializeComponent();
            this.language = "en-US";
        }

        /// <summary>
        /// lan is already created by its static initializer, so this normally returns that
        /// instance.
        /// </summary>
        public static Language getInstance()
        {
            if (lan == null)
            {
                lan = new Language();
            }
            return Language.lan;
        }

        /// <summary>
        /// True only for the exact string "en-US"; any other value, including null, gives false.
        /// </summary>
        public bool getLanguageState()
        {
            if (language == "en-US")
                return true;
            else
                return false;
        }

        public string language_zh_en
        {
            get
            {
                return language;
            }
            set
            {
                language = value;
            }
        }

        private void ApplyResource()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(LoginNew));
            foreach (Control c in this.Controls)
                resources.ApplyResources(c, c.Name);
        }

        /// <summary>
        /// CultureInfo.GetCultureInfo throws CultureNotFoundException for an unknown name; only the
        /// calling thread's UI culture changes.
        /// </summary>
        public void loadDesign()
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
            ApplyResource();
        }

#region ATTRIBUTE

        private static Language lan = new Language();

        private string language;

#endregion
    }
}
