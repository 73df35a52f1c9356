/*
 * Command handlers of the patient image screen. They mark pictures as left or right eye, import
 * image files from disk or the wireless path, and export selected files. They also validate and
 * save the patient with its images, clear or start a record, and read or write single Config.xml
 * values. Pictures are MyPictureBox controls in flowLayoutPanel1. A stored picture (nonzero
 * mImageId) pairs with mImgListDB by panel index, and a new one pairs with mAddedImagesList by
 * file name. Edits set bInfoChanged or bImageChanged, which btnSave_ItemClick checks and clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ImagingWorkstation.SampleCode;
using System.IO;
using System.Text.RegularExpressions;
using CommonLibrary;
using System.Xml;

namespace ImagingWorkstation
{
    public partial class ImageListView : Form
    {
        /// <summary>
        /// Sets eye type 0 on the selected pictures, or on the picture the context menu opened on
        /// when none is selected. Each changed picture and its record get the new value.
        /// </summary>
        private void lEyeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i = 0;

            // Guard: a selected picture with image id 0 has no database record yet, so the command
            // shows a message and stops before changing anything.
            for (i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                MyPictureBox mPic = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mPic.IsSelected && mPic.mImageId == 0)
                {
                    if (Language.getInstance().getLanguageState() == true)
                    {
                        MessageBox.Show("Please save images first！");
                    }
                    else
                    {
                        MessageBox.Show("请先保存图片！");
                    }
                    return;
                }
            }
            // Set before any picture is examined, so the images count as edited even if every
            // picture was already left.
            bImageChanged = true;
            int count = 0;
            // SourceControl is the control the context menu was opened on; the cast assumes it is
            // a MyPictureBox.
            Control sourceCtrl = this.oneImgContextMenuStrip.SourceControl;
            MyPictureBox mPicBox = null;

            MyPictureBox mPictureBox_load = (MyPictureBox)sourceCtrl;

            IMAGE m_Image = new IMAGE();
            for (i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                mPicBox = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mPicBox.IsSelected)
                {
                    if (mPicBox.mImageId == 0)
                    {
                        foreach (IMAGE image in mAddedImagesList)
                        {
                            // The file name is the last segment after splitting on both slash
                            // kinds, so d:\x\a.jpg gives a.jpg, which is compared with the added
                            // record's name.
                            string fileName = mPicBox.fileRealPath.Split('\\', '/')[mPicBox.fileRealPath.Split('\\', '/').Length - 1].ToString();
                            // Only a picture that is not already left is changed, and the first
                            // matching record ends the search.
                            if (fileName == image.ig_FileName && mPicBox.mEyeType != 0)//lefteye
                            {
                                mPicBox.mEyeType = 0;
                                mPicBox.ContentChangedState = true;
                                image.ig_Eyetype = mPicBox.mEyeType;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A stored picture reaches its record through its panel index, so the
                        // panel order and mImgListDB order must stay the same.
                        m_Image = mImgListDB[i];
                        if (mPicBox.mEyeType != 0)
                        {
                            mPicBox.mEyeType = 0;
                            mPicBox.ContentChangedState = true;
                            m_Image.ig_Eyetype = mPicBox.mEyeType;
                        }
                    }
                    // Handled pictures are deselected and returned to LightBlue, the colour of an
                    // unselected picture.
                    mPicBox.IsSelected = false;
                    mPicBox.BackColor = Color.LightBlue;
                    count++;
                }
            }
            // No picture was selected, so the command acts on the right-clicked picture alone.
            if (count == 0)
            {
                if (mPictureBox_load.mImageId == 0)
                {
                    foreach (IMAGE img in mAddedImagesList)
                    {
                        string fileName = mPictureBox_load.fileRealPath.Split('\\', '/')[mPictureBox_load.fileRealPath.Split('\\', '/').Length - 1].ToString();
                        if (fileName == img.ig_FileName && mPictureBox_load.mEyeType != 0)//lefteye
                        {
                            mPictureBox_load.mEyeType = 0;
                            mPictureBox_load.ContentChangedState = true;
                            img.ig_Eyetype = mPictureBox_load.mEyeType;
                            break;
                        }
                    }
                }
                else
                {
                    if (mPictureBox_load.mEyeType != 0)
                    {
                        // The stored record is found by image id here, not by panel index. Its
                        // relative path is also reset to the picture's file path.
                        m_Image = GetImageInfoByImgID(mPictureBox_load.mImageId);
                        mPictureBox_load.mEyeType = 0;
                        mPictureBox_load.ContentChangedState = true;
                        m_Image.ig_Eyetype = mPictureBox_load.mEyeType;
                        m_Image.ig_RelativePath = mPictureBox_load.fileRealPath;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the left-eye command but with value 1. It sets the type and
        /// ContentChangedState even on pictures that are already right. For a selected unsaved
        /// picture, it updates every added record with the matching file name.
        /// </summary>
        private void rEyeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i = 0;

            for (i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                MyPictureBox mPic = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mPic.IsSelected && mPic.mImageId == 0)
                {
                    if (Language.getInstance().getLanguageState() == true)
                    {
                        MessageBox.Show("Please save images first！");
                    }
                    else
                    {
                        MessageBox.Show("请先保存图片！");
                    }
                    return;
                }
            }
            bImageChanged = true;
            int count = 0;
            Control sourceCtrl = this.oneImgContextMenuStrip.SourceControl;
            MyPictureBox mPicBox = null;

            MyPictureBox mPictureBox_load = (MyPictureBox)sourceCtrl;
            IMAGE m_Image = new IMAGE();
            for (i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                mPicBox = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mPicBox.IsSelected)
                {
                    if (mPicBox.mImageId == 0)
                    {
                        foreach (IMAGE image in mAddedImagesList)
                        {
                            string fileName = mPicBox.fileRealPath.Split('\\', '/')[mPicBox.fileRealPath.Split('\\', '/').Length - 1].ToString();
                            if (fileName == image.ig_FileName)
                            {
                                mPicBox.mEyeType = 1;
                                image.ig_Eyetype = mPicBox.mEyeType;
                                mPicBox.ContentChangedState = true;
                            }
                        }
                    }
                    else
                    {
                        m_Image = mImgListDB[i];
                        mPicBox.mEyeType = 1;//righteye
                        m_Image.ig_Eyetype = mPicBox.mEyeType;
                        mPicBox.ContentChangedState = true;
                    }
                    mPicBox.IsSelected = false;
                    mPicBox.BackColor = Color.LightBlue;
                    count++;
                }
            }
            if (count == 0)
            {
                if (mPictureBox_load.mImageId == 0)
                {
                    foreach (IMAGE img in mAddedImagesList)
                    {
                        // Here only the first added record with the right-clicked picture's file
                        // name is updated.
                        string fileName = mPictureBox_load.fileRealPath.Split('\\', '/')[mPictureBox_load.fileRealPath.Split('\\', '/').Length - 1].ToString();
                        if (fileName != img.ig_FileName)
                        {
                            continue;
                        }
                        mPictureBox_load.mEyeType = 1;//righteye
                        mPictureBox_load.ContentChangedState = true;
                        img.ig_Eyetype = mPictureBox_load.mEyeType;
                        break;
                    }
                }
                else
                {
                    // Unlike the left-eye command, there is no check of the current type here, so
                    // the record is rewritten every time.
                    m_Image = GetImageInfoByImgID(mPictureBox_load.mImageId);
                    mPictureBox_load.mEyeType = 1;//righteye
                    mPictureBox_load.ContentChangedState = true;
                    m_Image.ig_Eyetype = mPictureBox_load.mEyeType;
                    m_Image.ig_RelativePath = mPictureBox_load.fileRealPath;
                }
            }
        }

        private void barButtonReturn_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Adds picked files as unsaved pictures. Each file must have a .jpg or .bmp extension,
        /// decode, and have the right width. It then gets an archive date, an eye type, and an
        /// IMAGE record in mAddedImagesList.
        /// </summary>
        private void barButtonItemImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            IMAGE image = new IMAGE();
            MyPictureBox addedPb = null;
            OpenFileDialog opfd = null;
            opfd = InvokeOpenFileDialog();
            if (opfd.ShowDialog() == DialogResult.OK)
            {
                foreach (String fileName in opfd.FileNames)
                {
                    // Checked before each file, so it stops at nMaxLoadedImg pictures. With a
                    // limit of 20 and 19 shown, one file is added and the next check returns,
                    // dropping the rest of the selection.
                    if (flowLayoutPanel1.Controls.Count > nMaxLoadedImg - 1)
                    {
                        if (Language.getInstance().getLanguageState() == true)
                        {
                            MessageBox.Show("Reach the maxinum number of images loaded, please create another patient entry");
                        }
                        else
                        {
                            MessageBox.Show("达到最大允许的图片张数，请重新建立一个病例");
                        }
                        return;
                    }
                    // Path segments, whose last element becomes the record's file name.
                    string[] files = fileName.Split('\\', '/');
                    image = new IMAGE();
                    addedPb = CreateMyPictureBox();
                    // The extension test looks for .jpg or .bmp anywhere in the lowercased path. A
                    // file that fails it ends the whole loop (break), while a bad size or decode
                    // failure skips only that file (continue).
                    if ((fileName.ToLower().Contains(".jpg") || fileName.ToLower().Contains(".bmp")))
                    {
                        try
                        {

                            LoadPictureBoxImage(addedPb, fileName);
                            // The width must be exactly half of one of the two sensor widths. The
                            // halving uses integer division, so an odd sensor width rounds down.
                            if (addedPb.Image.Width != nImageWidth_OV4689 / 2 &&
                                addedPb.Image.Width != nImageWidth_OV10823 / 2)
                            {
                                if (Language.getInstance().getLanguageState() == true)
                                {
                                    MessageBox.Show("The picture is not in correct size!");
                                }
                                else
                                {
                                    MessageBox.Show("图片尺寸不正确，请重新选择！");
                                }
                                continue;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception from loading the file is reported as a wrong format.
                            if (Language.getInstance().getLanguageState() == true)
                            {
                                MessageBox.Show("The picture is not in correct format, please choose!");
                            }
                            else
                            {
                                MessageBox.Show("图片格式不正确，请重新选择！");
                            }
                            continue;
                        }
                        // Name is the 1-based position the picture will take, so with 3 pictures
                        // shown it becomes "4".
                        addedPb.Name = (flowLayoutPanel1.Controls.Count + 1).ToString();

                        // GetArchiveDate gives DateTime.MinValue when it finds no date, and the
                        // file's creation time is used in that case.
                        DateTime archiveDate = GetArchiveDate(fileName);
                        if (archiveDate != DateTime.MinValue)
                        {
                            addedPb.MArchiveDate = archiveDate;//the image's archive date
                        }
                        else
                        {
                            addedPb.MArchiveDate = File.GetCreationTime(fileName);//the image's local file CreationTime
                        }
                        addedPb.mEyeType = GetEyeType(fileName);
                        image.ig_FileName = files[files.Length - 1];
                        image.ig_RelativePath = fileName;
                        image.ig_Eyetype = addedPb.mEyeType;
                        image.ig_ArchiveDate = addedPb.MArchiveDate;
                        image.ig_ImageNote = "";
                        // The record and the picture are added together under imageListLock, which
                        // the wireless import also takes. The list is recreated on first use
                        // because CreateNewRecord sets it to null.
                        lock (imageListLock)
                        {
                            if (mAddedImagesList == null)
                            {
                                mAddedImagesList = new List<IMAGE>();
                            }
                            mAddedImagesList.Add(image);
                            flowLayoutPanel1.Controls.Add(addedPb);
                        }
                        addedPb.Focus();
                    }
                    else
                    {
                        if (Language.getInstance().getLanguageState() == true)
                            MessageBox.Show("The picture is not in correct format, please choose！");
                        else
                            MessageBox.Show("对不起，暂不支持其它格式文件的拖入。请重新选择！");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one file that arrives by the wireless path, with the same format, decode and width
        /// checks as the import command. It also requires a current patient, and it returns on the
        /// first problem.
        /// </summary>
        private void LoadWifiImportedImage(string fileName)
        {
            // Ignored while the form is hidden, as it is while the patient list is shown.
            if (!Visible) return;
            // mPatient is null until a patient is saved or loaded, so images cannot be attached to
            // a record that does not exist yet.
            if (null == mPatient)
            {
                if (Language.getInstance().getLanguageState() == true)
                {
                    MessageBox.Show("Please create patient and Save");
                }
                else
                {
                    MessageBox.Show("请先创建病人并保存！");
                }
            }
            else if (flowLayoutPanel1.Controls.Count > nMaxLoadedImg - 1)
            {
                if (Language.getInstance().getLanguageState() == true)
                {
                    MessageBox.Show("Reach the maximum number of images loaded, please create another patient entry");
                }
                else
                {
                    MessageBox.Show("达到最大允许的图片张数，请重新建立一个病例");
                }

            }
            else
            {

                IMAGE image = null;
                MyPictureBox addedPb = null;
                image = new IMAGE();
                addedPb = CreateMyPictureBox();
                if ((fileName.ToLower().Contains(".jpg") || fileName.ToLower().Contains(".bmp")))
                {
                    try
                    {

                        LoadPictureBoxImage(addedPb, fileName);
                        if (addedPb.Image.Width != nImageWidth_OV4689 / 2 &&
                                    addedPb.Image.Width != nImageWidth_OV10823 / 2)
                        {
                            if (Language.getInstance().getLanguageState() == true)
                            {
                                MessageBox.Show("The picture is not in correct size!");
                            }
                            else
                            {
                                MessageBox.Show("图片尺寸不正确，请重新选择！");
                            }
                            return;
                        }
                    }
                    catch 
                    {
                        if (Language.getInstance().getLanguageState() == true)
                        {
                            MessageBox.Show("The picture is not in correct format, please choose！");
                        }
                        else
                        {
                            MessageBox.Show("图片格式不正确，请重新选择！");
                        }
                        return;
                    }
                    addedPb.Name = (flowLayoutPanel1.Controls.Count + 1).ToString();

                    DateTime archiveDate = GetArchiveDate(fileName);
                    if (archiveDate != DateTime.MinValue)
                    {
                        addedPb.MArchiveDate = archiveDate;//the image's archive date
                    }
                    else
                    {
                        addedPb.MArchiveDate = File.GetCreationTime(fileName);//the image's local file CreationTime
                    }

                    addedPb.mEyeType = GetEyeType(fileName);
                    // Path.GetFileName yields the same last segment as the slash split used by the
                    // import command.
                    image.ig_FileName = Path.GetFileName(fileName);
                    image.ig_RelativePath = fileName;
                    image.ig_Eyetype = addedPb.mEyeType;
                    image.ig_ArchiveDate = addedPb.MArchiveDate;
                    image.ig_ImageNote = "";
                    // The panel change is made through Invoke so it runs on the UI thread; Invoke
                    // waits until the record and picture have been added.
                    flowLayoutPanel1.Invoke(new MethodInvoker(() =>
                    {
                        lock (imageListLock)
                        {
                            if (mAddedImagesList == null)
                            {
                                mAddedImagesList = new List<IMAGE>();
                            }
                            mAddedImagesList.Add(image);
                            flowLayoutPanel1.Controls.Add(addedPb);
                        }
                    }));


                }
                else
                {
                    if (Language.getInstance().getLanguageState() == true)
                    {
                        MessageBox.Show("The picture is not in correct format, please select again!");
                    }
                    else
                    {
                        MessageBox.Show("对不起，暂不支持其它格式文件的拖入。请重新选择！");
                    }
                }
            }
        }

        private void barButtonItemExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportImages();
        }
        //export images
        private void ExportImages()
        {
            string folderName = null;
            int status = 0;
            MyPictureBox mPicBox = null;
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
                {
                    // Reset for each picture because the previous pass appended a file name to it.
                    folderName = dialog.SelectedPath;
                    mPicBox = (MyPictureBox)flowLayoutPanel1.Controls[i];
                    if (mPicBox.IsSelected)
                    {
                        if (mPicBox.fileRealPath != null)
                        {
                            folderName = Path.Combine(folderName, Path.GetFileName(mPicBox.fileRealPath));
                        }
                        try
                        {
                            // File.Copy without overwrite throws when the target exists. Every
                            // failure shows the already-exists message, and the loop continues
                            // with the next picture.
                            File.Copy(mPicBox.fileRealPath, folderName);
                        }
                        catch (Exception)//didn't consider the case where direction doesn't exist
                        {
                            if (Language.getInstance().getLanguageState() == true)
                                MessageBox.Show("The picture has been exist！");
                            else
                                MessageBox.Show("该文件夹下已有此图片！");
                        }
                        // Counts selected pictures whether or not the copy worked; zero means
                        // nothing was selected.
                        status++;
                    }
                }
            }
            else
            {
                // A cancelled folder dialog ends the command with no message.
                return;
            }
            if (status == 0)
            {
                if (Language.getInstance().getLanguageState() == true)
                    MessageBox.Show("No picture of the currently selected, please select again！");
                else
                    MessageBox.Show("当前没有选中图片，请重新选择！");
            }
        }

        private void barButtonItemPatientList_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Pending edits of a valid patient go through CheckSave, and a false result keeps
                // the user on this screen.
                if (bInfoChanged || bImageChanged)
                {
                    if (!NotValidPatient())
                    {
                        if (!CheckSave())
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is only shown, and the switch to the patient list still happens.
                if (Language.getInstance().getLanguageState() == true)
                {
                    MessageBox.Show(ex.ToString(), "Error!");
                }
                else
                {
                    MessageBox.Show(ex.ToString(), "错误提示！");
                }
            }
            // The list view gets this form as its owner, and this form hides instead of closing,
            // so its fields survive while the list is open.
            PatientView f = new PatientView(this);
            f.Owner = this;
            f.Show();
            this.Hide();
            // The current patient key is saved in forePk_pt at the moment of the switch.
            forePk_pt = mPk_PtID;
        }

        private void barButtonItemPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Reuses the context-menu print handler, passing this form as sender and null
            // arguments.
            printToolStripMenuItem_Click(this, null);
        }

        /// <summary>
        /// Returns the inner text of the node that the XPath item selects in Config.xml in the
        /// startup folder. A missing file or a failed lookup shows a message and returns null. For
        /// example, an item like "/Config/Port" on
        /// &lt;Config&gt;&lt;Port&gt;80&lt;/Port&gt;&lt;/Config&gt; gives "80".
        /// </summary>
        public string ReadConfigXml(string item)
        {
            string path = Application.StartupPath + "\\Config.xml";
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            if (File.Exists(path))
            {
                xmlDoc.Load(path);
            }
            else
            {
                if (Language.getInstance().getLanguageState() == true)
                    MessageBox.Show("The system configuration file does not exist！");
                else
                    MessageBox.Show("系统配置文件不存在！");
                return null;
            }

            string value = "";
            try
            {
                // A node that does not exist makes SelectSingleNode return null, and the resulting
                // exception, like an invalid XPath, lands in the catch.
                value = xmlDoc.SelectSingleNode(item).InnerText;
            }
            catch
            {
                if (Language.getInstance().getLanguageState() == true)
                    MessageBox.Show("Setting project error！", "Error");
                else
                    MessageBox.Show("设置的项目或者项目值错误！", "Error");
                return null;
            }
            return value;
        }

        /// <summary>
        /// Sets the text of the node item selects and saves Config.xml. The result stays false on
        /// every path, including a successful save.
        /// </summary>
        public bool WriteConfigXml(string item, string value)
        {
            bool _return = false;
            string path = Application.StartupPath + "\\Config.xml";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            if (File.Exists(path))
            {
                xmlDoc.Load(path);
            }
            else
            {
                if (Language.getInstance().getLanguageState() == true)
                {
                    MessageBox.Show("System configuration file does not exist!");
                }
                else
                {
                    MessageBox.Show("系统配置文件不存在！");
                }
                return _return;
            }
            //write value
            try
            {
                // If the node is missing, a message is shown, and the file is still saved below,
                // unchanged.
                xmlDoc.SelectSingleNode(item).InnerText = value;
            }
            catch
            {
                if (Language.getInstance().getLanguageState() == true)
                {
                    MessageBox.Show("Item or item value error!", "Error!");
                }
                else
                {
                    MessageBox.Show("设置的项目或者项目值错误！", "错误提示");
                }
            }
            //Save XML
            xmlDoc.Save(path);

            return _return;
        }

        private void flowLayoutPanel1_MouseClick(object sender, MouseEventArgs e)
        {
            flowLayoutPanel1.Focus();
            bFlowlayoutSelected = true;
            // Clicking the panel itself clears the selection. The eye-type commands then act on
            // the right-clicked picture alone.
            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                MyPictureBox mPicBox = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mPicBox.IsSelected)
                {
                    mPicBox.BackColor = Color.LightBlue;
                    mPicBox.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// When bInfoChanged is set, validates the patient fields first. Then inserts a new patient
        /// or updates the loaded one with its images, and moves the added images into the stored
        /// list. A failed check returns with focus on the bad field. A duplicate ID or save error
        /// sets bInfoChanged again and re-enables the inputs.
        /// </summary>
        private void btnSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            btnEdit.Enabled = true;
            btnNew.Enabled = true;
            #region archive date limit check
            // dtStartDate is the earliest birth date accepted. dtEndDate is DateTime.MaxValue and
            // never rejects a date, so the future-date check is the real upper limit.
            DateTime dtStartDate = new DateTime(1753, 1, 1);
            DateTime dtEndDate = DateTime.MaxValue;
            DateTime birthDateTime = dtEdit.DateTime;
            // The time of day is dropped and written back to the editor before any check, so 14:35
            // on a day becomes midnight of that day.
            DateTime birthDate = new DateTime(birthDateTime.Year, birthDateTime.Month, birthDateTime.Day);
            dtEdit.DateTime = birthDate;
            #endregion
            // Nothing changed: the inputs are locked and no save happens.
            if (bInfoChanged == false && bImageChanged == false)
            {
                DisableWidgets();
                return;
            }
            else
            {
                #region Input information region
                if (bInfoChanged)
                {
                    // reg is the Chinese-mode name rule: ASCII letters, digits and CJK characters.
                    // reg1, used in English mode, also accepts whitespace and the literal
                    // characters {, 0 and }. reg2 is the ID rule: ASCII letters and digits only.
                    Regex reg = new Regex(@"^[A-Za-z0-9\u4e00-\u9fa5]+$");//需求 中文名
                    Regex reg1 = new Regex(@"^[A-Za-z0-9\s{0}\u4e00-\u9fa5]+$");//支持中文
                    Regex reg2 = new Regex(@"^[A-Za-z0-9]+$");//需求 ID号
                    if (Language.getInstance().getLanguageState() == true)
                    {
                        // English checks in order: empty name, empty ID, name characters and
                        // length, ID characters and length, birth date, and address. The first
                        // failure stops the save.
                        if (this.textBoxName.Text.Trim().Equals(""))
                        {
                            MessageBox.Show("Name can not empty!");
                            this.textBoxName.Focus();
                            return;
                        }
                        if (this.textBoxId.Text.Trim().Equals(""))
                        {
                            MessageBox.Show("ID can not empty!");
                            this.textBoxId.Focus();
                            return;
                        }
                        if (!reg1.IsMatch(textBoxName.Text.Trim()))
                        {
                            MessageBox.Show("Please enter a valid character for patient name!");
                            this.textBoxName.Focus();
                            return;
                        }
                        int nameLength = this.textBoxName.Text.Trim().Length;
                        // A name ending in CJK characters has its whole length doubled. "ab"
                        // followed by 9 CJK characters counts 22 and fails the 20 limit, while a
                        // 20-letter ASCII name passes.
                        if (Regex.IsMatch(this.textBoxName.Text.Trim(), @"[\u4e00-\u9fbb]+$"))//增加中文判断
                        {
                            nameLength = nameLength * 2;
                        }
                        if (nameLength > 20)
                        {
                            MessageBox.Show("patient name is overlength!");
                            this.textBoxName.Focus();
                            return;
                        }

                        if (!(reg2.IsMatch(this.textBoxId.Text.Trim())))
                        {
                            MessageBox.Show("Please enter a valid character for ID!");
                            this.textBoxId.Focus();
                            return;
                        }
                        // This length uses the untrimmed text while the pattern used the trimmed
                        // one, so leading and trailing spaces count toward 15.
                        if (this.textBoxId.Text.Length > 15)
                        {
                            MessageBox.Show("ID is overlength!");
                            this.textBoxId.Focus();
                            return;
                        }
                        if (dtEdit.DateTime > DateTime.Now || dtEdit.DateTime > dtEndDate || dtEdit.DateTime < dtStartDate)
                        {
                            MessageBox.Show("Birth date is invalid! range:(1/1/1753-12/31/9999)");
                            dtEdit.Focus();
                            return;
                        }
                        if (this.textBoxAddress.Text.Length > 250)
                        {
                            MessageBox.Show("Address information overlength!");
                            this.textBoxAddress.Focus();
                            return;
                        }
                    }
                    else
                    {
                        // Chinese checks follow the same order, using reg for the name, and add a
                        // phone length check that the English branch lacks.
                        if (this.textBoxName.Text.Trim().Equals(""))
                        {
                            MessageBox.Show("姓名不能为空！");
                            this.textBoxName.Focus();
                            return;
                        }
                        if (this.textBoxId.Text.Trim().Equals(""))
                        {
                            MessageBox.Show("ID不能为空！");
                            this.textBoxId.Focus();
                            return;
                        }
                        if (!reg.IsMatch(textBoxName.Text.Trim()))
                        {
                            MessageBox.Show("姓名请输入有效字符！");
                            this.textBoxName.Focus();
                            return;
                        }
                        int nameLength = this.textBoxName.Text.Trim().Length;
                        if (Regex.IsMatch(this.textBoxName.Text.Trim(), @"[\u4e00-\u9fbb]+$"))//增加中文判断
                        {
                            nameLength = nameLength * 2;
                        }
                        if (nameLength > 20)
                        {
                            MessageBox.Show("病人姓名过长！");
                            this.textBoxName.Focus();
                            return;
                        }

                        if (!(reg2.IsMatch(this.textBoxId.Text.Trim())))
                        {
                            MessageBox.Show("ID请输入有效字符！");
                            this.textBoxId.Focus();
                            return;
                        }
                        if (this.textBoxId.Text.Length > 15)
                        {
                            MessageBox.Show("ID号过长！");
                            this.textBoxId.Focus();
                            return;
                        }
                        if (dtEdit.DateTime > DateTime.Now || dtEdit.DateTime > dtEndDate || dtEdit.DateTime < dtStartDate)
                        {
                            MessageBox.Show("出生日期无效！正常范围：（1753/1/1-9999/12/31）");
                            dtEdit.Focus();
                            return;
                        }
                        if (textBoxTel.Text.Length > 15)
                        {
                            MessageBox.Show("电话号码过长！");
                            this.textBoxTel.Focus();
                            return;
                        }
                        if (this.textBoxAddress.Text.Length > 250)
                        {
                            MessageBox.Show("地址信息太长！");
                            this.textBoxAddress.Focus();
                            return;
                        }
                    }
                    // Cleared only after every check passes, so a failed check leaves the edits
                    // pending.
                    bInfoChanged = false;
                }


                #endregion
                // Inputs are locked before saving, and each error path below unlocks them again.
                DisableWidgets();
                #region save images
                PATIENT patient = null;
                try
                {
                    patient = null;
                    // When NotValidPatient reports true, the save ends here with the inputs locked
                    // and bImageChanged unchanged.
                    if (NotValidPatient())
                    {
                        return;
                    }

                    patient = GetPatientInfoFromInterface();
                    //new created patient
                    if (mPatient == null)
                    {
                        // New patient: images are collected from the screen first, and the insert
                        // runs only when GetPatientIDCount finds no patient with this ID.
                        GetImagesFromInterface(patient);
                        if (GetPatientIDCount(patient.pt_PatientID) == 0)
                        {
                            InsertPatientAllInfo(patient);
                            mPatient = patient;
                        }
                        else
                        {
                            if (Language.getInstance().getLanguageState() == true)
                            {
                                MessageBox.Show("Sorry, the ID number is already in use, please input again!");
                            }
                            else
                            {
                                MessageBox.Show("对不起，该ID号已被占用，请重新输入！");
                            }
                            bInfoChanged = true;
                            EnableWidgets();
                            this.textBoxId.Focus();
                            return;
                        }
                    }
                    else//update old records
                    {
                        // With an empty patient list the update is skipped, and the flags and
                        // locked inputs stay as they are.
                        if (DBMgr.Instance().GetPatientList().Count == 0)
                        {
                            return;
                        }
                        // The duplicate check runs only when the ID was changed, so keeping the
                        // patient's own ID never matches itself.
                        if (!mPatient.pt_PatientID.Equals(patient.pt_PatientID))
                        {
                            if (DBMgr.Instance().ReadPatientByPtID(patient.pt_PatientID).Count > 0)
                            {
                                if (Language.getInstance().getLanguageState() == true)
                                {
                                    MessageBox.Show("This ID number already exists, please input again!");
                                }
                                else
                                {
                                    MessageBox.Show("此ID编号已重复，请重新输入！");
                                }
                                bInfoChanged = true;
                                EnableWidgets();
                                this.textBoxId.Focus();
                                return;
                            }
                        }

                        // Copying the loaded key and archive date makes the update address the
                        // same row and keep its original archive date.
                        patient.pk_pt = mPatient.pk_pt;
                        patient.pt_ArchiveDate = mPatient.pt_ArchiveDate;
                        UpdatePatientAllInfo(patient);
                    }

                    // Whether inserted or updated, the saved patient becomes current and its key
                    // is cached in mPk_PtID.
                    mPatient = patient;
                    mPk_PtID = patient.pk_pt;
                }
                catch (Exception)
                {
                    // Any failure marks the info as changed again and re-enables editing;
                    // bImageChanged stays set, so the images still count as unsaved.
                    if (Language.getInstance().getLanguageState() == true)
                    {
                        MessageBox.Show("Save patient images error!");
                    }
                    else
                    {
                        MessageBox.Show("保存病人信息和图片错误！");
                    }
                    bInfoChanged = true;
                    EnableWidgets();
                    return;
                }
                try
                {
                    // Runs only after a successful save. Added pictures are reset and the added
                    // records appended to the stored list. An exception here is caught, and
                    // bImageChanged is cleared in any case.
                    ResetAddedMyPictureBox();
                    
                    AppendAddedImagesListToImgListDB();
                }
                catch (Exception)
                {
                    
                }
                bImageChanged = false;
                #endregion
            }
        }

        private void listView1_MouseEnter(object sender, EventArgs e)
        {
            this.Focus();
        }

        #region Clear info action


        /// <summary>
        /// Empties every patient field, re-enables any locked one, and forgets the last-entered
        /// values. Unlike CreateNewRecord, it keeps the pictures, the current patient and the
        /// diagnosis list selection, and it sets the birth date to now.
        /// </summary>
        private void btnClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            lastTextId = "";
            lastTextName = "";
            lastTextPhoneNumber = "";
            if (textBoxName.Enabled)
            {
                textBoxName.Text = "";
            }
            else
            {
                textBoxName.Enabled = true;
                textBoxName.Text = "";
            }
            if (textBoxId.Enabled)
            {
                textBoxId.Text = "";
            }
            else
            {
                textBoxId.Enabled = true;
                textBoxId.Text = "";
            }
            if (textBoxDiag.Enabled)
            {
                textBoxDiag.Text = "";
            }
            else
            {
                textBoxDiag.Enabled = true;
                diagnoseList.Enabled = true;
                textBoxDiag.Text = "";

            }
            if (textBoxTel.Enabled)
            {
                textBoxTel.Text = "";
            }
            else
            {
                textBoxTel.Enabled = true;
                textBoxTel.Text = "";
            }
            if (textBoxAddress.Enabled)
            {
                textBoxAddress.Text = "";
            }
            else
            {
                textBoxAddress.Enabled = true;
                textBoxAddress.Text = "";
            }
            if (dtEdit.Enabled)
            {
                dtEdit.EditValue = DateTime.Now;
            }
            else
            {
                dtEdit.Enabled = true;
                dtEdit.EditValue = DateTime.Now;
            }
            if (!radioButtonMan.Enabled)
            {
                radioButtonMan.Enabled = true;
            }
            if (!radioButtonFemale.Enabled)
            {
                radioButtonFemale.Enabled = true;
            }
        }
        #endregion

        #region Edit info action
        /// <summary>
        /// Unlocks every patient field with a white background; New stays disabled until btnSave
        /// re-enables it.
        /// </summary>
        private void btnEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            textBoxName.Enabled = true;
            textBoxName.BackColor = Color.White;

            textBoxId.Enabled = true;
            textBoxId.BackColor = Color.White;
            radioButtonMan.Enabled = true;
            radioButtonFemale.Enabled = true;
            textBoxDiag.Enabled = true;
            diagnoseList.Enabled = true;
            textBoxTel.Enabled = true;
            textBoxTel.BackColor = Color.White;
            textBoxAddress.Enabled = true;
            textBoxAddress.BackColor = Color.White;
            dtEdit.Enabled = true;
            dtEdit.BackColor = Color.White;
            btnNew.Enabled = false;
        }

        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A new record starts at once when nothing is pending or the patient is not valid.
            // Otherwise the user is asked whether to save.
            if (((bInfoChanged == false) && (bImageChanged == false)) || NotValidPatient())
            {
                CreateNewRecord();
            }
            else
            {
                DialogResult dr;
                if (Language.getInstance().getLanguageState() == true)
                {
                    dr = MessageBox.Show("Are you sure to save old record?", "Quit warning", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.No)
                    {

                    }
                    else
                    {
                        // Yes runs the save handler. Always true here, because the outer branch
                        // was reached only with pending edits and a valid patient.
                        if ((bInfoChanged || bImageChanged) && (NotValidPatient() == false))
                        {

                            btnSave_ItemClick(null, null);
                        }
                    }
                }
                else
                {
                    dr = MessageBox.Show("确定保存旧病历吗？", "保存提醒", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.No)
                    {

                    }
                    else
                    {
                        if ((bInfoChanged || bImageChanged) && (NotValidPatient() == false))
                        {

                            btnSave_ItemClick(null, null);
                        }
                    }
                }
                // A new record follows on No, or on Yes once the save has cleared both flags. A
                // save that fails validation leaves a flag set, so the current record stays on
                // screen.
                if (dr == DialogResult.No || !(bInfoChanged || bImageChanged))
                {
                    CreateNewRecord();
                }
            }
        }
        /// <summary>
        /// Build new patient info dialog
        /// </summary>
        private void CreateNewRecord()
        {
            lastTextId = "";
            lastTextName = "";
            lastTextPhoneNumber = "";
            if (textBoxName.Enabled)
            {
                textBoxName.Text = "";
            }
            else
            {
                textBoxName.Enabled = true;
                textBoxName.Text = "";
                textBoxName.BackColor = Color.White;
            }
            if (textBoxId.Enabled)
            {
                textBoxId.Text = "";
            }
            else
            {
                textBoxId.Enabled = true;
                textBoxId.Text = "";
                textBoxId.BackColor = Color.White;
            }
            if (textBoxDiag.Enabled)
            {
                textBoxDiag.Clear();
            }
            else
            {
                textBoxDiag.Enabled = true;
                textBoxDiag.Text = "";
                diagnoseList.Enabled = true;
            }
            diagnoseList.SelectedIndex = -1;
            if (textBoxTel.Enabled)
            {
                textBoxTel.Clear();
            }
            else
            {
                textBoxTel.Enabled = true;
                textBoxTel.Text = "";
            }
            if (textBoxAddress.Enabled)
            {
                textBoxAddress.Clear();
            }
            else
            {
                textBoxAddress.Enabled = true;
                textBoxAddress.Text = "";
            }
            if (!dtEdit.Enabled)
            {
                dtEdit.Enabled = true;
                dtEdit.BackColor = Color.White;
            }
            if (!radioButtonMan.Enabled)
            {
                radioButtonMan.Enabled = true;
            }
            if (!radioButtonFemale.Enabled)
            {
                radioButtonFemale.Enabled = true;
            }
            // With every image list and the current patient dropped, the next save takes the
            // new-patient insert path.
            ClearImages();
            mPatient = null;
            mImgListImported = null;
            mAddedImagesList = null;
            mImgListDB = null;
            if (Language.getInstance().getLanguageState() == true)
            {
                lblImageInfo.Text = "Current Images：" + GetImageListAllCount();
            }
            else
            {
                lblImageInfo.Text = "当前图片张数：" + GetImageListAllCount();
            }
            // Edit stays off until a save turns it back on.
            btnEdit.Enabled = false;
        }



        /// <summary>
        /// Compares the screen mouse position with the picture's bounds after shifting both by the
        /// panel's location, and edges count as inside. For example, with the panel at (10,50) and
        /// a 100x80 picture at (0,0), a mouse at (60,100) gives (50,50), which is inside.
        /// </summary>
        private bool MyPictureBoxContainsMouse(MyPictureBox mPic)
        {
            if (Control.MousePosition.X - flowLayoutPanel1.Location.X >= mPic.Location.X && Control.MousePosition.X - flowLayoutPanel1.Location.X <= (mPic.Location.X + mPic.Width)
                && (Control.MousePosition.Y - flowLayoutPanel1.Location.Y >= mPic.Location.Y && Control.MousePosition.Y - flowLayoutPanel1.Location.Y <= (mPic.Location.Y + mPic.Height)))
                return true;
            return false;
        }
        #endregion
        private void flowLayoutPanel1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = true;
            flowLayoutPanel1.Focus();
        }
    }
}
