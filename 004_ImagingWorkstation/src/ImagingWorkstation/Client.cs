/*
 * Implements a TCP client for an imaging device server, exchanging fixed-layout binary structs
 * that are marshaled to and from byte arrays. Each request method fills a struct, turns it into
 * bytes with Struct2Bytes and sends it; some then read a reply, rebuild a struct with Bytes2Struct
 * and treat a reply descriptor of 0x2001 as success. Image transfer takes two steps.
 * receivePictureContent waits for a 40-byte header and acknowledges it, then ReceiveImage uses
 * that header's size and file name to collect the picture bytes, write them to disk and report the
 * outcome through picResult. GetInstance hands out one shared instance per target IP, whose
 * methods share its socket, its 1024-byte receive buffer and a break flag that another caller can
 * set to stop ReceiveImage.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;


namespace ImagingWorkstation
{
    /// <summary>
    /// Marshaled layout of an access-point configuration message: a 4-byte descriptor followed by
    /// fixed-width byte arrays, 4 + 20 + 4 × 32 = 152 bytes in all.
    /// </summary>
    public struct APConfig
    {
        /// <summary>
        /// Message type code; in a reply read back by APConfigREQ, 0x2001 counts as success.
        /// </summary>
        public int descriptor;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] SSID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] password;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] IP;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] netmask;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] gateway;

        /// <summary>
        /// Converts each string to ASCII and pads it with NUL characters to its field width, e.g.
        /// an SSID of "APTest" becomes 6 text bytes plus 14 zero bytes. Padding does not shorten a
        /// longer string, and characters outside ASCII are encoded as '?'.
        /// </summary>
        public void InitAPConfig(int descrip, string id, string pwd, string ip, string mask, string gatew)
        {
            this.descriptor = descrip;
            this.SSID       = Encoding.ASCII.GetBytes(id.PadRight(20, '\0'));
            this.IP         = Encoding.ASCII.GetBytes(ip.PadRight(32, '\0'));
            this.netmask    = Encoding.ASCII.GetBytes(mask.PadRight(32, '\0'));
            this.password   = Encoding.ASCII.GetBytes(pwd.PadRight(32, '\0'));
            this.gateway    = Encoding.ASCII.GetBytes(gatew.PadRight(32, '\0'));
        }
    }

    /// <summary>
    /// Clock-sync message of seven 4-byte integers (28 bytes when marshaled); the time fields are
    /// private, so only the descriptor of a reply is read after Bytes2Struct.
    /// </summary>
    public struct RTCTime
    {
        public int descriptor;
        private int sec;
        private int min;
        private int hour;
        private int day;
        private int month;
        private int year;

        /// <summary>
        /// Stores values as given without range checks; RTCTimeSyncREQ passes a two-digit year.
        /// </summary>
        public void InitRTCTime(int desp, int se, int mi, int hr, int dy, int mon, int yr)
        {
            this.descriptor = desp;
            this.sec = se;
            this.min = mi;
            this.hour = hr;
            this.day = dy;
            this.month = mon;
            this.year = yr;
        }
    }

    public class SaveFileParams
    {
        public byte[] buffer = null;
        public int nPackNum = 0;
        public string fileName = null;

        public SaveFileParams(byte[] buf, int nPacks, string fileN)
        {
            // Keeps a private copy, so later changes to the caller's array do not affect it; a
            // null buf throws here.
            this.buffer = new byte[buf.Length];
            Array.Copy(buf, this.buffer, buf.Length);
            this.nPackNum = nPacks;
            this.fileName = fileN;
        }
    }

    public class Client
    {
        /* singleton mode and destructor*/
        private static Client instance = null;

        /// <summary>
        /// Returns the shared client, creating it on first use. When a different IP is requested,
        /// it first shuts down the old socket via Dispose, then connects a new client. The break
        /// flag is cleared on every call, so a stop request from an earlier transfer does not carry
        /// over. A failed connect still yields an instance, so check getIsSocketConnect. An
        /// unparsable IP throws from the constructor.
        /// </summary>
        public static Client GetInstance(string aimIp)
        {
            if (instance == null)
            {
                instance = new Client(aimIp);
            }
            else if ((instance != null) && !(instance.aimIp.Equals(aimIp)))
            {
                instance.Dispose();
                instance = null;
                instance = new Client(aimIp);
            }
            instance.bBreakFlag = false;
            return instance;
        }

        /// <summary>
        /// Reports Socket.Connected, which reflects the state as of the last send or receive, and
        /// false once Dispose has released the socket.
        /// </summary>
        public bool getIsSocketConnect()
        {
            if (client != null)
            {
                return client.Connected;
            }
            else
                return false;
        }
        /// <summary>
        /// Shuts down both directions, pauses briefly, closes, and clears both the socket and the
        /// static instance, so the next GetInstance builds a new client even for the same IP. If
        /// Shutdown throws, as it does on a socket that never connected, the socket is only closed.
        /// A second call does nothing because client is then null.
        /// </summary>
        public void Dispose()
        {
            if (client != null)
            {
                try
                {
                    client.Shutdown(SocketShutdown.Both);
                    System.Threading.Thread.Sleep(10);
                    client.Close();
                    client.Dispose();
                    client = null;
                    instance = null;
                }
                catch
                {
                    client.Close();
                    client = null;
                    instance = null;
                }
            }
        }

        /*********************************/

        private const int MaxMsgSize            = 1024;
        private const int nPackSize             = 1024;
        /// <summary>
        /// Requested kernel buffer size; the matching nRecvDataBufferSize also caps how many
        /// picture bytes ReceiveImage can hold in memory.
        /// </summary>
        private const int nSocketBufferSize     = 6144000;
        private const int nRecvDataBufferSize   = 6144000;
        private const int MaxTimeoutVal         = 3000;
        /// <summary>
        /// Fixed server port used by the single-argument constructor.
        /// </summary>
        private const int nPort                 = 8080;

        private Socket client;
        private int count = 0;

        /// <summary>
        /// recvBytes and data are reused by every receive method, so two receives must not run at
        /// the same time on one instance.
        /// </summary>
        private int recvBytes;
        private byte[] data;

        /* process control flag */
        private bool bBreakFlag = false;

        /// <summary>
        /// Holds bytes that arrived after the end of a picture in the same chunk, set by
        /// ReceiveImage.
        /// </summary>
        private byte[] leftData = null;
        /// <summary>
        /// Target server address; GetInstance compares it to decide whether the instance can be
        /// reused.
        /// </summary>
        public string aimIp = null;

        /// <summary>
        /// Parses the address before any socket exists, enlarges the socket buffers, then connects
        /// once. Connection errors only show a message box, in English or Chinese depending on the
        /// language setting, and leave an unconnected socket.
        /// </summary>
        public Client(string aimIp)
        {
            this.bBreakFlag = false;
            this.aimIp = aimIp;

            /* Get Server Addressing Info*/
            IPAddress serverIp = IPAddress.Parse(aimIp);
            int serverPort = nPort;

            /* create the tcp/ip client */
            this.client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Every Receive in this class reads into this array, so one call returns at most
            // MaxMsgSize (1024) bytes.
            this.data = new byte[Client.MaxMsgSize];

            /* Set client Datagram size*/
            this.AllocBuffer();
            /* connect to the CT server */
            try
            {
                if (!client.Connected)
                {
                    client.Connect(new IPEndPoint(serverIp, serverPort));
                }
            }
            catch
            {/*ignore*/
                if (Language.getInstance().getLanguageState())
                    MessageBox.Show("connect to server failture!");
                else
                    MessageBox.Show("连接服务器失败！");
            }
        }

        /// <summary>
        /// Same steps as the other constructor but with an explicit port; bBreakFlag keeps its
        /// default false.
        /// </summary>
        public Client(string serverIP, int serverPort)
        {
            this.aimIp = serverIP;
            /* Get Server Addressing Info*/
            IPAddress serverIp = IPAddress.Parse(serverIP);

            /* create the tcp/ip client */
            this.client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            this.data = new byte[Client.MaxMsgSize];

            /* Set client Datagram size*/
            this.AllocBuffer();
            /* connect to the CT server */
            try
            {
                client.Connect(new IPEndPoint(serverIp, serverPort));
            }
            catch
            {
                if (Language.getInstance().getLanguageState())
                    MessageBox.Show("connect to server failture!");
                else
                    MessageBox.Show("连接服务器失败！");
            }
        }

        // Set the send and recv buffer length of socket 
        private void AllocBuffer()
        {
            // Applies the large buffer sizes; called at construction and again to restore them
            // after ResetBuffer.
            client.SetSocketOption(SocketOptionLevel.Socket,
               SocketOptionName.SendBuffer, nSocketBufferSize);
            client.SetSocketOption(SocketOptionLevel.Socket,
               SocketOptionName.ReceiveBuffer, nRecvDataBufferSize);
        }

        /// <summary>
        /// Asks for zero-sized socket buffers; ResetBuffer calls it before draining.
        /// </summary>
        private void ClearBuffer()
        {
            client.SetSocketOption(SocketOptionLevel.Socket,
               SocketOptionName.SendBuffer, 0);
            client.SetSocketOption(SocketOptionLevel.Socket,
               SocketOptionName.ReceiveBuffer, 0);
        }

        /// <summary>
        /// Discards pending incoming data. It shrinks the buffers, calls Receive repeatedly into a
        /// throwaway array, then restores the normal sizes. If shrinking fails it returns without
        /// draining. The loop stops only when Receive returns 0 or throws, so with no data and no
        /// receive timeout it waits.
        /// </summary>
        public void ResetBuffer()
        {
            byte[] tmpBuffer = new byte[Client.MaxMsgSize];
            try
            {
                ClearBuffer();
            }
            catch (Exception ex)
            {
                return;
            }

            // Any non-zero start value, so the loop body runs at least once.
            int nRet = 10;
            while (nRet != 0)
            {
                try
                {
                    nRet = client.Receive(tmpBuffer);
                }
                catch (Exception ex)
                {
                    break;
                }
            }

            try
            {
                AllocBuffer();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Waits up to 6 seconds for one reply chunk and returns a copy of exactly the bytes
        /// received; the timeout stays set on the socket afterwards. On any error it returns the 8
        /// ASCII bytes of "Timeout!" instead. That is shorter than the structs APConfigREQ and
        /// RTCTimeSyncREQ unmarshal, so Bytes2Struct then returns null.
        /// </summary>
        public byte[] ReceiveACK()
        {
            try
            {
                client.ReceiveTimeout = 6000;
                this.recvBytes = client.Receive(this.data);
            }
            catch (Exception)
            {
                return Encoding.ASCII.GetBytes("Timeout!");
            }
            byte[] dataBuffer = new byte[this.recvBytes];
            Array.Copy(this.data, 0, dataBuffer, 0, this.recvBytes);
            return dataBuffer;
        }

        /// <summary>
        /// Sends a ClientInfo with fixed user name and password literals, the target IP and
        /// descriptor 0x1001; send errors are swallowed and no reply is read.
        /// </summary>
        public void VerifyREQ()
        {
            ClientInfo ci = new ClientInfo();
            ci.InitClientInfo("ScanUser", "12345678", this.aimIp, 0x1001);
            byte[] bufSend = Struct2Bytes(ci);
            try
            {
                client.Send(bufSend);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the patient name and id with descriptor 0x1002. On a send error the socket is
        /// closed, but the instance stays registered, and GetInstance with the same IP still
        /// returns it.
        /// </summary>
        public void ShootREQ(string name, string id)
        {
            PatientInfo pi = new PatientInfo();
            pi.InitPatientInfo(name, id, 0x1002);
            byte[] bufSend = Struct2Bytes(pi);
            try
            {
                client.Send(bufSend);
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
            }
        }

        /// <summary>
        /// Sends a result message with descriptor 0x3002 when acknowledging a header in
        /// receivePictureContent, or 0x4001 for an image transfer outcome. ReceiveImage passes
        /// resultValue 1 after writing the file and 0 on failure.
        /// </summary>
        public void picResult(bool isPicContent, int resultValue)
        {
            PatientInfoResult result = new PatientInfoResult();
            int desp = 0x3002;
            if (!isPicContent)
            {
                desp = 0x4001;
            }
            result.InitPatientInfoResult(desp, resultValue);
            byte[] bufSend = Struct2Bytes(result);
            try
            {
                client.Send(bufSend);
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
            }
        }
        /// <summary>
        /// Sends an HFCInfo built from the given file name without waiting for a reply.
        /// </summary>
        public void ClientSendACK(string file)
        {
            HFCInfo info = new HFCInfo();
            info.InitHFCInfo(file);
            byte[] bufSend = Struct2Bytes(info);
            try
            {
                client.Send(bufSend);
            }
            catch (Exception ex)
            { /* server already killed or shutdown state */  
            }
        }

        public void APConfigREQ()
        {
            APConfig apc = new APConfig();
            apc.InitAPConfig(0, "APTest", "01234567", this.aimIp, "255.255.255.0", this.aimIp);
            byte[] bufSend = Struct2Bytes(apc);
            try
            {
                client.Send(bufSend);
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Sends the given configuration and returns 1 only if the reply, unmarshaled as an
        /// APConfig, has descriptor 0x2001, otherwise 0. A short or timed-out reply makes
        /// Bytes2Struct return null, and the cast to the struct throws, so the catch sets
        /// descriptor 0 and closes the socket.
        /// </summary>
        public int APConfigREQ(int descrp, string ssid, string pwd, string ip, string netmask, string gateway)
        {
            APConfig apc = new APConfig();
            apc.InitAPConfig(descrp, ssid, pwd, ip, netmask, gateway);
            byte[] bufSend = Struct2Bytes(apc);
            try
            {
                client.Send(bufSend);
                apc = (APConfig)Bytes2Struct(ReceiveACK(), apc.GetType());
            }
            catch (Exception ex)
            { 
                apc.descriptor = 0;
                client.Close();
            }
            int ackVal = 0;
            if (apc.descriptor == 0x2001)
                ackVal = 1;
            else
                ackVal = 0;
            return ackVal;
        }

        /// <summary>
        /// Sends the local time with descriptor 0 and only the last two digits of the year, then
        /// reads one chunk directly, using whatever receive timeout is currently set. On any error
        /// rtc keeps the descriptor 0 set by InitRTCTime, so the result is 0; it is 1 only for a
        /// reply descriptor of 0x2001.
        /// </summary>
        public int RTCTimeSyncREQ()
        {
            RTCTime rtc = new RTCTime();
            DateTime now = DateTime.Now;
            rtc.InitRTCTime(0, now.Second, now.Minute, now.Hour, now.Day, now.Month, now.Year % 100);
            byte[] bufSend = Struct2Bytes(rtc);
            byte[] bufRecv;
            try
            {
                client.Send(bufSend);
                recvBytes = client.Receive(data);
                bufRecv = new byte[recvBytes];
                Array.Copy(data, bufRecv, recvBytes);
                rtc = (RTCTime)Bytes2Struct(bufRecv, rtc.GetType());
            }
            catch(Exception ex)
            { 
                client.Close();
            }
            int ackVal = 0;
            if (rtc.descriptor == 0x2001)
                ackVal = 1;
            else
                ackVal = 0;
            return ackVal;
        }

        /// <summary>
        /// Same reply handling as the parameterless overload, but with caller-supplied fields and
        /// ReceiveACK's 6-second wait.
        /// </summary>
        public int RTCTimeSyncREQ(int descrp, int sec, int min, int hr, int day, int mon, int yr)
        {
            RTCTime rtc = new RTCTime();
            rtc.InitRTCTime(descrp, sec, min, hr, day, mon, yr);
            byte[] bufSend = Struct2Bytes(rtc);
            try
            {
                client.Send(bufSend);
                rtc = (RTCTime)Bytes2Struct(ReceiveACK(), rtc.GetType());
            }
            catch (Exception ex)
            { 
                rtc.descriptor = 0;
                client.Close();
            }
            int ackVal = 0;
            if (rtc.descriptor == 0x2001)
                ackVal = 1;
            else
                ackVal = 0;
            return ackVal;
        }

        /// <summary>
        /// Waits for a message of exactly 40 bytes, treats it as the picture header, acknowledges
        /// it with picResult(true, 1) and returns it. Chunks of any other non-zero length are
        /// dropped and waiting continues. A zero-length read or a socket error other than a timeout
        /// ends the loop and returns a default-initialized PicContent.
        /// </summary>
        public PicContent receivePictureContent()
        {
            PicContent pc = new PicContent();
            while (true)
            {
                try
                {
                    client.ReceiveTimeout = 1000;
                    client.Blocking = true;
                    recvBytes = client.Receive(data);
                    if (recvBytes == 0)
                        break;
                    else if (recvBytes == 40)
                    {
                        // Bytes2Struct reads only the first marshaled-size bytes of data.
                        pc = (PicContent)Bytes2Struct(data, pc.GetType());
                        this.picResult(true, 1);
                        break;
                    }
                }
                catch (System.IO.IOException ex)
                {
                    MessageBox.Show("ReceiveInfoResult 异常 ex = " + ex.Message);
                    break;
                }
                catch (SocketException se)
                {
                    if (se.ErrorCode == 10060 || se.ErrorCode == 10035)// a receive timeout: 10060 on Windows, 10035 (WouldBlock) under Mono
                        continue;
                    else
                        break;
                }
            }
            return pc;
        }

        /// <summary>
        /// Receives one picture whose length and file name come from a header returned by
        /// receivePictureContent, writes it under dstDir and reports the final file through path.
        /// state is set to 1 only when the peer closes or the connection check fails, and is not
        /// reset otherwise. If SetBreakFlag(true) is called, the loop ends between receives and the
        /// method returns true without writing a file.
        /// </summary>
        public bool ReceiveImage(PicContent inf, ref string path, ref int state, ref string dstDir)
        {
            bool result = true;

            // Allocated per call; a picture larger than nRecvDataBufferSize fills it and then
            // reaches the failure branch.
            byte[] buffer = new byte[Client.nRecvDataBufferSize];
            int alreadyRecvBytes = 0;
            /* receive timeout time 1s*/
            client.ReceiveTimeout = 1000;

            int picSize = inf.picSize;
            path = Encoding.ASCII.GetString(inf.fileName);
            
            int firstChar = 0;
            // Cuts the name just after its last "jpg", dropping NUL padding and trailing bytes,
            // e.g. "scan.jpg" followed by zeros becomes "scan.jpg". If Substring throws, the whole
            // decoded string is kept.
            int firstID = path.LastIndexOf("jpg") + 3;
            try
            {    
                path = path.Substring(firstChar, firstID - firstChar);
            }
            catch(Exception ex)
            {}

            // Only the file-name part of the sent path is kept and placed inside dstDir.
            path = System.IO.Path.GetFileName(path);
            path = System.IO.Path.Combine(dstDir, path);

            // For an existing file whose name contains '_', a counter is inserted before the last
            // '_'-separated part until the name is free. For example, dir\a_b.jpg becomes
            // dir\a_1_b.jpg, then dir\a_2_b.jpg. Names without '_' stay unchanged, and
            // FileMode.Create overwrites the existing file.
            if (System.IO.File.Exists(path))
            {
                string[] file = System.IO.Path.GetFileName(path).Split('_');
                // length is the index where the last segment starts; the Substring below stops one
                // character earlier to drop the '_' itself.
                int length    = path.Length - file[file.Length - 1].Length;

                if (file.Length > 1)
                {
                    string first    = "";
                    int second      = 1;
                    first = path.Substring(0, length - 1) + "_" + second + "_" + file[file.Length - 1];
                    while (System.IO.File.Exists(first))
                    {
                        second++;
                        first = path.Substring(0, length - 1) + "_" + second + "_" + file[file.Length - 1];
                    }
                    path = first;
                }
            }
            /* receive the piccontent datagram*/
            while (!this.bBreakFlag)
            {
                try
                {
                    // count is a field kept across calls and is tested below only when a receive
                    // throws.
                    count++;
                    // Set on each pass because CheckConnectionState leaves the socket
                    // non-blocking.
                    client.Blocking = true;
                    recvBytes = client.Receive(data);
                    if (recvBytes <= 0)
                    {
                        state = 1;
                        result = false;
                        break;
                    }
                    else if ((alreadyRecvBytes + recvBytes <= picSize) && (alreadyRecvBytes + recvBytes <= nRecvDataBufferSize))
                    {
                        // The whole chunk fits within both the picture size and the assembly
                        // buffer.
                        Array.Copy(data, 0, buffer, alreadyRecvBytes, recvBytes);
                        alreadyRecvBytes += recvBytes;
                        
                    }
                    else if ((picSize > alreadyRecvBytes) && (alreadyRecvBytes + recvBytes > picSize))
                    {
                        // The chunk crosses the end of the picture, e.g. picSize 2500 with 2048
                        // bytes held and a 1024-byte chunk copies 452 bytes and keeps the other
                        // 572 in leftData.
                        Array.Copy(data, 0, buffer, alreadyRecvBytes, picSize - alreadyRecvBytes);
                        this.leftData = new byte[recvBytes + alreadyRecvBytes - picSize];
                        /* store the left bytes to the new buffer */
                        Array.Copy(data, picSize - alreadyRecvBytes, leftData, 0, recvBytes + alreadyRecvBytes - picSize);
                        alreadyRecvBytes = picSize;
                    }
                    else
                    {
                        // Reached when the picture is already complete or the buffer would
                        // overflow; the server is told of the failure.
                        result = false;
                        this.picResult(false, 0);
                        break;
                    }

                    if (alreadyRecvBytes == picSize)
                    {
                        // Written only once exactly picSize bytes are held; success is then
                        // reported with picResult(false, 1).
                        using (System.IO.FileStream storeFile = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                        {
                            storeFile.Write(buffer, 0, alreadyRecvBytes);
                            storeFile.Close();
                        }
                        this.picResult(false, 1);
                        break;
                    }
                    else if (alreadyRecvBytes > picSize)
                    {
                        result = false;
                        this.picResult(false, 0);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // Non-socket errors, such as a failed file write, end the transfer as failed.
                    // Socket errors, including the 1-second receive timeouts, keep the loop
                    // running.
                    if (!(ex is SocketException))
                    {
                        result = false;
                        this.picResult(false, 0);
                        break;
                    }
                    if (count % 100 == 0)
                    {
                        bool status = this.CheckConnectionState();
                        if (!status)
                        {
                            state = 1;
                            result = false;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Probes the link with a zero-byte non-blocking send: success or WouldBlock (10035) counts
        /// as connected, any other socket error as lost.
        /// </summary>
        private bool CheckConnectionState()
        {
            try
            {
                byte[] testData = new byte[1];
                client.Blocking = false;
                client.Send(testData, 0, SocketFlags.None);
            }
            catch (SocketException ex)
            {
                if (ex.NativeErrorCode.Equals(10035))
                {//try again
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Writes the first nTotalRecvBytes of data to filename, replacing any existing file, and
        /// shows a message box instead of throwing on failure.
        /// </summary>
        private void SaveRecvFile(byte[] data, int nTotalRecvBytes, string filename)
        {
            try
            {
                System.IO.FileStream fs = new System.IO.FileStream(filename,
                    System.IO.FileMode.Create, System.IO.FileAccess.Write);

                fs.Write(data, 0, nTotalRecvBytes);

                fs.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("save file failure!");
            }
        }

        /// <summary>
        /// Unmarshals a ClientInfo and decodes its text fields as UTF-16, so any NUL padding stays
        /// in the returned strings.
        /// </summary>
        private void ParseBytes(byte[] data, ref string name, ref string ip, 
                                   ref string subnet, ref string version,
                                   ref string cmd, ref int status)
        {
            ClientInfo cInfo = (ClientInfo)Bytes2Struct(data, new ClientInfo().GetType());
            name = Encoding.Unicode.GetString(cInfo.UserName);
            ip = Encoding.Unicode.GetString(cInfo.IP);
            subnet = Encoding.Unicode.GetString(cInfo.SubNet);
            version = Encoding.Unicode.GetString(cInfo.ClientVersion);
            status = cInfo.status;
            cmd = cInfo.cmd.ToString();
        }
        /// <summary>
        /// Unmarshals a PicInfo and returns its UTF-16 file name and its size as text; format is
        /// left as passed in.
        /// </summary>
        private void ParsePicInfoBytes(byte[] data, ref string filename, 
                                       ref string size, ref string format)
        {
            PicInfo picInfo = (PicInfo)Bytes2Struct(data, new PicInfo().GetType());

            filename = Encoding.Unicode.GetString(picInfo.fileName);
            size = picInfo.nSize.ToString();
        }

        /// <summary>
        /// Copies the first Marshal.SizeOf(type) bytes through temporary unmanaged memory and
        /// marshals them into a boxed struct. Extra bytes are ignored. A shorter array returns
        /// null, which callers that cast to a struct type turn into an exception.
        /// </summary>
        public object Bytes2Struct(byte[] bytes, Type type)
        {
            int size = System.Runtime.InteropServices.
                          Marshal.SizeOf(type);
            if (size > bytes.Length)
            {
                return null;
            }
            IntPtr structPtr = System.Runtime.InteropServices.
                                  Marshal.AllocHGlobal(size);
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, structPtr, size);

            object obj = System.Runtime.InteropServices.Marshal.PtrToStructure(
                                                     structPtr, type);

            System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);
            return obj;

        }

        /// <summary>
        /// Pins a new array of the struct's marshaled size and lets StructureToPtr write into it,
        /// freeing the pin even if marshaling throws. Integers come out in the running machine's
        /// byte order.
        /// </summary>
        public byte[] Struct2Bytes<T>(T obj)
        {
            int rawSize = System.Runtime.InteropServices.Marshal.SizeOf(obj);
            byte[] rawDatas = new byte[rawSize];

            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(
                                    rawDatas, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                IntPtr rawStructPtr = handle.AddrOfPinnedObject();

                System.Runtime.InteropServices.Marshal.StructureToPtr(obj, rawStructPtr, false);
            }
            finally
            {
                handle.Free();
            }
            return rawDatas;
        }
        /* control the wheter break from receiving loop or not
           bFlag value: 
           true- break from receiving
           false- continue receive
         */
        public void SetBreakFlag(bool bFlag)
        {
            // ReceiveImage checks this before each receive; GetInstance resets it to false.
            this.bBreakFlag = bFlag;
        }

        public bool GetBreakFlag()
        {
            return this.bBreakFlag;
        }
    }
}
