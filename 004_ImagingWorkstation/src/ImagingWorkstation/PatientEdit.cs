/*
 * Collects a patient's details in a form that either adds a new patient record or edits an
 * existing one, depending on which constructor built it. The parameterless constructor leaves pt
 * null and reads the barcode setting from Config.xml; the PATIENT constructor fills the controls
 * from that object and sets bEdit. TextChanged handlers undo keystrokes that break a field's
 * character set by restoring the last accepted text. btnSubmit_Click re-checks name, ID, birth
 * date, phone and address by UI language, checks ID uniqueness through DBMgr, inserts or updates,
 * then asks the owning PatientView to refresh. btnInfo_Click fills fields from a card reader
 * through sdtapi.dll.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using ImagingWorkstation.SampleCode;
using System.Xml;
using System.Text.RegularExpressions;
namespace ImagingWorkstation
{
    public partial class PatientEdit : Form
    {
        /// <summary>
        /// Null means add mode. In edit mode it is the caller's own PATIENT, which
        /// UpdatePatientInfo overwrites in place.
        /// </summary>
        PATIENT pt;
        /// <summary>
        /// Add-mode constructor: pt stays null so btnSubmit_Click takes the insert path.
        /// </summary>
        public PatientEdit()
        {
            pt = null;
            InitializeComponent();
            if (Language.getInstance().getLanguageState())
            {
                this.Text = "Add PATIENT";
            }
            else
            {
                this.Text = "新增病例";
            }
              // Barcode printing is on only when the BarcodeMode value equals "true" ignoring
              // case. A missing config file yields "disabled", which turns it off.
              string state = ReadBarcodeMode();
              if (state.ToLower().CompareTo("true") == 0)
              {
                  bBarcodeMode = true;
              }
              else
              {
                  bBarcodeMode = false;
              }
              bEdit = false;
        }

        /// <summary>
        /// Edit-mode constructor. It never reads the barcode setting, so bBarcodeMode keeps its
        /// false default and no barcode is printed after an edit.
        /// </summary>
        public PatientEdit(PATIENT patient)
        {
            pt = patient;
            InitializeComponent();
            if (Language.getInstance().getLanguageState())
            {
                this.Text = "Edit PATIENT";
            }
            else
            {
                this.Text = "编辑病例";
            }
            // Setting the text fires txtID_TextChanged, which records this value as the last
            // accepted ID, so later rejected keystrokes fall back to it.
            txtID.Text = pt.pt_PatientID;
            txtName.Text = pt.pt_Name;
            // Only a trimmed value of "男" selects the first radio button. Any other stored value,
            // including empty, selects the second.
            if (pt.pt_Gender.Trim() == "男")
            {
                radioMan.Checked = true;
                radioWoman.Checked = false;
            }
            else
            {
                radioMan.Checked = false;
                radioWoman.Checked = true;
            }
            txtPhone.Text = pt.pt_Phone;
            dtEdit.DateTime = pt.pt_BirthDate;
            txtAnalysis.Text = pt.pt_Note;
            txtAddress.Text = pt.pt_Address;
            bEdit = true;
        }

        /// <summary>
        /// Copies the controls into the existing pt object. If neither radio button were checked,
        /// the old gender would be kept.
        /// </summary>
        private void UpdatePatientInfo()
        {
            pt.pt_PatientID = txtID.Text;
            pt.pt_Name = txtName.Text;
            if (radioMan.Checked)
            {
                pt.pt_Gender = "男";
            }
            else if (radioWoman.Checked)
            {
                pt.pt_Gender = "女";
            }
            pt.pt_Phone = txtPhone.Text;
            pt.pt_BirthDate = dtEdit.DateTime;
            pt.pt_Diagnosis = txtAnalysis.Text;
            pt.pt_Address = txtAddress.Text;
        }

        /// <summary>
        /// Replaces pt with a fresh object built from the controls. pt_Note is set to empty, and
        /// the text box goes into pt_Diagnosis.
        /// </summary>
        private PATIENT CreatePatientFromUI()
        {
            pt = new PATIENT();
            pt.pt_PatientID = txtID.Text;
            pt.pt_Name = txtName.Text;
            if (radioMan.Checked)
            {
                pt.pt_Gender = "男";
            }
            else if (radioWoman.Checked)
            {
                pt.pt_Gender = "女";
            }
            pt.pt_Phone = txtPhone.Text;
            pt.pt_BirthDate = dtEdit.DateTime;
            pt.pt_Diagnosis = txtAnalysis.Text;
            pt.pt_Address = txtAddress.Text;
            pt.pt_Note = "";
            return pt;
        }

        /// <summary>
        /// Returns an empty list if DBMgr throws, after showing the exception text.
        /// </summary>
        private List<PATIENT> SearchAllPatientRecords()
        {
            List<PATIENT> ps = new List<PATIENT>();
            try
            {
                ps = DBMgr.Instance().GetPatientList();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error!\n" + ex.ToString());
            }
            return ps;
        }

        /// <summary>
        /// Expects Config.xml in the startup folder with a ParamConfig root holding a BarcodeMode
        /// element, and returns that element's text.
        /// </summary>
        private string ReadBarcodeMode()
        {
            string path = Application.StartupPath + "\\Config.xml";
            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(path))
            {
                xmlDoc.Load(path);
            }
            else
            {
                if (Language.getInstance().getLanguageState())
                    MessageBox.Show("The system configuration file does not exist!");
                else
                    MessageBox.Show("系统配置文件不存在！");
                return "disabled";
            }
            XmlNode xn = xmlDoc.SelectSingleNode("ParamConfig");
            string BarcodeMode = xn.SelectSingleNode("BarcodeMode").InnerText;
            return BarcodeMode;
        }

        /// <summary>
        /// Every check below shows a message, focuses the offending control and returns before
        /// anything is saved, so the first failing field stops the submit.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // The patterns below are built on each click. The first and third are the Chinese-UI
            // name and ID rules, and the second is the English-UI name rule, which also admits
            // whitespace.
            Regex regC = new Regex("^[A-Za-z0-9\u4E00-\u9fa5]+$");

            Regex regE = new Regex(@"^[A-Za-z0-9\s{0}\u4E00-\u9fa5]+$");
            Regex regF = new Regex("^[A-Za-z0-9]+$");
            int intStrLen;
            
            if (Language.getInstance().getLanguageState())
            {
                if (!regE.IsMatch(txtName.Text))
                {
                    MessageBox.Show("Please enter a valid character!");
                    txtName.Focus();
                    return;
                }

                // If the trimmed name ends in characters from that CJK range, each character
                // counts as two. For example, 10 such characters count as 20 and pass, while 11
                // count as 22 and are rejected.
                intStrLen = txtName.Text.Trim().Length;

                if (Regex.IsMatch(txtName.Text.Trim(), "[\u4e00-\u9fbb]+$"))
                {
                    intStrLen = intStrLen * 2;
                }
                if (intStrLen > 20)
                {
                    MessageBox.Show("patient name is overlength!");
                    txtName.Focus();
                    return;
                }

                // IDs must be ASCII letters or digits only, and at most 15 characters long.
                if (!regF.IsMatch(txtID.Text))
                {
                    MessageBox.Show("Please enter a valid character!");
                    txtID.Focus();
                    return;
                }

                if (txtID.Text.Length > 15)
                {
                    MessageBox.Show("ID is overlength!");
                    txtID.Focus();
                    return;
                }

                if (dtEdit.DateTime > DateTime.Now)
                {
                    MessageBox.Show("Birth date is invalid!");
                    dtEdit.Focus();
                    return;
                }

                // The English UI accepts an empty phone, or any text containing three digits,
                // three digits and four digits with optional brackets and one separator. There is
                // no anchoring, so extra characters around that run also pass.
                Regex reg = new Regex(@"\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})");
                if (txtPhone.Text.Trim() == "")
                {

                }
                else if (!reg.IsMatch(txtPhone.Text.Trim()))
                {
                    MessageBox.Show("The phone number is not in correct format!");
                    txtPhone.Focus();
                    return;
                }

                if (txtAddress.Text.Length > 250)
                {
                    MessageBox.Show("Address information overlength!");
                    txtAddress.Focus();
                    return;
                }
            }
            else
            {
                if (!regC.IsMatch(txtName.Text))
                {
                    MessageBox.Show("请输入有效字符！");
                    txtName.Focus();
                    return;
                }

                intStrLen = txtName.Text.Trim().Length;

                if (Regex.IsMatch(txtName.Text.Trim(), "[\u4e00-\u9fbb]+$"))
                {
                    intStrLen = intStrLen * 2;
                }
                if (intStrLen > 20)
                {
                    MessageBox.Show("病人姓名过长！");
                    txtName.Focus();
                    return;
                }

                if (!regF.IsMatch(txtID.Text))
                {
                    MessageBox.Show("请输入有效字符！");
                    txtID.Focus();
                    return;
                }

                if (txtID.Text.Length > 15)
                {
                    MessageBox.Show("ID号过长！");
                    txtID.Focus();
                    return;
                }

                if (dtEdit.DateTime > DateTime.Now)
                {
                    MessageBox.Show("出生日期无效！");
                    dtEdit.Focus();
                    return;
                }
                // The Chinese UI instead limits the phone to 15 characters of digits and hyphens,
                // with empty allowed.
                if (txtPhone.Text.Length > 15)
                {
                    MessageBox.Show("电话号码过长！");
                    txtPhone.Focus();
                    return;
                }

                if (System.Text.RegularExpressions.Regex.IsMatch(txtPhone.Text.Trim(), @"^[0-9\-]+$")
                    || txtPhone.Text.Trim() == "")
                {

                }
                else
                {
                    MessageBox.Show("电话号码输入有误!");
                    txtPhone.Focus();
                    return;
                }
                if (txtAddress.Text.Length > 250)
                {
                    MessageBox.Show("地址信息太长！");
                    txtAddress.Focus();
                    return;
                }
            }

            try
            {
                // A null pt means add mode. NotValidPatient returns quietly here on a blank ID or
                // name, such as a name of only spaces, which the English-UI pattern lets through.
                if (pt == null)
                {
                    if (NotValidPatient())
                    {
                        return;
                    }
                    // An ID already in the database blocks the insert. The same check in edit mode
                    // runs only when the ID text has changed.
                    int ptCount = DBMgr.Instance().ReadPatientByPtID(txtID.Text.Trim()).Count;
                    if (ptCount == 0)
                    {
                        pt = CreatePatientFromUI();
                        pt.pt_ArchiveDate = DateTime.Now;
                        InsertPatientInfo(pt);
                        // pk_pt is assigned only after AddPatientEntry returns, so zero means the
                        // insert failed. Resetting pt to null keeps the form in add mode for a
                        // retry.
                        if (pt.pk_pt == 0)
                        {
                            pt = null;
                            return;
                        }
                    }
                    else
                    {
                        if (Language.getInstance().getLanguageState())
                        {
                            MessageBox.Show("This ID number has been repeated, please input again!");
                        }
                        else
                        {
                            MessageBox.Show("此ID编号已重复，请重新输入！");
                        }
                            txtID.Focus();
                            return;
                    }
                }
                else
                {
                    //检查此ID号是否已经存在
                    if (!pt.pt_PatientID.Equals(txtID.Text.Trim()))
                    if (DBMgr.Instance().ReadPatientByPtID(txtID.Text.Trim()).Count > 0)
                    {
                        if (Language.getInstance().getLanguageState())
                        {
                            MessageBox.Show("This ID number has been repeated, please input again!");
                        }
                        else
                        {
                            MessageBox.Show("此ID编号已重复，请重新输入！");
                        }
                        txtID.Focus();
                        return;
                    }
                    // The in-memory object is updated before EditPatientEntry, so it already holds
                    // the new values even if the database call throws.
                    UpdatePatientInfo();
                    DBMgr.Instance().EditPatientEntry(pt);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error!\n" + ex.ToString());
                return;
            }
            // After a successful add in barcode mode, the barcode is printed for the pk of the
            // last entry in the full patient list.
            if (bBarcodeMode && !bEdit)
            {
                PatientView pv = this.Owner as PatientView;
                List<PATIENT> lsPatient = SearchAllPatientRecords();
                int intPKPatient = lsPatient[lsPatient.Count - 1].pk_pt;
                pv.PrintBarCode(intPKPatient.ToString());
            }
            // The form must be owned by a PatientView, or this cast throws. The owner's list is
            // refreshed before closing.
            PatientView pvt = (PatientView)this.Owner;
            pvt.Search();
            this.Close();
        }

        /// <summary>
        /// Reads a card through three native calls in order: find, select, then read base message.
        /// Each step must return the status the code expects, or the method stops. Only the first
        /// failure shows a message.
        /// </summary>
        private void btnInfo_Click(object sender, EventArgs e)
        {
            //读取身份证
            byte[] Authenticate = new byte[255];
            //寻卡返回管理信息
            byte[] CardManaMsg = new byte[255];
            //读基本信息
            byte[] CardBaseMsg = new byte[255];
            //读二代证的数据
            byte[] result = new byte[1024];
            uint HeadMsgLen = 0;
            uint CardMsgLen = 0;
            int ret = 0;
            // Port 1001 and the open flag 1 are passed unchanged to every native call.
            ret = SDT_StartFindIDCard(1001, Authenticate, 1);
            if (ret != 0x9F)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("ID information cannot be identified, please re connect!");
                }
                else
                {
                    MessageBox.Show("身份证信息无法识别,请重新连接！");
                    }
                return;
            }
            ret = SDT_SelectIDCard(1001, CardManaMsg, 1);
            if (ret != 0x90) return;
            ret = SDT_ReadBaseMsg(1001, CardBaseMsg, ref HeadMsgLen, result, ref CardMsgLen, 1);
            if (ret != 0x90) return;
            //姓名
            byte[] nameBytes = new byte[30];
            // Fields are fixed-size UTF-16 slices of the base message. Bytes 0 to 29 give 15
            // characters of name, trimmed before display.
            System.Buffer.BlockCopy(CardBaseMsg, 0, nameBytes, 0, 30);
            txtName.Text = System.Text.Encoding.Unicode.GetString(nameBytes).Trim();
            //性别
            byte[] sexBytes = new byte[2];
            System.Buffer.BlockCopy(CardBaseMsg, 30, sexBytes, 0, 2);
            String sex = System.Text.Encoding.Unicode.GetString(sexBytes);
            // The single character at bytes 30 to 31 is parsed as an integer. A value of 1 selects
            // the first radio button, and any other number selects the second.
            if (int.Parse(sex) == 1)
            {
                radioMan.Checked = true;
                radioWoman.Checked = false;
            }
            else
            {
                radioMan.Checked = false;
                radioWoman.Checked = true;
            }
            //生日
            byte[] birthdayBytes = new byte[16];
            // Bytes 36 to 51 give eight characters, parsed as yyyyMMdd. Surrounding white space is
            // allowed.
            System.Buffer.BlockCopy(CardBaseMsg, 36, birthdayBytes, 0, 16);
            String birthday_temp = System.Text.Encoding.Unicode.GetString(birthdayBytes);
            DateTime birthday = DateTime.ParseExact(birthday_temp, "yyyyMMdd", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
            dtEdit.DateTime = birthday;
            //地址
            byte[] addressBytes = new byte[70];
            // Bytes 52 to 121 give 35 characters of address, shown without trimming.
            System.Buffer.BlockCopy(CardBaseMsg, 52, addressBytes, 0, 70);
            txtAddress.Text = System.Text.Encoding.Unicode.GetString(addressBytes);
            //公民证号
            byte[] idNumberBytes = new byte[36];
            System.Buffer.BlockCopy(CardBaseMsg, 122, idNumberBytes, 0, 36);
            //再获得公民证后，生成一个唯一的当前时间号作为ID
            string strYear = System.DateTime.Now.Year.ToString();
            string strMonth = System.DateTime.Now.Month.ToString();
            if (strMonth.Length == 1)
                strMonth = "0" + strMonth;
            string strDay = System.DateTime.Now.Day.ToString();
            if (strDay.Length == 1)
                strDay = "0" + strDay;
            string strHour = System.DateTime.Now.Hour.ToString();
            if (strHour.Length == 1)
                strHour = "0" + strHour;
            string strMinute = System.DateTime.Now.Minute.ToString();
            if (strMinute.Length == 1)
                strMinute = "0" + strMinute;
            string strSecond = System.DateTime.Now.Second.ToString();
            if (strSecond.Length == 1)
                strSecond = "0" + strSecond;
            string strID = strYear + strMonth + strDay + strHour + strMinute + strSecond;

            txtID.Text = strID;
        }

        /// <summary>
        /// True when the trimmed ID or name is empty.
        /// </summary>
        private bool NotValidPatient()
        {
            if (txtID.Text.Trim().Length == 0 || txtName.Text.Trim().Length == 0)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Native card-reader entry points using the stdcall convention. Each returns an integer
        /// status that btnInfo_Click compares with fixed codes.
        /// </summary>
        [DllImport("sdtapi.dll", CallingConvention = CallingConvention.StdCall)]
        private extern static int SDT_StartFindIDCard(int iPort, byte[] pucManaInfo, int iIfOpen);

        [DllImport("sdtapi.dll", CallingConvention = CallingConvention.StdCall)]
        private extern static int SDT_SelectIDCard(int iPort, byte[] pucManaMsg, int iIfOpen);

        [DllImport("sdtapi.dll", CallingConvention = CallingConvention.StdCall)]
        private extern static int SDT_ReadBaseMsg(int iPort, byte[] pucCHMsg, ref uint puiCHMsgLen, byte[] pucPHMsg, ref uint puiPHMsgLen, int iIfOpen);

        [DllImport("WltRS.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int GetBmp(byte[] Wlt_File, int intf);

        /// <summary>
        /// Packs the row into a nine-slot array, with the new key as a string in slot 0. Dates are
        /// written as short date strings in the current culture. On any exception it shows a
        /// message and leaves pt.pk_pt unassigned.
        /// </summary>
        private void InsertPatientInfo(PATIENT pt)
        {
            try
            {
                // The key is requested before the insert, and it is copied to pt only after
                // AddPatientEntry succeeds.
                int pk = (int)ImagingApp.Manager.Instance.GetPK("patient");
                object[] aob = new object[9];
                aob[1] = pt.pt_PatientID;
                aob[2] = pt.pt_Name;
                aob[3] = pt.pt_Gender;
                aob[4] = pt.pt_BirthDate.ToShortDateString();
                aob[5] = pt.pt_Phone;
                aob[6] = pt.pt_Address;
                aob[7] = pt.pt_Diagnosis;
                aob[8] = pt.pt_ArchiveDate.ToShortDateString();
                aob[0] = pk.ToString();
                DBMgr.Instance().AddPatientEntry(aob);
                pt.pk_pt = pk;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error!\n" + ex.ToString());
            }
        }
        /// <summary>
        /// bBarcodeMode enables barcode printing after an add. bEdit is true only for the edit
        /// constructor.
        /// </summary>
        private bool bBarcodeMode = false;
        private bool bEdit = false;
        /// <summary>
        /// Non-blank text that fails the current language's name pattern is replaced with the last
        /// accepted name, and the caret moves back one place. Assigning Text re-raises this event
        /// with the old value, which passes and is stored again.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            Regex regC = new Regex("^[A-Za-z0-9\u4E00-\u9fa5]+$");
            Regex regE = new Regex(@"^[A-Za-z0-9\s{0}\u4E00-\u9fa5]+$");
            int intIndex = txtName.SelectionStart;
            String strText = ((TextBox)sender).Text;
            if (strText.Trim().Length > 0)
            {
                if (Language.getInstance().getLanguageState())
                {
                    if (!regE.IsMatch(strText))
                    {
                        txtName.Text = lastTextName;
                        txtName.SelectionStart = intIndex - 1;
                        return;
                    }
                }
                else
                {
                    if (!regC.IsMatch(strText))
                    {
                        txtName.Text = lastTextName;
                        txtName.SelectionStart = intIndex - 1;
                        return;
                    }
                }
            }

            // The stored value is trimmed, so a revert also drops leading and trailing spaces.
            lastTextName = strText.Trim();
        }

        /// <summary>
        /// Same revert scheme as the name field, using the ASCII letters-and-digits rule for every
        /// language.
        /// </summary>
        private void txtID_TextChanged(object sender, EventArgs e)
        {
            Regex regF = new Regex("^[A-Za-z0-9]+$");
            int intIndex = txtID.SelectionStart;
            String strText = ((TextBox)sender).Text;
            if (strText.Trim().Length > 0)
            {
                if (!regF.IsMatch(strText))
                {
                    txtID.Text = lastTextId;
                    txtID.SelectionStart = intIndex - 1;
                    return;
                }
            }

            lastTextId = strText.Trim();
        }

        /// <summary>
        /// Same revert scheme, allowing only digits and hyphens in the phone field, even though the
        /// English submit check accepts brackets, dots and spaces.
        /// </summary>
        private void txtPhone_TextChanged(object sender, EventArgs e)
        {
            Regex regPN = new Regex(@"^[0-9\-]+$");
            int intIndex = txtPhone.SelectionStart;
            String strText = ((TextBox)sender).Text;
            if (strText.Trim().Length > 0)
            {
                if (!regPN.IsMatch(strText))
                {
                    txtPhone.Text = lastTextPhoneNumber;
                    txtPhone.SelectionStart = intIndex - 1;
                    return;
                }
            }

            lastTextPhoneNumber = strText.Trim();
        }


        /// <summary>
        /// Last accepted texts used by the TextChanged handlers to undo a rejected edit. They start
        /// as null, so a revert before any accepted input clears the box.
        /// </summary>
        private String lastTextName = null;
        private String lastTextId = null;
        private String lastTextPhoneNumber = null;
    }
}
