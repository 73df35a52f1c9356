/*
 * Drives the imaging program's main screen, ImageListView, against HfcCamera Device instances
 * bound to their own 127.0.0.x addresses. The WLAN state is read from the WLAN_SSID and
 * WLAN_NETWORKS environment variables, and ping comes from a program put first on PATH. The
 * constructor gives each test a new Access database in a temporary folder, sets English as the
 * language and culture, and starts a UI timer that answers every message box and records its text.
 * Tests call Open to show the screen, reach private members through Get, Set and Call, and poll
 * with Until, which pumps the message loop. Dispose closes the screen without its quit prompt,
 * stops the devices, and deletes the temporary folder and the test's patient folders.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using HfcCamera;
using ImagingApp;
using ImagingWorkstation;
using ImagingWorkstation.SampleCode;
using Xunit;

// The device tests share the program's one Client, fixed port 8080 and UDP port 20560: they run in turn.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeviceTests
{
    // The main screen's device jobs, against HfcCamera stand-ins on 127.0.0.x:8080, with the WLAN
    // and ping stand-ins set up as the start command sets them.
    public class MainProgramDeviceTests : IDisposable
    {
        /// <summary>
        /// The flags include Static, so Get, Set and Call reach static members as well as instance
        /// ones.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        readonly string dir = Path.Combine(Path.GetTempPath(), "iwdev" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A T followed by eight hex digits, unique to each test instance. It prefixes the patient
        /// IDs, so Dispose can find this test's data folders by name.
        /// </summary>
        readonly string id = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly List<Device> devices = new List<Device>();
        readonly List<string> boxes = new List<string>();
        readonly System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
        ImageListView view;
        UdpClient udp;

        public MainProgramDeviceTests()
        {
            // Relative paths used by the program then resolve against the test output folder.
            Environment.CurrentDirectory = Bin;
            // the program reads Config.xml beside the running exe, here the test host
            string config = Path.Combine(Application.StartupPath, "Config.xml");
            // The file is copied only when it is missing, so an existing Config.xml is left as it
            // is.
            if (!File.Exists(config)) File.Copy(Path.Combine(Bin, "Config.xml"), config);
            string ping = Path.GetFullPath(Path.Combine(Bin, "../../../../stubs/Ping/bin/Debug"));
            // The check adds the Ping folder only once per process, even though a constructor runs
            // for every test. Entries are joined with ':' as PATH lists are under Mono on Unix.
            if (!Environment.GetEnvironmentVariable("PATH").Contains(ping))
                Environment.SetEnvironmentVariable("PATH", ping + ":" + Environment.GetEnvironmentVariable("PATH"));
            // Network names are separated by commas, and a colon adds a signal percentage; the
            // WLAN test reads Office's 40% back from the list.
            Environment.SetEnvironmentVariable("WLAN_NETWORKS", "Clinic,Office:40");
            Environment.SetEnvironmentVariable("WLAN_SSID", "HFC-AP");
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            File.Copy(Path.Combine(Bin, "Data", "schema.sql"), Path.Combine(dir, "Data", "schema.sql"));
            // Each test has its own ExamDB.mdb path under dir, with schema.sql copied into the
            // same Data folder.
            DataAccessSql.Initialize("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + "\\Data\\ExamDB.mdb");
            Language.getInstance().language_zh_en = "en-US";
            // UI culture and culture are both en-US, so captions and message texts can be compared
            // in English.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // every message box is answered with its first button and its text kept
            answer.Tick += (s, e) =>
            {
                // ToArray takes a copy, because clicking a button closes the form and changes
                // Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    // The box text is read from the form's msgbox_text field; Boxes takes a copy
                    // of the list under the same lock.
                    lock (boxes) boxes.Add((string)f.GetType().GetField("msgbox_text", All).GetValue(f));
                    f.Controls.OfType<Button>().First().PerformClick();
                }
            };
            answer.Start();
        }

        public void Dispose()
        {
            if (view != null)
            {
                // With bQuitConfirm false, Close ends the screen without asking for confirmation.
                Set(view, "bQuitConfirm", false);
                view.Close();
            }
            answer.Dispose();
            if (udp != null) udp.Close();
            foreach (Device d in devices) d.Stop();
            // The database connection is closed before dir is deleted, because the database file
            // lives in it.
            DataAccessSql.Instance().Close();
            Directory.Delete(dir, true);
            // HFCData2 sits at the root of the drive holding the startup path. Only subfolders
            // whose names begin with this test's id are deleted.
            string data = Path.GetPathRoot(Application.StartupPath) + "HFCData2";
            foreach (string d in Directory.Exists(data) ? Directory.GetDirectories(data) : new string[0])
                foreach (string p in Directory.GetDirectories(d, id + "*")) Directory.Delete(p, true);
        }

        static object Get(object o, string name) { return o.GetType().GetField(name, All).GetValue(o); }
        static void Set(object o, string name, object value) { o.GetType().GetField(name, All).SetValue(o, value); }
        static object Call(object o, string name, params object[] args)
        {
            // Methods are matched by name and argument count only, and the first match is invoked.
            return o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        /// <summary>
        /// The result is a final call to done(), so callers can assert it. Until(() =&gt; false, n)
        /// serves as a pause of n seconds that keeps the UI responsive.
        /// </summary>
        static bool Until(Func<bool> done, int seconds = 20)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            return done();
        }

        string[] Boxes() { lock (boxes) return boxes.ToArray(); }
        BarItem Item(string name) { return (BarItem)Get(view, name); }
        string Text(string box) { return ((TextBox)Get(view, box)).Text; }
        /// <summary>
        /// One control in flowLayoutPanel1 counts as one image shown.
        /// </summary>
        int Images() { return view.flowLayoutPanel1.Controls.Count; }

        static int AddPatient(string ptId, string name)
        {
            // The key comes from Manager's counter for patient, and the connection is opened and
            // closed around the insert.
            int pk = (int)Manager.Instance.GetPK("patient");
            DataAccessSql db = DataAccessSql.Instance();
            db.Open();
            try
            {
                db.ExeSql("insert into patient values (@pk, @id, @name, '男', @birth, '', '', '', @archived)", new[] { "pk", "id", "name", "birth", "archived" },
                    new object[] { pk, ptId, name, new DateTime(1970, 1, 1), DateTime.Now });
            }
            finally { db.Close(); }
            return pk;
        }

        static DataTable StoredImages(int pk)
        {
            DataAccessSql db = DataAccessSql.Instance();
            db.Open();
            // Returns the file names stored in images for the patient whose key is pk.
            try { return db.ExeSqlForDataTable("select ig_FileName from images where pk_pt = @pk", new[] { "pk" }, new object[] { pk }); }
            finally { db.Close(); }
        }

        // The main screen as the login opens it, shown, once its WLAN state is read. Unless the test
        // listens for devices, a socket bound to UDP 20560 after the program's (under Mono the last
        // one bound gets the datagrams) keeps devices running elsewhere from being discovered.
        void Open(bool discover = false)
        {
            string ssid = Environment.GetEnvironmentVariable("WLAN_SSID");
            view = new ImageListView("admin") { Owner = new Form() };
            view.Show();
            string state = string.IsNullOrEmpty(ssid) ? "Disconnected" : ssid;
            // The caption shows the SSID, or Disconnected when the variable is empty.
            Until(() => Item("barBtnSelectWifi").Caption == state);
            // After a further second the caption is checked again, so a state that changes once
            // shown fails the test.
            Until(() => false, 1);
            Assert.Equal(state, Item("barBtnSelectWifi").Caption);
            if (discover) return;
            // Done only when the test does not announce devices itself, so that devices listed
            // earlier or elsewhere stay out.
            udp = new UdpClient(new IPEndPoint(IPAddress.Any, 20560));
            // Devices listed before this point are forgotten.
            ImageListView.ipArray.Clear();
            ImageListView.nameArray.Clear();
        }

        Device StartDevice(string ip, string name, StringWriter log, int stopAfter = -1, bool refuse = false)
        {
            // All devices serve Bin/images with a 50 ms shot delay. The log writer is synchronized
            // because device threads write to it while the test reads it.
            Device d = new Device { Name = name, Address = IPAddress.Parse(ip), ImageDir = Path.Combine(Bin, "images"),
                StopAfter = stopAfter, Refuse = refuse, ShootDelay = 50, Log = TextWriter.Synchronized(log) };
            d.Start();
            // Every started device is recorded so that Dispose can stop it.
            devices.Add(d);
            return d;
        }

        [Fact]
        public void DiscoveredDevicesAreListedAndTheOnePickedSendsTheImages()
        {
            Environment.SetEnvironmentVariable("WLAN_SSID", "Clinic");
            AddPatient(id, "Li");
            StringWriter logA = new StringWriter(), logB = new StringWriter();
            StartDevice("127.0.0.12", "Cam-A", logA);
            StartDevice("127.0.0.13", "Cam-B", logB);
            // Opening with true binds no extra UDP socket, so the program itself receives the
            // announcements.
            Open(true);
            // each device announces its name as the stand-in does
            Assert.True(Until(() =>
            {
                // Each announcement is sent from a socket bound to that device's address, so the
                // program sees it as coming from that IP. Both announcements are resent each round
                // until both names are listed.
                foreach (string[] d in new[] { new[] { "127.0.0.12", "Cam-A" }, new[] { "127.0.0.13", "Cam-B" } })
                    using (UdpClient announce = new UdpClient(new IPEndPoint(IPAddress.Parse(d[0]), 0)))
                        announce.Send(Encoding.UTF8.GetBytes(d[1]), d[1].Length, new IPEndPoint(IPAddress.Loopback, 20560));
                Thread.Sleep(100);
                return ImageListView.nameArray.Contains("Cam-A") && ImageListView.nameArray.Contains("Cam-B");
            }));

            string[] listed = null;
            System.Windows.Forms.Timer pick = new System.Windows.Forms.Timer { Interval = 50 };
            // When the selectWifi device list appears, the timer stops itself, records the
            // entries, selects Cam-B and confirms.
            pick.Tick += (s, e) =>
            {
                Form sw = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is ImagingWorkstation.Wifi.selectWifi);
                if (sw == null) return;
                pick.Stop();
                ListBox list = (ListBox)sw.Controls["lstDevices"];
                listed = list.Items.Cast<string>().ToArray();
                list.SelectedIndex = Array.FindIndex(listed, t => t.StartsWith("Cam-B"));
                Call(sw, "btnOK_Click", null, EventArgs.Empty);
            };
            pick.Start();
            // Sync opens the selectWifi device list, which the pick timer answers with Cam-B.
            view.btnSync_ItemClick(null, null);
            Assert.True(Until(() => Images() == 2));
            pick.Dispose();
            Assert.Contains("Cam-A (127.0.0.12)", listed);
            Assert.Contains("Cam-B (127.0.0.13)", listed);
            // Only the chosen device shoots, and its log names the patient and ID shown on the
            // screen.
            Assert.Contains("shoot for patient Li / ID " + id, logB.ToString());
            Assert.DoesNotContain("shoot", logA.ToString());
            // No message box appeared during the whole exchange.
            Assert.Empty(Boxes());
        }

        [Fact]
        public void SyncShowsTheReceivedImagesAndSaveStoresThemWithTheRecord()
        {
            int pk = AddPatient(id, "Li");
            StartDevice("127.0.0.14", "Cam", new StringWriter());
            Open();
            // With a default device address set, Sync connects to it directly.
            ImageListView.DefaultDeviceIp = "127.0.0.14";
            // Sync is clicked only once the WLAN is connected and the button is enabled.
            Assert.True(Until(() => view.bWifiConnected && Item("btnSync").Enabled));
            view.btnSync_ItemClick(null, null);
            Assert.True(Until(() => Images() == 2));
            // the session stays open while the device is idle, until Stop
            Until(() => false, 3);
            // While a session is open, the Sync button reads Stop.
            Assert.Equal("Stop", Item("btnSync").Caption);
            // the keep-alive's tick while receiving starts the ping stand-in found on PATH
            Call(view, "pingTimerHandler", null, EventArgs.Empty);
            // A second click ends the session and puts the caption back to Receive.
            view.btnSync_ItemClick(null, null);
            Assert.Equal("Receive", Item("btnSync").Caption);

            Call(view, "btnSave_ItemClick", null, null);
            Assert.Empty(Boxes());
            // Save stores both received file names against the patient's key; they are sorted
            // because row order is not fixed.
            Assert.Equal(new[] { "20240301093000_OD.jpg", "20240301093100_OS.jpg" },
                StoredImages(pk).Rows.Cast<DataRow>().Select(r => (string)r[0]).OrderBy(n => n));
        }

        [Fact]
        public void DeviceStoppingMidwayGivesTheMessage()
        {
            AddPatient(id, "Li");
            // stopAfter: 1 makes the device drop the connection after its first image.
            StartDevice("127.0.0.14", "Cam", new StringWriter(), stopAfter: 1);
            Open();
            ImageListView.DefaultDeviceIp = "127.0.0.14";
            Assert.True(Until(() => view.bWifiConnected));
            view.btnSync_ItemClick(null, null);
            Assert.True(Until(() => Boxes().Length > 0));
            // Only the message box text is recorded, together with the single image received
            // before the drop.
            Assert.Equal(new[] { "Connection dropped" }, Boxes());
            Assert.Equal(1, Images());
            Assert.Equal("Receive", Item("btnSync").Caption);
        }

        [Fact]
        public void ChosenWlanShowsAndEnablesSyncNoNetworkDisablesIt()
        {
            // An empty SSID means no WLAN, so the screen opens as Disconnected with Sync disabled.
            Environment.SetEnvironmentVariable("WLAN_SSID", "");
            Open();
            Assert.Equal("Disconnected", Item("barBtnSelectWifi").Caption);
            Assert.False(Item("btnSync").Enabled);

            ManagedWiFi.frmWifiList list = new ManagedWiFi.frmWifiList { Owner = view };
            // Run fills lvNetworks from WLAN_NETWORKS, in the order the variable lists them.
            list.Run();
            list.Show();
            ListView networks = (ListView)list.Controls["lvNetworks"];
            Assert.Equal(new[] { "Clinic", "Office" }, networks.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("40%", networks.Items[1].SubItems[1].Text);
            networks.Items[1].Selected = true;
            // Confirming the list sets WLAN_SSID to the selected network, and the screen picks
            // this up on its own.
            Call(list, "btnOK_Click", null, EventArgs.Empty);
            Assert.Equal("Office", Environment.GetEnvironmentVariable("WLAN_SSID"));
            Assert.True(Until(() => view.bWifiConnected));
            Assert.Equal("Office", Item("barBtnSelectWifi").Caption);
            Assert.True(Item("btnSync").Enabled);

            // Clearing the variable again makes the screen drop back to Disconnected and disable
            // Sync.
            Environment.SetEnvironmentVariable("WLAN_SSID", "");
            Assert.True(Until(() => !view.bWifiConnected));
            Assert.Equal("Disconnected", Item("barBtnSelectWifi").Caption);
            Assert.False(Item("btnSync").Enabled);
        }

        /// <summary>
        /// Fills panel1's SSID and password fields and calls the named handler: btnOK_Click for the
        /// AP settings and btnST_Click for the STA settings.
        /// </summary>
        static void WifiSet(string button, string ssid, string pwd)
        {
            ImagingWorkstation.SystemConfig.frmWifiSet form = new ImagingWorkstation.SystemConfig.frmWifiSet();
            Control panel = form.Controls["panel1"];
            panel.Controls["txtSSID"].Text = ssid;
            panel.Controls["txtPwd"].Text = pwd;
            Call(form, button, null, EventArgs.Empty);
        }

        [Fact]
        public void DeviceWifiAndClockAreSetAndARefusalIsReported()
        {
            StringWriter log = new StringWriter(), refusing = new StringWriter();
            StartDevice("127.0.0.15", "Cam", log);
            StartDevice("127.0.0.16", "Old", refusing, refuse: true);
            Open();
            ImageListView.DefaultDeviceIp = "127.0.0.15";
            // A 7-character password is refused with a message before anything is sent; the
            // 8-character retry is sent and succeeds.
            WifiSet("btnOK_Click", "Clinic", "1234567");
            WifiSet("btnOK_Click", "Clinic", "12345678");
            WifiSet("btnST_Click", "Office", "87654321");
            // Time sync sends the current clock to the default device.
            Call(new ImagingWorkstation.SystemConfig.frmTimeSync(), "btnOK_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "Password at least 8-character !", "WiFi setting completed!", "WiFi setting completed!", "Time sync completed!" }, Boxes());
            Assert.Contains("sets AP WiFi: SSID Clinic, password 12345678", log.ToString());
            Assert.Contains("sets STA WiFi: SSID Office, password 87654321", log.ToString());
            // The clock is compared only down to the hour.
            Assert.Contains("clock set to 00" + DateTime.Now.ToString("yy-MM-dd HH"), log.ToString());

            // The refusing device becomes the target, so both of its settings should fail.
            ImageListView.DefaultDeviceIp = "127.0.0.16";
            WifiSet("btnST_Click", "Office", "87654321");
            Call(new ImagingWorkstation.SystemConfig.frmTimeSync(), "btnOK_Click", null, EventArgs.Empty);
            // Skip(4) keeps only the boxes shown after the four earlier ones.
            Assert.Equal(new[] { "WiFi setting failed!", "Time sync failed!" }, Boxes().Skip(4));
            Assert.Contains("refuses STA WiFi", refusing.ToString());
        }

        // No device at the address: the socket never connects, and Dispose (as GetInstance does when
        // the address changes) still closes it.
        [Fact]
        public void DisposeClosesASocketThatNeverConnected()
        {
            Client c = Client.GetInstance("127.0.0.9");
            Socket s = (Socket)Get(c, "client");
            c.Dispose();
            // Reading Available from a disposed socket throws ObjectDisposedException, which shows
            // that Dispose closed it.
            Assert.Throws<ObjectDisposedException>(() => s.Available);
        }

        // Lines of the program's standard input, as the scanner types them.
        sealed class Scanned : TextReader
        {
            /// <summary>
            /// ReadLine blocks until the test adds a line, the way a scanner waits for the next
            /// scan.
            /// </summary>
            public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
            public override string ReadLine() { return Lines.Take(); }
        }

        [Fact]
        public void ScannedIdOpensThatPatientAnUnknownIdKeepsTheOneShown()
        {
            Scanned stdin = new Scanned();
            // Standard input is replaced before the scanner is enabled, so the program reads the
            // test's lines.
            Console.SetIn(stdin);
            AddPatient(id + "A", "Alpha");
            AddPatient(id + "B", "Beta");
            Open();
            // Beta was added last, and it is the patient shown when the screen opens.
            Assert.Equal("Beta", Text("textBoxName"));
            Call(view, "barButtonEnableScanner_ItemClick", null, null);
            Assert.Equal("Disable scanner", Item("barButtonEnableScanner").Caption);

            // The scanned ID loads patient Alpha into the screen.
            stdin.Lines.Add(id + "A");
            Assert.True(Until(() => Text("textBoxName") == "Alpha"));
            stdin.Lines.Add("Z0000000");
            Until(() => false, 1);
            // The unknown ID was consumed, yet the patient shown, both on screen and in mPatient,
            // stays Alpha and no message box appears.
            Assert.Empty(stdin.Lines);
            Assert.Equal(id + "A", Text("textBoxId"));
            Assert.Equal("Alpha", Text("textBoxName"));
            Assert.Equal(id + "A", ((PATIENT)Get(view, "mPatient")).pt_PatientID);
            Assert.Empty(Boxes());
        }
    }
}
