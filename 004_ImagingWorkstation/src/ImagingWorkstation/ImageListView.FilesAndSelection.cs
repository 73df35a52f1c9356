/*
 * Handles the form's file-level chores and thumbnail selection. It reads a capture time and an eye
 * side out of image file names, asks whether to save before edits are discarded, copies ExamDB.mdb
 * into and out of the Data folder under the startup path, and opens a patient's image folder.
 * Rubber-band selection over flowLayoutPanel1 runs as MouseDown, then MouseMove, then MouseUp.
 * MouseDown records a screen start point for the XOR frame and a panel-relative start for hit
 * testing; MouseMove erases and redraws the frame and marks the boxes it overlaps; MouseUp erases
 * the last frame. The rest deletes images, resets the form's lists, pings the host in useIp while
 * Wi-Fi is enabled, and rewrites an image file as a resized JPEG.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ImagingWorkstation.SampleCode;
using System.Text.RegularExpressions;
using System.Diagnostics;
using CommonLibrary;
using AForge.Imaging.Filters;

namespace ImagingWorkstation
{
    public partial class ImageListView : Form
    {
        /// <summary>
        /// Reads a capture time from a file name whose stem starts with 14 digits laid out as
        /// yyyyMMddHHmmss, and returns DateTime.MinValue when the name does not fit. With a dash
        /// anywhere in the name, the first 14 characters are taken. Otherwise the text before the
        /// last dot is used, or the whole name when there is no dot.
        /// </summary>
        private DateTime GetArchiveDate(string filenameIn)
        {
            filenameIn = Path.GetFileName(filenameIn);
            if (filenameIn.Contains('-'))
            {
                // Example: "12345-OD.jpg" is 12 characters long, so it returns MinValue here
                // instead of letting Substring throw.
                if (filenameIn.Length < 14)
                {
                    return DateTime.MinValue;
                }
                filenameIn = filenameIn.Substring(0, 14);
            }
            else if (filenameIn.Contains('.'))
            {
                int dotIdx = filenameIn.LastIndexOf('.');
                filenameIn = filenameIn.Substring(0, dotIdx);
            }
            // Accepts one or more whole runs of 14 digits, so "abc" fails and returns MinValue. A
            // 28-digit stem also passes, and only its first 14 digits are used below.
            Regex regFileName = new Regex("^(\\d{14})+$");
            if (!regFileName.IsMatch(filenameIn))
            {
                return DateTime.MinValue;
            }
            string fmtDate = filenameIn.Substring(0, 8);
            string fmtTime = filenameIn.Substring(8);
            string hour = fmtTime.Substring(0, 2);
            string minute = fmtTime.Substring(2, 2);
            string second = fmtTime.Substring(4, 2);
            // Only the date part is parsed strictly. An impossible month or day makes ParseExact
            // throw, and nothing here catches it.
            DateTime date = DateTime.ParseExact(fmtDate, "yyyyMMdd", CultureInfo.CurrentCulture);
            // Hour, minute and second are added as offsets rather than validated, so a value out
            // of range rolls over: an hour field of 25 lands at 01 on the following day.
            date = date.AddHours(Convert.ToInt32(hour));
            date = date.AddMinutes(Convert.ToInt32(minute));
            return date.AddSeconds(Convert.ToInt32(second));
        }

        /// <summary>
        /// Takes the two characters just before the last dot of the file name as the eye flag and
        /// maps OS to 0, OD to 1 and anything else to 2. mpb_Paint draws these codes as OS, OD and
        /// UN.
        /// </summary>
        private int GetEyeType(string filenameIn)
        {
            filenameIn = Path.GetFileName(filenameIn);
            string eyeFlag = "";
            if (filenameIn.Contains('.'))
            {
                int flagEndIdx = filenameIn.LastIndexOf('.');
                // There must be at least two characters before the dot. A name such as "a.jpg", or
                // one with no dot, leaves the flag empty and yields 2.
                if (flagEndIdx >= 2)
                {
                    eyeFlag = filenameIn.Substring(flagEndIdx - 2, 2);
                }
            }
            if (eyeFlag.CompareTo("OS") == 0)
            {
                return 0;
            }
            if (eyeFlag.CompareTo("OD") == 0)
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// Asks whether to save pending edits. Returns true when the caller may go on, and false
        /// when the user cancels or when a requested save left changes unsaved. The English and
        /// Chinese branches differ only in dialog text, chosen by getLanguageState.
        /// </summary>
        private bool CheckSave()
        {
            
            if (Language.getInstance().getLanguageState())
            {
                System.Windows.Forms.DialogResult dialog = MessageBox.Show("Need to save information changed?", "Save warning", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                if (dialog == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false; //Operation cancelled.
                }
                if (dialog == System.Windows.Forms.DialogResult.Yes)
                {
                    // The save runs only when both ID and name are filled in; with either one
                    // blank, it is skipped.
                    if (!NotValidPatient())
                    {
                        btnSave_ItemClick(null, null);
                    }
                    // Success is judged only by both change flags being false after the save
                    // attempt. A skipped or failed save therefore returns false, while answering
                    // Yes with nothing changed returns true.
                    if (bInfoChanged || bImageChanged)
                    {
                        return false; //Not saved.
                    }
                }

                return true;
            }
            
            else
            {
                System.Windows.Forms.DialogResult dialog = MessageBox.Show("需要保存修改的信息吗", "保存提醒", MessageBoxButtons.YesNoCancel);
                if (dialog == DialogResult.Cancel)
                {
                    return false; //Operation cancelled.
                }
                if (dialog == DialogResult.Yes)
                {
                    if (!NotValidPatient())
                    {
                        btnSave_ItemClick(null, null);
                    }
                    if (bInfoChanged || bImageChanged)
                    {
                        return false; //Not saved.
                    }
                }

                return true;
            }
            
        }

        /// <summary>
        /// Treats the patient as incomplete when the ID or the name is empty after trimming, so
        /// whitespace-only input counts as empty.
        /// </summary>
        private bool NotValidPatient()
        {
            if (textBoxId.Text.Trim().Length == 0 || textBoxName.Text.Trim().Length == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the working database with an ExamDB.mdb picked from a folder. The file is
        /// copied to Data\ExamDB.mdb under the startup path, overwriting any existing file.
        /// </summary>
        private void barBtnLdDB_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Clearing bQuitConfirm makes ImageListView_FormClosing skip its quit prompt and its
            // save on exit.
            bQuitConfirm = false;
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string srcpath = dialog.SelectedPath;
                    string relativePath = "\\Data\\";
                    string dbName = "ExamDB.mdb";
                    string str_DBFile = Application.StartupPath + relativePath + dbName;
                    // A missing source file, a missing Data folder or a locked target makes
                    // File.Copy throw, and the catch turns any such exception into the generic
                    // failure message.
                    File.Copy(srcpath + "\\" + dbName, str_DBFile, true);
                    if (Language.getInstance().getLanguageState())
                    {
                        MessageBox.Show("Importing database completed!");
                    }
                    else
                    {
                        MessageBox.Show("数据库导入完成！");
                    }
                }
                else
                {
                    // Cancelling the folder dialog leaves the database untouched and shows
                    // nothing.
                    return;
                }
            }
            catch (Exception)
            {
                if(Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Importing database failure!");
                }
                else
                {
                    MessageBox.Show("数据库导入失败！");
                }
            }
        }

        /// <summary>
        /// Copies Data\ExamDB.mdb from the startup path into a chosen folder, overwriting any
        /// ExamDB.mdb already there.
        /// </summary>
        private void barBtnBakDB_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bQuitConfirm = false;
            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string destpath = dialog.SelectedPath;
                    string relativePath = "\\Data\\";
                    string dbName = "ExamDB.mdb";
                    string str_DBFile = Application.StartupPath + relativePath + dbName;
                    // Checked up front so a missing database gets its own message instead of the
                    // generic failure.
                    if (!File.Exists(str_DBFile))
                    {
                        if (Language.getInstance().getLanguageState())
                        {
                            MessageBox.Show(dbName + " does not exist!");
                        }
                        else
                        {
                            MessageBox.Show(dbName + "不存在！");
                        }
                        return;
                    }
                    File.Copy(str_DBFile, destpath + "\\" + dbName, true);
                    if(Language.getInstance().getLanguageState())
                    {
                        MessageBox.Show("Backup database completed!");
                    }
                    else
                    {
                        MessageBox.Show("数据库备份完成！");
                    }
                }
            }
            catch (Exception)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Backup database failure!");
                }
                else
                {
                    MessageBox.Show("数据库备份失败！");
                }
            }
        }

        /// <summary>
        /// Opens the current patient's image folder in the shell. Any failure, including having no
        /// patient loaded, ends in the error message.
        /// </summary>
        private void barBtnOpenImgFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                string year = mPatient.pt_ArchiveDate.Year.ToString();
                string month = mPatient.pt_ArchiveDate.Month.ToString();
                // The path is destDir, then the year and unpadded month joined by an underscore,
                // then the patient ID and name run together. For example, month 3 with ID "P1" and
                // name "X" gives destDir + "<year>_3\P1X". GetImagesFromInterface builds the same
                // layout.
                String sDestDir = destDir + year + "_" + month + "\\" + mPatient.pt_PatientID + mPatient.pt_Name;
                System.Diagnostics.Process.Start(sDestDir);
            }
            catch (Exception)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Open destination folder failure!");
                }
                else
                {

                    MessageBox.Show("打开目标文件夹失败！");
                }
            }
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportImages();
        }

        /// <summary>
        /// Ends a rubber-band selection; the boxes marked during MouseMove stay selected.
        /// </summary>
        private void flowLayoutPanel1_MouseUp(object sender, MouseEventArgs e)
        {
            mMouseIsDown = false;
            // Drawing the same reversible frame a second time erases it, so this call removes the
            // last outline before the rectangle is emptied.
            DrawRectangle();
            mRectMouse = Rectangle.Empty;

            flowLayoutPanel1.Refresh();
        }

        /// <summary>
        /// While the button is held, grows the XOR frame to the cursor and marks the boxes inside
        /// the dragged area.
        /// </summary>
        private void flowLayoutPanel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseIsDown)
            {
                // Control.MousePosition is in screen coordinates, while the panel's Location is
                // relative to its parent, and the vertical position is shifted by 20 before
                // comparing. The frame and highlight update only while this test passes.
                if (MousePosition.X > flowLayoutPanel1.Location.X && 
                    MousePosition.X < flowLayoutPanel1.Location.X + flowLayoutPanel1.Width &&
                    MousePosition.Y - 20 > flowLayoutPanel1.Location.Y && 
                    MousePosition.Y - 20 < flowLayoutPanel1.Location.Y + flowLayoutPanel1.Height)
                {
                    ResizeToRectangle(MousePosition);
                    HighlightSelectedPictureBox(e);
                }
            }
        }

        /// <summary>
        /// Marks each tagged picture box that overlaps the rectangle spanned by
        /// mStartSelectPosition and the current mouse point, both in panel coordinates. Boxes are
        /// only ever selected here, never cleared, so shrinking the drag keeps earlier marks.
        /// </summary>
        private void HighlightSelectedPictureBox(MouseEventArgs e)
        {
            int i = flowLayoutPanel1.Controls.Count;
            for (int j = 0; j < i; j++)
            {
                // Only controls tagged "pbx" are treated as MyPictureBox; anything else in the
                // panel is skipped.
                string tag = (string)flowLayoutPanel1.Controls[j].Tag;
                if (tag == "pbx")
                {
                    MyPictureBox curPicBx = (MyPictureBox)flowLayoutPanel1.Controls[j];

                    // Tests overlap on both axes, using Min and Max so that dragging in any
                    // direction works. A box whose right edge sits exactly on the left side of the
                    // area passes without the vertical test. Example: with start (100,50), mouse
                    // (300,200) and a box at (120,180) sized 80x60, right 200 >= 100, left 120 <=
                    // 300, bottom 240 >= 50 and top 180 <= 200, so the box is selected.
                    if ((curPicBx.Location.X + curPicBx.Width >= Math.Min(this.mStartSelectPosition.X, e.Location.X)) &&
                        (curPicBx.Location.X <= Math.Max(this.mStartSelectPosition.X, e.Location.X)) &&
                        ((curPicBx.Location.X + curPicBx.Width <= Math.Min(this.mStartSelectPosition.X, e.Location.X)) ||
                        (curPicBx.Location.Y + curPicBx.Height >= Math.Min(this.mStartSelectPosition.Y, e.Location.Y))) &&
                        ((curPicBx.Location.X + curPicBx.Width <= Math.Min(this.mStartSelectPosition.X, e.Location.X)) ||
                        (curPicBx.Location.Y <= Math.Max(this.mStartSelectPosition.Y, e.Location.Y))))
                    {
                        curPicBx.IsSelected = true;
                        curPicBx.BackColor = Color.LightSlateGray;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a rubber-band drag and flags the panel as the active selection area.
        /// </summary>
        private void flowLayoutPanel1_MouseDown(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = true;
            mMouseIsDown = true;
            // DrawStart gets the screen position because ControlPaint.DrawReversibleFrame works in
            // screen coordinates. mStartSelectPosition keeps the panel-relative point that
            // HighlightSelectedPictureBox compares with box locations.
            DrawStart(MousePosition);

            this.mStartSelectPosition = e.Location;
        }

        private void DrawStart(Point StartPoint)
        {
            // Remembers and saves the current
            // starting point for drawing the outline.
            mRectMouse = new Rectangle(StartPoint.X, StartPoint.Y, 0, 0);
        }

        private void ResizeToRectangle(Point p)
        {
            // The following call redraws the rectangle outline at the
            // same position, effectively erasing it. The DrawReversibleFrame
            // method draws a rectangle as a window's outline by
            // inverting each red, green, and blue (RGB) color component
            // value.
            DrawRectangle();

            // Resets the rectangle with the new coordinates.
            mRectMouse.Width = p.X - mRectMouse.Left;
            // Dragging left of or above the start gives a negative width or height.
            mRectMouse.Height = p.Y - mRectMouse.Top;

            DrawRectangle();
        }

        private void DrawRectangle()
        {
            // Draws the outline of the current rectangle using the white color.
            Rectangle rect = mRectMouse;
            ControlPaint.DrawReversibleFrame(rect, Color.AntiqueWhite, FrameStyle.Thick);
        }

        /// <summary>
        /// Confirms, then deletes the selected images (or the right-clicked one when none is
        /// selected) and refreshes the count label.
        /// </summary>
        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(Language.getInstance().getLanguageState())
            {
                if (MessageBox.Show("Are you sure to delete?", "Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    DeleteImages();
                    lblImageInfo.Text = "Current Images：" + GetImageListAllCount();
                }
            }
            else
            {
                if (MessageBox.Show("你确定要删除吗？", "删除提示框", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    DeleteImages();
                    lblImageInfo.Text = "当前图片张数：" + GetImageListAllCount();

                }


            }
        }

        /// <summary>
        /// Deletes database rows by stored path. Failures are shown, always in Chinese, and not
        /// rethrown, so the caller carries on as if the delete succeeded.
        /// </summary>
        private void DeleteImageByRelativePath(string relativePath)
        {
            try
            {
                DBMgr.Instance().DeleteImagebyRelativePath(relativePath);
            }
            catch (System.InvalidOperationException sioe)
            {
                MessageBox.Show("无效序列值！" + sioe.ToString());
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("错误操作!\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Drops the current patient, empties whichever of the three image lists exist, and tears
        /// down the thumbnail panel. The lists are cleared rather than replaced, so any other
        /// holder of them also sees them empty.
        /// </summary>
        public void Reset()
        {
            mPatient = null;
            if (mImgListDB != null)
            {
                mImgListDB.Clear();
            }
            if (mImgListImported != null)
            {
                mImgListImported.Clear();
            }
            if (mAddedImagesList != null)
            {
                mAddedImagesList.Clear();
            }
            DisposeFlowlayoutpanel();
        }

        /// <summary>
        /// Timer tick that runs ping.exe against useIp while Wi-Fi is enabled. Values that
        /// Uri.CheckHostName cannot classify as a host name or IP address are skipped.
        /// </summary>
        private void pingTimerHandler(object sender, EventArgs e)
        {
            if (bWifiEnabled)
            {
                string host = useIp;
                if (Uri.CheckHostName(host) == UriHostNameType.Unknown)
                {
                    return;
                }
                // The process runs hidden with all three standard streams redirected; its output
                // is never read.
                Process theProcess = new Process();
                theProcess.StartInfo.FileName = "ping.exe";
                theProcess.StartInfo.Arguments = host;
                theProcess.StartInfo.UseShellExecute = false;
                theProcess.StartInfo.RedirectStandardInput = true;
                theProcess.StartInfo.RedirectStandardOutput = true;
                theProcess.StartInfo.RedirectStandardError = true;
                theProcess.StartInfo.CreateNoWindow = true;
                theProcess.Start();
                // Close releases the Process object right after starting, without waiting, so no
                // result of the ping is used here.
                theProcess.Close();
                theProcess = null;
            }
        }

        /// <summary>
        /// Overwrites the image at sImagePath with a bicubic resize to a fixed 3072x1740 and saves
        /// it as JPEG at quality 100, whatever the original format or aspect ratio.
        /// </summary>
        public void ResizeImage(String sImagePath)
        {

            Bitmap p = new Bitmap(sImagePath);

            ResizeBicubic filter = new ResizeBicubic(3072, 1740);

            Bitmap newp = filter.Apply(p);

            // The source bitmap is disposed before saving because a Bitmap loaded from a file
            // keeps that file locked, and the result is written back to the same path.
            p.Dispose();
            //Save the new image using the jpg encoder and a high quality setting.

            ImageCodecInfo jpgEncoder = GetEncoder(System.Drawing.Imaging.ImageFormat.Jpeg);

            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

            EncoderParameters myEncoderParameters = new EncoderParameters(1);

            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 100L);

            myEncoderParameters.Param[0] = myEncoderParameter;

            newp.Save(sImagePath, jpgEncoder, myEncoderParameters);

            newp.Dispose();
        }

        /// <summary>
        /// Returns the codec whose FormatID equals the format's Guid, taken from the list that
        /// ImageCodecInfo.GetImageDecoders returns, or null when none matches.
        /// </summary>
        private ImageCodecInfo GetEncoder(ImageFormat format)
        {

            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
            {

                if (codec.FormatID == format.Guid)
                {

                    return codec;

                }

            }

            return null;

        }

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
