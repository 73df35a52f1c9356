/*
 * Gives the form tests reflection access to private fields and handlers, an automatic answerer for
 * message boxes, and a fixture that prepares and removes the files and database the program reads.
 * Ui looks members up by name on the runtime type. MessageBoxes polls the open forms on a WinForms
 * timer while a test runs. Workstation copies the two XML files and points the data layer at a new
 * database in its constructor, then in Dispose closes the connection, restores the files and
 * deletes what appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ImagingApp;

namespace ImagingTests
{
    /// <summary>Reads and calls private members of the forms.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Covers static and instance members of any visibility, so private form fields and event
        /// handlers can be reached by name.
        /// </summary>
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object o, string name)
        {
            // Throws NullReferenceException when no field has that name, and InvalidCastException
            // when the value is not a T.
            return (T)o.GetType().GetField(name, All).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, All).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // Takes the first method with that name and argument count; parameter types are not
            // compared. A call with no match throws InvalidOperationException from First. Passing
            // null, null gives a two-element argument array, which suits two-parameter event
            // handlers.
            return o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
        }
    }

    /// <summary>Answers every message box shown meanwhile with the given button and keeps its text.</summary>
    internal sealed class MessageBoxes : IDisposable
    {
        /// <summary>
        /// A WinForms timer fires on the UI thread whenever that thread pumps messages, and a modal
        /// box pumps them while it waits; so boxes are found within about 50 ms.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        public readonly List<string> Texts = new List<string>();

        public MessageBoxes(string answer = "Yes")
        {
            timer.Tick += (s, e) =>
            {
                // ToArray snapshots the matches, because clicking a button closes its form and
                // changes OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    // Text is recorded before the click, so Texts lists messages in the order they
                    // appeared, which the tests compare as a whole.
                    Texts.Add(Ui.Get<string>(f, "msgbox_text"));
                    // The '&' access-key marker is dropped before comparing, so "&Yes" matches
                    // "Yes"; with no match the first button is clicked.
                    Button[] buttons = f.Controls.OfType<Button>().ToArray();
                    (buttons.FirstOrDefault(b => b.Text.Replace("&", "") == answer) ?? buttons[0]).PerformClick();
                }
            };
            // Only boxes shown between construction and Dispose are answered.
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// The program's surroundings: Config.xml and Doctor.xml where the program looks for them
    /// (the test host's folder, restored afterwards), and a new database in a temporary folder.
    /// </summary>
    public class Workstation : IDisposable
    {
        private static readonly string[] Files = { "Config.xml", "Doctor.xml" };
        /// <summary>
        /// The GUID in "N" format is 32 hex digits without dashes, giving each fixture its own
        /// folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "iwtest" + Guid.NewGuid().ToString("N"));
        // the image folders the program makes beside its drive root
        private static readonly string ImageRoot = Path.Combine(Path.GetPathRoot(Application.StartupPath), "HFCData2");
        /// <summary>
        /// Field initializers run before the constructor, so this lists the subfolders that existed
        /// beforehand; Dispose deletes only folders missing from it.
        /// </summary>
        private readonly string[] imageDirs = Folders();

        private static string[] Folders()
        {
            // An empty list when the root is absent makes every folder found later count as new.
            return Directory.Exists(ImageRoot) ? Directory.GetDirectories(ImageRoot, "*", SearchOption.AllDirectories) : new string[0];
        }

        public Workstation()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // Relative paths then resolve against the test output folder.
            Environment.CurrentDirectory = bin;
            foreach (string f in Files)
            {
                string target = Path.Combine(Application.StartupPath, f);
                // An existing .bak is never overwritten, so the first backed-up file survives
                // repeated runs; the current file is then replaced.
                if (File.Exists(target) && !File.Exists(target + ".bak")) File.Move(target, target + ".bak");
                File.Copy(Path.Combine(bin, f), target, true);
            }
            // schema.sql is copied into the same Data folder that the connection string below
            // names for ExamDB.mdb.
            Directory.CreateDirectory(Path.Combine(Dir, "Data"));
            File.Copy(Path.Combine(bin, "Data", "schema.sql"), Path.Combine(Dir, "Data", "schema.sql"));
            DataAccessSql.Initialize("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Dir + "\\Data\\ExamDB.mdb");
            Language("zh-CN");
        }

        /// <summary>
        /// Sets the program's language field, the UI culture used for resources and the formatting
        /// culture, all on the current thread only.
        /// </summary>
        public static void Language(string name)
        {
            ImagingWorkstation.Language.getInstance().language_zh_en = name;
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(name);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(name);
        }

        public void Dispose()
        {
            // The connection is closed first, since Dir holds the database file deleted below.
            DataAccessSql.Instance().Close();
            foreach (string f in Files)
            {
                string target = Path.Combine(Application.StartupPath, f);
                // The copied file is always removed; without a backup nothing takes its place.
                File.Delete(target);
                if (File.Exists(target + ".bak")) File.Move(target + ".bak", target);
            }
            Directory.Delete(Dir, true);
            // Longest paths first deletes children before parents, e.g. HFCData2\a\b before
            // HFCData2\a; the Exists check skips folders already gone with a parent.
            foreach (string folder in Folders().Except(imageDirs).OrderByDescending(f => f.Length))
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}
