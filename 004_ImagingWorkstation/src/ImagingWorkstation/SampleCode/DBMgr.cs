/*
 * Handles every read and write on the patient and images tables, and hands out one shared instance
 * of itself through Instance(). Each data method fetches the shared ImagingApp.DataAccessSql
 * object, opens it, runs its SQL (one statement, or two for the combined patient delete), and
 * closes it in a finally block, so no method leaves the connection open for the next caller.
 * Results come back either as DataTable objects or as PATIENT and IMAGE objects filled field by
 * field from column positions. Failure handling differs per method: some show a message box and
 * return null or nothing, some rethrow, and some drop the error and return an empty or default
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace ImagingWorkstation.SampleCode
{
    class DBMgr
    {
        /// <summary>
        /// Holds the shared instance built by Instance(); it stays null until the first call.
        /// </summary>
        private static DBMgr _instance = null;

        public DBMgr() { }
        /// <summary>
        /// 单件函数
        /// </summary>
        public static DBMgr Instance()
        {
            // The first call creates the object and every later call returns that same object.
            if (_instance != null)
            {
                return _instance;
            }
            else
            {
                // The assignment stores the new object in _instance and returns it in one
                // expression.
                return _instance = new DBMgr();
            }
        }

        /// <summary>
        /// Fills dt with the patient columns, with sqlCond appended directly after "where 1=1".
        /// Because 1=1 is always true, the caller can append zero or more clauses without tracking
        /// whether a where clause has started, but each clause must begin with a space and a
        /// joining keyword, e.g. " and patient.pt_Gender = 'F'". dt is assigned only when the query
        /// succeeds, so on failure it keeps whatever table the caller passed in.
        /// </summary>
        public void ShowDataSrc( string sqlCond , ref DataTable dt)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            try
            {
                dt = dataAccess.ExeSqlForDataTable(@"Select patient.pt_Name, patient.pt_PatientID, patient.pt_Gender, patient.pt_BirthDate, patient.pt_Phone, patient.pt_Address, patient.pt_Notes from patient where 1=1" + sqlCond);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("ShowDataSrc  " + ex.Message);
            }
            finally
            {
                dataAccess.Close();
            }
        }

        /// <summary>
        /// Runs the caller's whole SQL text unchanged, so sqlCond here is a complete statement, not
        /// a condition. As in ShowDataSrc, a failure shows a message box and leaves dt as it was.
        /// </summary>
        public void GetDatatable( string sqlCond , ref DataTable dt)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            try
            {
                dt = dataAccess.ExeSqlForDataTable(sqlCond);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetDatatable  " + ex.Message);
            }
            finally
            {
                dataAccess.Close();
            }
        }

        public void ShowDataSrc(string sqlCond)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            try
            {
                DataTable dt = dataAccess.ExeSqlForDataTable(@"Select patient.pt_Name, patient.pt_PatientID, patient.pt_Gender, patient.pt_BirthDate, patient.pt_Phone,patient.pt_Address, patient.pt_Notes from patient where 1=1" + sqlCond);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("ShowDataSrc  11  " + ex.Message);
            }
            finally
            {
                dataAccess.Close();
            }
        }

        /// <summary>
        /// 根据患者编号查找相同编号的数据
        /// </summary>
        /// <param name="pk_patientID"></param>
        public int ShowDataSrcNum(string pk_patientID)
        {
            // Counts the patient rows whose pt_PatientID equals the argument. For example, two
            // rows stored under the same ID return 2, and no match returns 0. Because users starts
            // at 0 and is only overwritten on success, a failed query (including a null argument,
            // whose ToString throws inside the try) also returns 0.
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            int users = 0;
            try
            {
                // The name in paraColName must match the @pt_PatientID placeholder in the SQL, and
                // paraValues holds its value at the same index.
                string[] paraColName = new string[] { "pt_PatientID" };
                object[] paraValues = new object[1];
                paraValues[0] = pk_patientID.ToString();

                DataTable dt = dataAccess.ExeSqlForDataTable(@"Select patient.pt_Name from patient where (pt_PatientID = @pt_PatientID)",
                                                            paraColName, paraValues);
                users = dt.Rows.Count;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("ShowDataSrcNum  " + ex.Message);
            }
            finally
            {
                dataAccess.Close();
            }
            return users;
        }

        /// <summary>
        /// 数据库：获取patient表的所有信息
        /// </summary>
        public List<PATIENT> GetPatientList()
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            // On success the list is returned even when it is empty. Only an exception replaces it
            // with null, so callers must handle both cases.
            List<PATIENT> ptList = new List<PATIENT>();
            try
            {
                // The loop below reads columns by index, so this select list fixes the mapping: 0
                // name, 1 patient ID, 2 gender, 3 birth date, 4 phone, 5 address, 6 notes, 7
                // archive date, 8 pk_pt. Reordering the columns here without changing the indexes
                // puts values into the wrong fields.
                DataTable dt = dataAccess.ExeSqlForDataTable(@"Select patient.pt_Name, patient.pt_PatientID, patient.pt_Gender, patient.pt_BirthDate, patient.pt_Phone, patient.pt_Address, patient.pt_Notes, patient.pt_ArchiveDate, patient.pk_pt from patient where 1=1");
                for(int i=0;i<dt.Rows.Count;i++)
                {
                    PATIENT pt = new PATIENT();
                    // The direct string casts throw InvalidCastException when a column holds NULL
                    // (DBNull). One such row sends control to the catch, and the whole result
                    // becomes null.
                    pt.pt_Name = (string)dt.Rows[i][0];
                    pt.pt_PatientID = (string)dt.Rows[i][1];
                    pt.pt_Gender = (string)dt.Rows[i][2];
                    // Dates are read as text and parsed back, so the stored text must be parseable
                    // under the current culture; otherwise FormatException ends the read.
                    pt.pt_BirthDate = DateTime.Parse(dt.Rows[i][3].ToString());
                    pt.pt_Phone = (string)dt.Rows[i][4];
                    pt.pt_Address = (string)dt.Rows[i][5];
                    pt.pt_Note = (string)dt.Rows[i][6];
                    pt.pt_ArchiveDate = DateTime.Parse(dt.Rows[i][7].ToString());
                    pt.pk_pt = Convert.ToInt32( dt.Rows[i][8].ToString() );
                    
                    ptList.Add(pt);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("GetPatientList  " + ex.Message);
                // Discards any rows already converted, so a failure is never returned as a partial
                // list.
                ptList = null;
            }
            finally
            {
                dataAccess.Close();
            }
            return ptList;
        }
        /// <summary>
        /// Loads one patient by primary key. It returns null when no row matches, because Rows[0]
        /// on an empty table throws and the catch returns null. It also returns null when a column
        /// cannot be converted.
        /// </summary>
        public PATIENT ReadPatientByID(int pk_pt)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            try
            {
                string[] paraColName = new string[] { "pk_pt" };
                object[] paraValues = new object[1];
                paraValues[0] = pk_pt.ToString();

                // pk_pt is not in this select list, since the key is already known. The indexes
                // below therefore stop at 7 (archive date).
                DataTable dt = dataAccess.ExeSqlForDataTable(@"Select patient.pt_Name, patient.pt_PatientID, patient.pt_Gender, patient.pt_BirthDate, patient.pt_Phone, patient.pt_Address, patient.pt_Notes, patient.pt_ArchiveDate from patient where (patient.pk_pt = @pk_pt)",paraColName, paraValues);
                PATIENT pt = new PATIENT();

                pt.pt_Name = (string)dt.Rows[0][0];
                pt.pt_PatientID = (string)dt.Rows[0][1];
                pt.pt_Gender = (string)dt.Rows[0][2];
                pt.pt_BirthDate = DateTime.Parse(dt.Rows[0][3].ToString());
                pt.pt_Phone = (string)dt.Rows[0][4];
                pt.pt_Address = (string)dt.Rows[0][5];
                pt.pt_Note = (string)dt.Rows[0][6];
                pt.pt_ArchiveDate = DateTime.Parse(dt.Rows[0][7].ToString());
                // The key comes from the argument rather than the table, which is why the query
                // does not need to return it.
                pt.pk_pt = pk_pt;
                return pt;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("ReadPatientByID  " + ex.Message);
                // The finally block still runs Close before this null, or the pt above, reaches
                // the caller.
                return null;
            }
            finally
            {
                dataAccess.Close();
            }
        }
        /// <summary>
        /// Several rows can share a pt_PatientID (ShowDataSrcNum counts them), so every match is
        /// returned as a list. Each PATIENT carries its own pk_pt, so callers can tell the matches
        /// apart.
        /// </summary>
        public List<PATIENT> ReadPatientByPtID(string strPatientID)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            List<PATIENT> ptList = new List<PATIENT>();
            try
            {
                string[] paraColName = new string[] { "pt_PatientID" };
                object[] paraValues = new object[1];
                paraValues[0] = strPatientID;

                DataTable dt = dataAccess.ExeSqlForDataTable(@"Select patient.pt_Name, patient.pt_PatientID, patient.pt_Gender, patient.pt_BirthDate, patient.pt_Phone, patient.pt_Address, patient.pt_Notes, patient.pt_ArchiveDate, patient.pk_pt from patient where (patient.pt_PatientID = @pt_PatientID)", paraColName, paraValues);
                // Column indexes follow the same order as GetPatientList, with pk_pt at index 8.
                for(int i = 0; i < dt.Rows.Count; i++)
                {
                    PATIENT pt = new PATIENT();
                    pt.pt_Name = (string)dt.Rows[i][0];
                    pt.pt_PatientID = (string)dt.Rows[i][1];
                    pt.pt_Gender = (string)dt.Rows[i][2];
                    pt.pt_BirthDate = DateTime.Parse(dt.Rows[i][3].ToString());
                    pt.pt_Phone = (string)dt.Rows[i][4];
                    pt.pt_Address = (string)dt.Rows[i][5];
                    pt.pt_Note = (string)dt.Rows[i][6];
                    pt.pt_ArchiveDate = DateTime.Parse(dt.Rows[i][7].ToString());
                    pt.pk_pt = Convert.ToInt32(dt.Rows[i][8].ToString());
                    ptList.Add(pt);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("ReadPatientByPtID  " + ex.Message);
                // As in GetPatientList, any failure returns null rather than the rows read so far.
                ptList = null ;
            }
            finally
            {
                dataAccess.Close();
            }
            return ptList;
        }

        /// <summary>
        /// Returns the image rows of one patient into dt. The key is passed to the query as text.
        /// </summary>
        public void QueryImages(long lPatientPK,
                                     ref DataTable dt)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();

            try
            {
                string[] paraColName = new string[] { "pk_pt" };
                object[] paraValues = new object[1];
                paraValues[0] = lPatientPK.ToString();

                string strSQL = @"select images.ig_FileName, images.ig_RelativePath, images.ig_ArchiveDate, images.ig_Eyetype, images.ig_ImageNote, images.pk_ig from images where images.pk_pt = @pk_pt"; ;

                // Open is called inside the try here, unlike most methods, so a failure to open is
                // also swallowed by the empty catch.
                dataAccess.Open();

                // Any exception is dropped without a message, and dt keeps its previous value, so
                // the caller cannot tell a failure from an unchanged table.
                dt = dataAccess.ExeSqlForDataTable(strSQL,
                                                   paraColName,
                                                   paraValues);
            }
            catch (Exception)
            {

            }
            finally
            {
                dataAccess.Close();
            }
        }

        /// <summary>
        /// 根据传入page page 和主键值删除表中的patient和image的信息
        /// </summary>
        /// <param name="pk"></param>
        public void DeleteByPK( long pk)
        {
            // Removes a patient row and all of its image rows.
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();
            long pkvalue = pk;

            try
            {
                dataAccess.Open();
                // Both deletes run inside one transaction, and the commit comes only after the
                // second one. The patient row and its images are therefore meant to disappear
                // together.
                dataAccess.BeginTrans();

                // The key is a long, so its ToString output is only digits and an optional minus
                // sign when placed into the statement text.
                string strSQL = "Delete From patient Where pk_pt = " + pkvalue.ToString();
                dataAccess.ExeSql(strSQL);

                strSQL = "Delete From images Where pk_pt = " + pkvalue.ToString();
                dataAccess.ExeSql(strSQL);
                dataAccess.CommitTrans();
            }
            catch(Exception ex)
            {
                // A failure shows a message box and returns. Close in finally still runs after the
                // return.
                System.Windows.Forms.MessageBox.Show("DeleteByPK  "+ex.Message);
                return;
            }
            finally
            {
                dataAccess.Close();
            }
        }

        /// <summary>
        /// 功能：添加病患的基本信息
        /// </summary>
        /// <param name="objValues"></param>
        public void AddPatientEntry(object[] objValues)
        {
            // objValues must hold nine values in the order of strPara: pk_pt, pt_PatientID,
            // pt_Name, pt_Gender, pt_BirthDate, pt_Phone, pt_Address, pt_Notes, pt_ArchiveDate.
            // The catch reads indexes 0 to 8 to build its message.
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

            try
            {
                // The caller supplies pk_pt, so the key is chosen by the caller and not by this
                // insert.
                string strSQL = @"Insert into patient (pk_pt,pt_PatientID,pt_Name,pt_Gender,pt_BirthDate,pt_Phone,pt_Address,pt_Notes,pt_ArchiveDate) Values (@pk_pt,@pt_PatientID,@pt_Name,@pt_Gender,@pt_BirthDate,@pt_Phone,@pt_Address,@pt_Notes,@pt_ArchiveDate)";
                string[] strPara = new string[] { "pk_pt", "pt_PatientID", "pt_Name", "pt_Gender", "pt_BirthDate", "pt_Phone", "pt_Address", "pt_Notes", "pt_ArchiveDate" };
                int nNumOfRows = dataAccess.ExeSql(strSQL, strPara, objValues);
            }
            catch (Exception ex)
            {
                // The message lists all nine values, so the failing input is visible before the
                // exception is passed on.
                System.Windows.Forms.MessageBox.Show("AddPatientEntry  "+ex.Message +"  pk_pt = "+objValues[0] +"  pt_PatientID = "+objValues[1] +
                    "  pt_Name = "+objValues[2] + "  pt_Gender = "+objValues[3] + "  pt_BirthDate = "+objValues[4] + "  pt_Phone = "+objValues[5] +
                    "  pt_Address = "+objValues[6] + "  pt_Notes = "+objValues[7] + "  pt_ArchiveDate = "+objValues[8]);
                // Rethrowing keeps the original stack trace, and the caller still has to handle
                // the error after the message box closes.
                throw;
            }
            finally
            {
                dataAccess.Close();
            }
        }
        /// <summary>
        /// 功能：添加病患的基本信息
        /// </summary>
        /// <param name="pt"></param>
        public void AddPatientEntry(PATIENT pt)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

            try
            {
                string strSQL = @"Insert into patient (pk_pt,pt_PatientID,pt_Name,pt_Gender,pt_BirthDate,pt_Phone,pt_Address,pt_Notes,pt_ArchiveDate) Values (@pk_pt,@pt_PatientID,@pt_Name,@pt_Gender,@pt_BirthDate,@pt_Phone,@pt_Address,@pt_Notes,@pt_ArchiveDate)";
                string[] strPara = new string[] { "pk_pt", "pt_PatientID", "pt_Name", "pt_Gender", "pt_BirthDate", "pt_Phone", "pt_Address", "pt_Notes", "pt_ArchiveDate" };
                // Values are placed at the same indexes as their names in strPara. Adding a column
                // means changing the SQL, strPara and this array together.
                object[] objValues = new object[9];
                objValues[0] = pt.pk_pt;
                objValues[1] = pt.pt_PatientID;
                objValues[2] = pt.pt_Name;
                objValues[3] = pt.pt_Gender;
                // Both dates are stored as DateTime.ToString() text, whose format follows the
                // current culture. This matches the DateTime.Parse calls in the readers only when
                // both run under the same culture.
                objValues[4] =pt.pt_BirthDate.ToString();
                objValues[5] = pt.pt_Phone;
                objValues[6] = pt.pt_Address;
                objValues[7] = pt.pt_Diagnosis;
                objValues[8] = pt.pt_ArchiveDate.ToString();
                int nNumOfRows = dataAccess.ExeSql(strSQL, strPara, objValues);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("AddPatientEntry  1  "+ex.Message);
                // Same as the array overload: a message box first, then the exception goes to the
                // caller.
                throw;
            }
            finally
            {
                dataAccess.Close();
            }
        }
        /// <summary>
        /// 功能：修改病患的基本信息
        /// </summary>
        /// <param name="objValues"></param>
        public void EditPatientEntry(object[] objValues)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

            try
            {
                // Updates every basic patient field except pt_ArchiveDate, which keeps its value
                // from the insert.
                string strSQL = @"Update patient Set pt_PatientID=@pt_PatientID,pt_Name=@pt_Name,pt_Gender=@pt_Gender,pt_BirthDate=@pt_BirthDate,pt_Phone=@pt_Phone,pt_Address=@pt_Address,pt_Notes=@pt_Notes Where pk_pt = @pk_pt";

                // pk_pt comes last here because it feeds the WHERE clause. objValues must
                // therefore hold eight values with the key at index 7, not first as in
                // AddPatientEntry.
                string[] strPara = new string[] { "pt_PatientID", "pt_Name", "pt_Gender", "pt_BirthDate", "pt_Phone", "pt_Address", "pt_Notes", "pk_pt" };


                int nNumOfRows = dataAccess.ExeSql(strSQL, strPara, objValues);
                // Commits after the single update. No BeginTrans call appears in this method, so
                // the commit and the check in finally depend on what state DataAccessSql is in.
                dataAccess.CommitTrans();
            }
            catch (Exception)
            {
                // Rethrows with no message box, so the caller is the only place the error
                // surfaces.
                throw;
            }
            finally
            {
                // If DataAccessSql still reports an open transaction on the way out, for example
                // because ExeSql threw before the commit, it is rolled back before the connection
                // closes.
                if (dataAccess.InTransaction)
                {
                    dataAccess.RollbackTrans();
                }
                dataAccess.Close();
            }
        }//EditPatientEntry(object[] objValues)
        /// <summary>
        /// Builds the same eight values from a PATIENT object, with the key last to match the WHERE
        /// parameter.
        /// </summary>
        public void EditPatientEntry(PATIENT pt)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

            try
            {
                string strSQL = @"Update patient Set pt_PatientID=@pt_PatientID,pt_Name=@pt_Name,pt_Gender=@pt_Gender,pt_BirthDate=@pt_BirthDate,pt_Phone=@pt_Phone,pt_Address=@pt_Address,pt_Notes=@pt_Notes Where pk_pt = @pk_pt";
                 string[] strPara = new string[] { "pt_PatientID", "pt_Name", "pt_Gender", "pt_BirthDate", "pt_Phone", "pt_Address", "pt_Notes", "pk_pt" };
                object[] objValues = new object[8];
                 objValues[0] = pt.pt_PatientID;
                 objValues[1] = pt.pt_Name;
                 objValues[2] = pt.pt_Gender;
                 // The birth date is sent as culture-dependent text, the same as in
                 // AddPatientEntry(PATIENT).
                 objValues[3] = pt.pt_BirthDate.ToString();
                 objValues[4] = pt.pt_Phone;
                 objValues[5] = pt.pt_Address;
                 objValues[6] = pt.pt_Diagnosis;
                 // The key is sent as text here, while AddPatientEntry(PATIENT) passes it as its
                 // own type.
                 objValues[7] = pt.pk_pt.ToString();


                 int nNumOfRows = dataAccess.ExeSql(strSQL, strPara, objValues);
                dataAccess.CommitTrans();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (dataAccess.InTransaction)
                {
                    // Same rule as the array overload: a transaction still open on exit is rolled
                    // back before Close.
                    dataAccess.RollbackTrans();
                }
                dataAccess.Close();
            }
        }
        /// <summary>
        /// 功能：添加图片entry
        /// </summary>
        /// <param name="objValues"></param>
        public void AddImageEntry(object[] objValues)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

            try
            {
                // Inserts one image row linked to a patient through pk_pt. objValues must hold
                // seven values in the order of strPara: pk_ig, pk_pt, ig_Eyetype, ig_ArchiveDate,
                // ig_ImageNote, ig_FileName, ig_RelativePath.
                string strSQL = @"Insert into images (pk_ig, pk_pt, ig_Eyetype, ig_ArchiveDate, ig_ImageNote, ig_FileName, ig_RelativePath) Values (@pk_ig, @pk_pt, @ig_Eyetype, @ig_ArchiveDate, @ig_ImageNote, @ig_FileName, @ig_RelativePath)";
                string[] strPara = new string[] { "pk_ig", "pk_pt", "ig_Eyetype", "ig_ArchiveDate", "ig_ImageNote", "ig_FileName", "ig_RelativePath" };
                int nNumOfRows = dataAccess.ExeSql(strSQL, strPara, objValues);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("AddImageEntry  "+ex.Message);
                // A failure shows a message and returns normally, so the caller gets no exception
                // to react to.
                return;
            }
            finally
            {
                dataAccess.Close();
            }
        }
        /// <summary>
        /// 功能：修改图片entry
        /// </summary>
        /// <param name="objValues"></param>
        public void EditImageEntry(object[] objValues)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

            try
            {
                // Changes the file name, relative path, eye type and note of one image. The
                // patient link and archive date stay as they are.
                string strSQL = @"Update images Set ig_FileName = @ig_FileName, ig_RelativePath = @ig_RelativePath, ig_Eyetype = @ig_Eyetype, ig_ImageNote = @ig_ImageNote Where pk_ig = @pk_ig";
                // Five values are expected in this order, with pk_ig last for the WHERE clause.
                string[] strPara = new string[] {  "ig_FileName", "ig_RelativePath","ig_Eyetype", "ig_ImageNote", "pk_ig" };
                int nNumOfRows = dataAccess.ExeSql(strSQL, strPara, objValues);
                // Any exception from the update or the commit is caught and dropped, so the caller
                // cannot tell whether the row changed.
                dataAccess.CommitTrans();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (dataAccess.InTransaction)
                {
                    // A transaction still reported open on exit is rolled back before the
                    // connection is closed.
                    dataAccess.RollbackTrans();
                }
                dataAccess.Close();
            }
        }

        /// <summary>
        /// 根据传入image 的 pk_ig 删除表中image的信息（在按下病患按钮是执行）
        /// </summary>
        /// <param name="pk_ig"></param>
        public void DeleteImagebyImgID( int pk_ig)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();


            try
            {
                // The delete runs in its own transaction, committed right after the single
                // statement.
                dataAccess.Open();
                dataAccess.BeginTrans();

                // pk_ig is an int, so its text form is only digits and an optional sign when
                // placed into the statement.
                string strSQL = "Delete From images Where pk_ig = " + pk_ig.ToString();
                dataAccess.ExeSql(strSQL);
                dataAccess.CommitTrans();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("DeleteImagebyImgID  "+ex.Message );
                return;
            }
            finally
            {
                dataAccess.Close();
            }
        }

        /// <summary>
        /// 根据传入image 的 RelativePath 删除表中image的信息（在按下病患按钮是执行）
        /// </summary>
        /// <param name="path"></param>
        public void DeleteImagebyRelativePath( string path)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();


            try
            {
                dataAccess.Open();
                dataAccess.BeginTrans();

                // The path is passed as a parameter rather than joined into the SQL, so quotes or
                // other characters in a path reach the database as data. Every image row with this
                // exact relative path is deleted, whether that is zero rows or several.
                string[] paraColName = new string[] { "ig_RelativePath" };
                object[] paraValues = new object[] { path };
                string strSQL = "Delete From images Where ig_RelativePath = @ig_RelativePath";
                dataAccess.ExeSql(strSQL, paraColName, paraValues);
                dataAccess.CommitTrans();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("DeleteImagebyRelativePath  "+ex.Message );
                return;
            }
            finally
            {
                dataAccess.Close();
            }
        }

       /// <summary>
       /// 根据传入image 的 pk_pt 删除表中image的信息（在按下病患按钮是执行）
        /// </summary>
        /// <param name="pk_pt"></param>
        public void DeleteImagebyPtPk(int pk_pt)
        {
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

 
            try
            {
                dataAccess.Open();
                dataAccess.BeginTrans();

                // Deletes all image rows of one patient and leaves the patient row in place.
                // DeleteByPK removes both.
                string strSQL = "Delete From images Where pk_pt = " + pk_pt.ToString();
                dataAccess.ExeSql(strSQL);
                dataAccess.CommitTrans();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("DeleteImagebyPtPk  "+ex.Message );
                return;
            }
            finally
            {
                dataAccess.Close();
            }
        }


        /// <summary>
        /// Never returns null. When no row matches, or any step fails, the freshly created IMAGE
        /// comes back with default field values, so callers must tell "not found" apart by
        /// inspecting its fields.
        /// </summary>
        public IMAGE ReadImageByImgID( int pk_ig)
        {
            IMAGE image = new IMAGE();
            DataTable dt;
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            try
            {
                string[] paraColName = new string[] { "pk_ig" };
                object[] paraValues = new object[1];
                paraValues[0] = pk_ig.ToString();

                string strSQL = @"select images.ig_FileName, images.ig_RelativePath, images.ig_ArchiveDate, images.ig_Eyetype, images.ig_ImageNote, images.pk_ig, images.pk_pt from images where images.pk_ig = @pk_ig"; ;

                // Open sits inside the try, so a failure to open also falls into the catch and
                // yields the default IMAGE.
                dataAccess.Open();

                dt = dataAccess.ExeSqlForDataTable(strSQL, paraColName, paraValues);

                // Text columns go through ToString rather than a cast, so a NULL there does not
                // throw here, unlike in the patient readers.
                image.ig_FileName = dt.Rows[0][0].ToString();
                image.ig_RelativePath = dt.Rows[0][1].ToString();
                image.ig_ArchiveDate = DateTime.Parse(dt.Rows[0][2].ToString());
                // Eye type is stored in a form whose text parses as an integer. Text that does not
                // parse throws FormatException and returns the default image.
                image.ig_Eyetype = Convert.ToInt32(dt.Rows[0][3].ToString());
                image.ig_ImageNote = dt.Rows[0][4].ToString();
                image.pk_ig = Convert.ToInt32(dt.Rows[0][5].ToString());
                image.pk_pt = Convert.ToInt32(dt.Rows[0][6].ToString());

                return image;
            }
            catch (Exception)
            {
                return image;
            }
            finally
            {
                dataAccess.Close();
            }
        }
        /// <summary>
        /// Rewrites every image field except ig_ArchiveDate, including pk_pt, so this can also move
        /// an image to another patient.
        /// </summary>
        public void UpdateImage(IMAGE im)
        {

            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            dataAccess.Open();

            // Values are filled before the try and line up by index with strPara: pk_pt,
            // ig_Eyetype, ig_ImageNote, ig_FileName, ig_RelativePath, and then pk_ig for the WHERE
            // clause.
            object[] objValues = new object[6];

            objValues[0] = im.pk_pt.ToString();
            objValues[1] = im.ig_Eyetype.ToString();
            objValues[2] = im.ig_ImageNote;
            objValues[3] = im.ig_FileName;
            objValues[4] = im.ig_RelativePath;
            objValues[5] = im.pk_ig.ToString();
            try
            {
                string strSQL = @"Update images Set pk_pt = @pk_pt, ig_Eyetype = @ig_Eyetype, ig_ImageNote = @ig_ImageNote, ig_FileName = @ig_FileName, ig_RelativePath = @ig_RelativePath Where pk_ig = @pk_ig";

                string[] strPara = new string[] {"pk_pt", "ig_Eyetype", "ig_ImageNote","ig_FileName","ig_RelativePath","pk_ig"};
                int nNumOfRows = dataAccess.ExeSql(strSQL, strPara, objValues);
                // Errors from the update or the commit are dropped by the empty catch, so the
                // caller receives no signal of failure.
                dataAccess.CommitTrans();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (dataAccess.InTransaction)
                {
                    // A transaction still reported open on exit is rolled back before the
                    // connection closes.
                    dataAccess.RollbackTrans();
                }
                dataAccess.Close();
            }

        }
        /// <summary>
        /// Returns every image of one patient, and an empty list when there are none.
        /// </summary>
        public List<IMAGE> ReadImageByPkPt(int pk_pt)
        {
            List<IMAGE> imgList = new List<IMAGE>();
            DataTable dt;
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            try
            {
                string[] paraColName = new string[] { "pk_pt" };
                object[] paraValues = new object[1];
                paraValues[0] = pk_pt.ToString();

                string strSQL = @"select images.ig_FileName, images.ig_RelativePath, images.ig_ArchiveDate, images.ig_Eyetype, images.ig_ImageNote, images.pk_ig, images.pk_pt from images where images.pk_pt = @pk_pt"; ;

                dataAccess.Open();

                dt = dataAccess.ExeSqlForDataTable(strSQL, paraColName, paraValues);

                // The list is not reset in the catch. A conversion failure on a later row
                // therefore returns the images already converted before it, not null as the
                // patient readers do.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IMAGE image = new IMAGE();
                    image.ig_FileName = dt.Rows[i][0].ToString();
                    image.ig_RelativePath = dt.Rows[i][1].ToString();
                    image.ig_ArchiveDate = DateTime.Parse(dt.Rows[i][2].ToString());
                    image.ig_Eyetype = Convert.ToInt32(dt.Rows[i][3].ToString());
                    image.ig_ImageNote = dt.Rows[i][4].ToString();
                    image.pk_ig = Convert.ToInt32(dt.Rows[i][5].ToString());
                    image.pk_pt = Convert.ToInt32(dt.Rows[i][6].ToString());
                    imgList.Add(image);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                dataAccess.Close();
            }
            return imgList;
        }

        /// <summary>
        /// Collects every image row whose ig_RelativePath equals path exactly. More than one can
        /// match because nothing in this method enforces a single row per path.
        /// </summary>
        public List<IMAGE> ReadImageByRelativePath(string path)
        {
            List<IMAGE> imgList = new List<IMAGE>();
            DataTable dt;
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();
            try
            {
                string[] paraColName = new string[] { "ig_RelativePath" };
                object[] paraValues = new object[1];
                paraValues[0] = path;

                string strSQL = @"select images.ig_FileName, images.ig_RelativePath, images.ig_ArchiveDate, images.ig_Eyetype, images.ig_ImageNote, images.pk_ig, images.pk_pt from images where images.ig_RelativePath = @ig_RelativePath"; ;

                dataAccess.Open();

                dt = dataAccess.ExeSqlForDataTable(strSQL, paraColName, paraValues);

                // Same column order and conversions as ReadImageByPkPt. A failure part-way
                // likewise returns the rows converted so far.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IMAGE image = new IMAGE();


                    image.ig_FileName = dt.Rows[i][0].ToString();
                    image.ig_RelativePath = dt.Rows[i][1].ToString();
                    image.ig_ArchiveDate = DateTime.Parse(dt.Rows[i][2].ToString());
                    image.ig_Eyetype = Convert.ToInt32(dt.Rows[i][3].ToString());
                    image.ig_ImageNote = dt.Rows[i][4].ToString();
                    image.pk_ig = Convert.ToInt32(dt.Rows[i][5].ToString());
                    image.pk_pt = Convert.ToInt32(dt.Rows[i][6].ToString());
                    imgList.Add(image);
                }


            }
            catch (Exception)
            {
                
            }
            finally
            {
                dataAccess.Close();
            }
            return imgList;
        }

        /// <summary>
        /// Loads the entire images table into memory with no filter, so the cost grows with the
        /// number of stored images.
        /// </summary>
        public List<IMAGE> ReadImageAll()
        {
            List<IMAGE> imgList = new List<IMAGE>();
            DataTable dt;
            ImagingApp.DataAccessSql dataAccess = ImagingApp.DataAccessSql.Instance();


            try
            {

                string strSQL = @"select images.ig_FileName, images.ig_RelativePath, images.ig_ArchiveDate, images.ig_Eyetype, images.ig_ImageNote, images.pk_ig, images.pk_pt from images"; ;

                dataAccess.Open();

                dt = dataAccess.ExeSqlForDataTable(strSQL);

                // Column indexes follow the select list above: 0 file name, 1 relative path, 2
                // archive date, 3 eye type, 4 note, 5 pk_ig, 6 pk_pt.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IMAGE image = new IMAGE();


                    image.ig_FileName = dt.Rows[i][0].ToString();
                    image.ig_RelativePath = dt.Rows[i][1].ToString();
                    image.ig_ArchiveDate = DateTime.Parse(dt.Rows[i][2].ToString());
                    image.ig_Eyetype = Convert.ToInt32(dt.Rows[i][3].ToString());
                    image.ig_ImageNote = dt.Rows[i][4].ToString();
                    image.pk_ig = Convert.ToInt32(dt.Rows[i][5].ToString());
                    image.pk_pt = Convert.ToInt32(dt.Rows[i][6].ToString());
                    imgList.Add(image);
                }
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Close runs whether the loop finished or stopped early. The list is returned in
                // either case, so an empty result can mean no images or a failure before the first
                // row.
                dataAccess.Close();
            }
            return imgList;
        }
    }//DBMgr

}
