/*
 * Drives the workstation's forms in-process. Each test gets a new main ImageListView for the admin
 * user and adds patients and images straight through DBMgr. It then calls form handlers by name
 * through Ui and reads controls back the same way. Dialogs that a handler shows modally are caught
 * by With, which polls the open forms from a timer while the handler runs, hands the first visible
 * match to a callback and then closes it. MessageBoxes records the message texts shown while it is
 * open, so tests assert the exact sequence of messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ImagingApp;
using ImagingWorkstation;
using ImagingWorkstation.SampleCode;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace ImagingTests
{
    // Patient list, doctors, printing, About, ID card and barcode label (issue 8); a save that
    // the database refuses and the device choice of the WiFi settings (issues 18, 19).
    public class PatientViewTests : Workstation, IDisposable
    {
        private readonly ImageListView view;
        // report views and the cropped images that Printing keeps beside the program
        private static readonly string[] PrintFiles = { "Report1.rdlc", "Report2.rdlc", "Report3.rdlc", "1.jpg", "2.jpg" };

        public PatientViewTests()
        {
            // Only the three report definitions are copied in; the two images come from printing
            // itself.
            foreach (string f in PrintFiles.Take(3)) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(Application.StartupPath, f), true);
            view = new ImageListView("admin") { Owner = new Form() };
        }

        public new void Dispose()
        {
            Ui.Set(view, "bQuitConfirm", false);
            view.Close();
            view.Dispose();
            // The ID card test sets this variable; clearing it keeps the card path from reaching
            // later tests.
            Environment.SetEnvironmentVariable("SDTAPI_CARD", null);
            // Files are deleted only when the program folder differs from the test output folder,
            // so the originals copied from there are never removed.
            if (Application.StartupPath.TrimEnd('/') != AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'))
            {
                foreach (string f in PrintFiles) File.Delete(Path.Combine(Application.StartupPath, f));
            }
            base.Dispose();
        }

        private static int AddPatient(string id, string name, DateTime birth, DateTime archived)
        {
            int pk = (int)Manager.Instance.GetPK("patient");
            // Every patient added here is male (男), with empty phone, address and note.
            DBMgr.Instance().AddPatientEntry(new object[] { pk.ToString(), id, name, "男", birth.ToShortDateString(), "", "", "", archived.ToShortDateString() });
            return pk;
        }

        private string AddImage(int pkPt, int eye)
        {
            // A blank 1824 by 1368 JPEG named after the patient key and the eye; its full path is
            // stored as the image's relative path.
            string file = Path.Combine(Dir, pkPt + "_" + eye + ".jpg");
            using (Bitmap bmp = new Bitmap(1824, 1368)) bmp.Save(file, ImageFormat.Jpeg);
            DBMgr.Instance().AddImageEntry(new object[] { Manager.Instance.GetPK("images").ToString(), pkPt.ToString(), eye.ToString(), DateTime.Now.ToString(), "", Path.GetFileName(file), file });
            return file;
        }

        /// <summary>Runs the action; the first visible form that matches, shown meanwhile (e.g. as a dialog), is handed to act.</summary>
        private static void With<T>(Action action, Action<T> act, Func<T, bool> match = null) where T : Form
        {
            // done makes act run only once. At the 20-second limit with nothing matched, the last
            // modal form is closed so the handler returns and the final assertion fails instead of
            // the test hanging.
            bool done = false;
            DateTime end = DateTime.Now.AddSeconds(20);
            // A Windows Forms timer ticks on the UI thread, and a modal dialog's message loop
            // keeps it ticking while action is still inside ShowDialog.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)));
                if (!done && form == null && DateTime.Now > end) Application.OpenForms.Cast<Form>().Last(f => f.Modal).Close();
                if (done || form == null) return;
                done = true;
                act(form);
                // Closing the form after act ends its modal loop so that action can return.
                if (!form.IsDisposed) form.Close();
            };
            timer.Start();
            try { action(); } finally { timer.Dispose(); }
            Assert.True(done);
        }

        private static T Control<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; Single throws when the name is missing or repeated.
            return (T)form.Controls.Find(name, true).Single();
        }

        private PatientView List()
        {
            PatientView pv = new PatientView(view) { Owner = view };
            pv.Show();
            return pv;
        }

        private static DataTable Rows(PatientView pv)
        {
            return (DataTable)Ui.Get<DataGridView>(pv, "drgPatientGridView").DataSource;
        }

        private static void Select(PatientView pv, string id)
        {
            DataGridView grid = Ui.Get<DataGridView>(pv, "drgPatientGridView");
            grid.ClearSelection();
            // Picks the one row whose ID cell equals id and makes it both the current cell and the
            // only selected row, as a click would.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ID"].Value == id);
            grid.CurrentCell = row.Cells[0];
            row.Selected = true;
        }

        private static void Fill(PatientEdit pe, string id, string name)
        {
            Ui.Get<TextBox>(pe, "txtID").Text = id;
            Ui.Get<TextBox>(pe, "txtName").Text = name;
        }

        [Fact]
        public void PatientListShowsAgeAndImageCountsInBothLanguagesAndSearches()
        {
            int[] daysAgo = { 0, 3, 20, 60, 150, 300, 500 };
            // Keys 1 to 7 are P0 to P6; each archive age falls into one more search period than
            // the one before, which the period loop below relies on.
            for (int i = 0; i < daysAgo.Length; i++) AddPatient("P" + i, "Name" + i, new DateTime(1980, 1, 1), DateTime.Now.AddDays(-daysAgo[i]));
            AddImage(1, 0);
            AddImage(1, 1);

            PatientView pv = List();
            DataRow first = Rows(pv).Rows[0];
            Assert.Equal("Name0", first["姓名"]);
            // Age counts whole months since January 1980, divided by 12 and truncated: in month m
            // of year y that is (12y + m − 23761) / 12.
            Assert.Equal((long)(DateTime.Now.Year * 12 + DateTime.Now.Month - 1980 * 12 - 1) / 12, Convert.ToInt64(first["年龄"]));
            Assert.Equal(2L, Convert.ToInt64(first["图片数量"]));
            // Language switches to English, after which Search rebuilds the table with English
            // column names.
            Language("en-US");
            pv.Search();
            Assert.Equal("male", Rows(pv).Rows[0]["Gender"]);
            // Every row except P0's has no images.
            Assert.Equal(0L, Convert.ToInt64(Rows(pv).Rows[1]["Images"]));

            // the search dialog: part of the ID
            With<PatientSearch>(() => Ui.Call(pv, "barButtonSearch_ItemClick", null, null), ps =>
            {
                Control<TextBox>(ps, "tbID").Text = "P3";
                Control<Button>(ps, "btnOK").PerformClick();
            });
            // Only P3 contains "P3", so one row remains.
            Assert.Equal("Name3", Rows(pv).Rows.Cast<DataRow>().Single()["Name"]);
            // name, then each period: records of the last day, week, month, 3 and 6 months, year
            PatientSearch search = new PatientSearch { txtName = "Name5" };
            Ui.Set(pv, "ps", search);
            pv.Search();
            Assert.Equal("P5", Rows(pv).Rows.Cast<DataRow>().Single()["ID"]);
            search.txtName = "";
            for (int period = 0; period <= 6; period++)
            {
                search.combIndex = period;
                pv.Search();
                // Days ago 0, 3, 20, 60, 150, 300 and 500 give 1 to 6 rows for the periods from a
                // day to a year, and 7 rows with no period.
                Assert.Equal(period == 0 ? 7 : period, Rows(pv).Rows.Count);
            }
            // nothing found: a click on a column header (to sort; the cell row is -1) finds no selected row
            search.txtName = "Nobody";
            pv.Search();
            Assert.Empty(Rows(pv).Rows);
            Ui.Call(pv, "drgPatientGridView_CellClick", Ui.Get<DataGridView>(pv, "drgPatientGridView"), new DataGridViewCellEventArgs(1, -1));
        }

        [Fact]
        public void APatientSaveThatTheDatabaseRefusesKeepsTheFormForAnotherTry()
        {
            AddPatient("A1", "Li", new DateTime(1970, 1, 1), DateTime.Now);
            PatientView pv = List();
            DataAccessSql db = DataAccessSql.Instance();
            // Each statement runs on its own open and close of the shared connection.
            Action<string> sql = text => { db.Open(); db.ExeSql(text); db.Close(); };
            // the database refuses new and changed rows, as a full disk or a read-only file does
            sql("create trigger refuse_insert before insert on patient begin select raise(abort, 'disk full'); end");
            sql("create trigger refuse_update before update on patient begin select raise(abort, 'disk full'); end");
            List<bool> openAfterRefusal = new List<bool>();
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                // The first submit meets the refusing trigger, and the form must stay visible.
                // Once the trigger is dropped, the second submit saves and the form can close.
                With<PatientEdit>(() => Ui.Call(pv, "btnItemAdd_ItemClick", null, null), pe =>
                {
                    Fill(pe, "B2", "Wang");
                    Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
                    openAfterRefusal.Add(pe.Visible);
                    sql("drop trigger refuse_insert");
                    Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
                });
                Select(pv, "A1");
                With<PatientEdit>(() => Ui.Call(pv, "barButtonEdit_ItemClick", null, null), pe =>
                {
                    Fill(pe, "A1", "Liu");
                    Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
                    openAfterRefusal.Add(pe.Visible && Ui.Get<TextBox>(pe, "txtName").Text == "Liu");
                    sql("drop trigger refuse_update");
                    Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
                });
                // Only the first word of each message is compared; the add refusal and the edit
                // refusal together give these three messages in this order.
                Assert.Equal(new[] { "AddPatientEntry", "Error!", "Error!" }, boxes.Texts.Select(t => t.Split(' ', '\n')[0]));
            }
            Assert.Equal(new[] { true, true }, openAfterRefusal);
            Assert.Equal(new[] { "Liu", "Wang" }, DBMgr.Instance().GetPatientList().Select(p => p.pt_Name).OrderBy(n => n));
            // B2 still gets key 2, right after A1, even though an insert was refused before it.
            Assert.Equal(2, DBMgr.Instance().ReadPatientByPtID("B2").Single().pk_pt);
        }

        [Fact]
        public void WifiSettingsAreSentToNoDeviceWhenTheDeviceChoiceIsCancelled()
        {
            // ipArray, nameArray and useIp are static, so the finally block empties the lists
            // again for other tests.
            ImageListView.ipArray.AddRange(new[] { "127.0.0.97", "127.0.0.98" });
            ImageListView.nameArray.AddRange(new[] { "HFC-1", "HFC-2" });
            ImageListView.useIp = "127.0.0.99";
            ImagingWorkstation.SystemConfig.frmWifiSet form = new ImagingWorkstation.SystemConfig.frmWifiSet();
            form.Show();
            Control<TextBox>(form, "txtSSID").Text = "Clinic";
            Control<TextBox>(form, "txtPwd").Text = "12345678";
            try
            {
                using (MessageBoxes boxes = new MessageBoxes("OK"))
                {
                    foreach (string button in new[] { "btnOK_Click", "btnST_Click" })
                    {
                        // Both buttons open the device choice, and With closes it without any
                        // choice, as a cancel would.
                        With<ImagingWorkstation.Wifi.selectWifi>(() => Ui.Call(form, button, null, EventArgs.Empty), select => { });
                    }
                    Assert.Empty(boxes.Texts);
                }
                Assert.True(form.Visible);
                // No message, the settings form still open and useIp unchanged together show that
                // nothing was sent.
                Assert.Equal("127.0.0.99", ImageListView.useIp);
            }
            finally
            {
                form.Close();
                ImageListView.ipArray.Clear();
                ImageListView.nameArray.Clear();
            }
        }

        [Fact]
        public void PatientsAreAddedEditedDeletedAndOpenedAndAUsedIdIsRefused()
        {
            AddPatient("A1", "Li", new DateTime(1970, 1, 1), DateTime.Now);
            PatientView pv = List();
            With<PatientEdit>(() => Ui.Call(pv, "btnItemAdd_ItemClick", null, null), pe =>
            {
                Fill(pe, "B2", "Wang");
                Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
            });
            Assert.Equal(new object[] { "A1", "B2" }, Rows(pv).Rows.Cast<DataRow>().Select(r => r["ID"]).ToArray());

            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                // Adding a second A1 is refused, and With closes the add form after the refusal.
                With<PatientEdit>(() => Ui.Call(pv, "btnItemAdd_ItemClick", null, null), pe =>
                {
                    Fill(pe, "A1", "Zhao");
                    Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
                });
                Select(pv, "B2");
                With<PatientEdit>(() => Ui.Call(pv, "barButtonEdit_ItemClick", null, null), pe =>
                {
                    Assert.Equal("Wang", Ui.Get<TextBox>(pe, "txtName").Text);
                    // Changing B2 to the used ID A1 is refused; the same form then accepts the
                    // free ID C3.
                    Fill(pe, "A1", "Wang");
                    Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
                    Fill(pe, "C3", "WangWu");
                    Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty);
                });
                // One duplicate-ID message per refusal, two in all.
                Assert.Equal(new[] { "此ID编号已重复，请重新输入！", "此ID编号已重复，请重新输入！" }, boxes.Texts);
            }
            Assert.Equal(2, DBMgr.Instance().GetPatientList().Count);
            Assert.Equal("WangWu", DBMgr.Instance().ReadPatientByPtID("C3").Single().pt_Name);

            AddImage(1, 0);
            Select(pv, "A1");
            // The delete confirmation is answered Yes; deleting A1 also removes its image row.
            using (new MessageBoxes("Yes")) Ui.Call(pv, "btnItemDelete_ItemClick", null, null);
            Assert.Equal("C3", Rows(pv).Rows.Cast<DataRow>().Single()["ID"]);
            Assert.Empty(DBMgr.Instance().ReadImageAll());

            Select(pv, "C3");
            Ui.Call(pv, "drgPatientGridView_CellDoubleClick", null, null);
            Assert.True(pv.IsDisposed);
            // Double-clicking C3 closes the list and loads its record, key 2 (the former B2), into
            // the main view.
            Assert.Equal(2, view.Pk_ptId);
            Assert.Equal("WangWu", Ui.Get<TextBox>(view, "textBoxName").Text);
        }

        [Fact]
        public void DoctorsAreListedAddedTheirPasswordChangedAndDeleted()
        {
            Doctor doctors = new Doctor();
            DoctAdmin admin = new DoctAdmin("admin");
            admin.Show();
            ListView list = admin.GetListbox();
            Func<string[]> names = () => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
            Assert.Equal(new[] { "admin" }, names());

            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                list.Items[0].Selected = true;
                // With admin the only doctor, delete is refused without asking for a password;
                // this gives the first message below.
                Ui.Call(admin, "btnDelete_Click", null, EventArgs.Empty);
                With<NewDoct>(() => Ui.Call(admin, "btnNew_Click", null, EventArgs.Empty), nd =>
                {
                    // Inputs in order: a name with a hyphen, eleven letters, six Chinese
                    // characters, unequal passwords, then a valid doctor Li with password pw. Each
                    // of the first four gives one message.
                    foreach (string[] input in new[] { new[] { "Li-1", "a", "a" }, new[] { "abcdefghijk", "a", "a" }, new[] { "李医生丁一二", "a", "a" }, new[] { "Li", "a", "b" }, new[] { "Li", "pw", "pw" } })
                    {
                        Control<TextBox>(nd, "txtName").Text = input[0];
                        Control<TextBox>(nd, "txtPwd1").Text = input[1];
                        Control<TextBox>(nd, "txtPwd2").Text = input[2];
                        Ui.Call(nd, "btnOK_Click", null, EventArgs.Empty);
                    }
                });
                Assert.Equal(new[] { "admin", "Li" }, names());
                Assert.Equal("pw", doctors.GetPassword("Li"));

                list.Items[1].Selected = true;
                With<EditDoct>(() => Ui.Call(admin, "btnEdit_Click", null, EventArgs.Empty), ed =>
                {
                    // The new password is typed twice; the old password is first wrong, which
                    // gives a message, and then right.
                    Control<TextBox>(ed, "txtPwd1").Text = Control<TextBox>(ed, "txtPwd2").Text = "new";
                    Control<TextBox>(ed, "txtPassword").Text = "wrong";
                    Ui.Call(ed, "btnOK_Click", null, EventArgs.Empty);
                    Control<TextBox>(ed, "txtPassword").Text = "pw";
                    Ui.Call(ed, "btnOK_Click", null, EventArgs.Empty);
                });
                Assert.Equal("new", doctors.GetPassword("Li"));

                // deleting asks the logged-in doctor's password; the logged-in doctor stays
                foreach (Tuple<int, string> step in new[] { Tuple.Create(1, "new"), Tuple.Create(0, "123456"), Tuple.Create(1, "123456") })
                {
                    list.Items[step.Item1].Selected = true;
                    With<frmPwd>(() => Ui.Call(admin, "btnDelete_Click", null, EventArgs.Empty), fp =>
                    {
                        Control<TextBox>(fp, "txtPwd").Text = step.Item2;
                        Control<Button>(fp, "btnOK").PerformClick();
                    });
                }
                Assert.Equal(new[] { "不允许删除最后一个医生用户！", "无效的医生姓名！", "医生姓名过长！", "医生姓名过长！", "两次密码输入不一致！", "原始密码不正确！", "密码不正确！", "不允许删除登录用户!" }, boxes.Texts);
            }
            Assert.Equal(new[] { "admin" }, names());
            // A deleted doctor has no password, so GetPassword gives null.
            Assert.Null(doctors.GetPassword("Li"));
            admin.Close();
        }

        private string PrintedReport(out string path)
        {
            // The empty-message check runs after the Printing dialog has closed, still inside the
            // same call. The report is rendered to PDF and decoded as UTF-8 only so that plain
            // text can be searched for in it.
            string report = null, file = null;
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            With<Printing>(() => { Ui.Call(view, "printToolStripMenuItem_Click", null, EventArgs.Empty); Assert.Empty(boxes.Texts); }, printing =>
            {
                LocalReport local = Ui.Get<ReportViewer>(printing, "reportViewer1").LocalReport;
                string mime, encoding, ext;
                string[] streams;
                Warning[] warnings;
                file = Path.GetFileName(local.ReportPath);
                report = Encoding.UTF8.GetString(local.Render("PDF", null, out mime, out encoding, out ext, out streams, out warnings));
            });
            path = file;
            return report;
        }

        [Fact]
        public void PrintShowsOneAndTwoImagesInTheConfiguredModeAndPrintSettingsChangeIt()
        {
            int pk = AddPatient("A1", "Li", new DateTime(1970, 1, 1), DateTime.Now);
            AddImage(pk, 0);
            AddImage(pk, 1);
            view.Pk_ptId = pk;
            view.InitializeFlowLayoutPanel1(pk);
            MyPictureBox[] boxes = view.flowLayoutPanel1.Controls.Cast<MyPictureBox>().ToArray();
            string file;

            // One selected image prints with Report1 and leaves a 616 by 616 crop in 1.jpg, white
            // at the corner and black at the centre.
            boxes[0].IsSelected = true;
            string report = PrintedReport(out file);
            Assert.Equal("Report1.rdlc", file);
            Assert.Contains("姓名：Li", report);
            using (Bitmap cropped = new Bitmap(Path.Combine(Application.StartupPath, "1.jpg")))
            {
                Assert.Equal(new Size(616, 616), cropped.Size);
                Assert.Equal(Color.White.ToArgb(), cropped.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), cropped.GetPixel(308, 308).ToArgb());
            }

            // With both images selected, the two-image report is used, labelled with both eye
            // marks.
            boxes[1].IsSelected = true;
            report = PrintedReport(out file);
            Assert.Equal("Report2.rdlc", file);
            Assert.Contains("OS", report);
            Assert.Contains("OD", report);
            Assert.Contains("Hospital", report);

            With<ImagingWorkstation.SystemConfig.PrintConfig>(() => Ui.Call(view, "barButtonPrintConfig_ItemClick", null, null), settings =>
            {
                // Template index 1 and a hospital name are saved through the settings dialog; the
                // next print uses Report3 and shows the name.
                Control<ComboBox>(settings, "cbTemplate").SelectedIndex = 1;
                Control<TextBox>(settings, "txtHospital").Text = "City Eye Hospital";
                Control<Button>(settings, "btnOK").PerformClick();
            });
            report = PrintedReport(out file);
            Assert.Equal("Report3.rdlc", file);
            Assert.Contains("City Eye Hospital", report);
        }

        [Fact]
        public void AboutShowsTheNameAndVersion()
        {
            // The label is the program title, a newline, and the version read from the assembly at
            // run time.
            With<ImagingWorkstation.SystemConfig.frmAbout>(() => Ui.Call(view, "btnAbout_ItemClick", null, null), about =>
                Assert.Equal("眼底图像工作站\n版本 " + typeof(ImageListView).Assembly.GetName().Version, Control<Label>(about, "lblAbout").Text));
        }

        [Fact]
        public void IdCardIsReadIntoANewRecordOnTheMainScreenAndInPatientEdit()
        {
            string card = Path.Combine(Dir, "card.txt");
            // The card file holds key=value lines; Sex=2 is expected to show as female and Birth
            // as year, month and day.
            File.WriteAllText(card, "Name=王小明\nSex=2\nNation=01\nBirth=19800517\nAddress=北京市海淀区\nID=110108198005171234\n");
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                PatientEdit pe = new PatientEdit();
                // A path that does not exist makes both the main view and PatientEdit show the
                // unreadable-card message, one each.
                Environment.SetEnvironmentVariable("SDTAPI_CARD", card + ".none");
                Ui.Call(view, "barImport_Click", null, EventArgs.Empty);
                Ui.Call(pe, "btnInfo_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "身份证信息无法识别,请重新连接！", "身份证信息无法识别,请重新连接！" }, boxes.Texts);

                Environment.SetEnvironmentVariable("SDTAPI_CARD", card);
                Ui.Call(view, "btnNew_ItemClick", null, null);
                Ui.Call(view, "barImport_Click", null, EventArgs.Empty);
                Assert.Equal("王小明", Ui.Get<TextBox>(view, "textBoxName").Text);
                Assert.True(Ui.Get<RadioButton>(view, "radioButtonFemale").Checked);
                Assert.Equal(new DateTime(1980, 5, 17), Ui.Get<DevExpress.XtraEditors.DateEdit>(view, "dtEdit").DateTime);
                Assert.StartsWith("北京市海淀区", Ui.Get<TextBox>(view, "textBoxAddress").Text);
                // The patient ID box gets a 14-digit number starting with 20, not the card's ID
                // number.
                Assert.Matches("^20[0-9]{12}$", Ui.Get<TextBox>(view, "textBoxId").Text);

                Ui.Call(pe, "btnInfo_Click", null, EventArgs.Empty);
                Assert.Equal("王小明", Ui.Get<TextBox>(pe, "txtName").Text);
                Assert.True(Ui.Get<RadioButton>(pe, "radioWoman").Checked);
                Assert.Equal(new DateTime(1980, 5, 17), Ui.Get<DevExpress.XtraEditors.DateEdit>(pe, "dtEdit").DateTime);
                // The successful reads add no message to the two from the failed ones.
                Assert.Equal(2, boxes.Texts.Count);
            }
        }

        [Fact]
        public void BarcodeLabelIsPreviewedAfterAddingAPatientInBarcodeMode()
        {
            // Barcode mode is switched on in the config before the list is opened.
            view.WriteConfigXml("ParamConfig/BarcodeMode", "True");
            PatientView pv = List();
            string shown = null;
            With<PatientEdit>(() => Ui.Call(pv, "btnItemAdd_ItemClick", null, null), pe =>
            {
                Fill(pe, "B2", "Wang");
                // The nested With catches the preview that the submit shows while the edit form's
                // own With is still waiting on it.
                With<Form>(() => Ui.Call(pe, "btnSubmit_Click", null, EventArgs.Empty),
                    preview => shown = preview.Text + "|" + preview.Controls[0].Text, f => f.Text.StartsWith("Print preview"));
            });
            // The preview's query names key 1, since the new patient is the first in the empty
            // database.
            Assert.Equal("Print preview - Patient barcode label|Template: Patient barcode label\n\nQuery: select * from dbo.patient where pk_pt =1", shown);
        }
    }
}
