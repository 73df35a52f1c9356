/*
 * Runs the device and input side of the image list window: a Wi-Fi session that receives images
 * from a handset on a background thread, barcode-scanner and ID-card input into the patient
 * fields, per-keystroke checks on the ID and name boxes, language and barcode settings written to
 * Config.xml, brightness estimates over bitmap pixels, and keyboard multi-selection of thumbnails.
 * btnSync_ItemClick checks for a selected patient and the Wi-Fi state, then ConnectWifi starts a
 * worker that loops while bWifiEnabled is true. CloseWifiConnection clears that flag, closes the
 * client and joins the worker. The shared flags bShowPatientInfoMode, bInfoChanged, bScannerMode,
 * bScanned and bFlowlayoutSelected link the text-box events, the scanner callback and the key
 * handlers.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;


using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Xml;

using ImagingWorkstation.SampleCode;
using ImagingWorkstation.Wifi;

using System.Threading;
using DevExpress.XtraBars;
using Scanner_SDK_Sample_Application;

namespace ImagingWorkstation
{
    public partial class ImageListView : System.Windows.Forms.Form
    {
        #region Wifi连接和断开操作
        /// <summary>
        /// 点击连接WIFI\断开WIFI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnSync_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Every path below needs mPatient, because ConnectWifi sends the patient's name and ID
            // in its request.
            if (mPatient == null)
            {
                // getLanguageState returning true selects the English text and false the Chinese
                // text; the same pattern repeats throughout this class.
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Please select or create a patient entry");
                }
                else
                {
                    MessageBox.Show("请选择或者创建病人");
                }
            }
            else if (bWifiConnected == true)//wifi连通才能操作
            {
                // bWifiEnabled false means no receive session is running, so the click starts one;
                // when a session is running, the same button stops it.
                if (bWifiEnabled == false)
                {                    
                    string wifiSSID = GetWLanSSID();
                    // The UDP checks are skipped when the connected network name contains MICRO,
                    // HFC or HSL in any letter case. For other networks, an earlier UDP failure or
                    // no UDP reply from the handset blocks the connection. An empty name from
                    // GetWLanSSID contains none of these, so it also goes through the checks.
                    if (!wifiSSID.ToUpper().Contains("MICRO") && !wifiSSID.ToUpper().Contains("HFC") && !wifiSSID.ToUpper().Contains("HSL"))
                    {
                        if (isUdpException)
                        {
                            if (Language.getInstance().getLanguageState())
                            {
                                MessageBox.Show("Please reboot the computer");
                            }
                            else
                            {
                                MessageBox.Show("软件曾异常关闭，请重启或注销下电脑");
                            }
                            return;
                        }
                        if (isReceiveUdp == false)
                        {
                            if (Language.getInstance().getLanguageState())
                            {
                                MessageBox.Show("Computer connect handset failed，please confirm handset state");
                                
                            }
                            else
                            {
                                MessageBox.Show("电脑跟手持通信失败，请确认手持状态");
                            }

                            return;
                        }
                    }
                    
                    // The button stays disabled until the worker in ConnectWifi finishes its
                    // request phase and re-enables it, so a second click cannot start a second
                    // worker.
                    btnSync.Enabled = false;
                    // With more than one known device address the user picks one in selectWifi.
                    // With exactly one, that address is used directly, and with none,
                    // DefaultDeviceIp is used.
                    if (ipArray.Count > 1)
                    {
                        selectWifi sw = new selectWifi();
                        sw.StartPosition = FormStartPosition.CenterScreen;
                        sw.Run();
                        sw.ShowDialog();
                        ConnectWifi();//OK: the device picked; Cancel: useIp as it stands (适应于服务器设置的wifi静态IP)
                    }
                    else
                    {
                        useIp = DefaultDeviceIp;
                        if (ipArray.Count == 1)
                        {
                            useIp = ipArray[0];
                        }
                        ConnectWifi();
                    }
                }
                else
                {
                    // The stop path waits in CloseWifiConnection until the worker thread has
                    // exited, then pauses for another second.
                    CloseWifiConnection();
                    Thread.Sleep(1000);
                }
            }
            else
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Please connect to Wifi first!");
                }
                else
                {
                    MessageBox.Show("请先连接Wifi！");
                }
            }
        }
        /// <summary>
        /// 发送连接wifi信号
        /// </summary>
        public void ConnectWifi()
        {
            // Receives the saved file path from ReceiveImage; it is reused by reference across
            // loop iterations.
            string msgStr;
            // The worker runs a request phase, then a receive loop. It reads and writes
            // bWifiEnabled, wifiClient, socketState and destPath, which CloseWifiConnection also
            // changes from the UI thread.
            wifiThread = new Thread(new ThreadStart(delegate()
            {
                // A new client is built for every session, using useIp as set by btnSync_ItemClick
                // or the selectWifi dialog.
                wifiClient = new WifiCient(useIp);
 
                // If the socket did not connect, the client is closed and the button re-enabled
                // without bWifiEnabled ever being set, so the caption is not switched to Stop.
                if (!wifiClient.getIsSocketConnect())
                {
                    wifiClient.Close();
                    btnSync.Enabled = true;
                    return;
                }

                msgStr = "";
                bool ret = false;
                uint msgCnt = 0;

                // fileRecvd starts at a fixed fallback value; each successful receive replaces it
                // with the first 14 characters of the received file name.
                fileRecvd = "20150524112024";
 
                bWifiEnabled = true;                
                // The msgCnt check makes SendREQ run exactly once. If that send returns false, the
                // second pass clears bWifiEnabled and breaks, so the receive loop below is
                // skipped. If it returns true, the loop ends on ret and the session continues.
                while (!ret && bWifiEnabled)
                {
                    if (msgCnt > 0)
                    {
                        bWifiEnabled = false;
                        break;
                    }
                    
                    // The request carries the current patient's name and ID; mPatient is read on
                    // the worker thread after the click handler has checked it is not null.
                    ret = wifiClient.SendREQ(mPatient.pt_Name, mPatient.pt_PatientID);
                    
                    Thread.Sleep(200);

                    msgCnt++;
                }
                
                btnSync.Enabled = true;
                // Only a successful request switches the button to its Stop caption; a failed
                // request leaves the caption unchanged.
                if (bWifiEnabled == true)
                {
                    if (Language.getInstance().getLanguageState())
                    {
                        btnSync.Caption = "Stop";
                        btnSync.Hint = "Stop receiving images from HFC";
                    }
                    else
                    {
                        btnSync.Caption = "停止接收";
                        btnSync.Hint = "停止接收HFC图片";
                    }
                    
                }
                msgCnt = 0;
                // The receive loop runs until CloseWifiConnection or a dropped socket clears
                // bWifiEnabled.
                while (bWifiEnabled == true)
                {
                    WifiCient client = wifiClient;//Stop (CloseWifiConnection) may set the field to null meanwhile
                    if (client != null)
                    {
                        PicContent msgcontent = client.receivePictureContent();
                        // ReceiveImage reports success in ret, puts the saved file path in msgStr
                        // and updates socketState. A failed receive with socketState 1 is treated
                        // as a lost connection.
                        ret = client.ReceiveImage(msgcontent, ref msgStr, ref socketState, ref destPath);
                        msgCnt++;
                        if (ret == true)
                        {
                            try
                            {
                                string fileName = Path.GetFileName(msgStr);
                                // Substring throws when the file name is shorter than 14
                                // characters, for example a 10-character name. The catch then
                                // restores the fallback value.
                                string dateString = fileName.Substring(0, 14);
                                fileRecvd = dateString;
                            }
                            catch
                            {
                                fileRecvd = "20150524112024";
                            }
                        }
                        else
                        {
                            // The client buffer is reset after every failed receive, whether or
                            // not the socket has dropped.
                            client.ResetBuffer();
                            if (socketState == 1)
                            {
                                socketState = 0;
                                if (!bWifiEnabled) break;//closed by Stop (CloseWifiConnection): no message
                                // A drop seen while the session is still enabled tears the session
                                // down here, on the worker thread. It uses the same steps as
                                // CloseWifiConnection except the thread join, then tells the user
                                // the connection dropped.
                                bWifiEnabled = false;
                                if (wifiClient != null)
                                {
                                    wifiClient.SetStopFlag(true);
                                    wifiClient.Close();
                                    wifiClient = null;
                                }
                                pingTimer.Enabled = false;
                                if (Language.getInstance().getLanguageState())
                                {
                                    btnSync.Caption = "Receive";
                                    btnSync.Hint = "Begin to receive images from HFC";
                                    MessageBox.Show("Connection dropped");
                                }
                                else
                                {
                                    btnSync.Caption = "接收图片";
                                    btnSync.Hint = "开始接收HFC图片";
                                    MessageBox.Show("连接已断开");
                                }
                            }
                        }
                        Action<string> updateMsg = (a) =>
                        {
                            LoadWifiImportedImage(a);
                        };
                        // Only successful receives reach the UI thread. BeginInvoke queues
                        // LoadWifiImportedImage with the file path and returns without waiting, so
                        // the loop goes straight on to the next receive.
                        if (ret)
                            BeginInvoke(updateMsg, msgStr);
                    }
                }

            }));
            // A background thread does not keep the process alive on exit, and Highest priority
            // favours this worker over the process's other threads.
            wifiThread.IsBackground = true;
            wifiThread.Priority = ThreadPriority.Highest;
            wifiThread.Start();
            // pingTimer starts right after the worker starts, before the request has been sent.
            // CloseWifiConnection and the worker's dropped-connection branch switch it off again.
            pingTimer.Enabled = true;          
        }
        /// <summary>
        /// 发送断开wifi信号
        /// </summary>
        public void CloseWifiConnection()
        {
            // The flag is cleared before the client is closed, so when the worker's receive then
            // fails with socketState 1, it leaves through the break without showing the
            // connection-dropped message.
            bWifiEnabled = false;
            if (wifiClient != null)
            {
                wifiClient.SetStopFlag(true);
                wifiClient.Close();
                wifiClient = null;
            }
            pingTimer.Enabled = false;
            if (Language.getInstance().getLanguageState())
            {
                btnSync.Caption = "Receive";
                btnSync.Hint = "Begin to receive images from HFC";
            }
            else
            {
                btnSync.Caption = "接收图片";
                btnSync.Hint = "开始接收HFC图片";
            }
            if (wifiThread != null)
            {
                // Join blocks the calling thread until the worker's loop has ended, so no receive
                // is still running when a new session is started.
                wifiThread.Join();
                wifiThread = null;
            }
        }
        #endregion

        #region 病人信息相关
        /// <summary>
        /// Returns true when either the ID or the name is blank after trimming; text made only of
        /// whitespace counts as blank.
        /// </summary>
        private bool IsPatientBlockInfoEmpty()
        {
            if (textBoxId.Text.Trim() == "" || textBoxName.Text.Trim() == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private string ReadBarcodeMode()
        {
            // Config.xml is read from the executable's folder on every call. A missing file shows
            // a message and returns disabled without reading anything. Otherwise a ParamConfig
            // root with a BarcodeMode child must exist, and that child's raw inner text is
            // returned.
            string cfgXmlPath = Application.StartupPath + "\\Config.xml";
            XmlDocument doc = new XmlDocument();

            if (File.Exists(cfgXmlPath))
            {
                doc.Load(cfgXmlPath);//加载Xml文档  
            }
            else
            {
                MessageBox.Show("系统配置文件不存在！");
                return "disabled";
            }
            XmlNode rootNode = doc.SelectSingleNode("ParamConfig");
            string barcodeMode = rootNode.SelectSingleNode("BarcodeMode").InnerText;
            return barcodeMode;
        }

        private void btnSysSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A scanner form is created here. In scanner mode it is shown and hidden at once,
            // which creates its window without leaving it visible; otherwise it is disposed
            // straight away.
            string barcodeMode = ReadBarcodeMode();
            Scanner_SDK_Sample_Application.frmScannerApp scanner = new Scanner_SDK_Sample_Application.frmScannerApp();
            scanner.Owner = this;
            if (bScannerMode)
            {
                scanner.Show();
                scanner.Hide();
            }
            else
            {
                scanner.Dispose();
            }
        }

        /// <summary>
        /// 扫描枪是否打开
        /// </summary>
        /// <param name="txtData"></param>
        public void UpdateTextBoxID(string txtData)
        {
            // Scanned text is ignored unless scanner mode is on. bScanned is set before the text
            // is assigned, so the TextChanged event that this assignment raises treats the value
            // as a scan.
            if (bScannerMode)
            {
                bScanned = true;
                textBoxId.Text = txtData;
            }
            
        }

        /// <summary>
        /// 病人ID改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxId_TextChanged(object sender, EventArgs e)
        {
            // While bShowPatientInfoMode is true, text filled in from code does not count as a
            // user edit.
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }
            // A scanned ID that matches a stored patient loads that patient's details and images.
            // Execution then continues into the normal character check below.
            if (bScannerMode && bScanned)
            {
                string ptID = textBoxId.Text;
                try
                {
                    // When a match exists, the lookup runs twice: once for the count and once for
                    // the record. If several patients share the ID, the first one is used.
                    int ptNum = DBMgr.Instance().ReadPatientByPtID(ptID).Count;
                    if (ptNum > 0)
                    {
                        PATIENT curPt = DBMgr.Instance().ReadPatientByPtID(ptID)[0];

                        ShowPatientInfo(curPt.pk_pt);
                        ShowPatientImages(curPt.pk_pt);
                    }
                    else
                    {
                        // bScanned is cleared before the old ID is put back, so the restored text
                        // is not looked up again. With no current patient, the unknown text stays
                        // in the box. Either way the return skips the lastTextId update.
                        if (mPatient != null)
                        {
                            bScanned = false;
                            textBoxId.Text = mPatient.pt_PatientID;//an unknown code leaves the patient shown as it is
                        }
                        return;
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("ReadPatientByPatientId error:" + ex.ToString());
                }
            }

            bScanned = false;


            // Only ASCII letters and digits are allowed. On a bad keystroke the previous valid
            // text is restored and the caret moves back one place, so typing a hyphen after 12
            // restores 12 with the caret after the 2.
            Regex regex = new Regex("^[A-Za-z0-9]+$");
            int pos = textBoxId.SelectionStart;
            String strChanged = ((TextBox)(sender)).Text;
            if (strChanged.Trim().Length > 0)
            {//判断是否为空，为空时不进行输入有效性验证
                if (!regex.IsMatch(strChanged))//验证用户每次输入的一个字符
                {
                    textBoxId.Text = lastTextId;
                    textBoxId.SelectionStart = pos - 1;
                    return;
                }
            }

            // Text made only of whitespace skips the check and is stored as an empty string.
            lastTextId = strChanged.Trim();
        }

        private void barButtonEnableScanner_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Turning the scanner on creates the form in the scanner field and shows and hides it
            // at once. Turning it off disposes that same instance, so on and off must alternate
            // through this handler.
            if (bScannerMode == false)
            {
                string barcodeMode = ReadBarcodeMode();
                scanner = new Scanner_SDK_Sample_Application.frmScannerApp();
                scanner.Owner = this;
                scanner.Show();
                scanner.Hide();
            }
            else
            {
                scanner.Dispose();
            }
            bScannerMode = !bScannerMode;

            if (Language.getInstance().getLanguageState())
            {
                if (bScannerMode)
                {
                    barButtonEnableScanner.Caption = "Disable scanner";
                }
                else
                {
                    barButtonEnableScanner.Caption = "Enable scanner";
                }
            }
            else
            {
                if (bScannerMode)
                {
                    barButtonEnableScanner.Caption = "关闭扫描枪";
                }
                else
                {
                    barButtonEnableScanner.Caption = "打开扫描枪";
                }
            }
        }
        #endregion

        #region Setting面板
        private void barButtonCNLang_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The chosen culture is written to Config.xml and takes effect only after a restart.
            // The prompt appears only when the UI culture currently running is the other language.
            WriteConfigXml("ParamConfig/Language", "zh-CN");
            if (Thread.CurrentThread.CurrentUICulture == System.Globalization.CultureInfo.GetCultureInfo("en-US"))
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Please re-launch application before language setting takes effect!");
                }
                else
                {
                    MessageBox.Show("语言设置生效，请重新启动程序！");
                }
            }
        }

        private void barButtonENLang_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Mirror of the Chinese button: stores en-US and prompts only while the running UI
            // culture is zh-CN.
            WriteConfigXml("ParamConfig/Language", "en-US");
            if (Thread.CurrentThread.CurrentUICulture == System.Globalization.CultureInfo.GetCultureInfo("zh-CN"))
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Please re-launch application before language setting takes effect!");
                }
                else
                {
                    MessageBox.Show("语言设置生效，请重新启动程序！");
                }
            }
        }      

        private void barButtonPrintConfig_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SystemConfig.PrintConfig printConfig = new SystemConfig.PrintConfig(this);
            printConfig.ShowDialog();
        }
        /// <summary>
        /// 使能当前条形码打印设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barBtnEnableBarcode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The new state is saved to Config.xml as True or False, from bool.ToString, and
            // ReadBarcodeMode later returns that text.
            bBarcodeMode = !bBarcodeMode;

            if (Language.getInstance().getLanguageState())
            {
                if (bBarcodeMode)
                {
                    barBtnEnableBarcode.Caption = "Disable barcode generator";
                }
                else
                {
                    barBtnEnableBarcode.Caption = "Enable barcode generator";
                }
            }
            else
            {
                if (bBarcodeMode)
                {
                    barBtnEnableBarcode.Caption = "关闭条形码生成器";
                }
                else
                {
                    barBtnEnableBarcode.Caption = "打开条形码生成器";
                }
            }

            WriteConfigXml("ParamConfig/BarcodeMode", bBarcodeMode.ToString());
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }

            // regex allows ASCII letters, digits and the CJK range U+4E00 to U+9FA5. Inside its
            // character class, regex2 also allows whitespace and the literal characters {, 0 and
            // }. English mode uses regex2, so names with spaces pass there but are rejected in
            // Chinese mode.
            Regex regex = new Regex("^[A-Za-z0-9\u4e00-\u9fa5]+$");
            Regex regex2 = new Regex("^[A-Za-z0-9\\s{0}\u4e00-\u9fa5]+$");
            int pos = textBoxName.SelectionStart;
            String strChanged = ((TextBox)(sender)).Text;
            if (strChanged.Trim().Length > 0)
            {//判断是否为空，为空时不进行输入有效性验证
                if (Language.getInstance().getLanguageState())
                {
                    if (!regex2.IsMatch(strChanged))//验证用户每次输入的一个字符
                    {
                        // As in the ID box, a rejected keystroke restores the last valid name and
                        // moves the caret back one place.
                        textBoxName.Text = lastTextName;
                        textBoxName.SelectionStart = pos - 1;
                        return;
                    }
                }
                else
                {
                    if (!regex.IsMatch(strChanged))//验证用户每次输入的一个字符
                    {
                        textBoxName.Text = lastTextName;
                        textBoxName.SelectionStart = pos - 1;
                        return;
                    }
                }
                
            }

            // Because the stored value is trimmed, spaces at either end of an English name are
            // dropped from the text restored after a later bad keystroke.
            lastTextName = strChanged.Trim();
        }

        public void ResetWndState()
        {
        }
        /// <summary>
        /// 把窗体设置为浏览状态
        /// </summary>
        public void SetWndState()
        {
            // The browse state re-enables the New and Edit buttons.
            btnNew.Enabled = true;
            btnEdit.Enabled = true;
        }
        /// <summary>
        /// 性别设置事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonFemale_CheckedChanged(object sender, EventArgs e)
        {
            // Like every patient-field change handler here, this only marks the record as edited
            // when no patient is being displayed.
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }
        }

        private void radioButtonMan_CheckedChanged(object sender, EventArgs e)
        {
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }
        }
        /// <summary>
        /// 年龄设置改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }
        }
        /// <summary>
        /// 联系方式设置改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxTel_TextChanged(object sender, EventArgs e)
        {
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }
        }
        /// <summary>
        /// 家庭住址设置改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxAddress_TextChanged(object sender, EventArgs e)
        {
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }
        }
        /// <summary>
        /// 诊断医师设置改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxDiag_TextChanged(object sender, EventArgs e)
        {
            if (bShowPatientInfoMode == false)
            {
                bInfoChanged = true;
            }
        }
        #endregion
        #region 读取身份证信息
        private void barImport_Click(object sender, EventArgs e)
        {
            // The card is read through the reader SDK in three calls, and each call aborts on an
            // unexpected return code; only the first call's failure shows a message. The 255-byte
            // message buffer is then sliced at the fixed offsets given in the layout comment
            // below.
            byte[] byPort = new byte[255];
            byte[] byIcNo = new byte[255];
            byte[] byPersonMsg = new byte[255];
            byte[] byPhoto = new byte[1024];
            uint Len = 0;
            uint PhotoLen = 0;
            int iRet = 0;

            iRet = SDT_StartFindIDCard(1001, byPort, 1);
            if (iRet != 159)
            {
                MessageBox.Show("身份证信息无法识别,请重新连接！");
                return;
            }
            iRet = SDT_SelectIDCard(1001, byIcNo, 1);
            if (iRet != 144)
            {
                return;
            }

            iRet = SDT_ReadBaseMsg(1001, byPersonMsg, ref Len, byPhoto, ref PhotoLen, 1);
            if (iRet != 144)//成功代码144,全部字符串出来165,连着错误代码更多
            {
                return;
            }

            //姓名30byte,性别2byte,民族4byte,出生16byte,住址70byte,身份证号36byte,头像1024
            byte[] Msg_Name = new byte[30];
            // Fields are UTF-16 text, so 30 bytes hold 15 characters; Trim strips surrounding
            // whitespace.
            Buffer.BlockCopy(byPersonMsg, 0, Msg_Name, 0, 30);
            textBoxName.Text = System.Text.Encoding.Unicode.GetString(Msg_Name).Trim();


            byte[] Msg_Sex = new byte[2];
            Buffer.BlockCopy(byPersonMsg, 30, Msg_Sex, 0, 2);
            string B_Sex = System.Text.Encoding.Unicode.GetString(Msg_Sex);
            // The sex field is one UTF-16 character parsed as a number. A value of 1 checks Man
            // and any other number checks Female; a non-digit throws FormatException, which
            // nothing here catches.
            if (int.Parse(B_Sex) == 1)
            {
                radioButtonMan.Checked = true;
                radioButtonFemale.Checked = false;
            }
            else
            {
                radioButtonMan.Checked = false;
                radioButtonFemale.Checked = true;
            }

            byte[] Msg_Days = new byte[16];
            // Offset 36 skips the name (30 bytes), sex (2) and the 4-byte field listed after sex.
            // The 16 bytes that follow give 8 characters in yyyyMMdd form.
            Buffer.BlockCopy(byPersonMsg, 36, Msg_Days, 0, 16);
            string B_Days = System.Text.Encoding.Unicode.GetString(Msg_Days);

            // ParseExact throws on text that does not match yyyyMMdd; AllowWhiteSpaces lets
            // surrounding whitespace through.
            DateTime dt = DateTime.ParseExact(B_Days, "yyyyMMdd", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
            dtEdit.EditValue = dt as DateTime?;

            byte[] Msg_Address = new byte[70];
            // The offset 52 equals 36 + 16. The 70 bytes give 35 characters, which are assigned
            // without trimming.
            Buffer.BlockCopy(byPersonMsg, 52, Msg_Address, 0, 70);
            textBoxAddress.Text = System.Text.Encoding.Unicode.GetString(Msg_Address);

            byte[] Msg_IDNum = new byte[36];
            Buffer.BlockCopy(byPersonMsg, 122, Msg_IDNum, 0, 36);

            // The patient ID is the current local time written as yyyyMMddHHmmss, with each part
            // zero-padded to two digits. For example, 9:05:03 on the 7th of March gives month 03,
            // day 07, hour 09, minute 05 and second 03.
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            if (month.Length == 1)
                month = "0" + month;
            string day = DateTime.Now.Day.ToString();
            if (day.Length == 1)
                day = "0" + day;
            string hour = DateTime.Now.Hour.ToString();
            if (hour.Length == 1)
                hour = "0" + hour;
            string min = DateTime.Now.Minute.ToString();
            if (min.Length == 1)
                min = "0" + min;
            string sec = DateTime.Now.Second.ToString();
            if (sec.Length == 1)
                sec = "0" + sec;
            string idNum = year + month + day + hour + min + sec;

            // Setting textBoxId raises TextChanged, which checks for letters and digits only; the
            // all-digit string passes.
            textBoxId.Text = idNum;
        }
        #endregion
        #region Wifi按钮处理函数
        /// <summary>
        /// 连接wifi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barBtnWifi_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }
        /// <summary>
        /// wifi握手设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barBtnWifiConfig_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Both Wi-Fi settings dialogs here open only while bWifiConnected is true.
            if (bWifiConnected == true)//wifi连通才能操作
            {
                SystemConfig.frmWifiSet wifiSet = new SystemConfig.frmWifiSet();
                wifiSet.ShowDialog();
            }
            else
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Please connect to Wifi first!");
                }
                else
                {
                    MessageBox.Show("请先连接Wifi！");
                }
            }
        }
        /// <summary>
        /// wifi时间同步头文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barBtnTimeSync_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bWifiConnected)//wifi连通才能操作
            {
                SystemConfig.frmTimeSync timeSync = new SystemConfig.frmTimeSync();
                timeSync.ShowDialog();
            }
            else
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Please connect to Wifi first!");
                }
                else
                {
                    MessageBox.Show("请先连接Wifi！");
                }
            }
        }
        /// <summary>
        /// wifi列表——》选择wifi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barBtnSelectWifi_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Any exception while building or running the network list form is reported as a list
            // error.
            try
            {
                ManagedWiFi.frmWifiList fsWifiForm = new ManagedWiFi.frmWifiList();
                fsWifiForm.Owner = this;
                fsWifiForm.Run();
                fsWifiForm.ShowDialog();
            }
            catch (Exception )
            {
                if (Language.getInstance().getLanguageState())
                {
                    MessageBox.Show("Get Wifi list error!");
                }
                else
                {
                    MessageBox.Show("获取Wifi列表错误！");
                }
            }            
        }
        #endregion
        #region 估算当前图片的灰度信息
        private static string GetStringForSSID(NativeWifi.Wlan.Dot11Ssid ssid)
        {
            // Only the first SSIDLength bytes of the SSID buffer are decoded, as ASCII.
            return Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }
        /// <summary>
        /// 获取当前连接的WLAN名字
        /// </summary>
        /// <returns></returns>
        private string GetWLanSSID()
        {
            // Returns the SSID of the first connectable network flagged Connected across all
            // wireless interfaces. No match, or any exception, gives an empty string.
            try
            {
                NativeWifi.WlanClient wlanClient = NativeWifi.WlanClient.Instance;
                foreach (NativeWifi.WlanClient.WlanInterface wlanIface in wlanClient.Interfaces)
                {
                    NativeWifi.Wlan.WlanAvailableNetwork[] networks = wlanIface.GetAvailableNetworkList(NativeWifi.Wlan.WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles);
                    foreach (NativeWifi.Wlan.WlanAvailableNetwork network in networks)
                    {
                        if (network.networkConnectable)
                        {
                            if ((network.flags & NativeWifi.Wlan.WlanAvailableNetworkFlags.Connected) == NativeWifi.Wlan.WlanAvailableNetworkFlags.Connected)
                            {
                                return GetStringForSSID(network.dot11Ssid);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return "";
        }

        /// <summary>
        /// 通过像素显示判断图片亮度
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private int CalcImageHuidu(Image image)
        {
            // The image is copied into a new Bitmap and locked as 24 bpp, so each pixel is 3 bytes
            // in B, G, R order and rows are Stride bytes apart. Gray is the integer
            // (R*30+G*59+B*11+50)/100, where the +50 rounds to nearest. For example, R=200, G=100,
            // B=50 gives (6000+5900+550+50)/100 = 125.
            Bitmap bitmap = new Bitmap(image);
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            IntPtr ptr = bmpData.Scan0;
            int len = bmpData.Stride * bitmap.Height;
            byte[] rgbValues = new byte[len];
            Marshal.Copy(ptr, rgbValues, 0, len);

            float graySum = 0;
            int count = 0;

            for (int y = 0; y < bitmap.Height; y++)
            {
                // x steps through bytes only up to width*3, so any row padding beyond that is
                // skipped.
                for (int x = 0; x < bitmap.Width * 3; x += 3)
                {
                    int R = rgbValues[y * bmpData.Stride + x + 2];
                    int G = rgbValues[y * bmpData.Stride + x + 1];
                    int B = rgbValues[y * bmpData.Stride + x];
                    float gray = (R * 30 + G * 59 + B * 11 + 50) / 100;
                    count++;
                    graySum += gray;
                }
            }
            bitmap.UnlockBits(bmpData);
            return (int)graySum / count;
        }

        /// <summary>
        /// Computes the same average with the 0.299, 0.587 and 0.114 weights in floating point
        /// through GetPixel, with no per-pixel rounding, and truncates the result. R=200, G=100,
        /// B=50 gives 59.8+58.7+5.7 = 124.2, returned as 124.
        /// </summary>
        private int CalcImageHuiduEn(Image image)
        {
            double graySum = 0;
            int count = 0;

            Bitmap bitmap = new Bitmap(image);
            for (int i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    Color color = bitmap.GetPixel(i, j);
                    double gray = color.R * 0.299 + color.G * 0.587 + color.B * 0.114;
                    graySum += gray;
                    count++;
                }
            }
            return (int)(graySum / count);
        }
        #endregion

        #region 计算平均值
        //弹出关于帮助页面
        private void btnAbout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SystemConfig.frmAbout about = new SystemConfig.frmAbout();
            about.ShowDialog();
        }

        private bool InCircle(int x, int y, int x0,int y0, int r)
        {
            // The test is inclusive, so a point exactly on the circle counts as inside. With
            // centre (50,50) and r=50, point (100,50) gives 2500, not above 2500, so it is inside;
            // (100,100) gives 5000, so it is outside.
            if ((x - x0) * (x - x0) + (y - y0) * (y - y0) > r * r) 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Averages channel intensity over pixels outside the circle centred at (height/2,
        /// height/2) with radius height/2, that is, the corners of a square image. Pixels with any
        /// channel at or below 10 are skipped. The loop reads 3-byte pixels, while LockBits uses
        /// the bitmap's own format.
        /// </summary>
        private int GetAvgIntensity(System.Drawing.Bitmap  src)
        {
            long sum = 0;
            int w = 0;

            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, src.Width, src.Height);
            System.Drawing.Imaging.BitmapData bmpData = src.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, src.PixelFormat);

            int height = src.Height;
            IntPtr ptr = bmpData.Scan0;
            // Declare an array to hold the bytes of the bitmap.
            int bytes = System.Math.Abs(bmpData.Stride) * height;
            byte[] rgbValues = new byte[bytes];

            int stride = bmpData.Stride;
            //width=height

            int hmask = height / 2;
            int vmask = height / 2;
            int r = height / 2;

            // Copy the RGB values into the array.
            System.Runtime.InteropServices.Marshal.Copy(ptr, rgbValues, 0, bytes);
            // x and y come from the byte offset: y = i / stride and x = (i % stride) / 3. With
            // stride 300, i = 303 gives y = 1 and x = 1.
            for (int i = 0; i < bytes - 2; i += 3)
            {
                int x = (i % stride) / 3;
                int y = i / stride;
                if (!InCircle(x, y, hmask, vmask, r))
                {
                    int iB = rgbValues[i];
                    int iG = rgbValues[i + 1];
                    int iR = rgbValues[i + 2];
                    if (iB > 10 && iG > 10 && iR > 10)
                    {
                        sum += iB;
                        sum += iG;
                        sum += iR;
                        w++;
                    }

                }
            }
            src.UnlockBits(bmpData);
            // sum / w is the summed three-channel value per pixel, and the /3 turns it into a
            // per-channel mean. One pixel with B=30, G=60, R=90 gives 180/1/3 = 60. If no pixel
            // qualifies, the result is 0.
            return w == 0 ? 0 : Convert.ToInt32(sum / w/3);
        }
        #endregion
        #region 医师管理
        private void barButtonDoctAdmin_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DoctAdmin docAdmin = new DoctAdmin(this.mDoctor);
            docAdmin.ShowDialog();
        }
       
        #endregion
        #region 检测图片数目
        /// <summary>
        /// 当添加时，判断FlowLayoutPanel是否为空，显示图片张数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void flowLayoutPanel1_ControlAdded(object sender, ControlEventArgs e)
        {
            // Both adding and removing a thumbnail mark the image set as changed and refresh the
            // count label from GetImageListAllCount.
            bImageChanged = true;
            //显示统计数量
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
        /// 当删除时，判断FlwoLayoutPanel是否为空，显示图片张数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void flowLayoutPanel1_ControlRemoved(object sender, ControlEventArgs e)
        {
            bImageChanged = true;
            //显示统计数量
            if (Language.getInstance().getLanguageState())
            {
                lblImageInfo.Text = "Current Images：" + GetImageListAllCount();
            }
            else
            {
                lblImageInfo.Text = "当前图片张数：" + GetImageListAllCount();
            }
        }
        #endregion
        #region 界面快捷键处理函数
        private void ImageListView_KeyDown(object sender, KeyEventArgs e)
        {
            MyPictureBox _selected = null;
            int first_selected_index = 0;
            int second_selected_index = 0;

            if (e.Control)
            {
                // These modifier flags are set here and cleared in KeyUp; the checks below read
                // e.Control and e.Shift directly.
                mControlIsDown = true;
            }
            if (e.Shift)
            {
                mShiftIsDown = true;
            }

            if (e.KeyCode == Keys.S && e.Control)
            {
                // Ctrl+S calls the save handler with null for both the sender and the event args.
                btnSave_ItemClick(null, null);
            }

            // Ctrl+A selects every thumbnail only while bFlowlayoutSelected is true. The casts
            // require every control in the panel to be a MyPictureBox.
            if (e.KeyCode == Keys.A && e.Control && bFlowlayoutSelected)
            {
                for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
                {
                    MyPictureBox pb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                    pb.BackColor = Color.Gray;
                    pb.IsSelected = true;
                }
            }
            // Ctrl held during a left-button press adds the thumbnail under the mouse to the
            // selection.
            if (e.Control && System.Windows.Forms.Control.MouseButtons == MouseButtons.Left)
            {
                for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
                {
                    MyPictureBox pb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                    if (MyPictureBoxContainsMouse(pb))
                    {
                        pb.BackColor = Color.Gray;
                        pb.IsSelected = true;
                    }
                }
            }
            // Shift with the left button selects a range. The first thumbnail that is selected or
            // under the mouse starts it, and the next one after it that is selected or under the
            // mouse ends it; for example, selected at 2 and the mouse over 5 selects 2 to 5. If no
            // end is found, second stays 0, and the range is applied only when first is also 0.
            if (e.Shift && System.Windows.Forms.Control.MouseButtons == MouseButtons.Left)
            {
                for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
                {
                    MyPictureBox pb = (MyPictureBox)flowLayoutPanel1.Controls[i];
                    if (pb.IsSelected|| MyPictureBoxContainsMouse(pb))
                    {
                        first_selected_index = i;

                        for (int j = i + 1; j < flowLayoutPanel1.Controls.Count; j++)
                        {
                            MyPictureBox pb2 = (MyPictureBox)flowLayoutPanel1.Controls[j];
                            if (MyPictureBoxContainsMouse(pb2) || pb2.IsSelected)
                            {
                                second_selected_index = j;
                                break;
                            }
                        }
                        break;
                    }
                }

                if (first_selected_index <= second_selected_index)
                {
                    for (int i = Math.Min(first_selected_index, second_selected_index); i <= Math.Max(first_selected_index, second_selected_index); i++)
                    {
                        _selected = (MyPictureBox)flowLayoutPanel1.Controls[i];
                        _selected.IsSelected = true;
                        _selected.BackColor = Color.Gray;
                    }
                }
                else
                {
                    // Returning here also skips the Delete key handling below.
                    return;
                }
            }

            if (Language.getInstance().getLanguageState())
            {
                // Delete asks for confirmation and removes the selected images only while the
                // thumbnail panel is active.
                if (e.KeyCode == Keys.Delete && bFlowlayoutSelected)
                {
                    if (MessageBox.Show("Are you sure to delete?", "Delete tooltip", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DeleteImages();
                    }

                }
            }
            else
            {
                if (e.KeyCode == Keys.Delete && bFlowlayoutSelected)
                {
                    if (MessageBox.Show("你确定要删除吗？", "删除提示框", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DeleteImages();
                    }

                }
            }

        }

        private void ImageListView_KeyUp(object sender, KeyEventArgs e)
        {
            // A modifier flag is cleared on any key release in which that modifier is no longer
            // held.
            if (!e.Control)
            {
                mControlIsDown = false;
            }
            if (!e.Shift)
            {
                mShiftIsDown = false;
            }
        }

        #endregion
        #region 控件单击双击处理函数
        /// <summary>
        /// 姓名点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxName_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking any patient field deactivates the thumbnail panel, so Ctrl+A and Delete no
            // longer act on thumbnails.
            bFlowlayoutSelected = false;
        }
        //姓名双击
        private void textBoxName_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //ID点击
        private void textBoxId_MouseClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //ID双击
        private void textBoxId_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //年龄点击
        private void dtEdit_Click(object sender, EventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //年龄双击
        private void dtEdit_DoubleClick(object sender, EventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //联系方式双击
        private void textBoxTel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //联系方式点击
        private void textBoxTel_MouseClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //家庭住址双击
        private void textBoxAddress_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //家庭住址单击
        private void textBoxAddress_MouseClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //诊断医师单击
        private void textBoxDiag_MouseClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        //诊断医师双击
        private void textBoxDiag_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            bFlowlayoutSelected = false;
        }
        #endregion

        /// <summary>
        /// Empties the thumbnail panel, disposing each thumbnail and its image, and deletes some of
        /// their files.
        /// </summary>
        public void DisposeFlowlayoutpanel()
        {
            // i is never incremented, because RemoveAt shifts the next thumbnail into index 0; the
            // loop ends when the panel is empty.
            for (int i = 0; i < flowLayoutPanel1.Controls.Count;)
            {
                MyPictureBox mypictureBox = (MyPictureBox)flowLayoutPanel1.Controls[i];
                flowLayoutPanel1.Controls.RemoveAt(i);

                if (mypictureBox.Image != null)
                {
                    mypictureBox.Image.Dispose();
                    mypictureBox.Image = null;
                }
                mypictureBox.Dispose();

                try
                {
                    string filepath = mypictureBox.fileRealPath;
                    // Files whose directory is destPath, the path ReceiveImage fills, are kept.
                    // Any other file is deleted only when its path equals its file name, meaning
                    // it has no directory part. Any exception, such as one from a null path, is
                    // swallowed and the loop moves on.
                    if (Path.GetDirectoryName(filepath).CompareTo(destPath) == 0)
                    {
                        continue;
                    }
                    if (filepath != null && Path.GetFileName(filepath).Length == filepath.Length)
                    {
                        File.Delete(filepath);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
