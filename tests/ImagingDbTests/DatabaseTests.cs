/*
 * Tests the Jet database layer through DBMgr, Manager.GetPK and DataAccessSql, on a fresh database
 * for each test. xUnit makes a new class instance for each test, so the constructor builds a new
 * folder, copies the schema and initializes the shared connection. Dispose closes the connection,
 * restores the culture and deletes the folder. Rows are added with the same object arrays the
 * forms pass, keys come from GetPK before each insert, and dates are written as short date text of
 * the current culture. Several tests switch to zh-CN to check that stored dates and date filters
 * still read correctly.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using ImagingApp;
using ImagingWorkstation.SampleCode;
using Xunit;

namespace ImagingDbTests
{
    // DataAccessSql is the program's one connection, so all database tests sit in one class and run in turn.
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// A random folder name keeps each test's database apart from the others and from earlier
        /// runs.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "imgdb" + Guid.NewGuid().ToString("N"));
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public DatabaseTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "schema.sql"), Path.Combine(dir, "Data", "schema.sql"));
            // en-US makes ToShortDateString write month/day/year in the rows the helpers add.
            SetCulture("en-US");
            // the connection string as Program.Main builds it; ExamDB.mdb is made from schema.sql
            DataAccessSql.Initialize("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + "\\Data\\ExamDB.mdb");
        }

        public void Dispose()
        {
            // Closing first means the database file is not held open when the folder is deleted.
            DataAccessSql.Instance().Close();
            Thread.CurrentThread.CurrentCulture = culture;
            Directory.Delete(dir, true);
        }

        private static void SetCulture(string name)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
        }

        // the row as ImageListView.InsertPatientInfo and PatientEdit.InsertPatientInfo give it
        private static int AddPatient(string id, string name, string gender, DateTime birth, DateTime archived)
        {
            // GetPK returns the next free key: 1 on an empty table, and 4 after three images.
            int pk = (int)Manager.Instance.GetPK("patient");
            // Array order: key, patient ID, name, gender, birth date, phone, address, note,
            // archive date.
            DBMgr.Instance().AddPatientEntry(new object[] { pk.ToString(), id, name, gender, birth.ToShortDateString(), "555", "Road 1", "note " + id, archived.ToShortDateString() });
            return pk;
        }

        // ImageListView.InsertPatientImage
        private static int AddImage(int pkPt, string file)
        {
            int pk = (int)Manager.Instance.GetPK("images");
            // Array order: key, patient key, eye type, time, note, file name, relative path;
            // DeleteImagebyRelativePath matches on the relative path.
            DBMgr.Instance().AddImageEntry(new object[] { pk.ToString(), pkPt.ToString(), "0", DateTime.Now.ToString(), "", file, "/data/" + file });
            return pk;
        }

        [Fact]
        public void PatientIsAddedEditedAndReadBack()
        {
            Assert.Equal(1, AddPatient("A1", "Li Lei", "男", new DateTime(1980, 5, 17), DateTime.Now));
            // pt_Diagnosis is the field written; the read-back below finds it as pt_Note.
            PATIENT added = new PATIENT { pk_pt = (int)Manager.Instance.GetPK("patient"), pt_PatientID = "B2", pt_Name = "Han", pt_Gender = "女",
                pt_BirthDate = new DateTime(1990, 1, 2), pt_Phone = "1", pt_Address = "a", pt_Diagnosis = "cataract", pt_ArchiveDate = DateTime.Now };
            Assert.Equal(2, added.pk_pt);
            DBMgr.Instance().AddPatientEntry(added);
            Assert.Equal("cataract", DBMgr.Instance().ReadPatientByID(2).pt_Note);

            PATIENT pt = DBMgr.Instance().ReadPatientByID(1);
            Assert.Equal("Li Lei", pt.pt_Name);
            Assert.Equal("note A1", pt.pt_Note);
            pt.pt_Name = "Li Ming";
            pt.pt_Diagnosis = "glaucoma";
            // A null address comes back as an empty string.
            pt.pt_Address = null;
            DBMgr.Instance().EditPatientEntry(pt);

            // read after a language switch: the stored dates are dates, not text of the old culture
            SetCulture("zh-CN");
            PATIENT read = DBMgr.Instance().ReadPatientByPtID("A1")[0];
            Assert.Equal(1, read.pk_pt);
            Assert.Equal("Li Ming", read.pt_Name);
            Assert.Equal("glaucoma", read.pt_Note);
            Assert.Equal("", read.pt_Address);
            Assert.Equal(new DateTime(1980, 5, 17), read.pt_BirthDate);
            Assert.Equal(1, DBMgr.Instance().ShowDataSrcNum("A1"));
            Assert.Equal(2, DBMgr.Instance().GetPatientList().Count);
        }

        [Fact]
        public void ImagesAreStoredChangedAndDeletedWithThePatient()
        {
            int pkPt = AddPatient("C3", "Wang", "男", new DateTime(1970, 3, 4), DateTime.Now);
            int first = AddImage(pkPt, "a.jpg");
            AddImage(pkPt, "b.jpg");
            AddImage(pkPt, "c.jpg");
            Assert.Equal(4, Manager.Instance.GetPK("images"));

            // ImageListView.UpdateImageInfo: the right eye and a note
            DBMgr.Instance().EditImageEntry(new object[] { "a.jpg", "/data/a.jpg", 1, "spot", first });
            IMAGE img = DBMgr.Instance().ReadImageByImgID(first);
            Assert.Equal(1, img.ig_Eyetype);
            Assert.Equal("spot", img.ig_ImageNote);
            Assert.Equal(pkPt, img.pk_pt);

            DBMgr.Instance().DeleteImagebyImgID(first);
            DBMgr.Instance().DeleteImagebyRelativePath("/data/b.jpg");
            Assert.Equal(new[] { "c.jpg" }, DBMgr.Instance().ReadImageByPkPt(pkPt).ConvertAll(i => i.ig_FileName));

            // Deleting the patient also removes its image rows, as ReadImageAll shows.
            DBMgr.Instance().DeleteByPK(pkPt);
            Assert.Empty(DBMgr.Instance().GetPatientList());
            Assert.Empty(DBMgr.Instance().ReadImageAll());
        }

        [Fact]
        public void TransactionIsRolledBackUnlessCommitted()
        {
            int pk = AddPatient("D4", "Zhao", "女", new DateTime(2000, 6, 7), DateTime.Now);
            DataAccessSql db = DataAccessSql.Instance();
            string delete = "Delete From patient Where pk_pt = " + pk;

            // A second Open, and a CommitTrans with no transaction begun, must both pass without
            // error.
            db.Open();
            db.Open();
            db.CommitTrans();
            db.BeginTrans();
            db.ExeSql(delete);
            Assert.True(db.InTransaction);
            db.RollbackTrans();
            Assert.False(db.InTransaction);
            db.BeginTrans();
            db.ExeSql(delete);
            // Closing with a transaction still open discards its delete, so the patient remains.
            db.Close();
            Assert.Single(DBMgr.Instance().GetPatientList());

            db.Open();
            db.BeginTrans();
            db.ExeSql(delete);
            db.CommitTrans();
            db.Close();
            Assert.Empty(DBMgr.Instance().GetPatientList());
        }

        // PatientView.Search's SQL as written
        private static DataTable Search(bool english, string id, string name, int combIndex)
        {
            // Age is the whole months between the birth month and now, divided by 12 and
            // truncated; the day is ignored. Born 30 years ago gives 360/12 = 30, and one month
            // later gives 359/12 = 29.9, so 29. Gender shows male for 男 and female otherwise, and
            // Images counts the patient's image rows.
            string strSelect = english
                ? "SELECT pt_PatientID AS ID, pt_Name AS Name, iif( pt_Gender='男', 'male', 'female') AS Gender, int((year(now) * 12 + month(now) -  year(pt_BirthDate) * 12  - month(pt_BirthDate)) / 12) AS Age, (select count(images.pk_pt) from images where images.pk_pt=patient.pk_pt) AS Images, pt_Phone AS Telephone,pt_Notes AS Diagnosis,pt_ArchiveDate AS CreateDate, pt_Address AS Address,PATIENT.pk_pt from patient where 1=1"
                : "SELECT pt_PatientID AS ID, pt_Name AS 姓名, pt_Gender AS 性别, int((year(now) * 12 + month(now) -  year(pt_BirthDate) * 12  - month(pt_BirthDate)) / 12) AS 年龄, (select count(images.pk_pt) from images where images.pk_pt=patient.pk_pt) AS 图片数量, pt_Phone AS 电话,pt_Notes AS 诊断信息,pt_ArchiveDate AS 建档日期, pt_Address AS 地址,pk_pt from patient where 1=1";
            if (id != "")
                strSelect += " AND pt_PatientID  LIKE '%" + id + "%'";
            if (name != "")
                strSelect += " AND pt_Name LIKE '%" + name + "%'";
            // Index 0 is never used, since combIndex 0 adds no filter; 1 to 6 are the last day,
            // week, month, 3 months, 6 months and year.
            DateTime[] since = { DateTime.MinValue, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(-7), DateTime.Now.AddMonths(-1),
                DateTime.Now.AddMonths(-3), DateTime.Now.AddMonths(-6), DateTime.Now.AddYears(-1) };
            if (combIndex > 0)
                strSelect += " AND cdate(pt_ArchiveDate) > '" + since[combIndex].ToShortDateString() + "'";
            DataTable dt = null;
            DBMgr.Instance().GetDatatable(strSelect, ref dt);
            return dt;
        }

        [Fact]
        public void PatientListSearchesByIdNameAndPeriod()
        {
            DateTime now = DateTime.Now;
            // The archive dates are today, 3 days, 20 days, 2, 4 and 9 months, and 2 years ago.
            // Each period therefore takes in one more of them, so period k finds k rows and period
            // 0 finds all 7.
            DateTime[] archived = { now, now.AddDays(-3), now.AddDays(-20), now.AddMonths(-2), now.AddMonths(-4), now.AddMonths(-9), now.AddYears(-2) };
            for (int i = 0; i < archived.Length; i++)
            {
                AddPatient("P" + i, "Name" + i, i == 0 ? "男" : "女", now.AddYears(-30).AddMonths(i), archived[i]);
            }
            // Patient key 1 is P0, the first patient added.
            AddImage(1, "a.jpg");
            AddImage(1, "b.jpg");

            for (int period = 0; period <= 6; period++)
            {
                Assert.Equal(period == 0 ? 7 : period, Search(true, "", "", period).Rows.Count);
            }
            DataRow row = Search(true, "P0", "", 0).Rows[0];
            Assert.Equal("male", row["Gender"]);
            // The numeric columns come back as long.
            Assert.Equal(30L, row["Age"]);
            Assert.Equal(2L, row["Images"]);
            Assert.Equal(29L, Search(true, "", "Name1", 0).Rows[0]["Age"]);

            SetCulture("zh-CN");
            // ID containing P, name containing Name3, archived in the last 3 months: only Name3,
            // archived 2 months ago, matches; the last-month period below excludes it.
            DataTable zh = Search(false, "P", "Name3", 4);
            Assert.Equal("女", zh.Rows[0]["性别"]);
            Assert.Equal(0L, zh.Rows[0]["图片数量"]);
            // Only the date part was stored, so the column equals the date without its time.
            Assert.Equal(archived[3].Date, zh.Rows[0]["建档日期"]);
            Assert.Empty(Search(false, "", "Name3", 3).Rows);
        }
    }
}
