/*
 * Manages a patient's record and its thumbnails. It loads patients and image rows through DBMgr,
 * draws overlays on each MyPictureBox, and handles click selection, deletion, printing and notes.
 * The panel holds saved images in mImgListDB order, followed by newly added ones from
 * mAddedImagesList; a box with mImageId 0 is an image not yet in the database. Saving runs
 * GetImagesFromInterface to build mImgListImported with destination paths, SavePatientImages to
 * copy the files, then InsertPatientAllInfo or UpdatePatientAllInfo to write rows.
 * ResetAddedMyPictureBox copies new keys onto their boxes and must run before
 * AppendAddedImagesListToImgListDB moves added images into mImgListDB.
 */
namespace ImagingWorkstation
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Threading;

    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;



    using ImagingWorkstation.SampleCode;

    public partial class ImageListView : Form
    {
        /// <summary>
        /// the image's information from database, with the  para(img id).
        /// </summary>
        /// <param name="id"> the image's id</param>
        /// <returns>the IMAGE object</returns>
        private ImagingWorkstation.SampleCode.IMAGE GetImageInfoByImgID(int id)
        {
            // Starts with a blank IMAGE so that a read failure still returns a non-null object,
            // after showing the error.
            IMAGE img = new IMAGE();
            try
            {
                img = (IMAGE)DBMgr.Instance().ReadImageByImgID(id);
            }
            catch (Exception err)
            {
                MessageBox.Show("Error!\n" + err.ToString());
            }

            return img;
        }
        /// <summary>
        /// patient's information from database
        /// </summary>
        /// <returns></returns>
        private List<PATIENT> SearchAllPatientRecords()
        {
            // Drops any previous list, then asks DBMgr for all patients. A failed or null result
            // becomes an empty list, so neither the caller nor mPatientList is left null.
            if (mPatientList != null)
            {
                mPatientList.Clear();
                mPatientList = null;
            }
            try
            {
                mPatientList = (List<PATIENT>)DBMgr.Instance().GetPatientList();
            }
            catch (Exception)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Connect to database failt, please check network or database setting!");
                }
                else
                {
                    MessageBox.Show("数据库连接错误，请检查网络连接或数据库设置！");
                }
            }
            if (mPatientList == null)
            {
                mPatientList = new List<PATIENT>();
            }

            return mPatientList;
        }

        /// <summary>
        /// delete image, with the para(image's id).
        /// </summary>
        /// <param name="id">image's id</param>
        private void DeleteImageByIg(int id)
        {
            try
            {
                // Deletes by database id. An error is shown and swallowed, so the caller goes on
                // to remove the thumbnail anyway.
                DBMgr.Instance().DeleteImagebyImgID(id);
            }
            catch (Exception err)
            {
                MessageBox.Show("Error!\n" + err.ToString());
            }
        }
        /// <summary>
        /// Double Click to review the big photo
        /// </summary>

        private void mpb_DoubleClick(object sender, EventArgs e)
        {
            // Opens the full-size viewer only for a box at the thumbnail width PIC_WIDTH; boxes of
            // any other width ignore double-clicks.
            MyPictureBox thisMpb = sender as MyPictureBox;
            if(thisMpb.Width == PIC_WIDTH)
            {
                ImageView imgview = new ImageView(thisMpb.Image);
                imgview.Show();
            }
        }
        public void backWithNull()
        {
            // Reloads patients. When none remain, it clears the patient fields; otherwise it picks
            // which patient to show next.
            SearchAllPatientRecords();
            if (mPatientList.Count == 0)
            {
                textBoxName.Text = "";
                textBoxTel.Text = "";
                textBoxAddress.Text = "";
                textBoxId.Text = "";
                textBoxDiag.Text = "";
            }
            else
            {
                // Defaults to the last patient in the list and switches to the one matching
                // forePk_pt if present. Example: with keys 3, 7 and 9, forePk_pt 7 gives 7, while
                // forePk_pt 5 gives 9.
                mPk_PtID = mPatientList[mPatientList.Count - 1].pk_pt;
                foreach (PATIENT pt in mPatientList)
                {
                    if (forePk_pt == pt.pk_pt) 
                        mPk_PtID = pt.pk_pt;
                }
                // The panel is rebuilt only in this branch, so with an empty patient list it is
                // left as it was.
                InitializeFlowLayoutPanel1();
            }

            if (Language.getInstance().getLanguageState())
            {
                lblImageInfo.Text = "Current Images：" + this.GetImageListAllCount();
            }
            else
            {
                lblImageInfo.Text = "当前图片张数：" + this.GetImageListAllCount();
            }
            // New and Edit are re-enabled in both cases.
            btnNew.Enabled = true;
            btnEdit.Enabled = true;
        }


        /// <summary>
        /// init the image information
        /// </summary>
        public void InitializeGalleryPanel()
        {
            // show patient and all the image information
            ShowPatientInfo(mPk_PtID);
        }
        #region 鼠标划过进入事件
        /// <summary>
        /// 鼠标划过离开事件
        /// </summary>

        private void mpb_MouseLeave(object sender, EventArgs e)
        {
            // Restores the idle colour only for unselected boxes, so a selected box keeps its
            // selection colour when the pointer leaves.
            MyPictureBox thisMpb = sender as MyPictureBox;
            if (thisMpb.IsSelected)
            {
            }
            else
            {
                thisMpb.BackColor = Color.LightBlue;
            }
        }

        #endregion
        /// <summary>
        /// drawing for showing the image basic information.
        /// </summary>

        private void mpb_Paint(object sender, PaintEventArgs e)
        {
            // Draws overlay text on each thumbnail: the eye code near the top right, a red star at
            // the top middle when a note exists, the box's Name at the top left, and its archive
            // date along the bottom.
            MyPictureBox thisMpb = sender as MyPictureBox;
            Graphics pictureBoxGraph = e.Graphics;

            pictureBoxGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // Eye codes follow GetEyeType: 0 is OS, 1 is OD, and anything else is UN.
            if (thisMpb.mEyeType == 0)
            {
                pictureBoxGraph.DrawString("OS", new Font("Arial ", 10, FontStyle.Bold), SystemBrushes.ActiveCaptionText, new PointF(thisMpb.Width - 40, OS_PADDING_HEIGHT));
            }
            else if (thisMpb.mEyeType == 1)
            {
                pictureBoxGraph.DrawString("OD", new Font("Arial ", 10, FontStyle.Bold), SystemBrushes.ActiveCaptionText, new PointF(thisMpb.Width - 40, OS_PADDING_HEIGHT));
            }
            else
            {
                pictureBoxGraph.DrawString("UN", new Font("Arial ", 10, FontStyle.Bold), SystemBrushes.ActiveCaptionText, new PointF(thisMpb.Width - 40, OS_PADDING_HEIGHT));
            }

            // Any non-empty note, even whitespace, shows the star.
            if (thisMpb.mImageNote != null && thisMpb.mImageNote != "")
            {
                pictureBoxGraph.DrawString("*", new Font("Arial ", 20, FontStyle.Bold), Brushes.Red, new PointF((thisMpb.Width / 2) - 12, OS_PADDING_HEIGHT));
            }

            // DeleteImages rewrites Name to the box's 1-based position, and that is the text drawn
            // here.
            pictureBoxGraph.DrawString(thisMpb.Name, new Font("Arial ", 10, FontStyle.Bold), SystemBrushes.ActiveCaptionText, new PointF(10, OS_PADDING_HEIGHT));
            pictureBoxGraph.DrawString(thisMpb.MArchiveDate.ToString(), new Font("Arial ", 10, FontStyle.Bold), SystemBrushes.ActiveCaptionText, new PointF(6, thisMpb.Height - 20));
        }
        /// <summary>
        /// events of the ImageListView_FromClosing event.
        /// </summary>


        private void ImageListView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // bQuitConfirm is false after a database import or backup, which skips both the prompt
            // and the save. The teardown below runs in every case except when the user answers No.
            if (bQuitConfirm)
            {
                DialogResult dr;
                if (Language.getInstance().getLanguageState())
                {
                    dr = MessageBox.Show("Are you sure to quit?", "Quit warning", MessageBoxButtons.YesNo);

                    if (dr == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else if (dr == DialogResult.Yes)
                    {
                        // Saves on exit only when something changed and both ID and name are
                        // filled in. A failed save does not stop the form from closing.
                        if ((bInfoChanged || bImageChanged) && !NotValidPatient())
                        {
                            btnSave_ItemClick(null, null);
                        }
                    }
                }
                else
                {
                    dr = MessageBox.Show("确定退出软件吗？", "退出提醒", MessageBoxButtons.YesNo);

                    if (dr == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else if (dr == DialogResult.Yes)
                    {
                        if ((bInfoChanged || bImageChanged) && !NotValidPatient())
                        {
                            btnSave_ItemClick(null, null);
                        }
                    }
                }
            }
            // Teardown runs in this order: Wi-Fi link, UDP socket and receiving thread, device
            // lists, ping timer, owner form, and last the Wi-Fi detector thread.
            if (bWifiEnabled)
            {
                CloseWifiConnection();
            }
            if (udpServer != null)
            {
                udpServer.Close();
                udpServer = null;
            }
            // Interrupt is called only when ThreadState is exactly Running.
            if (udpThread != null && udpThread.ThreadState == System.Threading.ThreadState.Running)
            {
                udpThread.Interrupt();
                udpThread = null;
            }
            ipArray = null;
            nameArray = null;
            pingIpArray = null;
            useIp = DefaultDeviceIp;
            pingTimer.Enabled = false;
            Owner.Dispose();
            
            if (wifiStateDetector != null)
            {
                // bWifiDetectorEnabled is cleared before Join, which blocks the closing thread
                // until wifiStateDetector ends.
                bWifiDetectorEnabled = false;
                wifiStateDetector.Join();
                wifiStateDetector = null;
            }
        }

        /// <summary>
        /// Invoke OpenFileDialog
        /// </summary>
        /// <returns>OpenFileDialog</returns>
        private OpenFileDialog InvokeOpenFileDialog()
        {
            // Builds a multi-select dialog for picking images and hands it back without showing
            // it.
            OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
            OpenFileDialog1.InitialDirectory = "D:\\";//开始目录    

            OpenFileDialog1.Filter = "*.jpg|*.JPG|*.png|*.PNG|*.jpeg|*.JPEG|所有文件(*.*)|";//文件类型    
            OpenFileDialog1.Multiselect = true; //允许选择多个文件  
            OpenFileDialog1.RestoreDirectory = false;

            try
            {
                // InitialDirectory ends up as srcPath, replacing the start folder set above. If
                // that assignment throws, srcPath falls back to the process's current directory.
                OpenFileDialog1.InitialDirectory = srcPath;
                srcPath = OpenFileDialog1.FileName; //全局变量读取
            }
            catch
            {
                srcPath = Directory.GetCurrentDirectory(); //获取当前文件路径
            }

            return OpenFileDialog1;
        }
        #region 鼠标点击事件
        /// <summary>
        /// 鼠标点击pb区域事件
        /// 类型转换，为获取当前picturebox与之前是否已有某张图片被选中做准备
        /// 鼠标单击状态，获取当前选中的图片属性
        /// 注意：这里会去搜寻之前被选中过的图片，并将其Find out置为false
        /// </summary>

        private void mpb_Click(object sender, EventArgs e)
        {
            // Selects the clicked thumbnail. Without Shift or Ctrl held, every other selected box
            // is cleared; with either held, the click adds to the selection. Clicking an already
            // selected box never deselects it.
            bFlowlayoutSelected = true;
            flowLayoutPanel1.Focus();
            MyPictureBox thisMpb = sender as MyPictureBox, preMpb = null;

            thisMpb.IsSelected = true;
            thisMpb.BackColor = Color.Gray;

            if (!mShiftIsDown && !mControlIsDown)
            {
                // Every control in the panel is cast to MyPictureBox here, so the panel is
                // expected to hold only those.
                for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
                {
                    preMpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                    if (preMpb != thisMpb)
                    {
                        if (preMpb.IsSelected)
                        {
                            preMpb.BackColor = Color.LightBlue;
                            preMpb.IsSelected = false;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// delete the selected images 
        /// </summary>
        private void DeleteImages()
        {
            // Deletes every selected thumbnail, or the right-clicked one when nothing is selected.
            // Each is removed from the panel and the in-memory lists, and saved images also from
            // the database; the remaining boxes are then renumbered.
            int count = 0;
            
            // Read before the loop. It is the box the context menu opened on, and is null when the
            // menu did not come from a control.
            Control sourceCon = oneImgContextMenuStrip.SourceControl;
            MyPictureBox sourceMpb = (MyPictureBox)sourceCon;

            MyPictureBox preMpb = null, thisMpb;
            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                thisMpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (thisMpb.IsSelected)
                {
                    // mImageId 0 marks an image not yet saved, so it only has to leave
                    // mAddedImagesList. An entry matches when its file name appears in
                    // fileRealPath or when it has no name, and only the first match is removed.
                    if (thisMpb.mImageId == 0)
                    {
                        if (mAddedImagesList == null)
                        {
                            mAddedImagesList = new List<IMAGE>();
                        }
                        for (int j = 0; j < mAddedImagesList.Count; j++)
                        {
                            if(mAddedImagesList[j].ig_FileName == null || thisMpb.fileRealPath.Contains(mAddedImagesList[j].ig_FileName))
                            {
                                mAddedImagesList.Remove(mAddedImagesList[j]);
                                break;
                            }
                        }
                        
                        flowLayoutPanel1.Controls.Remove(thisMpb);
                        if (thisMpb.Image != null)
                        {
                            thisMpb.Image.Dispose();
                            thisMpb.Image = null;
                        }
                        thisMpb.Dispose();
                    }
                    else
                    {
                        // A saved image loses its database row by id and its mImgListDB entry at
                        // the same index i. This relies on saved images occupying the first panel
                        // positions in mImgListDB order.
                        DeleteImageByIg(thisMpb.mImageId);
                        mImgListDB.RemoveAt(i);
                        flowLayoutPanel1.Controls.Remove(thisMpb);
                        if (thisMpb.Image != null)
                        {
                            thisMpb.Image.Dispose();
                            thisMpb.Image = null;
                        }
                        thisMpb.Dispose();
                    }
                    
                    // The removal shifts later controls down by one, so i steps back to revisit
                    // this slot. Example: with boxes 1 and 2 selected, removing 1 moves the former
                    // box 2 to position 1, which is checked next.
                    i--;
                    count++;
                }
            }
            //u沒有一張圖片被選中，刪除右鍵所成之圖片
            if (count == 0)
            {
                // Fallback when nothing is selected: delete the right-clicked box. If there was
                // none, sourceMpb is null, the access throws, and the catch asks the user to
                // select an image.
                try
                {
                    if (sourceMpb.mImageId == 0)
                    {
                        if (mAddedImagesList == null)
                        {
                            mAddedImagesList = new List<IMAGE>();
                        }
                        for(int j = 0; j < mAddedImagesList.Count; j++)
                        {
                            if(sourceMpb.fileRealPath.Contains(mAddedImagesList[j].ig_FileName))
                            {
                                mAddedImagesList.Remove(mAddedImagesList[j]);
                            }
                        }
                        flowLayoutPanel1.Controls.Remove(sourceMpb);
                        if (sourceMpb.Image != null)
                        {
                            sourceMpb.Image.Dispose();
                            sourceMpb.Image = null;
                        }
                        sourceMpb.Dispose();
                    }
                    else
                    {
                        // Saved images are matched here by file name and deleted by relative path,
                        // not by id as in the loop above.
                        for (int j = 0; j < mImgListDB.Count; j++)
                        {
                            if(sourceMpb.fileRealPath.Contains(mImgListDB[j].ig_FileName))
                            {
                                mImgListDB.Remove(mImgListDB[j]);
                            }
                        }
                        //mImageId=0情况前面已经处理
                        DeleteImageByRelativePath(sourceMpb.fileRealPath);
                        flowLayoutPanel1.Controls.Remove(sourceMpb);
                        if (sourceMpb.Image != null)
                        {
                            sourceMpb.Image.Dispose();
                            sourceMpb.Image = null;
                        }
                        sourceMpb.Dispose();
                    }
                }
                catch (Exception)
                {
                    if (Language.getInstance().getLanguageState())
                    {
                        System.Windows.Forms.MessageBox.Show("Please select the image！");
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("请选择要删除的图片！");
                    }
                }
            }

            // Renames each remaining box to its 1-based position, which mpb_Paint draws at the top
            // left.
            for (int j = 0; j < flowLayoutPanel1.Controls.Count; j++)
            { 
                preMpb = (MyPictureBox)flowLayoutPanel1.Controls[j];
                preMpb.Name = (j + 1).ToString();
            }
            flowLayoutPanel1.Refresh();
        }

        /// <summary>
        /// unusable the control
        /// </summary>
        private void DisableWidgets()
        {
            // Locks the patient fields for viewing; EnableWidgets unlocks exactly the same set.
            textBoxName.Enabled = false;
            textBoxId.Enabled = false;
            radioButtonMan.Enabled = false;
            radioButtonFemale.Enabled = false;
            textBoxDiag.Enabled = false;
            diagnoseList.Enabled = false;
            textBoxTel.Enabled = false;
            textBoxAddress.Enabled = false;
            dtEdit.Enabled = false;
        }
        /// <summary>
        /// it used to enable some control
        /// </summary>
        private void EnableWidgets()
        {
            textBoxName.Enabled = true;
            textBoxId.Enabled = true;
            radioButtonMan.Enabled = true;
            radioButtonFemale.Enabled = true;
            textBoxDiag.Enabled = true;
            diagnoseList.Enabled = true;
            textBoxTel.Enabled = true;
            textBoxAddress.Enabled = true;
            dtEdit.Enabled = true;
        }
        /// <summary>
        /// it used to judge the patient's gender
        /// </summary>
        /// <returns>man or female</returns>
        private string GetPatientGender()
        {
            // The stored gender is always one of two Chinese strings, whatever the UI language.
            // Any state other than Man checked, including neither button checked, counts as
            // female.
            if (radioButtonMan.Checked)
            {
                return "男";
            }
            else
            {
                return "女";
            }
        }
        /// <summary>
        /// it used to judge the patient's gender, with the return int type.
        /// </summary>
        /// <returns></returns>
        private int GetPatientGenderInt()
        {
            // Same rule as GetPatientGender: 0 when Man is checked, 1 otherwise.
            if (radioButtonMan.Checked)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// it used to get the patient's operation information.
        /// </summary>
        /// <returns></returns>
        private PATIENT GetPatientInfoFromInterface()
        {
            // Collects the form fields into a new PATIENT with the archive date set to now. pk_pt
            // is not set here; InsertPatientInfo assigns it.
            PATIENT patient = new PATIENT()
            {
                pt_Name = textBoxName.Text,
                pt_PatientID = textBoxId.Text,
                pt_BirthDate = dtEdit.DateTime,
                pt_Diagnosis = textBoxDiag.Text,
                pt_Gender = GetPatientGender(),
                pt_Phone = textBoxTel.Text,
                pt_Address = textBoxAddress.Text,
                pt_ArchiveDate = DateTime.Now,
            };

            return patient;
        }
        /// <summary>
        /// it used to get the images import the some thing.
        /// </summary>
        /// <param name="p" type="PATIENT object">the patient object</param>
        /// <returns>the IMAGE object</returns>
        private List<IMAGE> GetImagesFromInterface(PATIENT p)
        {
            string destPath = null;
            string[] path = null;
            string fileName = null;
            int year;
            int month;
            // Rebuilds mImgListImported from scratch: saved images first in mImgListDB order, then
            // added images, so index i lines up with panel position i.
            mImgListImported = new List<IMAGE>();
            if (mAddedImagesList == null)
            {
                mAddedImagesList = new List<IMAGE>();
            }
            if (mImgListDB == null)
            {
                mImgListDB = new List<IMAGE>();
            }

            //补充mImgListDB
            IMAGE tempImg;
            // Saved images are added as the same objects, unchanged.
            foreach (IMAGE img in mImgListDB)
            {
                tempImg = img;
                mImgListImported.Add(tempImg);
            }
            // imageListLock is held while mAddedImagesList is enumerated, the same lock
            // AppendAddedImagesListToImgListDB takes before replacing that list.
            lock (imageListLock)
            {
                foreach (IMAGE img in mAddedImagesList)
                {
                    // IMAGE is a class, since InsertPatientAllInfo assigns to a member through the
                    // list indexer. The edits below therefore also change the entries in
                    // mAddedImagesList.
                    tempImg = img;
                    // The folder's year and month come from the current patient's archive date, or
                    // from now for a new patient, while the ID and name come from p.
                    if (mPatient != null)
                    {
                        year = mPatient.pt_ArchiveDate.Year;
                        month = mPatient.pt_ArchiveDate.Month;
                    }
                    else
                    {
                        year = DateTime.Now.Year;
                        month = DateTime.Now.Month;
                    }
                    // Only the last segment of the old path, split on either slash, is kept.
                    // Example: an old path ending in "a.jpg" with ID "P1", name "X" and month 3
                    // gives destDir + "<year>_3\P1X\a.jpg".
                    path = tempImg.ig_RelativePath.Split('\\', '/'); 
                    //get new relative path
                    destPath = destDir + year + "_" + month + "\\" + p.pt_PatientID + p.pt_Name;
                    fileName = path[path.Length - 1].ToString();
                    destPath = Path.Combine(destPath, fileName);

                    tempImg.ig_RelativePath = destPath;
                    tempImg.pk_pt = p.pk_pt;
                    mImgListImported.Add(tempImg);
                }
            }
            return mImgListImported;
        }
        /// <summary>
        /// it used to create the MyPictureBox list.
        /// </summary>
        /// <returns></returns>
        private List<MyPictureBox> GetTempMyPicList()
        {
            // Each call replaces tempMyPicList with a new empty list.
            tempMyPicList = new List<MyPictureBox>();
            return tempMyPicList;
        }

        #region 批量导入
        /// <summary>
        /// Save all the images to the local dir.
        /// Accquire new image dir frompatient id.
        /// </summary>
        /// <param name="p">patient object</param>
        private void SavePatientImages(PATIENT p)
        {
            // Copies each thumbnail's source file into the folder held in the destPath field,
            // which the loop reads after UpdateDestPath(p) runs. Boxes without a fileRealPath are
            // skipped.
            string fileName = null;
            MyPictureBox mpb = null;
            IMAGE image = null;

            UpdateDestPath(p);

            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                mpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                image = new IMAGE();

                if (mpb.fileRealPath == null)
                {
                    continue;
                }

                fileName = Path.GetFileName(mpb.fileRealPath);
                // Both branches create destPath when it is missing. A creation failure is shown,
                // and the loop still goes on to the copy.
                if (Directory.Exists(destDir))
                {
                    if (!Directory.Exists(destPath))
                    {
                        try
                        {
                            //创建文件夹
                            Directory.CreateDirectory(destPath);
                        }
                        catch (Exception fileCreateError)
                        {
                            if (Language.getInstance().getLanguageState())
                            {
                                MessageBox.Show("Folder creation failed！" + fileCreateError.ToString());
                            }
                            else
                            {
                                MessageBox.Show("文件夹创建失败！" + fileCreateError.ToString());
                            }
                        }
                    }
                }
                else
                {
                    try
                    {
                        //创建文件夹
                        Directory.CreateDirectory(destPath);
                    }
                    catch (Exception fileCreateError)
                    {
                        if (Language.getInstance().getLanguageState())
                        {
                            MessageBox.Show("Folder creation failed！" + fileCreateError.ToString());
                        }
                        else
                        {
                            MessageBox.Show("文件夹创建失败！" + fileCreateError.ToString());
                        }
                    }
                }

                // The destination is destPath plus the source file name.
                string relativePath = Path.Combine(destPath, fileName);

                // Copies only when the target is absent, the source exists and the two paths
                // differ. An existing file is never overwritten, and an image already in its
                // folder is not copied onto itself.
                if (!File.Exists(relativePath) && File.Exists(mpb.fileRealPath) && relativePath.CompareTo(mpb.fileRealPath) != 0)
                {
                    File.Copy(mpb.fileRealPath, relativePath);   
                }

                image.pk_pt = p.pk_pt;
                image.ig_RelativePath = relativePath;
            }
        }

        /// <summary>
        /// Insert patient's information into the localdatabase.
        /// </summary>
        /// <param name="pt">PATIENT object</param>
        private void InsertPatientInfo(PATIENT pt)
        {
            // Allocates a new patient key from ImagingApp.Manager, writes the row, and only then
            // stores the key in pt.pk_pt.
            int PK_PatientID;
            try
            {
                //获取医疗全局ID
                PK_PatientID = (int)ImagingApp.Manager.Instance.GetPK("patient");

                // Values go in fixed column order as strings. Both dates are reduced to short date
                // strings, so their time part is dropped and their format follows the current
                // culture.
                object[] patientInfo = new object[]
                    {
                    PK_PatientID.ToString(),
                    pt.pt_PatientID,
                    pt.pt_Name,
                    pt.pt_Gender,
                    pt.pt_BirthDate.ToShortDateString(),
                    pt.pt_Phone,
                    pt.pt_Address,
                    pt.pt_Diagnosis,
                    pt.pt_ArchiveDate.ToShortDateString()
                    };

                //调用添加病人基本信息的方法
                DBMgr.Instance().AddPatientEntry(patientInfo);
                pt.pk_pt = PK_PatientID;
            }
            catch (Exception err)
            {
                MessageBox.Show("Error!\n" + err.ToString());
                // Rethrown after the message, so InsertPatientAllInfo stops before copying files
                // or writing image rows for a patient row that was not written.
                throw;
            }
        }

        /// <summary>
        /// insert patient's image into the database 
        /// pk_ig
        /// pk_pt
        /// ig_EyeType
        /// ig_ArchiveDate
        /// ig_ImageNote
        /// ig_FileName
        /// ig_RelativePath
        /// </summary>
        /// <param name="img">the images need to be added</param>
        private void InsertPatientImage(IMAGE img)
        {
            // Takes a new image key, stores it on img before writing the row, and swallows errors
            // after showing them.
            try
            {
                //获取医疗全局ID
                img.pk_ig = (int)ImagingApp.Manager.Instance.GetPK("images");

                // Because img is the shared list object, the new pk_ig is also visible through
                // mAddedImagesList, which ResetAddedMyPictureBox reads.
                object[] imgInfo = new object[]
                 {
                    img.pk_ig.ToString(),
                    img.pk_pt.ToString(),
                    img.ig_Eyetype.ToString(),
                    img.ig_ArchiveDate.ToString(),
                    img.ig_ImageNote,
                    img.ig_FileName,
                    img.ig_RelativePath
                 };
                DBMgr.Instance().AddImageEntry(imgInfo);
            }
            catch (Exception err)
            {
                MessageBox.Show("Error!\n" + err.ToString());
            }
        }

        #endregion

        /// <summary>
        /// mouse click on the radioButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonMan_Click(object sender, EventArgs e)
        {
            // Keeps the two radio buttons mutually exclusive by setting both explicitly.
            radioButtonMan.Checked = true;
            radioButtonFemale.Checked = false;
        }
        /// <summary>
        /// mouse click on the radioButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonFemale_Click(object sender, EventArgs e)
        {
            radioButtonFemale.Checked = true;
            radioButtonMan.Checked = false;
        }

        private int GetPatientIDCount(string id)
        {
            // Returns 0 on a database error, the same value as when no record matches id.
            int idCount = 0;
            try
            {
                idCount = DBMgr.Instance().ShowDataSrcNum(id);
            }
            catch (Exception err)
            {
                MessageBox.Show("Error!\n" + err.ToString());
            }

            return idCount;
        }

        /// <summary>
        /// We adopt this method to keep the order of imgListDB in accord with flowLayoutPanelImage
        /// </summary>
        private void AppendAddedImagesListToImgListDB()
        {
            // Appends added images after the saved ones, matching their panel order, then sets
            // mAddedImagesList to null. Code that uses it later must recreate it, as DeleteImages
            // and GetImagesFromInterface do.
            lock (imageListLock)
            {
                foreach (IMAGE img in mAddedImagesList)
                {
                    mImgListDB.Add(img);
                }
                mAddedImagesList = null;
            }
        }
        /// <summary>
        /// 重设已经添加flowlayout的picturebox
        /// </summary>
        public void ResetAddedMyPictureBox()
        {
            MyPictureBox thisMpb;
            // Must run before AppendAddedImagesListToImgListDB, which nulls mAddedImagesList, and
            // after the new images have received their keys.
            int count = mAddedImagesList.Count;
            // Boxes after the saved ones take keys from mAddedImagesList by offset. Example: with
            // 3 saved and 2 added among 5 boxes, boxes 3 and 4 take the keys of added entries 0
            // and 1; a box past the added count ends the loop.
            for (int i = mImgListDB.Count; i < flowLayoutPanel1.Controls.Count; i++)
            {
                thisMpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (i - mImgListDB.Count < count)
                {
                    thisMpb.mImageId = mAddedImagesList[i - mImgListDB.Count].pk_ig;
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// insert patient and images to database
        /// insert or update
        /// </summary>
        /// <param name="pt">PATIENT object</param>
        private void InsertPatientAllInfo(PATIENT pt)
        {
            // The archive date is reset to now before the patient row is written. An exception
            // from InsertPatientInfo propagates out of this method, so no files are copied and no
            // image rows are written.
            pt.pt_ArchiveDate = DateTime.Now;
            //Insert PatientInfo.
            InsertPatientInfo(pt);

            // When mImgListImported is null, it becomes an empty list, so only the patient row and
            // the file copies happen.
            if (mImgListImported == null)
            {
                mImgListImported = new List<IMAGE>();
            }

            //Save Images to default directory, and Add relative dirs of imgs to mlist.
            SavePatientImages(pt);

            //Insert to database one by one.
            for (int i = 0; i < mImgListImported.Count; i++)
            {
                // Paths here are destination paths, so an image whose copy did not happen is
                // reported and skipped instead of inserted.
                if (File.Exists(mImgListImported[i].ig_RelativePath))
                {
                    //for secure
                    mImgListImported[i].pk_pt = pt.pk_pt;
                    InsertPatientImage(mImgListImported[i]);
                }
                else
                {
                    if (Language.getInstance().getLanguageState())
                    {
                        System.Windows.Forms.MessageBox.Show("File " + mImgListImported[i].ig_FileName + " does not exist!");
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("文件 " + mImgListImported[i].ig_FileName + " 不存在！");
                    }
                }
            }
        }

        /// <summary>
        /// update patient and images to database
        /// </summary>
        /// <param name="pt">PATIENT object</param>
        private void UpdatePatientAllInfo(PATIENT pt)
        {
            MyPictureBox mpb = null;
            // The patient row is updated only for an existing patient with a non-zero key.
            // UpdatePatientInfo rethrows, so a failure there stops the whole update.
            if (pt != null && pt.pk_pt != 0)
            {
                //Update PatientInfo.
                UpdatePatientInfo(pt);
            }
            
            // Rebuilds mImgListImported so that its first mImgListDB.Count entries are the saved
            // images and the rest are the newly added ones.
            GetImagesFromInterface(pt);
            if (mImgListDB == null)
            {
                mImgListDB = new List<IMAGE>();
            }
            if (mImgListImported == null)
            {
                mImgListImported = new List<IMAGE>();
            }
            //Update the images which modified
            for (int i = 0; i < mImgListDB.Count; i++)
            {
                // Panel position i, mImgListDB index i and mImgListImported index i all refer to
                // the same saved image. Only boxes flagged ContentChangedState are written back.
                mpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mpb.ContentChangedState)
                {
                    UpdateImageInfo(mImgListImported[i]);
                }
            }

            //Save Images to default directory, and Add relative dirs of img to list.
            SavePatientImages(pt);

            //Insert to database
            for (int i = mImgListDB.Count; i < mImgListImported.Count; i++)
            {
                // Indices from mImgListDB.Count onward are new images. Example: with 2 saved and 3
                // imported, only index 2 is inserted, and only when its file exists at the
                // destination.
                if (File.Exists(mImgListImported[i].ig_RelativePath))
                {
                    InsertPatientImage(mImgListImported[i]);
                }
                else
                {
                    if (Language.getInstance().getLanguageState())
                    {
                        System.Windows.Forms.MessageBox.Show("File " + mImgListImported[i].ig_FileName + " does not exist!");
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("文件 " + mImgListImported[i].ig_FileName + " 不存在！");
                    }
                }
            }
        }


        /// <summary>
        /// Update the patient basic infomation.
        /// </summary>
        /// <param name="p">PATIENT object</param>
        private void UpdatePatientInfo(PATIENT p)
        {
            try
            {
                // Sends the whole PATIENT to EditPatientEntry; errors are shown and rethrown.
                DBMgr.Instance().EditPatientEntry(p);
            }
            catch (Exception err)
            {
                MessageBox.Show("Error!\n" + err.ToString());
                throw;
            }
        }

        /// <summary>
        /// update image information
        /// </summary>
        /// <param name="img">the upadted images</param>
        private void UpdateImageInfo(IMAGE img)
        {
            try
            {
                // pk_ig comes last here, while the insert array puts it first; the order has to
                // match what EditImageEntry reads. Errors are shown and not rethrown.
                object[] imgInfo = new object[]{
                    img.ig_FileName,
                    img.ig_RelativePath,
                    img.ig_Eyetype,
                    img.ig_ImageNote,
                    img.pk_ig
                };
                DBMgr.Instance().EditImageEntry(imgInfo);
            }
            catch (Exception err)
            {
                MessageBox.Show("Error!\n" + err.ToString());
            }
        }
        /// <summary>
        /// clear all the images from imagepanel
        /// </summary>
        private void ClearImages()
        {
            // The index stays at 0 because RemoveAt shifts the next control into that slot. Each
            // box's image is disposed before the box itself.
            for (int i = 0; i < flowLayoutPanel1.Controls.Count; )
            {
                MyPictureBox mpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                flowLayoutPanel1.Controls.RemoveAt(i);
                if (mpb.Image != null)
                {
                    mpb.Image.Dispose();
                    mpb.Image = null;
                }
                mpb.Dispose();
            }
        }

        //判断当前系统是否XP
        public bool IsWindowsXP()
        {
            // Version 5.1 on the NT platform identifies Windows XP; the print handler uses this to
            // choose its branch.
            return (Environment.OSVersion.Platform == PlatformID.Win32NT
                && Environment.OSVersion.Version.Major == 5
                && Environment.OSVersion.Version.Minor == 1);
        }
        #region 菜单项事件
        /// <summary>
        /// print the selected images
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //打印的选项检查
            //01、的没有选择打印的图片，则弹出提示信息窗口并return函数
            //02、有选中打印选项，则以界面属性打开打印窗口

            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                MyPictureBox mpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                // Printing is refused as soon as any selected image is still unsaved.
                if (mpb.IsSelected && mpb.mImageId == 0)
                {
                    if (Language.getInstance().getLanguageState())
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
            // Without a loaded patient, the form's patient fields must be filled in, and a save
            // runs before printing.
            if (mPatient == null)
            {
                if (IsPatientBlockInfoEmpty())
                {
                    if (Language.getInstance().getLanguageState()) MessageBox.Show("Please input the necessary patient information!");
                    else MessageBox.Show("请输入必要的病人信息！", "信息提示！");
                    return;
                }
                this.btnSave_ItemClick(null, null);//先进行保存操作  
            }
            int countNum = flowLayoutPanel1.Controls.Count;
            List<MyPictureBox> myPictureBoxList = new List<MyPictureBox>();

            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                MyPictureBox mpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mpb.IsSelected)
                {
                    myPictureBoxList.Add(mpb);
                }
            }

            MyPictureBox[] myPictureBox = new MyPictureBox[myPictureBoxList.Count];
            for (int i = 0; i < myPictureBoxList.Count; i++)
            {
                myPictureBox[i] = myPictureBoxList[i];
            }
            //{选中的图片个数判断
            if (myPictureBox.Length <= 0)
            {
                // One or two selected images can be printed; zero, or more than two, ends with a
                // warning.
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Please select a picture!", "Print error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show("没有选中图片，请重新选择！", "打印错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }
            else if (myPictureBox.Length > 2)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Over maximum number:2!", "Print error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show("超出最大打印张数2，请重新选择！", "打印错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }
            try
            {
                // If the whole database holds no images, a message is shown and the form is
                // cleared through btnClear_ItemClick instead of printing.
                if (DBMgr.Instance().ReadImageAll().Count == 0)
                {
                    if (Language.getInstance().getLanguageState())
                    {
                        MessageBox.Show("There is no history of corresponding image!");
                    }
                    else
                    {
                        MessageBox.Show("没有相应的图片数据！", "提示信息");
                    }
                    btnClear_ItemClick(null, null);
                    return;
                }
                else
                {
                    // The print mode comes from the PrintTemplate cameratype setting. A value that
                    // is not an integer throws and lands in the outer catch.
                    string cameratype = ReadConfigXml("ParamConfig/PrintTemplate/cameratype");
                    mPrintMode = Int32.Parse(cameratype);
                    // Both branches open the same Printing dialog; only the XP branch discards
                    // exceptions raised by it.
                    if (!this.IsWindowsXP())
                    {
                        Printing Container = new Printing();
                        Container.PrintingReport(myPictureBox, mPk_PtID, mPrintMode, mDoctor, mPatient.pt_Name);
                        Container.ShowDialog();
                    }
                    else
                    {
                        try
                        {
                            Printing printingForm = new Printing();
                            printingForm.PrintingReport(myPictureBox, mPk_PtID, mPrintMode, mDoctor, mPatient.pt_Name);
                            printingForm.ShowDialog();
                            
                        }
                        catch (Exception)
                        { 

                        }
                   }//    打印程序入口定位  
                }
            }
            catch (Exception ex)
            {
                if (Language.getInstance().getLanguageState())
                {
                    // The English message omits the exception text that the Chinese one appends.
                    MessageBox.Show("Print program initialization anomaly!");
                }
                else
                {
                    MessageBox.Show("打印程序初始化异常 --- " + ex.Message);
                }
            }
        }
        /// <summary>
        /// 警告annotation，图片局部信息录入框——note
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void noteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // index ends as the position of the last selected box, or -1 when none is selected,
            // and is passed to FormNote.
            int index = -1;
            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                MyPictureBox mpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                // Notes are refused while any selected image is unsaved, so an unsaved
                // right-clicked box reaches the lookup below only when it is not itself selected.
                if (mpb.IsSelected && mpb.mImageId == 0)
                {
                    if (Language.getInstance().getLanguageState())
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

            IMAGE img = new IMAGE();
            Control sourceCon = oneImgContextMenuStrip.SourceControl;
            MyPictureBox sourceMpb = (MyPictureBox)sourceCon;

            // Set before the single-selection check, so an early return below still leaves
            // bImageChanged on.
            bImageChanged = true;
            
            string fileName;
            string absolutePath;
            string[] pathArray;

            //判断选定的图片张数，如果张数多于1则这张图片不进行注释
            int countOfSelectedImg = 0; //单击选中图片的计数器
            for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
            {
                MyPictureBox mpb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                if (mpb.IsSelected)
                {
                    countOfSelectedImg++;
                    index = i;
                }
            }

            if (countOfSelectedImg > 1)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Sorry, comments could be made over a single image！");
                }
                else
                {
                    MessageBox.Show("对不起，只能对单张图片进行注释！");
                }
                return;
            }

            // A saved image is reloaded from the database by id. An unsaved one is matched in
            // mAddedImagesList by its file name, taken as the last path segment.
            if (mPatient != null)
            {
                img.pk_ig = sourceMpb.mImageId;  
                if (img.pk_ig != 0)
                {
                    img = GetImageInfoByImgID(sourceMpb.mImageId);
                    FormNote noteForm = new FormNote(this, img, sourceMpb, index);
                    noteForm.Location = Control.MousePosition;
                    noteForm.ShowDialog();
                }
                else
                {
                    foreach (IMAGE tempimg in mAddedImagesList)
                    {
                        img = tempimg;

                        absolutePath = sourceMpb.fileRealPath;
                        pathArray = absolutePath.Split('\\', '/');
                        fileName = pathArray[pathArray.Length - 1].ToString();
                        if (fileName != img.ig_FileName)
                        {
                            continue;
                        }

                        // The matched added image takes the box's eye type and source path, and
                        // the box is flagged ContentChangedState.
                        img.ig_Eyetype = sourceMpb.mEyeType;
                        img.ig_RelativePath = sourceMpb.fileRealPath;

                        sourceMpb.ContentChangedState = true;
                        FormNote noteForm = new FormNote(this, img, sourceMpb, index);
                        noteForm.Location = Control.MousePosition;
                        noteForm.ShowDialog();
                        break;
                    }
                }
            }
            else
            {
                // Without a patient, the same lookup runs, but the box is not flagged and the note
                // form opens modeless with Show.
                foreach (IMAGE tempimg in mAddedImagesList)
                {
                    img = tempimg;

                    absolutePath = sourceMpb.fileRealPath;
                    pathArray = absolutePath.Split('\\', '/');
                    fileName = pathArray[pathArray.Length - 1].ToString();
                    if (fileName != img.ig_FileName)
                    {
                        continue;
                    }

                    img.ig_Eyetype = sourceMpb.mEyeType;
                    img.ig_RelativePath = sourceMpb.fileRealPath;

                    FormNote noteForm = new FormNote(this, img, sourceMpb, index);
                    noteForm.Location = Control.MousePosition;
                    noteForm.Show();
                    break;
                }
            }
        }
        #endregion
    }
}
