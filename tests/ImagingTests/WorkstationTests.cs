/*
 * Drives the program's login window and main patient screen through their private handlers, each
 * test getting fresh files and database from Workstation, since xUnit builds a new instance per
 * test. Helpers open a main screen owned by a throwaway form, write blank JPEGs of chosen sizes
 * into Dir, query tables through the shared connection, and fill a new patient record with
 * pictures as the import adds them. Message boxes are answered by MessageBoxes and their texts
 * compared in order. Tests that save images under HFCData2 delete those files themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ImagingApp;
using ImagingWorkstation;
using ImagingWorkstation.SampleCode;
using Xunit;

namespace ImagingTests
{
    // The program keeps one database connection and one Config.xml: the tests run in turn.
    public class WorkstationTests : Workstation
    {
        /// <summary>
        /// Count feeds Image's file names, so pictures made after each Open get different names.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();

        private ImageListView Open()
        {
            ImageListView view = new ImageListView("admin");
            // Each call adds two forms, raising forms.Count by 2;
            // QuitAsksAndSavesAChangedRecordFirst checks this owner is disposed when the screen
            // closes.
            view.Owner = new Form();
            forms.Add(view.Owner);
            forms.Add(view);
            return view;
        }

        private string Image(int width, int height)
        {
            // Name built from forms.Count and the last digit of the width; with no forms yet, 1824
            // gives "202001011200004OD.jpg" and 2336 gives "202001011200006OD.jpg".
            string file = Path.Combine(Dir, "2020010112000" + forms.Count + (width % 10) + "OD.jpg");
            // Pixels stay at their default; only the size varies between tests.
            using (Bitmap bmp = new Bitmap(width, height)) bmp.Save(file, ImageFormat.Jpeg);
            return file;
        }

        private static DataTable Rows(string sql)
        {
            DataAccessSql db = DataAccessSql.Instance();
            db.Open();
            // Close sits in finally so the connection is released even when the query throws,
            // letting later steps alter tables.
            try { return db.ExeSqlForDataTable(sql); }
            finally { db.Close(); }
        }

        private static void Save(ImageListView view)
        {
            // The handler is called with null sender and null event arguments, matching its two
            // parameters.
            Ui.Call(view, "btnSave_ItemClick", null, null);
        }

        // A new record typed in, with the pictures added as the import adds them.
        private ImageListView NewPatient(string id, params string[] files)
        {
            ImageListView view = Open();
            Ui.Call(view, "btnNew_ItemClick", null, null);
            Ui.Get<TextBox>(view, "textBoxName").Text = "Wang";
            Ui.Get<TextBox>(view, "textBoxId").Text = id;
            Ui.Get<DevExpress.XtraEditors.DateEdit>(view, "dtEdit").DateTime = new DateTime(1970, 3, 4);
            // The list is created only when the New handler left it null, so pictures append to
            // any list already there.
            if (view.AddedImagesList == null) view.AddedImagesList = new List<IMAGE>();
            foreach (string file in files)
            {
                MyPictureBox pb = (MyPictureBox)Ui.Call(view, "CreateMyPictureBox");
                ImageListView.LoadPictureBoxImage(pb, file);
                pb.mEyeType = 1;
                // Until a save, ig_RelativePath holds the full temp path; eye type starts at 1 on
                // both picture and record, the value the rEye handler sets in
                // EyeAndNoteOfAnUnsavedImageGoToItsOwnRecord.
                view.AddedImagesList.Add(new IMAGE { ig_FileName = Path.GetFileName(file), ig_RelativePath = file, ig_Eyetype = 1, ig_ArchiveDate = DateTime.Now, ig_ImageNote = "" });
                view.flowLayoutPanel1.Controls.Add(pb);
            }
            return view;
        }

        private void Close(ImageListView view)
        {
            // Cleared before closing; QuitAsksAndSavesAChangedRecordFirst closes without clearing
            // it and gets the quit question.
            Ui.Set(view, "bQuitConfirm", false);
            view.Close();
            view.Dispose();
        }

        [Fact]
        public void LoginWindowOpensInTheConfiguredLanguage()
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(Application.StartupPath, "Config.xml"));
            // The expected title below holds only while the copied Config.xml names zh-CN.
            string lang = config.SelectSingleNode("ParamConfig/Language").InnerText;
            Language(lang);
            using (LoginNew login = new LoginNew(lang))
            {
                Assert.Equal("医生登录", login.Text);
                Assert.Equal(new object[] { "admin" }, Ui.Get<ComboBox>(login, "cmbDoctor").Items.Cast<object>().ToArray());
            }
        }

        [Fact]
        public void LoginRefusesAWrongPasswordAndOpensTheMainScreen()
        {
            LoginNew login = new LoginNew("zh-CN");
            login.Show();
            TextBox pwd = Ui.Get<TextBox>(login, "txtPwd");
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                // The first click has an empty password and the second a wrong one; each yields
                // one message, so two texts arrive in that order.
                Ui.Call(login, "btnLogin_Click", null, EventArgs.Empty);
                pwd.Text = "654321";
                Ui.Call(login, "btnLogin_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "请输入密码！", "密码不正确！" }, boxes.Texts);
            }
            Assert.Empty(login.OwnedForms);
            pwd.Text = "123456";
            Ui.Call(login, "btnLogin_Click", null, EventArgs.Empty);
            // A correct password opens exactly one owned ImageListView and hides the login window;
            // closing that view disposes the login too.
            ImageListView view = Assert.IsType<ImageListView>(Assert.Single(login.OwnedForms));
            Assert.False(login.Visible);
            Close(view);
            Assert.True(login.IsDisposed);
        }

        [Fact]
        public void MainScreenOpensWithTheLastPatient()
        {
            ImageListView empty = Open();
            // A fresh database has no patient, so the screen opens blank.
            Assert.Equal("", Ui.Get<TextBox>(empty, "textBoxName").Text);
            Assert.Empty(empty.flowLayoutPanel1.Controls);
            foreach (string name in new[] { "Li", "Zhao" })
            {
                int pk = (int)Manager.Instance.GetPK("patient");
                // Nine values in column order, the first being the key from GetPK; Zhao is added
                // last.
                DBMgr.Instance().AddPatientEntry(new object[] { pk.ToString(), "ID" + name, name, "女", "1980-01-02", "", "", "", DateTime.Now.ToShortDateString() });
            }
            // A screen opened afterwards shows the most recently added patient.
            Assert.Equal("Zhao", Ui.Get<TextBox>(Open(), "textBoxName").Text);
        }

        [Fact]
        public void NewPatientIsStoredWithItsImagesUnderHFCData2()
        {
            // Ticks modulo 10^9 gives up to nine digits, e.g. "T123456789", so reruns rarely
            // clash.
            string id = "T" + DateTime.Now.Ticks % 1000000000;
            ImageListView view = NewPatient(id, Image(1824, 1368));
            Save(view);
            DataTable patient = Rows("select pk_pt, pt_Name from patient where pt_PatientID = '" + id + "'");
            Assert.Equal("Wang", ((DataRow)Assert.Single(patient.Rows))[1]);
            // Single over the whole images table: the one saved picture is the only image row.
            string stored = (string)((DataRow)Assert.Single(Rows("select ig_RelativePath from images").Rows))[0];
            Assert.Contains("HFCData2", stored);
            // The stored folder ends with ID then name, e.g. ...\T123456789Wang.
            Assert.EndsWith(id + "Wang", Path.GetDirectoryName(stored.Replace('\\', '/')));
            Assert.True(File.Exists(stored));
            // Removes the patient folder; new parent folders under HFCData2 go in
            // Workstation.Dispose.
            Directory.Delete(Path.GetDirectoryName(stored.Replace('\\', '/')), true);
        }

        [Fact]
        public void SaveShowsTheMessageOfEachBadInput()
        {
            ImageListView view = NewPatient("A1");
            Save(view);
            // A second record with the ID already stored, so the last save below must fail on
            // duplication.
            view = NewPatient("A1");
            TextBox name = Ui.Get<TextBox>(view, "textBoxName"), tel = Ui.Get<TextBox>(view, "textBoxTel"), address = Ui.Get<TextBox>(view, "textBoxAddress");
            DevExpress.XtraEditors.DateEdit birth = Ui.Get<DevExpress.XtraEditors.DateEdit>(view, "dtEdit");
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                // Each line breaks one field, saves, then restores it, so every save fails on that
                // field alone: empty name, empty ID, birth date two days ahead, 16-digit
                // telephone, 251-character address.
                name.Text = ""; Save(view); name.Text = "Wang";
                Ui.Get<TextBox>(view, "textBoxId").Text = ""; Save(view); Ui.Get<TextBox>(view, "textBoxId").Text = "A1";
                birth.DateTime = DateTime.Now.AddDays(2); Save(view); birth.DateTime = new DateTime(1970, 1, 1);
                tel.Text = new string('1', 16); Save(view); tel.Text = "";
                address.Text = new string('a', 251); Save(view); address.Text = "";
                // All fields valid now, so only the duplicate ID is reported.
                Save(view);
                Assert.Equal(new[] { "姓名不能为空！", "ID不能为空！", "出生日期无效！正常范围：（1753/1/1-9999/12/31）", "电话号码过长！", "地址信息太长！", "对不起，该ID号已被占用，请重新输入！" }, boxes.Texts);
            }
            Assert.Single(Rows("select * from patient").Rows);
        }

        [Fact]
        public void ImportTakesOnlyImagesOfTheDeviceWidths()
        {
            ImageListView view = Open();
            view.Show();
            // An empty patient object is set before importing.
            view.mPatient = new PATIENT();
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                // The 800-pixel width is refused with the one message checked below; the 2336
                // width is accepted without a message.
                Ui.Call(view, "LoadWifiImportedImage", Image(800, 600));
                Ui.Call(view, "LoadWifiImportedImage", Image(2336, 1752));
                Assert.Equal(new[] { "图片尺寸不正确，请重新选择！" }, boxes.Texts);
            }
            Assert.Single(view.flowLayoutPanel1.Controls);
        }

        [Fact]
        public void EyeNoteAndDeletionLastAfterSavingAndReopening()
        {
            // Image names are made before NewPatient opens a screen, so both use forms.Count 0 and
            // differ by their width digit.
            ImageListView view = NewPatient("B2", Image(1824, 1368), Image(2336, 1752));
            Save(view);
            MyPictureBox first = (MyPictureBox)view.flowLayoutPanel1.Controls[0], second = (MyPictureBox)view.flowLayoutPanel1.Controls[1];
            first.IsSelected = true;
            // The lEye handler acts on the selected picture, marking it with eye type 0.
            Ui.Call(view, "lEyeToolStripMenuItem_Click", null, EventArgs.Empty);
            // The note form gets the stored image record, read by the id the first save assigned.
            FormNote note = new FormNote(view, DBMgr.Instance().ReadImageByImgID(first.mImageId), first, 0);
            Ui.Get<TextBox>(note, "txtNote").Text = "drusen";
            Ui.Call(note, "btnOK_Click", null, EventArgs.Empty);
            // The second save stores the eye type and note; the deletion that follows is answered
            // with the dialog's "是" button.
            Save(view);
            second.IsSelected = true;
            using (new MessageBoxes("是")) Ui.Call(view, "DeleteToolStripMenuItem_Click", null, EventArgs.Empty);

            // Reopening shows the latest patient, whose only remaining picture must keep eye type
            // 0 and its note.
            ImageListView reopened = Open();
            MyPictureBox shown = (MyPictureBox)Assert.Single(reopened.flowLayoutPanel1.Controls.Cast<Control>());
            Assert.Equal(0, shown.mEyeType);
            Assert.Equal("drusen", shown.mImageNote);
            // Removes the saved image files; their folders go in Workstation.Dispose.
            foreach (IMAGE img in reopened.ImgListDB) File.Delete(img.ig_RelativePath);
        }

        [Fact]
        public void EyeAndNoteOfAnUnsavedImageGoToItsOwnRecord()
        {
            string first = Image(1824, 1368), second = Image(2336, 1752);
            ImageListView view = NewPatient("E5", first, second);
            view.Show();
            MyPictureBox clicked = (MyPictureBox)view.flowLayoutPanel1.Controls[1];
            ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(view, "oneImgContextMenuStrip");
            // Stands in for opening the context menu on the second picture; the handlers below
            // change only that picture's record.
            Ui.Set(menu, "source_control", clicked); // the picture the menu was opened on
            // Only index 1 changes, from 1 to 0, then rEye sets it back to 1.
            Ui.Call(view, "lEyeToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { 1, 0 }, view.AddedImagesList.Select(i => i.ig_Eyetype));
            Ui.Call(view, "rEyeToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { 1, 1 }, view.AddedImagesList.Select(i => i.ig_Eyetype));
            Ui.Call(view, "noteToolStripMenuItem_Click", null, EventArgs.Empty);
            // The note handler shows a FormNote; the last one opened is taken.
            FormNote note = Application.OpenForms.OfType<FormNote>().Last();
            Ui.Get<TextBox>(note, "txtNote").Text = "cotton";
            Ui.Call(note, "btnOK_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "", "cotton" }, view.AddedImagesList.Select(i => i.ig_ImageNote));
            // Paths are still the temp files, since nothing was saved.
            Assert.Equal(new[] { first, second }, view.AddedImagesList.Select(i => i.ig_RelativePath));
        }

        [Fact]
        public void AFailedSaveKeepsTheRecordAndItsImagesUnsaved()
        {
            ImageListView view = NewPatient("D4", Image(1824, 1368));
            DataAccessSql db = DataAccessSql.Instance();
            db.Open();
            // With the table renamed, saving the new patient fails.
            db.ExeSql("alter table patient rename to patient_old");
            db.Close();
            using (new MessageBoxes("OK")) Save(view);
            // A failed save adds no image rows, keeps the unsaved picture list and leaves the
            // fields editable.
            Assert.Empty(Rows("select * from images").Rows);
            Assert.Single(view.AddedImagesList);
            Assert.True(Ui.Get<TextBox>(view, "textBoxName").Enabled);

            db.Open();
            db.ExeSql("alter table patient_old rename to patient");
            db.Close();
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                // With the table back the same record saves without any message.
                Save(view);
                Assert.Empty(boxes.Texts);
            }
            int pk = Convert.ToInt32(((DataRow)Assert.Single(Rows("select pk_pt from patient").Rows))[0]);

            db.Open();
            // The trigger aborts every update of patient, so the next save, now an update of the
            // stored record, fails.
            db.ExeSql("create trigger refuse_update before update on patient begin select raise(abort, 'disk full'); end");
            db.Close();
            Ui.Get<TextBox>(view, "textBoxName").Text = "Qian";
            using (new MessageBoxes("OK")) Save(view);
            Assert.True(Ui.Get<TextBox>(view, "textBoxName").Enabled);
            db.Open();
            db.ExeSql("drop trigger refuse_update");
            db.Close();
            // The image row from the successful save remains linked to the patient key; its file
            // is deleted here.
            string stored = (string)((DataRow)Assert.Single(Rows("select ig_RelativePath from images where pk_pt = " + pk).Rows))[0];
            File.Delete(stored);
        }

        [Fact]
        public void ASaveRefusedByItsChecksKeepsTheRecordOnScreen()
        {
            ImageListView view = NewPatient("F6", Image(1824, 1368));
            view.Show();
            Save(view);
            TextBox name = Ui.Get<TextBox>(view, "textBoxName");
            // 21 characters, one more than the name check accepts in this test.
            name.Text = new string('a', 21);
            using (MessageBoxes boxes = new MessageBoxes("Yes"))
            {
                // New asks to save the old record; the Yes answer triggers a save that fails the
                // name length check, so the name and the one picture stay on screen.
                Ui.Call(view, "btnNew_ItemClick", null, null);
                Assert.Equal(new string('a', 21), name.Text);
                Assert.Single(view.flowLayoutPanel1.Controls);
                // Each CheckSave asks whether to save changes; with the long name it then shows
                // the length message and returns false, giving the second pair of texts; with
                // "Zhou" it saves and returns true, adding only the question.
                Assert.False((bool)Ui.Call(view, "CheckSave"));
                name.Text = "Zhou";
                Assert.True((bool)Ui.Call(view, "CheckSave"));
                Assert.Equal(new[] { "确定保存旧病历吗？", "病人姓名过长！", "需要保存修改的信息吗", "病人姓名过长！", "需要保存修改的信息吗" }, boxes.Texts);
            }
            // The update replaced the name instead of adding a row.
            Assert.Equal("Zhou", ((DataRow)Assert.Single(Rows("select pt_Name from patient").Rows))[0]);
            foreach (IMAGE img in view.ImgListDB) File.Delete(img.ig_RelativePath);
        }

        [Fact]
        public void APatientListThatCannotBeReadOpensAnEmptyScreen()
        {
            DataAccessSql db = DataAccessSql.Instance();
            db.Open();
            // Without the patient table, reading the list fails when the screen opens; the
            // resulting box is answered.
            db.ExeSql("drop table patient");
            db.Close();
            using (new MessageBoxes("OK"))
            {
                ImageListView view = Open();
                Assert.Equal("", Ui.Get<TextBox>(view, "textBoxName").Text);
                view.backWithNull();
            }
        }

        [Fact]
        public void ImageBrightnessWeighsTheThreeColours()
        {
            ImageListView view = Open();
            using (Bitmap colour = new Bitmap(4, 4))
            using (Bitmap dark = new Bitmap(4, 4, PixelFormat.Format24bppRgb))
            {
                // A uniform 4x4 colour of (200, 100, 50) must give 125, which the plain mean of
                // about 117 would not.
                using (Graphics g = Graphics.FromImage(colour)) g.Clear(Color.FromArgb(200, 100, 50));
                Assert.Equal(125, Ui.Call(view, "CalcImageHuidu", colour));
                // A new 24-bit bitmap is all zero, so its average intensity is 0.
                Assert.Equal(0, Ui.Call(view, "GetAvgIntensity", dark));
            }
        }

        [Fact]
        public void TheWifiStateIsShownFromTheWindowsThread()
        {
            ImageListView view = Open();
            view.Show();
            List<int> threads = new List<int>();
            DevExpress.XtraBars.BarItem wifi = Ui.Get<DevExpress.XtraBars.BarItem>(view, "barBtnSelectWifi");
            EventHandler changed = (s, e) => { lock (threads) threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId); };
            // Changed is not public, so its add accessor is invoked through reflection to record
            // which thread raises it.
            typeof(DevExpress.XtraBars.BarItem).GetEvent("Changed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetAddMethod(true).Invoke(wifi, new object[] { changed });
            DateTime end = DateTime.Now.AddSeconds(1.5);
            // Pumps messages for 1.5 s so updates queued for the UI thread are delivered.
            while (DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            lock (threads)
            {
                // At least one change must arrive, and every change on the test's own thread,
                // which is the UI thread here.
                Assert.NotEmpty(threads);
                Assert.All(threads, t => Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, t));
            }
        }

        [Fact]
        public void DiagnosisIsPickedFromTheList()
        {
            ImageListView view = Open();
            view.Show();
            ListBox list = Ui.Get<ListBox>(view, "diagnoseList");
            // A double-click 2 pixels inside the third item's top-left corner selects index 2.
            Rectangle item = list.GetItemRectangle(2);
            Ui.Call(view, "listBox1_MouseDoubleClick", list, new MouseEventArgs(MouseButtons.Left, 2, item.X + 2, item.Y + 2, 0));
            Assert.Equal(ImageListView.diagList_CHN[2], Ui.Get<TextBox>(view, "textBoxDiag").Text);
        }

        [Fact]
        public void LanguageChoiceIsWrittenAndTakesEffectAtTheNextStart()
        {
            ImageListView view = Open();
            using (MessageBoxes boxes = new MessageBoxes("OK"))
            {
                // The English button writes the choice to Config.xml and shows one message.
                Ui.Call(view, "barButtonENLang_ItemClick", null, null);
                Assert.Equal(new[] { "语言设置生效，请重新启动程序！" }, boxes.Texts);
            }
            Assert.Equal("en-US", view.ReadConfigXml("ParamConfig/Language"));
            // The new language applies only once culture is switched again, as at the next start.
            Language("en-US");
            using (LoginNew login = new LoginNew("en-US")) Assert.Equal("Doctor login", login.Text);
        }

        [Fact]
        public void QuitAsksAndSavesAChangedRecordFirst()
        {
            ImageListView view = NewPatient("C3");
            view.Show();
            Form owner = view.Owner;
            using (MessageBoxes boxes = new MessageBoxes("Yes"))
            {
                // Closing an unsaved changed record asks only the quit question; Yes saves the
                // record and disposes the owner.
                view.Close();
                Assert.Equal(new[] { "确定退出软件吗？" }, boxes.Texts);
            }
            Assert.True(owner.IsDisposed);
            Assert.Equal("C3", ((DataRow)Assert.Single(Rows("select pt_PatientID from patient").Rows))[0]);
        }
    }
}
