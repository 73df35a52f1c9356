/*
 * Fills a ReportViewer form with one of three local report templates for a patient and one or two
 * pictures, then shows the report in print layout. A caller passes the pictures, patient key,
 * print mode and names to PrintingReport. PrintingReport copies the picture array, reads hospital,
 * doctor and note text from Config.xml into fields, and calls CreateReport, which picks a loader
 * by mode and picture count. Each loader reads the patient record from the database and builds
 * text in the current language. For every picture it loads a half-size copy, crops a square around
 * a circle, whitens everything outside the circle, and saves the result as 1.jpg or 2.jpg beside
 * the executable; those file paths then go into the report as parameters. The loaders read the
 * fields that PrintingReport sets, so those fields must be filled before CreateReport runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ImagingWorkstation.SampleCode;
using System.Runtime.InteropServices;
using Microsoft.Reporting.WinForms;
using System.Drawing.Imaging;
using System.Xml;


namespace ImagingWorkstation
{
    /// <summary>
    /// Form whose only control is reportViewer1. PrintingReport fills its state and the template
    /// loaders read it.
    /// </summary>
    public class Printing : Form
    {
        /// <summary>
        /// Renders the chosen .rdlc template. Its LocalReport receives the report path, the
        /// external-image permission and every parameter the loaders build.
        /// </summary>
        private ReportViewer reportViewer1;
        /// <summary>
        /// Designer container. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Patient key passed to DBMgr.ReadPatientByID. The constructor sets -1 until
        /// PrintingReport supplies the real key.
        /// </summary>
        private int mPK_PT = 0;
        /// <summary>
        /// The form's own copy of the caller's picture array. Its length, 1 or 2, picks the
        /// template and how many pictures are cropped and saved.
        /// </summary>
        private MyPictureBox[] mPbxArray = null;
        /// <summary>
        /// CreateReport acts only on 1, with one or two pictures, and on 3, the A4 layout. Any
        /// other value loads no template.
        /// </summary>
        private int mPrintMode = 1;             //A4分辨率打印方式 
        /// <summary>
        /// Doctor, hospital and note text come from Config.xml through ReadPrintParams. They stay
        /// null if that file is missing.
        /// </summary>
        private string mDoctorName = null;
        /// <summary>
        /// Set by PrintingReport. Only the A4 template receives it, as the Operator parameter.
        /// </summary>
        private string mOperatorName = null;
        /// <summary>
        /// Names the exported PDF. It starts as "patient" and is set by PrintingReport; the one-
        /// and two-picture loaders then replace it with the name read from the database.
        /// </summary>
        private string mPatientName = null;
        private string mHospitalName = null;
        private string mNoteWarning = null;

        /*The image resolution: OV4689, OV10823*/
        private int OV4689_width = 912;
        private int OV4689_height = 684;
        private int OV4689_R = 308;

        /// <summary>
        /// Each group gives a half-size frame width and height that a picture's width is matched
        /// against, plus the circle radius used to crop such a frame.
        /// </summary>
        private int OV10823_width = 1168;
        private int OV10823_height = 876;
        private int OV10823_R = 390;

        /// <summary>
        /// The default name keeps PdfExport's file name non-empty if no report was ever built.
        /// </summary>
        public Printing()
        {
            InitializeComponent();
            mPK_PT = -1;
            mPatientName = "patient";

        }

        /// <summary>
        /// determining whether a point(x,y) in the center of the circle(x0, y0) within the radius r
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="x0"></param>
        /// <param name="y0"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        private bool InCircle(int x, int y, int x0, int y0, int r)
        {
            // Compares squared distances, so no square root is needed, and a point exactly on the
            // circle counts as inside. With centre (308, 308) and r 308, the point (0, 308) gives
            // 308² = 94864, which is not greater than r², so the result is true. The point (0, 0)
            // gives 189728, so the result is false.
            if ((((x - x0) * (x - x0) + (y - y0) * (y - y0)) > (r * r)))
                return false;
            else
                return true;
        }
        /// <summary>
        /// Cut surgery
        /// </summary>
        /// <param name="src"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        private Bitmap Crop(Bitmap src, Rectangle rect)
        {
            // Clone copies only the given rectangle and keeps the source pixel format. The
            // rectangle must lie inside src or Clone throws, which is why the crop circles are
            // sized to fit the half-size frames.
            Bitmap bmp = src.Clone(rect, src.PixelFormat);
            return bmp;
        }
        /// <summary>
        /// The circular area outside the white
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private Bitmap WhitenBackgroundPlus(Bitmap src)
        {
            //Get center and radius
            Rectangle rect = new Rectangle(new Point(0, 0), src.Size);
            // Works on a full copy, so the caller's bitmap is left as it was. The caller owns and
            // disposes the returned copy.
            Bitmap bmp = src.Clone(rect, src.PixelFormat);
            int width_bitmap = src.Width;
            int height_bitmap = src.Height;
            // Locks with the source format. The loop below steps three bytes per pixel, so it
            // expects 24-bit data such as HalfSize produces.
            BitmapData srcBmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite, src.PixelFormat);

            IntPtr srcPtr = srcBmpData.Scan0;

            // Stride can be negative for bottom-up bitmaps, so its absolute value is used to size
            // the buffer.
            int bytes = Math.Abs(srcBmpData.Stride) * height_bitmap;
            byte[] srcValues = new byte[bytes];


            int t_stride = srcBmpData.Stride;

            // Centre and radius come from the height alone. The crops passed in are square (2R by
            // 2R), so this gives the inscribed circle: for a 616-pixel crop, the centre is (308,
            // 308) and the radius 308.
            int x0 = height_bitmap / 2, y0 = height_bitmap / 2, r = height_bitmap / 2;
            // Pixels are edited in a managed copy, which is written back in one block before
            // unlocking.
            Marshal.Copy(srcPtr, srcValues, 0, bytes);
            // Stopping at bytes - 2 keeps i + 2 inside the buffer. Column and row come from the
            // byte offset: a 616-wide 24-bit crop has a stride of 1848, so offset 1848*2 + 15 is x
            // 5, y 2. Stepping by 3 stays on pixel starts only while the stride is a multiple of
            // 3, which holds for the 616 and 780 widths used here.
            for (int i = 0; i < bytes - 2; i = i + 3)
            {
                int x = (i % t_stride) / 3;
                int y = i / t_stride;
                if (InCircle(x, y, x0, y0, r) == false)
                {
                    // Setting all three channel bytes to 255 paints the pixel white.
                    srcValues[i] = 255;
                    srcValues[i + 1] = 255;
                    srcValues[i + 2] = 255;
                }
            }
            // The copy back has to happen before UnlockBits, while Scan0 still points at the
            // locked pixels.
            Marshal.Copy(srcValues, 0, srcPtr, bytes);
            bmp.UnlockBits(srcBmpData);
            return bmp;
        }

        /// <summary>
        /// Backlight removal +
        /// </summary>
        /// <param name="src"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="R"></param>
        /// <returns></returns>
        public Bitmap CropWhitenHFCPlus(Bitmap src, int X = 456, int Y = 342, int R = 308)
        {
            // The square crop is the circle's bounding box. With the defaults (456, 342, 308),
            // that is left 148, top 34 and size 616, which fits a 912 by 684 frame because 34 +
            // 616 = 650.
            int left = X - R;
            int top = Y - R;
            Rectangle rectCrop = new Rectangle(left, top, 2 * R, 2 * R);
            Bitmap cropBmp = new Bitmap(2 * R, 2 * R);
            try
            {
                // The placeholder bitmap made above is released before Crop's clone takes its
                // place. A Crop failure is rethrown to the caller.
                cropBmp.Dispose();
                cropBmp = Crop(src, rectCrop);
            }
            catch (Exception)
            {

              throw;
            }
            
            // The crop is only an intermediate and is disposed once the whitened copy exists. The
            // caller owns the returned bitmap.
            Bitmap whitedBmp = WhitenBackgroundPlus(cropBmp);
            cropBmp.Dispose();
            return whitedBmp;
        }

        /// <summary>
        /// 打印报告
        /// </summary>
        /// <param name="pbArray"></param>
        /// <param name="pk_pt"></param>
        /// <param name="nMode"></param>
        /// <param name="sOperator"></param>
        /// <param name="sPatient"></param>
        public void PrintingReport(MyPictureBox[] pbArray, int pk_pt, int nMode, string sOperator, string sPatient)
        {
            // These fields must be set before CreateReport, because the loaders read them.
            mPK_PT = pk_pt;
            mPrintMode = nMode;
            // The array itself is copied, so later changes to the caller's array do not affect
            // this print. The MyPictureBox objects are still shared.
            mPbxArray = new MyPictureBox[pbArray.Length];
            pbArray.CopyTo(mPbxArray, 0);
            // Fills hospital, doctor and note before any loader reads them. If Config.xml is
            // missing, it shows a message and those fields stay as they were.
            ReadPrintParams();
            mPatientName = sPatient;
            mOperatorName = sOperator;

            //读取报表模板             
            CreateReport();
        }
        
        /// <summary>
        /// Does no work; the report is built when PrintingReport is called, not on Load.
        /// </summary>
        private void Printing_Load(object sender, EventArgs e)
        {
            
        }
        private void reportViewer1_Load(object sender, EventArgs e)
        {

        }
        /*create report by different solution*/
        private void CreateReport()
        {
            // Three cases load a template: mode 1 with one picture, mode 1 with two pictures, or
            // mode 3. The A4 loader sets picture parameters only for one or two pictures. Any
            // other combination falls through, and the viewer is still configured and refreshed
            // with the report it already holds.
            try
            {
                //一图或两图模板
                if (mPrintMode == 1 && mPbxArray.Length == 1)
                {
                    LoadTemplateCanonNum1();
                }
                else if (mPrintMode == 1 && mPbxArray.Length == 2)
                {
                    LoadTemplateCanonNum2();
                }
                //A4模板
                else if (mPrintMode == 3)
                {
                    // The A4 layout fixes the form and viewer sizes before loading, replacing the
                    // sizes applied from resources.
                    this.Width = 601;
                    this.Height = 840;
                    reportViewer1.Width = 590;
                    reportViewer1.Height = 822;
                    LoadTemplateA4();
                }
            }
            catch (Exception ex)
            {
                // Any exception a loader lets out ends here, including a rethrown crop or save
                // failure. It shows a message in the current language, closes the form and skips
                // the display settings below.
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Print error!" + ex.Message);
                }
                else
                {
                    MessageBox.Show("打印错误！" + ex.Message);
                }
                this.Close();
                return;
            }

            // Print layout shows pages as they will print. The zoom, page navigation and refresh
            // controls are hidden.
            if (reportViewer1.DisplayMode != Microsoft.Reporting.WinForms.DisplayMode.PrintLayout)
            {
                reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            }
            reportViewer1.ShowZoomControl = false;
            reportViewer1.ZoomMode = ZoomMode.Percent;
            reportViewer1.ShowPageNavigationControls = false;
            reportViewer1.ShowRefreshButton = false;

            // Renders the report with the parameters the loader set.
            reportViewer1.RefreshReport();
        }

        /// <summary>
        /// The image at the half size the program shows (the sizes above are of that size), 24-bit
        /// as the whitening reads it.
        /// </summary>
        private static Bitmap HalfSize(MyPictureBox pb)
        {
            // Backslashes in the stored path become the platform separator before loading. The
            // using block releases the file once the copy is drawn, so the returned bitmap does
            // not keep the file open.
            using (Image image = Image.FromFile(pb.fileRealPath.Replace('\\', Path.DirectorySeparatorChar)))
            {
                // Halving uses integer division. A 1824 by 1368 picture becomes 912 by 684, which
                // matches the OV4689_* sizes; odd sizes round down, so 1825 gives 912.
                Bitmap half = new Bitmap(image.Width / 2, image.Height / 2, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(half))
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                    g.DrawImage(image, new Rectangle(Point.Empty, half.Size));
                }
                return half;
            }
        }

        /*resize image which is used by clarity image*/
        public static Bitmap resizeBitmap(Image originBitmap, float iSize)
        {
            //大小转换  
            int toW = (int)(originBitmap.Width * iSize);
            // The target size is the source size times iSize, truncated: 912 by 684 at 0.5 gives
            // 456 by 342. A factor small enough to give 0 makes the Bitmap constructor throw.
            int toH = (int)(originBitmap.Height * iSize);
            Bitmap bmp = new Bitmap(toW, toH);
            Graphics g = Graphics.FromImage(bmp);

            //设定图像质量（如果是BICUBIC插值可省略）  
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            //设定滤波（如果是BICUBIC插值可省略）  
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Draws the whole source rectangle into the whole target in one scaling pass. The
            // Graphics is disposed afterwards, and the caller owns the returned bitmap.
            g.DrawImage(originBitmap, new Rectangle(0, 0, toW, toH), new Rectangle(0, 0, originBitmap.Width, originBitmap.Height), GraphicsUnit.Pixel);

            g.Dispose();

            return bmp;
        }

         /// <summary>  
         /// 计算年龄  
         /// </summary>  
         /// <param name="bornTime"></param>  
         /// <returns></returns>  
         private int calcAge(DateTime bornTime)
         {
             int age = 0;
             // Counts whole months from the birth month to now and divides by 12, so the day of
             // the month is ignored. Example: born in month 6, now in month 5 twenty-four years
             // later, gives (24*12 + 5 - 6) / 12 = 287 / 12 = 23.
             age = (DateTime.Now.Year * 12 + DateTime.Now.Month - bornTime.Year * 12 - bornTime.Month) / 12;
             return age;
         }


         /// <summary>
         /// 重载时，根据操作系统加载打印内容
         /// </summary>
         /// <returns></returns>
         public bool isOsWindows10()
         {
             // Builds a Major.Minor string and compares it with "10.0"; a system reporting 6.1
             // gives false. The A4 loader uses the result to decide whether the warning note is
             // printed.
             String OsVersion = Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor;
             if (OsVersion != null && OsVersion.Equals(("10.0")))
             {
                 return true;
             }

             return false;
         }

         /// <summary>
         /// 加载模板A4打印图像
         /// </summary>
         private void LoadTemplateA4()
         {
             // Loads Report3.rdlc from the startup folder. External images have to be enabled
             // because the picture parameters are file paths on disk.
             reportViewer1.Visible = true;
             reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report3.rdlc";
             reportViewer1.LocalReport.EnableExternalImages = true;

             // If the database read throws, a message is shown and the code carries on with this
             // default PATIENT object.
             PATIENT patient = new PATIENT();
             try
             {
                 patient = DBMgr.Instance().ReadPatientByID(mPK_PT);
             }
             catch (Exception ex)
             {
                 if (Language.getInstance().getLanguageState())
                 {
                     MessageBox.Show("Error!\n" + ex.Message);
                 }
                 else
                 {
                     MessageBox.Show("错误！" + ex.Message);
                 }
             }

             string sName = "";
             string doctorName = "";
             string sGender = "";
             string sAge = "";
             string sDiagnose = "";

             // A true language state selects English text; otherwise Chinese labels are used. In
             // English, the stored gender is compared with the Chinese character for female and
             // any other value prints as male. In Chinese, the stored value is printed as it is.
             if (Language.getInstance().getLanguageState())
             {
                 sName = "Name: " + patient.pt_Name;
                 doctorName = "Doctor: " + mDoctorName;
                 if (patient.pt_Gender.CompareTo("女") == 0)
                 {
                     sGender = "Gender: female";
                 }
                 else
                 {
                     sGender = "Gender: male";
                 }
                 sAge = "Age: " + calcAge(patient.pt_BirthDate);
                 // When the note is empty, the diagnosis text stays empty instead of printing a
                 // bare label.
                 if (!patient.pt_Note.Equals(""))
                 {
                     sDiagnose = ("Diagnose：" + patient.pt_Note);
                 }
             }
             else
             {
                 sName = "姓名：" + patient.pt_Name;
                 doctorName = "医生：" + mDoctorName;
                 sGender = "性别：" + patient.pt_Gender;
                 sAge = "年龄：" + calcAge(patient.pt_BirthDate);
                 if (!patient.pt_Note.Equals(""))
                 {
                     sDiagnose = "诊断意见：" + patient.pt_Note;
                 }
             }

             ReportParameter parameter = new ReportParameter("Name", sName);
             ReportParameter pGender = new ReportParameter("Gender", sGender);
             ReportParameter pAge = new ReportParameter("Age", sAge);
             ReportParameter sdiagnose = new ReportParameter("ImageNote", sDiagnose);

             // The A4 date is the full date and time with no label, unlike the labelled short date
             // in the other two templates.
             ReportParameter pDate = new ReportParameter("Print_date", DateTime.Now.ToString());
             ReportParameter pParam = new ReportParameter("Doctor", doctorName);
             ReportParameter pOP = new ReportParameter("Operator", mOperatorName);
             ReportParameter pHp = new ReportParameter("Hospital", mHospitalName);

             string sNote_Warning = "";
             // The warning note is passed on only when isOsWindows10 returns false; on other
             // systems the parameter is an empty string.
             if (isOsWindows10() == false)
             {
                 sNote_Warning = mNoteWarning;
             }
             ReportParameter pNoteWarning = new ReportParameter("Note_warning", sNote_Warning);



             /*左右眼图像路径*/
             ReportParameter ParamPath1 = null;
             ReportParameter ParamPath2 = null;

             /*左右眼类型*/
             ReportParameter ParamEyeType1 = null;
             ReportParameter ParamEyeType2 = null;

             int cnt = mPbxArray.Length;
             // ImgNumber carries the picture count and is set before any picture parameter.
             ReportParameter ParamCnt = new ReportParameter("ImgNumber", cnt.ToString());
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                ParamCnt,                        
              });
             // Counts other than 1 or 2 match no case, so no picture or eye-type parameters are
             // set.
             switch (cnt)
             {
                 case 1:                                 
                     string strFileResized = Path.Combine(Application.StartupPath, "1.jpg");
                     Bitmap bmpNew = HalfSize(mPbxArray[0]);

                     // This raw path is replaced below by the processed file once that file has
                     // been saved.
                     ParamPath1 = new ReportParameter("ImgPath1",(mPbxArray[0].fileRealPath));

                     Bitmap bmpResized = null;
                     try
                     {
                         // The half-size width picks the crop. A 912-wide frame uses centre (456,
                         // 342) and radius 308, giving a 616 square. A 1168-wide frame uses centre
                         // (584, 438) and radius 390, giving a 780 square from left 194, top 48.
                         // Any other width falls back to the defaults, which fit only frames at
                         // least 764 by 650.
                         if(bmpNew.Width == OV4689_width)
                         {
                             bmpResized = CropWhitenHFCPlus(bmpNew, OV4689_width / 2, OV4689_height / 2, OV4689_R);
                         }else if(bmpNew.Width == OV10823_width)
                         {
                             bmpResized = CropWhitenHFCPlus(bmpNew, OV10823_width / 2, OV10823_height / 2, OV10823_R);
                         }else
                         {
                             bmpResized = CropWhitenHFCPlus(bmpNew);
                         }
                         
                         // Saved beside the executable as 1.jpg, overwriting the file from any
                         // earlier print. A failure here is rethrown to CreateReport.
                         bmpResized.Save(strFileResized);
                     }
                     catch (Exception ex)
                     {
                         throw;
                     }

                     // Both bitmaps are released after saving; the report reads the picture back
                     // from the file.
                     bmpNew.Dispose();
                     bmpResized.Dispose();

                     ParamPath1 = new ReportParameter("ImgPath1", strFileResized);
                     // With one picture, the second path and second eye-type parameters still get
                     // fixed values, "2" and "OS".
                     ParamPath2 = new ReportParameter("ImgPath2", "2");

                     string strEyeType = "Unkown";            
                     // GetEyeTypeStr always overwrites the string, so the "Unkown" start value
                     // never reaches the report.
                     GetEyeTypeStr(mPbxArray[0].mEyeType, ref strEyeType);
                     ParamEyeType1 = new ReportParameter("EyeType1", strEyeType);

                     ParamEyeType2 = new ReportParameter("EyeType2", "OS");

                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamPath1,                        
                      });
                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamPath2,                        
                      });
                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamEyeType1,                        
                       });
                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamEyeType2,                        
                      });
                     break;
                 case 2:                    
                     // Both pictures go through the same half-size, crop and whiten steps and are
                     // saved as 1.jpg and 2.jpg. These raw paths are then replaced by those saved
                     // files.
                     ParamPath1 = new ReportParameter("ImgPath1",(mPbxArray[0].fileRealPath));
                     ParamPath2 = new ReportParameter("ImgPath2",( mPbxArray[1].fileRealPath));

                     string strFile1Resized = Path.Combine(Application.StartupPath, "1.jpg");
                     string strFile2Resized = Path.Combine(Application.StartupPath, "2.jpg");

                     Bitmap bmpNew1 = HalfSize(mPbxArray[0]);
                     Bitmap bmpNew2 = HalfSize(mPbxArray[1]);

                     Bitmap bmpResized1 =null;
                     try
                     {
                         if(bmpNew1.Width == OV4689_width)
                         {
                             bmpResized1 = CropWhitenHFCPlus(bmpNew1, OV4689_width / 2, OV4689_height / 2, OV4689_R);
                         }else if(bmpNew1.Width == OV10823_width)
                         {
                             bmpResized1 = CropWhitenHFCPlus(bmpNew1, OV10823_width / 2, OV10823_height / 2, OV10823_R);
                         }else
                         {
                             bmpResized1 =CropWhitenHFCPlus(bmpNew1);
                         }

                         bmpResized1.Save(strFile1Resized);
                     }
                     catch (Exception ex)
                     {
                         throw;
                     }

                     Bitmap bmpResized2 =null;
                     try
                     {
                         if(bmpNew2.Width == OV4689_width)
                         {
                             bmpResized2 = CropWhitenHFCPlus(bmpNew2, OV4689_width / 2, OV4689_height / 2, OV4689_R);
                         }else if(bmpNew2.Width == OV10823_width)
                         {
                             bmpResized2 = CropWhitenHFCPlus(bmpNew2, OV10823_width / 2, OV10823_height / 2, OV10823_R);
                         }else
                         {
                             bmpResized2 =CropWhitenHFCPlus(bmpNew2);
                         }
                        bmpResized2.Save(strFile2Resized);
                     }
                     catch (Exception ex)
                     {
                         throw;
                     }
                     
                     // All four bitmaps are released only after both saves succeed.
                     bmpNew1.Dispose();
                     bmpNew2.Dispose();

                     bmpResized1.Dispose();
                     bmpResized2.Dispose();

                     ParamPath1 = new ReportParameter("ImgPath1", strFile1Resized);
                     ParamPath2 = new ReportParameter("ImgPath2", strFile2Resized);

                     string strEyeT = "Unkown";
                     GetEyeTypeStr(mPbxArray[0].mEyeType, ref strEyeT);
                     ParamEyeType1 = new ReportParameter("EyeType1", strEyeT);
                     // Strings are immutable, so reusing the variable for the second eye leaves
                     // the first parameter's value unchanged.
                     GetEyeTypeStr(mPbxArray[1].mEyeType, ref strEyeT);
                     ParamEyeType2 = new ReportParameter("EyeType2", strEyeT);
                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamPath1,                        
                      });
                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamPath2,                        
                      });
                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamEyeType1,                        
                      });
                     reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                        ParamEyeType2,                        
                      });
                     break;
             }
             

             ////医院信息
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {         
               pHp,                        
             });
             //病人名
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                parameter,                        
             });
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pGender,                        
             });
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pAge,                        
             });
             //Print Date
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pDate,                        
              });
             //医生名
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pParam,                        
              });
             //操作员名
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pOP,                        
             });
             //图像备注诊断信息
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                sdiagnose,                        
              });
             // Set even when empty, so the note parameter always has a value.
             reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pNoteWarning,                        
              });
            
             // Applies the parameters. CreateReport then switches to print layout and calls
             // RefreshReport.
             reportViewer1.LocalReport.Refresh();
         }

        /// <summary>
         /// 加载2张模板打印图像
         /// </summary>
        private void LoadTemplateCanonNum2()
        {

            // Unlike the other loaders, this one resets the viewer first when a report path is
            // already set. That clears earlier report state before Report2.rdlc is assigned.
            reportViewer1.Visible = true;
            if (((reportViewer1.LocalReport != null) && (reportViewer1.LocalReport.ReportPath != null)))
            {
                reportViewer1.Reset();
            }
            reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report2.rdlc";
            reportViewer1.LocalReport.EnableExternalImages = true;
      
            PATIENT patient = new PATIENT();
            try
            {
                // On failure, the full exception text is shown, and the default PATIENT object is
                // used for the labels below.
                patient = DBMgr.Instance().ReadPatientByID(mPK_PT);
            }
            catch (Exception ex)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Error!\n" + ex.ToString());
                }
                else
                {
                    MessageBox.Show("错误！"+ex.ToString());
                }
            }

            string sName = "";
            string printDate = "";
            string doctorName = "";
            string sGender = "";
            string sAge = "";
            string sDiagnose = "";
            string report_Eye = "";

            // Builds the labels by the same language rules as the A4 loader. This template also
            // gets a title string through Eyereport.
            if (Language.getInstance().getLanguageState())
            {
                sName = "Name: " + patient.pt_Name;
                printDate = "Print date: " + DateTime.Now.ToShortDateString();
                doctorName = "Doctor: " + mDoctorName;
                if (patient.pt_Gender.CompareTo("女") == 0)
                {
                    sGender = "Gender: female";
                }
                else
                {
                    sGender = "Gender: male";
                }
                sAge = "Age: " + calcAge(patient.pt_BirthDate);
                if (!patient.pt_Note.Equals(""))
                {
                    sDiagnose = ("Diagnose：" + patient.pt_Note);
                }
                report_Eye = "Fundus examination report";
            }
            else
            {
                sName = "姓名：" + patient.pt_Name;
                printDate = "打印日期：" + DateTime.Now.ToShortDateString();
                doctorName = "医生：" + mDoctorName;
                sGender = "性别：" + patient.pt_Gender;
                sAge = "年龄：" + calcAge(patient.pt_BirthDate);
                if (!patient.pt_Note.Equals(""))
                {
                    sDiagnose = "诊断意见：" + patient.pt_Note;
                }
                report_Eye = "眼底检查报告单";
            }

            ReportParameter parameter = new ReportParameter("Name", sName);
            // Replaces the name given to PrintingReport with the database name. PdfExport uses it
            // for the file name.
            mPatientName = patient.pt_Name;
            ReportParameter pDate = new ReportParameter("Print_date", printDate);
            ReportParameter pParam = new ReportParameter("Doctor", doctorName);
            ReportParameter sdiagnose = new ReportParameter("ImageNote", sDiagnose);


            ReportParameter ParamPath1 = null;
            ReportParameter ParamPath2 = null;
            ReportParameter ParamEyeType1 = null;
            ReportParameter ParamEyeType2 = null;
            ReportParameter pGender = new ReportParameter("Gender", sGender);
            ReportParameter pAge = new ReportParameter("Age", sAge);
            // Here the warning note is passed on every system, with no isOsWindows10 check.
            ReportParameter pNoteWarning = new ReportParameter("Note_warning", mNoteWarning);
            ReportParameter pEyeReport = new ReportParameter("Eyereport", report_Eye);
     
            //图像个数通过mPbxArray获取
            int cnt = mPbxArray.Length;                                  
            string strFile1Resized = Path.Combine(Application.StartupPath, "1.jpg");
            string strFile2Resized = Path.Combine(Application.StartupPath, "2.jpg");
            // Exactly two pictures are read. CreateReport calls this loader only when the array
            // has length 2 in mode 1.
            Bitmap bmpNew1 = HalfSize(mPbxArray[0]);
            Bitmap bmpNew2 = HalfSize(mPbxArray[1]);
            Bitmap bmpResized1 = null;
            try
            {
                // Uses the same width-based choice of crop circle as the A4 loader. The first
                // picture is saved as 1.jpg and the second as 2.jpg.
                if (bmpNew1.Width == OV4689_width)
                {
                    bmpResized1 = CropWhitenHFCPlus(bmpNew1, OV4689_width / 2, OV4689_height / 2, OV4689_R);
                }
                else if (bmpNew1.Width == OV10823_width)
                {
                    bmpResized1 = CropWhitenHFCPlus(bmpNew1, OV10823_width / 2, OV10823_height / 2, OV10823_R);
                }
                else
                {
                    bmpResized1 = CropWhitenHFCPlus(bmpNew1);
                }

                bmpResized1.Save(strFile1Resized);
            }
            catch (Exception ex)
            {
                throw;
            }
            Bitmap bmpResized2 = null;
            try
            {
                if (bmpNew2.Width == OV4689_width)
                {
                    bmpResized2 = CropWhitenHFCPlus(bmpNew2, OV4689_width / 2, OV4689_height / 2, OV4689_R);
                }
                else if (bmpNew2.Width == OV10823_width)
                {
                    bmpResized2 = CropWhitenHFCPlus(bmpNew2, OV10823_width / 2, OV10823_height / 2, OV10823_R);
                }
                else
                {
                    bmpResized2 = CropWhitenHFCPlus(bmpNew2);
                }

                bmpResized2.Save(strFile2Resized);
            }
            catch (Exception ex)
            {
                throw;
            }

            // Released only after both files are written; the report reads 1.jpg and 2.jpg from
            // disk.
            bmpNew1.Dispose();
            bmpNew2.Dispose();

            bmpResized1.Dispose();
            bmpResized2.Dispose();

            ParamPath1 = new ReportParameter("ImgPath1", strFile1Resized);
            ParamPath2 = new ReportParameter("ImgPath2", strFile2Resized);

            string strEyeType = "Unkown";
            GetEyeTypeStr(mPbxArray[0].mEyeType, ref strEyeType);
            ParamEyeType1 = new ReportParameter("EyeType1", strEyeType);
            GetEyeTypeStr(mPbxArray[1].mEyeType, ref strEyeType);
            ParamEyeType2 = new ReportParameter("EyeType2", strEyeType);

            ReportParameter pHp = new ReportParameter("Hospital", mHospitalName);
            // Parameters are set one per call. RefreshReport in CreateReport renders with all of
            // them.
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pNoteWarning,                        
             });
            //Eye Report
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 pEyeReport,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                ParamPath1,                        
            });
           
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                ParamPath2,                        
            });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                ParamEyeType1,                        
            });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                ParamEyeType2,                        
            });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {         
               pHp,                        
            });
           
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 sdiagnose,                        
             });
            //病人名
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 parameter,                        
             });
            //Print Date
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 pDate,                        
             });
            //医生签字
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pParam,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pGender,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pAge,                        
             });
           
            reportViewer1.LocalReport.Refresh();
        }
        /// <summary>
        ///  加载一张图的报告单模板
        /// </summary>
        private void LoadTemplateCanonNum1()
        {
            reportViewer1.Visible = true;
            // Report1.rdlc from the startup folder replaces the embedded Report1.rdlc named in
            // InitializeComponent. No Reset is done here.
            reportViewer1.LocalReport.ReportPath = Application.StartupPath + "\\Report1.rdlc";
            reportViewer1.LocalReport.EnableExternalImages = true;

            PATIENT patient = new PATIENT();
            try
            {
                patient = DBMgr.Instance().ReadPatientByID(mPK_PT);
            }
            catch (Exception ex)
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Error!\n" + ex.ToString());
                }
                else
                {
                    MessageBox.Show("错误！"+ex.ToString());
                }
            }

            string sName = "";
            string printDate = "";
            string doctorName = "";
            string sGender = "";
            string sAge = "";
            string sDiagnose = "";
            string report_Eye = "";

            if (Language.getInstance().getLanguageState())
            {
                sName = "Name: " + patient.pt_Name;
                printDate = "Print date: " + DateTime.Now.ToShortDateString();
                doctorName = "Doctor: " + mDoctorName;
                
                if (patient.pt_Gender.CompareTo("女") == 0)
                {
                    sGender = "Gender: female";
                }
                else
                {
                    sGender = "Gender: male";
                }
                sAge = "Age: " + calcAge(patient.pt_BirthDate);
                if (!patient.pt_Note.Equals(""))
                {
                    sDiagnose = ("Diagnose: " + patient.pt_Note);
                }
                report_Eye = "Fundus examination report";
            }
            else
            {
                sName = "姓名：" + patient.pt_Name;
                printDate = "打印日期：" + DateTime.Now.ToShortDateString();
                doctorName = "医生：" + mDoctorName;
                sGender = "性别：" + patient.pt_Gender;
                sAge = "年龄：" + calcAge(patient.pt_BirthDate);
                report_Eye = "眼底检查报告单";
                if (!patient.pt_Note.Equals(""))
                {
                    sDiagnose = "诊断意见: " + patient.pt_Note;
                }
            }
            ReportParameter parameter = new ReportParameter("Name", sName);
            // As in the two-picture loader, the database name replaces the one passed to
            // PrintingReport.
            mPatientName = patient.pt_Name;
            ReportParameter pDate = new ReportParameter("Print_date", printDate);
            ReportParameter pParam = new ReportParameter("Doctor", doctorName);

            ReportParameter ParamPath1 = null;
            ReportParameter ParamEyeType1 = null;
            ReportParameter pGender = new ReportParameter("Gender", sGender);
            ReportParameter pAge = new ReportParameter("Age", sAge);
            ReportParameter pNoteWarning = new ReportParameter("Note_warning", mNoteWarning);
            ReportParameter pEyeReport = new ReportParameter("Eyereport", report_Eye);
            
            //图像个数通过mPbxArray获取
            int cnt = mPbxArray.Length;
            string strFile1Resized = Path.Combine(Application.StartupPath, "1.jpg");
            // Only the first picture is processed. CreateReport calls this loader for one-picture
            // arrays in mode 1.
            Bitmap bmpNew1 = HalfSize(mPbxArray[0]);
            ReportParameter sdiagnose = new ReportParameter("ImageNote", sDiagnose);
            Bitmap bmpResized1 = null;
            try
            {
                // Picks the crop circle from the half-size width in the same way as the other
                // loaders, then saves the result as 1.jpg.
                if (bmpNew1.Width == OV4689_width)
                {
                    bmpResized1 = CropWhitenHFCPlus(bmpNew1, OV4689_width / 2, OV4689_height / 2, OV4689_R);
                }
                else if (bmpNew1.Width == OV10823_width)
                {
                    bmpResized1 = CropWhitenHFCPlus(bmpNew1, OV10823_width / 2, OV10823_height / 2, OV10823_R);
                }
                else
                {
                    bmpResized1 = CropWhitenHFCPlus(bmpNew1);
                }

                bmpResized1.Save(strFile1Resized);
            }
            catch (Exception ex)
            {
                throw;
            }
            // Both bitmaps are freed after the save; the report reads 1.jpg from disk.
            bmpNew1.Dispose();
            bmpResized1.Dispose();

            ParamPath1 = new ReportParameter("ImgPath1", strFile1Resized);
          
            string strEyeType = "Unkown";
            GetEyeTypeStr(mPbxArray[0].mEyeType, ref strEyeType);
            ParamEyeType1 = new ReportParameter("EyeType1", strEyeType);

            ReportParameter pHp = new ReportParameter("Hospital", mHospitalName);
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pNoteWarning,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 pEyeReport,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                ParamPath1,                        
            });
            
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                ParamEyeType1,                        
            });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 parameter,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 pDate,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pParam,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {         
                pHp,                        
            });

            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                 sdiagnose,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pGender,                        
             });
            reportViewer1.LocalReport.SetParameters(new ReportParameter[]  {       
                pAge,                        
             });
            
            reportViewer1.LocalReport.Refresh();
        }

        /// <summary>
        /// Maps 0 to "OS", 1 to "OD" and any other value to "UN". Every path assigns the string, so
        /// the caller's start value is always replaced.
        /// </summary>
        private void GetEyeTypeStr(int nEye, ref string strEye)
        {
            if (nEye == 0)
            {
                strEye = "OS";              
            }   
            else if (nEye == 1)
            {
                strEye = "OD"; 
            }
            else
            {
                strEye = "UN";
            }


        }
        private void ReadPrintParams()
        {
            // Config.xml is read from the startup folder.
            string strXmlPath = Application.StartupPath + "\\Config.xml";
            XmlDocument xmldoc = new XmlDocument();
            // With a null resolver, loading does not fetch external resources such as DTDs.
            xmldoc.XmlResolver = null;
            if (File.Exists(strXmlPath))
            {
                xmldoc.Load(strXmlPath);
            }
            else
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("System configuration file does not exist");
                }
                else
                {
                    MessageBox.Show("系统配置文件不存在！");
                }
                // Returning early leaves the hospital, doctor and note fields unchanged, which
                // means null on the first print.
                return;
            }
            // Expects a ParamConfig root with PrintTemplate/hospital, doctor and note children. If
            // any of these nodes is absent, SelectSingleNode returns null and the InnerText access
            // throws NullReferenceException out of PrintingReport.
            XmlNode xNode = xmldoc.SelectSingleNode("ParamConfig");
            XmlNode xEl;

            xEl = xNode.SelectSingleNode("PrintTemplate/hospital");
            mHospitalName = xEl.InnerText;
            xEl = xNode.SelectSingleNode("PrintTemplate/doctor");
            mDoctorName = xEl.InnerText;
            xEl = xNode.SelectSingleNode("PrintTemplate/note");
            mNoteWarning = xEl.InnerText;
        }

        private void PdfExport()
        {
            Microsoft.Reporting.WinForms.Warning[] warnings;
            string[] strids;
            string mimeType;
            string encoding;
            string extension;
            // Renders the current LocalReport as PDF bytes. This call sits outside the try, so a
            // render failure is not caught here.
            byte[] bytesPDF = reportViewer1.LocalReport.Render("pdf", null, out mimeType, out encoding, out extension, out strids, out warnings);
            try
            {
                // The file is named after mPatientName in the root of drive C. An existing file
                // with that name is deleted first.
                string startupPath = "C:\\" + mPatientName + ".pdf";
                if (File.Exists(startupPath))
                {
                    File.Delete(startupPath);
                }
                FileStream pdfstream = new FileStream(startupPath, FileMode.Create);
                pdfstream.Write(bytesPDF, 0, bytesPDF.Length);
                pdfstream.Close();
                // Opens the written PDF with the system's default handler for the file type.
                System.Diagnostics.Process.Start(startupPath);
            }
            catch (Exception ex)
            {
                // Any failure while writing or opening the file shows a fixed message; the
                // exception text is not shown.
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("create pdf file failure!");
                }
                else
                {
                    MessageBox.Show("创建pdf文件失败！");
                }
            }
        }

        private void Printing_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void Printing_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Drops the picture references and disposes the form once it has closed.
            mPbxArray = null;
            this.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose and only when they
            // exist. The base call releases the form and its controls, including the viewer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Printing));
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            resources.ApplyResources(this.reportViewer1, "reportViewer1");
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "ImagingWorkstation.Report1.rdlc";
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Load += new System.EventHandler(this.reportViewer1_Load);
            // 
            // Printing
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.reportViewer1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Printing";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Printing_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Printing_FormClosed);
            this.Load += new System.EventHandler(this.Printing_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
