/*
 * Starts the workstation. A named mutex allows only one copy to run; a second copy brings an
 * existing window with a known title to the front and exits. The first copy reads the Language
 * value from Config.xml and hands it to the Language singleton. It then may rewrite the Windows
 * date formats, and sets the thread culture from that value. Next it widens file rights on the
 * Access database, initializes data access with a Jet connection string, loads the design and runs
 * the login form. Language and culture are set before any form is built, so the forms load their
 * resources in that language.
 */
using System;
using System.Windows.Forms;
using ImagingApp;
using System.Data.OleDb;
using System.Globalization;
using System.Threading;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
namespace ImagingWorkstation
{
    static class Program
    {
        /// <summary>
        /// These are the Windows LCType codes passed to SetLocaleInfo: 31 selects the short date
        /// format and 32 the long date format.
        /// </summary>
        public const Int32 LOCALE_SLONGDATE = 32;
        public const Int32 LOCALE_SSHORTDATE = 31;

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(
            string classname,
            string title);
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern void SetForegroundWindow(
            IntPtr hwnd);

        [DllImport("kernel32.dll",EntryPoint="GetSystemDefaultLCID")]
        public static extern int GetSystemDefaultLCID();
        /// <summary>
        /// SetLocaleInfo changes the user's locale settings, so the new date formats apply to other
        /// programs too, not only this process.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetLocaleInfoA")]
        public static extern int SetLocaleInfo(int Locale, int LCType, string lpLCData);

        /// <summary>
        /// When true, dd/MM/yyyy wins over the language-based choice, both in the locale settings
        /// and in the thread culture.
        /// </summary>
        public static bool isTimeSet = false;

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool isCreateNew;
            // The mutex is created already owned. isCreateNew comes back false when another
            // process already holds an object named "Mutex".
            Mutex mutex = new Mutex(true, "Mutex", out isCreateNew);
            if (!isCreateNew)
            {
                string[] title ={ "Title1", "Title2" };
                try
                {
                    foreach (string t in title)
                    {
                        IntPtr ptr = FindWindow(null, t);
                        // FindWindow returns a zero handle when no window has that title. The
                        // titles are tried in order, and the first one found is brought forward.
                        if (ptr.ToString() != "0")
                        {
                            SetForegroundWindow(ptr);
                            break;
                        }
                    }
                }
                catch
                {
                    ;
                }
                return;
            }
            string file = Application.StartupPath + "\\Config.xml";
            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(file))
            {
                xmlDoc.Load(file);
            }
            else
            {
                MessageBox.Show("系统配置文件不存在！");
                return;
            }
            // The root element must be ParamConfig with a Language child. Its text is a culture
            // name such as zh-CN.
            XmlNode xmlNode = xmlDoc.SelectSingleNode("ParamConfig");
            string Language_zh_en = xmlNode.SelectSingleNode("Language").InnerText;
            Language.getInstance().language_zh_en = Language_zh_en;
            try
            {
                int lcid = GetSystemDefaultLCID ();
                // With isTimeSet false and any language other than zh-CN, the Windows formats are
                // left as they are. Errors from these calls are swallowed.
                if (isTimeSet)
                {
                    SetLocaleInfo(lcid, LOCALE_SSHORTDATE, "dd/MM/yyyy");
                    SetLocaleInfo(lcid, LOCALE_SLONGDATE, "dd/MM/yyyy");
                }
                else if (Language_zh_en.Equals("zh-CN"))
                {
                    SetLocaleInfo(lcid, LOCALE_SSHORTDATE, "yyyy-MM-dd");
                    SetLocaleInfo(lcid, LOCALE_SLONGDATE, "yyyy-MM-dd");
                }
            }
            catch (Exception)
            {
         
            }
            // The CultureInfo constructor throws for an unknown culture name. This line is outside
            // any try block.
            CultureInfo newCulture = new CultureInfo(Language_zh_en);
            if (isTimeSet)
            {
                newCulture.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
            }
            // UI culture decides which resource set ComponentResourceManager loads, so it must be
            // set before the first form is constructed.
            Thread.CurrentThread.CurrentCulture = newCulture;
            Thread.CurrentThread.CurrentUICulture = newCulture;

            string dbFile = Application.StartupPath + "\\Data\\ExamDB.mdb";
            FileInfo dbFileInfo = new FileInfo(dbFile);
            // Grants built-in Users Modify on the .mdb and its folder, so Jet can write the file
            // and create its lock file there without admin rights.
            // Where the file system has no Windows ACLs, or the user may not change them (a
            // standard user who does not own the file), the rights stay as they are.
            try
            {
            FileSecurity fileSecurity = dbFileInfo.GetAccessControl();
            fileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, AccessControlType.Allow));
            dbFileInfo.SetAccessControl(fileSecurity);
            DirectoryInfo dbDirInfo = new DirectoryInfo(Path.GetDirectoryName(dbFile));
            DirectorySecurity dirSecurity = dbDirInfo.GetAccessControl();
            dirSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, AccessControlType.Allow));
            dbDirInfo.SetAccessControl(dirSecurity);
            }
            catch (PlatformNotSupportedException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            // The connection string points at the same file whose rights were just changed. The
            // Jet 4.0 provider can be loaded only in a 32-bit process.
            string conn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + "\\Data\\ExamDB.mdb";
            ImagingApp.DataAccessSql.Initialize(conn);

            
            Language.getInstance().loadDesign();

            LoginNew form = new LoginNew(Language_zh_en);
            Application.Run(form);
            // GC.KeepAlive keeps the mutex reachable until Run returns. Without it, an optimized
            // build could collect the mutex early and free the name, letting a second copy start.
            GC.KeepAlive(mutex);
        }
    }
}
