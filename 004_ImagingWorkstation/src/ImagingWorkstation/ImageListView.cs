/*
 * Shows one patient's record and image thumbnails in a form, and watches the network in the
 * background. The constructor loads the patient list and builds the controls. It then reads
 * settings, binds the diagnosis list to the active language and starts a Wi-Fi detector thread and
 * a UDP listener thread. Last, it loads the last patient in the list. ShowPatientInfo fills the
 * edit fields, ShowPatientImages rebuilds the thumbnail panel, and UpdateDestPath picks that
 * patient's storage folder. The detector thread clears the static ipArray/nameArray lists when the
 * network name changes, and the UDP thread fills them; both threads lock on ipArray.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Net;
using ImagingWorkstation.SampleCode;
using System.Threading;
using System.Net.NetworkInformation;
using DevExpress.XtraBars;
using System.Net.Sockets;
using Scanner_SDK_Sample_Application;

namespace ImagingWorkstation
{
    public partial class ImageListView : Form
    {
        
        #region public variables
        /// <summary>
        /// Thumbnail size in pixels: every box made by CreateMyPictureBox and
        /// CreateMyPictureBoxImgProc is 178 by 178, and images are drawn with Zoom so they keep
        /// their aspect ratio inside it.
        /// </summary>
        private const int PIC_WIDTH = 178;
        private const int PIC_HEIGHT = 178;
        public const int nMaxPrintNum = 2;
        public const int nImageWidth_OV4689 = 1824, nImageHeight_OV4689 = 1368;
        public const int nImageWidth_OV10823 = 2336, nImageHeight_OV10823 = 1752;
        private const int nMaxLoadedImg = 20;
        #endregion

        #region private variables
        private Rectangle mRectMouse;
        private Point mStartSelectPosition;

        /// <summary>
        /// Record currently on screen; ShowPatientInfo sets it, and UpdateDestPath takes the year
        /// and month for the storage folder from its archive date whenever it is non-null.
        /// </summary>
        public PATIENT mPatient;
        /// <summary>
        /// Key of the patient to show at start-up; the constructor sets it to the pk_pt of the last
        /// entry in mPatientList.
        /// </summary>
        private int mPk_PtID;
        private int forePk_pt;
        /// <summary>
        /// Image rows read from the database for the current patient; ShowPatientSaveImages pairs
        /// them by position with the first panel controls.
        /// </summary>
        private List<IMAGE> mImgListDB = null;
        private List<IMAGE> mImgListImported = null;
        private bool mMouseIsDown;
        private bool mShiftIsDown;
        private bool mControlIsDown;

        private List<PATIENT> mPatientList = null;

        /// <summary>
        /// Locally imported images; ShowPatientImages appends a thumbnail for each entry whose file
        /// exists, after the database images.
        /// </summary>
        private List<IMAGE> mAddedImagesList = null;

        private List<MyPictureBox> tempMyPicList = null;

        /// <summary>
        /// Scratch reference shared by the creation and refresh loops; each CreateMyPictureBox call
        /// overwrites it, so it only holds the most recently touched thumbnail.
        /// </summary>
        private MyPictureBox mPbx;

        public int mPrintMode;

        private string srcPath = null;

        private bool bInfoChanged = false;
        private bool bImageChanged = false;
        private bool bScanned = false;

        private string mDoctor;

        // 条码模式
        private bool bBarcodeMode = false;

        // 是否只显示病人信息（仅当点击新建按钮后，置bShowPatientInfoMode为true，此时改变编号时，只会显示病人信息而不加载图片）
        private bool bShowPatientInfoMode = false;

        // WIFI线程
        public Thread wifiThread = null;
        public Thread wifiStateDetector = null;

        // 线程和变量：接收udp
        public Thread udpThread = null;
        private UdpClient udpServer = null;
        public List<string> pingIpArray = new List<string>();
        private bool isReceiveUdp = false;
        private bool isUdpException = false;

        //扫描仪模式
        private bool bScannerMode;
        private frmScannerApp scanner;

        /// <summary>
        /// Volatile because the flag is read across threads without a lock.
        /// </summary>
        public volatile bool bWifiEnabled = false;

        public bool bWifiDetectorEnabled = true;

        public bool bWifiConnected = false;

        // 无线网络链接客户端
        public WifiCient wifiClient = null;

        // 送图模式socket断开状态：0表示未知，1表示断开，需要重连
        private int socketState = 0;

        /// <summary>
        /// Both lock objects are created in the doctor constructor; pathLock guards writes to
        /// destPath in UpdateDestPath.
        /// </summary>
        private object imageListLock = null;

        private object pathLock = null;

        public static int OS_PADDING_HEIGHT;

        private bool bFlowlayoutSelected = false;

        #endregion
        #region public static variables
        /// <summary>
        /// ipArray and nameArray are parallel lists: the station name at index i came from the
        /// address at index i, because the UDP thread always adds to both inside one lock.
        /// </summary>
        public static List<string> ipArray;
        public static List<string> nameArray;
        public static string aimIp;
        public static volatile string useIp;
        #endregion
        #region public static variables
        public static string[] diagList_CHN;
        public static string[] diagList_ENG;
        #endregion

        #region private static string variables
        /// <summary>
        /// Default root only; the doctor constructor replaces it with a HFCData2 folder on the
        /// drive that holds the executable.
        /// </summary>
        private string destDir = @"D:\HFCData2\";
        /// <summary>
        /// Starts as the application folder and is replaced with the patient folder each time
        /// UpdateDestPath runs.
        /// </summary>
        private string destPath = Application.StartupPath;
        private string fileRecvd = null;
        #endregion

        #region private bool variables
        private bool bQuitConfirm = true; // 是否会弹出退出确认对话框
        /// <summary>
        /// When true, the UDP thread stops after handling one datagram, and the Wi-Fi detector
        /// keeps the station lists on a network change instead of clearing them.
        /// </summary>
        private bool isStationJustOne = false;
        private bool isPrintPreview = true;
        #endregion

        #region last input text
        private string lastTextName = "";
        private string lastTextId = "";
        private string lastTextPhoneNumber = "";
        #endregion

        #region controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip oneImgContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem NoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteToolStripMenuItem;
        private System.Windows.Forms.ImageList directoryIcons;
        private System.Windows.Forms.ImageList filesIcons;
        private System.Windows.Forms.PictureBox pbCenter;
        public System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolStripMenuItem ExportToolStripMenuItem;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblDiag;
        private System.Windows.Forms.ToolStripMenuItem PrintToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lEyeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rEyeToolStripMenuItem;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.BarButtonItem barButtonReturn;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImageProcess;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPrint;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPatientList;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.BarButtonItem btItemExport;
        private DevExpress.XtraBars.BarButtonItem btItemImport;
        private DevExpress.XtraBars.BarButtonItem btnReturn;
        private DevExpress.XtraBars.BarButtonItem btnItemPatientList;
        private DevExpress.XtraBars.BarButtonItem btnItemPrint;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private DevExpress.XtraEditors.DateEdit dateEdit1;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.BarButtonItem btnSave;
        private DevExpress.XtraBars.BarButtonItem btnEdit;
        private DevExpress.XtraBars.BarButtonItem btnClear;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private System.Windows.Forms.TextBox textBoxId;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.RadioButton radioButtonFemale;
        private System.Windows.Forms.RadioButton radioButtonMan;
        private DevExpress.XtraEditors.DateEdit dtEdit;
        private System.Windows.Forms.TextBox textBoxTel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxDiag;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private DevExpress.XtraBars.DefaultBarAndDockingController defaultBarAndDockingController1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroup1;
        private DevExpress.XtraBars.BarButtonItem btnConfigDoct;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem btnSetting;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroup2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private System.Windows.Forms.Label lblImageInfo;
        private DevExpress.XtraBars.BarButtonItem btnSync;
        private DevExpress.XtraBars.BarSubItem barMnu;
        private DevExpress.XtraBars.BarButtonItem barButtonEnableScanner;
        private DevExpress.XtraBars.BarButtonItem barButtonPrintConfig;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarSubItem barSubItemLang;
        private DevExpress.XtraBars.BarButtonItem barButtonCNLang;
        private DevExpress.XtraBars.BarButtonItem barButtonENLang;
        private DevExpress.XtraBars.BarDockingMenuItem barDockingMenuItem1;
        private DevExpress.XtraBars.BarButtonItem barBtnEnableBarcode;
        private DevExpress.XtraBars.BarButtonItem barBtnLdDB;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraBars.BarStaticItem barDoct;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem barButtonDoctAdmin;
        private System.Windows.Forms.Button barImport;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroup3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private DevExpress.XtraBars.BarButtonItem barButtonItem9;
        private DevExpress.XtraBars.BarButtonItem barBtnWifi;
        private DevExpress.XtraBars.BarButtonItem barBtnWifiConfig;
        private DevExpress.XtraBars.BarSubItem barSubItemWifi;
        private DevExpress.XtraBars.BarButtonItem barBtnTimeSync;
        private DevExpress.XtraBars.BarButtonItem barBtnSelectWifi;
        private DevExpress.XtraBars.BarButtonItem btnAbout;
        private DevExpress.XtraBars.BarButtonItem barBtnBakDB;
        private DevExpress.XtraBars.BarButtonItem barBtnOpenImgFolder;
        private System.Windows.Forms.Timer pingTimer;
        private System.Windows.Forms.ListBox diagnoseList;
        #endregion

        #region id card reader
        [DllImport("sdtapi.dll", EntryPoint = "SDT_StartFindIDCard", CallingConvention = CallingConvention.StdCall)]
        private static extern int SDT_StartFindIDCard(int iPort, byte[] pucManaInfo, int iIfOpen);

        [DllImport("sdtapi.dll", EntryPoint = "SDT_SelectIDCard", CallingConvention = CallingConvention.StdCall)]
        private static extern int SDT_SelectIDCard(int iPort, byte[] pucManaMsg, int iIfOpen);

        [DllImport("sdtapi.dll", EntryPoint = "SDT_ReadBaseMsg", CallingConvention = CallingConvention.StdCall)]
        private static extern int SDT_ReadBaseMsg(int iPort, byte[] pucCHMsg, ref uint puiCHMsgLen, byte[] pucPHMsg, ref uint puiPHMsgLen, int iIfOpen);

        [DllImport("WltRS.dll", EntryPoint = "GetBmp", CallingConvention = CallingConvention.StdCall)]
        private static extern int GetBmp(byte[] Wlt_File, int intf);
        #endregion

        /// <summary>
        /// Builds no controls, reads no data and starts no threads; all of that setup happens only
        /// in the doctor constructor.
        /// </summary>
        public ImageListView()
        {
        }

        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns NoMatches when the double-click lands below the last entry,
            // so empty space in the list does nothing.
            int index = diagnoseList.IndexFromPoint(e.Location);
            if (index != System.Windows.Forms.ListBox.NoMatches)
            {
                // The clicked index is used in whichever language array is active, so both arrays
                // must list the diagnoses in the same order. The chosen label replaces the whole
                // diagnosis text rather than being appended to it.
                if (Language.getInstance().getLanguageState())
                {
                    textBoxDiag.Text = diagList_ENG[index];
                }
                else
                {
                    textBoxDiag.Text = diagList_CHN[index];
                }
                

            }
        }


        /// <summary>
        /// Null-tolerant count: a list that was never created counts as 0 images.
        /// </summary>
        private int GetImagetListCount(List<IMAGE> lst)
        {
            if (lst == null)
            {
                return 0;
            }
            else
            {
                return lst.Count;
            }
        }

        /// <summary>
        /// Counts every control in the panel, so database and imported thumbnails are both
        /// included.
        /// </summary>
        private int GetImageListAllCount()
        {
            return this.flowLayoutPanel1.Controls.Count;
        }

      

        /// <summary>
        /// Loads a file into a thumbnail at half size and records its path. The path is set even
        /// when loading fails, so a box can carry a path while having no image.
        /// </summary>
        public static void LoadPictureBoxImage(MyPictureBox pictureBox, string filePath)
        {
            Image image = null;
            Bitmap bitmap = null;
            try
            {
                // Backslashes become the platform separator. Image.FromFile keeps the file open
                // until the Image is disposed, so only the resized copy is kept and the full-size
                // image is released below.
                image = Image.FromFile(filePath.Replace('\\', Path.DirectorySeparatorChar));
                bitmap = Printing.resizeBitmap(image,0.5f);
            }
            catch (Exception)
            {
                //图片加载失败
            }
            
            // When the load threw, image is still null and the box's current Image is left
            // untouched.
            if (image != null)
            {
                pictureBox.Image = bitmap;
                image.Dispose();
                image = null;
            }
            pictureBox.fileRealPath = filePath;
        }


        /// <summary>
        /// Sends one ICMP ping to a fixed public host name; any status other than Success, or any
        /// exception (such as a failed name lookup), yields false.
        /// </summary>
        public bool isConn()
        {
            Ping p = new Ping();//创建一个Ping对象p
            try
            {
                PingReply pr = p.Send("www.baidu.com");//向指定IP或者主机名的主机发送ICMP协议的ping包，并接受返回信息保存到pr
                if (pr.Status != IPStatus.Success)//如果返回信息pr的连接状态不成功
                {
                    return false;//验证失败，该IP不可连接
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// wifi添加线程开始
        /// </summary>
        public void wifiThreadStart()
        {
           
            // Polls the network every 500 ms on a low-priority background thread until
            // bWifiDetectorEnabled is cleared. Host addresses are resolved on this thread, but
            // every control change goes through BeginInvoke, so it runs on the UI thread. The
            // check on IsHandleCreated skips a cycle while the form has no window handle.
            wifiStateDetector = new Thread(() =>
            {
                System.Drawing.Bitmap bitmap = new Bitmap("wifi.png");
                System.Drawing.Bitmap disableBitmap = new Bitmap("wifi_gray.png");
                String hostName = Dns.GetHostName();
                System.Net.IPAddress[] ipAdrList = null;
                while (bWifiDetectorEnabled)
                {
                    ipAdrList = Dns.GetHostAddresses(hostName);

                    if (IsHandleCreated) BeginInvoke(new MethodInvoker(() =>
                    {
                        // Disconnected when the host has no addresses or GetWLanSSID reports an
                        // empty name. The connection is closed only on the change from connected
                        // to disconnected, because bWifiConnected is cleared right after.
                        if (ipAdrList == null || ipAdrList.Length == 0 ||
                            GetWLanSSID().Length == 0)
                        {
                            barBtnSelectWifi.LargeGlyph = disableBitmap;
                            if (Language.getInstance().getLanguageState())
                            {
                                barBtnSelectWifi.Caption = "Disconnected";
                            }
                            else
                            {
                                barBtnSelectWifi.Caption = "未连接";
                            }

                            if (bWifiConnected)
                            {
                                CloseWifiConnection();
                            }
                            bWifiConnected = false;
                            btnSync.Enabled = false;
                        }
                        else
                        {
                            bWifiConnected = true;
                            String wifiName = GetWLanSSID();
                            if (wifiName.Length > 0)
                            {
                                // The button caption acts as the last known network name: for
                                // example, with caption "A" and SSID now "B", the lists are
                                // cleared once and the caption becomes "B", so later cycles on "B"
                                // do nothing. Clearing isReceiveUdp marks that no station has
                                // answered on the new network yet.
                                if (!GetWLanSSID().Equals(barBtnSelectWifi.Caption))
                                {
                                    if (!isStationJustOne)
                                    {
                                        lock (ipArray)
                                        {
                                            ipArray.Clear();
                                            nameArray.Clear();
                                        }
                                        isReceiveUdp = false;
                                    }
                                    barBtnSelectWifi.Caption = GetWLanSSID();
                                    btnSync.Enabled = true;
                                    barBtnSelectWifi.LargeGlyph = bitmap;
                                }
                            }

                        }
                    }));
                    // The loop condition is tested only between sleeps, so clearing
                    // bWifiDetectorEnabled takes effect within about half a second.
                    Thread.Sleep(500);
                }
  

            });

            
            // As a background thread it does not keep the process alive when the form exits.
            wifiStateDetector.IsBackground = true;
            wifiStateDetector.Priority = ThreadPriority.Lowest;
            wifiStateDetector.Start();
        }

        public void udpThreadStart()
        {
            
            // Listens for UDP datagrams on port 20560 on all local addresses. Each datagram's
            // payload is decoded as UTF-8 into a station name, and its sender address is recorded.
            // If the bind throws, isUdpException records that.
            udpThread = new Thread(() =>
            {
                try
                {
                    udpServer = new UdpClient(new IPEndPoint(IPAddress.Any, 20560));
                }
                catch(Exception ex)
                {
                    isUdpException = true;
                }
                // Receive overwrites endp with each sender's address, so the initial port 0 is
                // never used.
                IPEndPoint endp = new IPEndPoint(IPAddress.Any, 0);
                while (true)
                {
                    try
                    {
                        Byte[] data = udpServer.Receive(ref endp);
                        IPAddress ip = endp.Address;
                        String strIp = ip.ToString();
                        // Set on the first datagram after start-up or after the detector reset it
                        // on a network change.
                        if (!isReceiveUdp)
                        {
                            isReceiveUdp = true;
                        }
                        // Datagrams from aimIp are never added, and an address already in ipArray
                        // is skipped, so each other sender appears once. The Contains test reads
                        // the list outside the lock that guards the Add.
                        if (!strIp.Equals(aimIp)) 
                        {
                            //连接时ipArray必然为空
                            if (ipArray.Count == 0)
                            {
                                byte[] strNameByteArray = new Byte[data.Length];
                                Array.Copy(data, 0, strNameByteArray, 0, data.Length);
                                String strName = System.Text.Encoding.UTF8.GetString(strNameByteArray);
                                lock (ipArray)
                                {
                                    nameArray.Add(strName);
                                    ipArray.Add(strIp);
                                }
                            }
                            else
                            {
                                if (!ipArray.Contains(strIp)) 
                                {
                                    byte[] strNameByteArray = new Byte[data.Length];
                                    Array.Copy(data, 0, strNameByteArray, 0, data.Length);
                                    String strName = System.Text.Encoding.UTF8.GetString(strNameByteArray);
                                    lock (ipArray)
                                    {
                                        nameArray.Add(strName);
                                        ipArray.Add(strIp);
                                    }
                                }
                            }
                        }
                        // In single-station mode the socket is closed after the first datagram,
                        // whether or not it was recorded, and the thread ends.
                        if (isStationJustOne)
                        {
                            udpServer.Close();
                            udpServer = null;
                            return;
                        }
                       
                    }
                    catch (Exception ex)
                    {
                        //捕获异常，禁用后台收集IP的功能
                        return;
                    }
                }
                
            });
            // Any exception in the loop, including a failed Receive, returns from the lambda and
            // ends listening until udpThreadStart is called again.
            udpThread.IsBackground = true;
            udpThread.Priority = ThreadPriority.Lowest;
            udpThread.Start();
            
        }
        /// <summary>
        /// Opens the main view for the named doctor. SearchAllPatientRecords runs before
        /// InitializeComponent, and mPatientList is read near the end, so that call must leave the
        /// list non-null.
        /// </summary>
        public ImageListView(string sDoctor)
        {
            mMouseIsDown = false;
            mImgListDB = new List<IMAGE>();
            mAddedImagesList = new List<IMAGE>();
            this.SearchAllPatientRecords();

            InitializeComponent();
            this.Size = new System.Drawing.Size(1366, 768);

            imageListLock = new object();
            pathLock = new object();


            dtEdit.DateTime = DateTime.Now;
           

            // GetPathRoot gives the drive of the executable. For example, an app started from
            // E:\App yields E:\HFCData2\.
            destDir = System.IO.Path.GetPathRoot(Application.StartupPath) + "HFCData2\\";


            // 从配置文件中获得诊断标签
            LoadSettings();
            // LoadSettings must run first, because it is the source of the diagnosis arrays bound
            // here.
            if (Language.getInstance().getLanguageState())
            {
                diagnoseList.DataSource = diagList_ENG;
            }
            else
            {
                diagnoseList.DataSource = diagList_CHN;
            }

            // The double-click handler is wired here, so it only works on forms built by this
            // constructor.
            diagnoseList.MouseDoubleClick += listBox1_MouseDoubleClick;

            //wifi线程开始并启动
            wifiThreadStart();
            udpThreadStart();
            this.mDoctor = sDoctor;
            if (Language.getInstance().getLanguageState())
            {
                barDoct.Caption = "Doctor：" + this.mDoctor;
                lblImageInfo.Text = "Current Images：" + GetImageListAllCount();
            }
            else
            {
                barDoct.Caption = "医生：" + this.mDoctor;
                lblImageInfo.Text = "当前图片张数：" + GetImageListAllCount();
            }
            // With no patients the form opens with an empty panel and default fields, and no
            // folder is chosen yet.
            if (mPatientList.Count == 0)
            {
                return;
            }
            // The last entry in mPatientList is the one shown first; the summary on
            // InitializeFlowLayoutPanel1 calls it the patient with the largest pk_pt.
            mPk_PtID = mPatientList[mPatientList.Count - 1].pk_pt;
            this.InitializeFlowLayoutPanel1();
        }

        /// <summary>
        /// Builds destDir\year_month\ plus the patient ID and name. Month is not zero-padded, so a
        /// March archive date gives the suffix _3. Year and month come from mPatient's archive date
        /// when mPatient is set, otherwise from today.
        /// </summary>
        private void UpdateDestPath(PATIENT pt)
        {
            // 数据存储在 根目录\\年份_月份\\病历号码姓名
            string year, month;
            //某些数据的归档时间有误，使用ArchiveDate来判断路径
            if (mPatient != null)
            {
                year = mPatient.pt_ArchiveDate.Year.ToString();
                month = mPatient.pt_ArchiveDate.Month.ToString();
            }
            else
            {
                year = System.DateTime.Now.Year.ToString();
                month = System.DateTime.Now.Month.ToString();
            }
            String tempPath = null;
            if (mPatient != null)
            {
                // The ID and name come from pt here but the date from mPatient; callers pass
                // mPatient, so the two agree. With no saved patient, the unsaved text boxes supply
                // the ID and name.
                tempPath = destDir + year + "_" + month + "\\" + pt.pt_PatientID + pt.pt_Name;
            }
            else
            {
                tempPath = destDir + year + "_" + month + "\\" + this.textBoxId.Text + this.textBoxName.Text;
            }
            // Only the assignment is locked; the directory check and creation below run outside
            // the lock.
            lock (pathLock)
            {
                destPath = tempPath;
            }
            // Directory creation errors are swallowed, so destPath can name a folder that does not
            // exist.
            if(!System.IO.Directory.Exists(tempPath))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(tempPath);
                }
                catch (Exception ex)
                {

                }

            }
            
        }

        /// <summary>
        /// 获取有效WIFI连接数
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        private int GetValidWifiIPs(System.Net.IPAddress[] lst)
        {
            // Counts addresses whose text form contains "192.168.1" anywhere, a substring test on
            // the string rather than a subnet comparison.
            int count = 0;
            foreach (IPAddress ip in lst)
            {
                if (ip.ToString().Contains("192.168.1"))
                {
                    count++;
                }
            }

            return count;
        }

        public int Pk_ptId
        {
            get { return mPk_PtID; }
            set { mPk_PtID = value; }
        }
        public List<IMAGE> AddedImagesList
        {
            get { return mAddedImagesList; }
            set { mAddedImagesList = value; }
        }
        public List<IMAGE> ImgListDB
        {
            get { return mImgListDB; }
            set { mImgListDB = value; }
        }


        /// <summary>
        /// 加载pk_pt最大的病人
        /// </summary>
        public void InitializeFlowLayoutPanel1()
        {
            // bShowPatientInfoMode is true only while the fields and thumbnails are filled. The
            // change flags are cleared afterwards, so the data just loaded starts out marked
            // unchanged.
            bShowPatientInfoMode = true;
            this.ShowPatientInfo(mPk_PtID);
            this.ShowPatientImages(mPk_PtID);
            bShowPatientInfoMode = false;
            UpdateDestPath(mPatient);
            bInfoChanged = false;
            bImageChanged = false;
            

        }
        /// <summary>
        /// 显示pk_pt的病人
        /// </summary>
        /// <param name="pk_ptid"></param>
        public void InitializeFlowLayoutPanel1(int pk_ptid)
        {
            // Same sequence as the parameterless overload, but for the given key instead of
            // mPk_PtID.
            bShowPatientInfoMode = true;
            this.ShowPatientInfo(pk_ptid);
            this.ShowPatientImages(pk_ptid);
            
            bShowPatientInfoMode = false;
            UpdateDestPath(mPatient);
            bInfoChanged = false;
            bImageChanged = false;
        }

        /// <summary>
        /// Setting the caption to the current network name means the detector thread then sees no
        /// change and does not clear the station lists. Connection state flags are not touched.
        /// </summary>
        public void SetWifiLabel(string wifi)
        {
            this.barBtnSelectWifi.Caption = wifi;
            System.Drawing.Bitmap bitmap = new Bitmap("wifi.png");
            this.barBtnSelectWifi.LargeGlyph = bitmap;
            this.btnSync.Enabled = true;
        }
        /// <summary>
        /// 查询相应id的病人信息
        /// </summary>
        /// <param name="PkPt"></param>
        public void ShowPatientInfo(int PkPt)
        {
            // The filter is text appended to the query with the integer key. A null table ends the
            // method before mPatient or any field changes.
            DataTable dt = null;
            DBMgr.Instance().ShowDataSrc(" and (patient.pk_pt=" + PkPt.ToString() + ")", ref dt);
            // The patient object is read by a second query by ID; if that read fails,
            // GetPatientInfoByID returns an empty PATIENT instead of null.
            if (dt != null)
            {

                this.mPatient = GetPatientInfoByID(PkPt);


            }
            else
            {
                return;
            }


            // Reads columns by position: 0 name, 1 ID, 2 gender, 3 date, 4 phone, 5 address, 6
            // diagnosis. Row 0 must exist.
            textBoxName.Text = dt.Rows[0][0].ToString();
            textBoxId.Text = dt.Rows[0][1].ToString();

            // Any gender value other than the female label, including an empty one, checks the
            // male button.
            if (dt.Rows[0][2].ToString().Equals("女"))
            {
                radioButtonFemale.Checked = true;
            }
            else
            {
                radioButtonMan.Checked = true;
            }

            // DateTime.Parse throws if column 3 is empty or not a date in the current culture
            // format.
            dtEdit.EditValue = DateTime.Parse(dt.Rows[0][3].ToString());


            textBoxTel.Text = dt.Rows[0][4].ToString();
            textBoxAddress.Text = dt.Rows[0][5].ToString();
            textBoxDiag.Text = dt.Rows[0][6].ToString();
            // The selection is cleared first so that, if no label matches, nothing stays
            // highlighted from the previous patient.
            diagnoseList.SelectedIndex = -1;
            
            // Highlights the first label in list order that occurs anywhere in the diagnosis text.
            // For example, text holding labels 3 and 1 selects index 1.
            if (Language.getInstance().getLanguageState())
            {
                for (int i = 0; i < diagList_ENG.Length; i++)
                {
                    if (textBoxDiag.Text.Contains(diagList_ENG[i]))
                    {
                        diagnoseList.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < diagList_CHN.Length; i++)
                {
                    if (textBoxDiag.Text.Contains(diagList_CHN[i]))
                    {
                        diagnoseList.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 在flowpanel中添加病人图片
        /// </summary>
        /// <param name="PkPt"></param>
        public void ShowPatientImages(int PkPt)
        {
            // Thumbnails are numbered 1..n by database order; imported ones continue the numbering
            // after them.
            DisposeFlowlayoutpanel();
            mImgListDB = DBMgr.Instance().ReadImageByPkPt(PkPt);

            String relativePath;

            for (int i = 0; i < mImgListDB.Count; i++)
            {
                // 为每个图片创建pb
                mPbx = CreateMyPictureBox();
                relativePath = mImgListDB[i].ig_RelativePath;
                // 设置图片属性
                mPbx.Name = (i + 1).ToString();


                // Note and ID are copied even when the image file is missing, so such an entry
                // still appears, as an empty light-blue box.
                mPbx.mImageId = mImgListDB[i].pk_ig;
                mPbx.mImageNote = mImgListDB[i].ig_ImageNote;

                /////// 判断图片文件是否存在,以确定是否设置imagebox属性 ///////
                if (System.IO.File.Exists(mImgListDB[i].ig_RelativePath))
                {
                    // A missing file gets a fixed archive date of 2000-01-01 so the box still
                    // carries a date.
                    if (mImgListDB[i].ig_ArchiveDate != null)
                    {
                        mPbx.MArchiveDate = mImgListDB[i].ig_ArchiveDate;
                    }
                }
                else
                {
                    DateTime dt = new DateTime(2000, 1, 1);
                    mPbx.MArchiveDate = dt;
                }
                if (mImgListDB[i].ig_Eyetype != null)
                {
                    mPbx.mEyeType = mImgListDB[i].ig_Eyetype;
                }
                // Only the bitmap load depends on the file existing; the box is added to the panel
                // either way.
                if (File.Exists(relativePath))
                {
                    LoadPictureBoxImage(mPbx, relativePath);
                }

                this.flowLayoutPanel1.Controls.Add(mPbx);

            }


            //////加载本地导入的图片///////
            if (mAddedImagesList != null)
            {
                // Imported images are shown only when their file exists, unlike database rows.
                for (int i = 0; i < mAddedImagesList.Count; i++)
                {
                    if (System.IO.File.Exists(mAddedImagesList[i].ig_RelativePath))
                    {
                        mPbx = CreateMyPictureBox();
                        LoadPictureBoxImage(mPbx, mAddedImagesList[i].ig_RelativePath);


                        // Name uses the current control count plus one, so numbering stays
                        // unbroken whether or not earlier imported files were skipped.
                        mPbx.Name = (flowLayoutPanel1.Controls.Count + 1).ToString();

                        mPbx.mEyeType = mAddedImagesList[i].ig_Eyetype;
                        mPbx.mImageId = mAddedImagesList[i].pk_ig;
                        mPbx.mImageNote = mAddedImagesList[i].ig_ImageNote;

                        // 本地图片需要分析路径相关信息
                        DateTime dtArchive = GetArchiveDate(mAddedImagesList[i].ig_RelativePath);
                        // GetArchiveDate returning DateTime.MinValue means no date was found, and
                        // the file's creation time is used instead.
                        if (dtArchive != DateTime.MinValue)
                        {
                            mPbx.MArchiveDate = dtArchive;
                        }
                        else
                        {
                            // Creation time is read from the file system, so copying a file can
                            // change the date shown.
                            mPbx.MArchiveDate = System.IO.File.GetCreationTime(mAddedImagesList[i].ig_RelativePath);
                        }

                        this.flowLayoutPanel1.Controls.Add(mPbx);

                    }
                }
            }
            if (Language.getInstance().getLanguageState())
            {
                lblImageInfo.Text = "Current Images：" + GetImageListAllCount();
            }
            else
            {
                lblImageInfo.Text = "当前图片张数：" + GetImageListAllCount();
            }

        }

        /// <summary>
        /// 保存病人信息后更新已显示图片的属性
        /// </summary>
        /// <param name="PkPt"></param>
        public void ShowPatientSaveImages(int PkPt)
        {
            // Refreshes the existing thumbnails in place after a save, without reloading bitmaps.
            // The i-th database row is applied to the i-th panel control, so the panel must hold
            // the database images first, in the same order, and have at least as many controls as
            // rows.
            mImgListDB = DBMgr.Instance().ReadImageByPkPt(PkPt);

            for (int i = 0; i < mImgListDB.Count; i++)
            {
                // The cast requires every control in the panel to be a MyPictureBox.
                mPbx = (MyPictureBox)flowLayoutPanel1.Controls[i];

                // 设置图片属性
                mPbx.Name = (i + 1).ToString();


                mPbx.mImageId = mImgListDB[i].pk_ig;
                mPbx.mImageNote = mImgListDB[i].ig_ImageNote;

                /////// 判断图片文件是否存在,以确定是否设置imagebox属性 ///////
                if (System.IO.File.Exists(mImgListDB[i].ig_RelativePath))
                {
                    if (mImgListDB[i].ig_ArchiveDate != null)
                    {
                        mPbx.MArchiveDate = mImgListDB[i].ig_ArchiveDate;
                    }
                    
                }
                else
                {
                    DateTime dt = new DateTime(2000, 1, 1);
                    mPbx.MArchiveDate = dt;
                }
                if (mImgListDB[i].ig_Eyetype != null)
                {
                    mPbx.mEyeType = mImgListDB[i].ig_Eyetype;
                }
                // Unlike ShowPatientImages, only the path is updated here; the displayed bitmap is
                // kept.
                if (File.Exists(mImgListDB[i].ig_RelativePath))
                {
                    mPbx.fileRealPath = mImgListDB[i].ig_RelativePath;
                }

            }
            if (Language.getInstance().getLanguageState())
            {
                lblImageInfo.Text = "Current Images：" + GetImageListAllCount();
            }
            else
            {
                lblImageInfo.Text = "当前图片张数：" + GetImageListAllCount();
            }


        }


        /// <summary>
        ///   创建不带图片的pictureBox
        ///   功能包含Doubleclick显示图片属性，Click变化颜色
        /// </summary>
        /// <returns></returns>
        private MyPictureBox CreateMyPictureBox()
        {
            // Also assigns the new box to mPbx as a side effect. Boxes start unselected in light
            // blue, and share the form's single context menu.
            mPbx = new MyPictureBox();
            mPbx.Tag = "pbx";

            mPbx.Width = PIC_WIDTH;
            mPbx.Height = PIC_HEIGHT;
            mPbx.BackColor = System.Drawing.Color.LightBlue;
            mPbx.Cursor = System.Windows.Forms.Cursors.Hand;
            mPbx.Margin = DefaultMargin;
            mPbx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            mPbx.mImageNoteChanged = false;
            // These handlers give hover colour, a note tooltip and click selection.
            mPbx.DoubleClick += mpb_DoubleClick;
            mPbx.MouseDown += this.mPbx_MouseDown;
            mPbx.MouseLeave += this.mpb_MouseLeave;
            mPbx.MouseEnter += this.mpb_MouseEnter;
            mPbx.ContextMenuStrip = this.oneImgContextMenuStrip;
            mPbx.Paint += mpb_Paint;

            return mPbx;
        }

        /// <summary>
        /// Hover handler: shows the note as a balloon tooltip and tints the box unless it is
        /// selected.
        /// </summary>
        private void mpb_MouseEnter(object sender, EventArgs e)
        {
            MyPictureBox sdr = sender as MyPictureBox;

            // A changed note disposes the old tooltip so a fresh one is built with the new text.
            // The flag is not reset here, so the tooltip is rebuilt on every hover until the flag
            // is cleared elsewhere.
            if (sdr.mImageNoteChanged)
            {
                sdr.toolTip.Dispose();
                sdr.toolTip = null;
            }
            

            if (sdr.toolTip == null)
            {
                sdr.toolTip = new System.Windows.Forms.ToolTip();
            }

            // Empty or null notes set no tooltip text.
            if (sdr.mImageNote != null && sdr.mImageNote != "")
            {
                sdr.toolTip.IsBalloon = true;
                sdr.toolTip.SetToolTip(sdr, sdr.mImageNote);
            }

            // Selected boxes keep their selection colour (Gray) instead of the hover tint.
            if (sdr.IsSelected)
            {
                return;
            }
            sdr.BackColor = Color.LightGray;
            
        }

        /// <summary>
        /// bFlowlayoutSelected records that the panel holds the focus, and the panel is focused so
        /// its key handling applies to the selection.
        /// </summary>
        private void mPbx_MouseDown(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = true;
            flowLayoutPanel1.Focus();
            MyPictureBox myImage = sender as MyPictureBox;
            MyPictureBox tempImage = null;
            //单击鼠标时，按下ctrl键或者shift键正常修改颜色到选中态，不按下时去掉所有选中项除点击的项外均恢复原色
            if (!mShiftIsDown && !mControlIsDown && !(e.Button == MouseButtons.Right))
            {
                // Single-select: every other selected box returns to light blue and the clicked
                // box becomes Gray. The clicked box is set again on each pass through the else
                // branch, which does not change the result.
                for (int i = 0; i < this.flowLayoutPanel1.Controls.Count; ++i)
                {
                    tempImage = (MyPictureBox)flowLayoutPanel1.Controls[i];
                    if (tempImage != myImage && tempImage.IsSelected)
                    {
                        tempImage.IsSelected = false;
                        tempImage.BackColor = System.Drawing.Color.LightBlue;
                    }
                    else
                    {
                        myImage.IsSelected = true;
                        myImage.BackColor = System.Drawing.Color.Gray;
                    }
                }
            }
            else
            {
                // With Shift, Ctrl or a right click, the clicked box is added to the selection and
                // others are kept, so a right click opens the context menu on the whole selection.
                myImage.IsSelected = true;
                myImage.BackColor = System.Drawing.Color.Gray;
            }
        }


        /// <summary>
        /// Variant used for image-processing views: the name comes from the given index, and no
        /// mouse-down or hover handlers are attached, so these boxes cannot be selected or hovered.
        /// </summary>
        private MyPictureBox CreateMyPictureBoxImgProc(int index)
        {
            mPbx = new MyPictureBox();
            mPbx.Tag = "pbx";
            mPbx.Name = index.ToString();
            mPbx.Width = PIC_WIDTH;
            mPbx.Height = PIC_HEIGHT;
            mPbx.BackColor = System.Drawing.Color.LightBlue;
            mPbx.Cursor = System.Windows.Forms.Cursors.Hand;

            mPbx.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            mPbx.DoubleClick += mpb_DoubleClick;
            mPbx.ContextMenuStrip = this.oneImgContextMenuStrip;
            mPbx.Paint += mpb_Paint;

            return mPbx;
        }




        //读取病人信息
        private PATIENT GetPatientInfoByID(int id)
        {
            // The default object is returned when the read throws, so callers always get a
            // PATIENT, possibly with empty fields.
            PATIENT pt = new PATIENT();
            try
            {
                pt = DBMgr.Instance().ReadPatientByID(id);
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown to the user.
                MessageBox.Show("Error!\n" + ex.ToString());
            }
            return pt;
        }

    }





}
