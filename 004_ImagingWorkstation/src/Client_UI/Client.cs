/*
 * Talks to an imaging device over one TCP socket: requests go out as fixed-layout structs turned
 * into bytes with Marshal, and replies come back as bytes that are turned back into structs the
 * same way. A constructor connects at once. VerifyREQ and ShootREQ send requests, the ReceiveACK
 * overloads and ReceiveImageACK each read one reply, and ReceiveImage reads a stream of 1024-byte
 * image packets and writes their payloads to a JPEG file. Every receive shares the one data buffer
 * and the recvBytes count, so calls must not overlap. A connect failure shows a message box, a
 * failed send closes the socket, and the reply methods turn a failed receive into a "Timeout!"
 * result.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Client_UI
{
    public class Client
    {
        /// <summary>
        /// Size of the shared receive buffer; 1024 equals Marshal.SizeOf(PicContent) (4 + 4 + 4 +
        /// 64 + 948 bytes), so one full buffer holds exactly one image packet.
        /// </summary>
        private const int MaxMsgSize = 1024;
        private const int nPackSize = 1024;
        private const int nSocketBufferSize = 4096;
        /// <summary>
        /// Holds up to 500 raw 1024-byte packets (512000 / 1024), which caps one image at 500 × 948
        /// = 474000 payload bytes.
        /// </summary>
        private const int nRecvDataBufferSize = 512000;
        /// <summary>
        /// Receive timeout in milliseconds for ReceiveACK() and ReceiveImageACK.
        /// </summary>
        private const int MaxTimeoutVal = 3000;
		private IPAddress ipLocal = IPAddress.Parse("192.168.1.3");
        private const int nPort = 8080;
        private const int nPortLocal = 8080;
        private Socket client;
        /// <summary>
        /// Byte count of the last receive into data; every receive method writes it.
        /// </summary>
        private Int32 recvBytes;
        private Byte[] data;

        /// <summary>
        /// Reads the device address from the DeviceIP app setting; IPAddress.Parse throws if the
        /// setting is missing or malformed, before the socket is created. A failed connect only
        /// shows a message and leaves the socket unconnected.
        /// </summary>
        public Client()
        {
			IPAddress ip = IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["DeviceIP"]);

            client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            data = new Byte[MaxMsgSize];
            AllocBuffer();
            try
            {
                client.Connect(new IPEndPoint(ip, nPort));
            }
            catch
            {
                MessageBox.Show("connect to server failture!");
            }
        }
        /// <summary>
        /// Same as the default constructor but with an explicit address and port, so no
        /// configuration is read.
        /// </summary>
        public Client(string serverIP, int serverPort)
        {
            IPAddress ip = IPAddress.Parse(serverIP);
            client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            data = new Byte[MaxMsgSize];
            AllocBuffer();
            try
            {
                client.Connect(new IPEndPoint(ip, serverPort));
            }
            catch
            {
                MessageBox.Show("connect to server failure!");
            }
        }
        
        /// <summary>
        /// Re-reads DeviceIP and connects the existing socket; any failure, including a bad setting
        /// or a socket already closed by a failed send, ends in a message box.
        /// </summary>
        public void Connect()
        {
            try
            {
                IPAddress ip = IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["DeviceIP"]);
                client.Connect(new IPEndPoint(ip, nPort));
            }
            catch
            {
                MessageBox.Show("Connect to server failure, please hit Enter button to exit!");
            }
        }
        
        /// <summary>
        /// Sets both socket buffers to 4096 bytes; ReceiveImage applies it again before each
        /// transfer, since ClearBuffer sets them to 0 afterwards.
        /// </summary>
        private void AllocBuffer()
        {
            client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, nSocketBufferSize);
            client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, nSocketBufferSize);
        }

        private void ClearBuffer()
        {
            client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 0);
            client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 0);
        }

        /// <summary>
        /// Waits up to 3 seconds for a single Receive and decodes what arrived as UTF-16; one
        /// Receive may return only part of a reply. Any exception, including the timeout, shows its
        /// text and returns the string "Timeout!".
        /// </summary>
        public String ReceiveACK()
        {
            client.ReceiveTimeout = MaxTimeoutVal;
            try
            {
                recvBytes = client.Receive(data);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return "Timeout!";
            }

            String str = Encoding.Unicode.GetString(data, 0, recvBytes);

            return str;
        }
        /// <summary>
        /// Like ReceiveACK() but with a 6-second timeout and raw bytes: returns a copy trimmed to
        /// recvBytes, or the 8 ASCII bytes of "Timeout!" on failure, which is shorter than any
        /// struct in WifiClientCom, so Bytes2Struct yields null for it.
        /// </summary>
        public Byte[] ReceiveACK(int n)
        {
            try
            {
                client.ReceiveTimeout = 1000 * 6; //6 seconds
                recvBytes = client.Receive(data);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                Byte[] et = Encoding.ASCII.GetBytes("Timeout!"); /* return "timeout!" */
                return et;
            }

            Byte[] ba = new Byte[recvBytes];

            Array.Copy(data, 0, ba, 0, recvBytes);

            return ba;
        }

        /// <summary>
        /// Sends one 156-byte ClientInfo with the VERIFY_REQ command. A failed send shuts down and
        /// closes the socket, so every later send, receive or connect on this Client fails until a
        /// new Client is constructed.
        /// </summary>
        public void VerifyREQ()
        {
            ClientInfo si = new ClientInfo();
            si.InitClientInfo("Nordetra", "<password>", (int)TASK_TYPE.VERIFY_REQ);

            Byte[] tdata = this.Struct2Bytes(si);
            
            try
            {
                client.Send(tdata);
            }
            catch
            {
                if (client.Connected)
                    client.Shutdown(SocketShutdown.Both);
                client.Close();
            }
        }

        /// <summary>
        /// Sends a 68-byte PatientInfo with the SHOOT_REQ command; failure handling matches
        /// VerifyREQ.
        /// </summary>
        public void ShootREQ()
        {
            PatientInfo pi = new PatientInfo();
            pi.InitPatientInfo("Nordetra", "1007", (int)TASK_TYPE.SHOOT_REQ);
            Byte[] tdata = this.Struct2Bytes(pi);
            
            try
            {
                client.Send(tdata);
            }
            catch
            {
                if (client.Connected)
                    client.Shutdown(SocketShutdown.Both);
                client.Close();
            }
        }

        /// <summary>
        /// Reads one reply (3-second timeout), copies it and decodes it as a PicInfo to fill
        /// filename (UTF-16, NUL padding kept) and filesize (nSize as text); the raw bytes are
        /// returned. On a receive failure it returns "Timeout!" in ASCII and leaves both refs
        /// unchanged. A reply shorter than 72 bytes makes the PicInfo cast in ParsePicInfoBytes
        /// throw out of this method.
        /// </summary>
        public Byte[] ReceiveImageACK(ref String filename, ref String filesize)
        {
            PicInfo pi = new PicInfo();
            pi.InitPicInfo("test.jpg",1000,0);

            client.ReceiveTimeout = MaxTimeoutVal;
            try
            {
                recvBytes = client.Receive(data);
            }
            catch (Exception)
            {
                return Encoding.ASCII.GetBytes("Timeout!");
            }

            String format = "";
            Byte[] tempPic = new Byte[recvBytes];
            Array.Copy(data, 0, tempPic, 0, recvBytes);
            ParsePicInfoBytes(tempPic, ref filename, ref filesize, ref format);

            return tempPic;
        }

        /// <summary>
        /// Collects one image. Each pass of the inner loop reassembles one 1024-byte packet, checks
        /// it as a PicContent and appends the raw packet to recvData. The loop ends on a short
        /// packet (contentSize &lt; 948) or when the running payload total passes picSize; only an
        /// exact match with picSize saves the file. Any exception, including the 1-second timeout
        /// or a closed connection, ends the loop without saving. fileIndex goes up once per call
        /// and names the output file; nPackRecv counts accepted packets and is added to, not reset.
        /// </summary>
        public void ReceiveImage(ref int nPackRecv, ref int fileIndex)
        {
            String abnormalSize = "abnormal package size: ";

            Byte[] recvData = new Byte[nRecvDataBufferSize];

            for (int i = 0; i < 1; i++)
            {
                int tempSize = -1;
				AllocBuffer();
                int totalPicSize = 0;
                int nData = 0;
                fileIndex++;
                client.ReceiveTimeout = 1000;
                while (true)
                {
                    try
                    {
                        int n;
                        recvBytes = 0;
                        do
                        {
                            // TCP can split a packet across reads, so Receive is repeated at the
                            // current offset until 1024 bytes are in or the peer closes (n == 0).
                            n = client.Receive(data, recvBytes, data.Length - recvBytes, SocketFlags.None); //1024
                            recvBytes += n;
                        } while (n > 0 && recvBytes < data.Length);
                        Byte[] byPic = new Byte[recvBytes];
                        Array.Copy(data, 0, byPic, 0, recvBytes);
                        // With fewer than 1024 bytes Bytes2Struct returns null and this unboxing
                        // cast throws, which the catch turns into the end of the transfer.
                        PicContent pc = (PicContent)this.Bytes2Struct(byPic, new PicContent().GetType());
                        // Packets carrying any other command are dropped and reading continues.
                        if (pc.cmd != (short)TASK_TYPE.NEXT)
                        {
                            continue;
                        }
                        // A contentSize outside 0..948 would index past content, so such packets
                        // are dropped.
                        if (pc.contentSize < 0 || pc.contentSize > pc.content.Length)
                        {
                            continue;
                        }
                        // Stops before recvData would overflow: after 500 stored packets the next
                        // one ends the transfer unsaved.
                        if (nData + recvBytes > recvData.Length)
                        {
                            break;
                        }

                        // The whole packet, header included, is stored; SaveRecvFile strips the
                        // headers when writing.
                        Array.Copy(data, 0, recvData, nData, recvBytes);
                        nPackRecv++;

                        totalPicSize += pc.contentSize;
                        nData += recvBytes;
                        if (recvBytes < data.Length  && totalPicSize < pc.picSize)
                        {
                            abnormalSize += recvBytes.ToString();
                            tempSize = recvBytes;
                        }
						// Example with picSize 2000: payloads 948, 948, 104 give totals 948, 1896,
						// 2000; the third packet is short and the total matches, so the file is
						// saved. With picSize 1896 the second packet is full and does not exceed
						// picSize, so the loop waits for a further packet, such as one with
						// contentSize 0, to finish.
						if (pc.contentSize < pc.content.Length || totalPicSize > pc.picSize)
						{
							if(totalPicSize == pc.picSize)
							{
								SaveRecvFile(recvData, nPackRecv, fileIndex, "test_" + fileIndex.ToString() + ".jpg");
								if (tempSize != -1)
								{
									MessageBox.Show(tempSize.ToString());
								}
							}
							break;
						}

                    }
                    catch (Exception )
                    {
                        break;
                    }
                }
                
                ClearBuffer();
            }

        }

        /// <summary>
        /// Walks recvData in 1024-byte steps for nRecvPacks packets and writes only the first
        /// contentSize bytes of each content, so the file holds the joined payloads. The output is
        /// test_&lt;fileIndex&gt;.jpg in the current directory, and an existing file is
        /// overwritten. The count + 1024 &lt;= Length bound keeps each copy inside the buffer even
        /// when nRecvPacks exceeds what was stored.
        /// </summary>
        private void SaveRecvFile(Byte[] data, int nRecvPacks, int fileIndex, String filename)
        {
            try
            {
                FileStream fs = new FileStream("test_" + fileIndex.ToString() + ".jpg", FileMode.Create, FileAccess.Write);

                int count = 0;
                const int nSize = 1024;

                Byte[] tepData = new byte[nSize];
                for (int i = 0; i < nRecvPacks && count + nSize <= data.Length; i++)
                {
                    Array.Copy(data, count, tepData, 0, nSize);
                    PicContent pc = (PicContent)this.Bytes2Struct(tepData, new PicContent().GetType());
                    // Repeats ReceiveImage's range check so a bad header cannot make Write read
                    // past content.
                    if (pc.contentSize >= 0 && pc.contentSize <= pc.content.Length)
                    {
                        fs.Write(pc.content, 0, pc.contentSize);
                    }
                    count += nSize;
                }
                fs.Close();
            }
            catch (Exception)
            {
                MessageBox.Show("save file failure!");
            }


        }
        /// <summary>
        /// Decodes a ClientInfo reply field by field as UTF-16; NUL padding stays in the strings,
        /// and input under 156 bytes makes the cast throw.
        /// </summary>
        private void ParseBytes(Byte[] data, ref String name, ref String ip, ref String subnet, ref String version,ref String cmd, ref int status)
        {
            ClientInfo si = new ClientInfo();
            si = (ClientInfo)this.Bytes2Struct(data, si.GetType());
            name = Encoding.Unicode.GetString(si.UserName);
            ip = Encoding.Unicode.GetString(si.IP);
            subnet = Encoding.Unicode.GetString(si.SubNet);
            version = Encoding.Unicode.GetString(si.ClientVersion);
            status = si.status;
            cmd = si.cmd.ToString();
        }

        private void ParsePicInfoBytes(Byte[] data, ref String filename, ref String size, ref String format)
        {
            PicInfo pi = new PicInfo();
            pi = (PicInfo)this.Bytes2Struct(data, pi.GetType());
            filename = Encoding.Unicode.GetString(pi.fileName);
            size = pi.nSize.ToString();
        }
        /// <summary>
        /// Copies the first Marshal.SizeOf(type) bytes into unmanaged memory and marshals them into
        /// a new struct; extra bytes are ignored. Returns null when bytes is shorter, so casting
        /// the result to a struct type then throws NullReferenceException.
        /// </summary>
        public Object Bytes2Struct(Byte[] bytes, Type type)
        {
            //得到结构体的大小 
            Int32 size = Marshal.SizeOf(type);

            if (size > bytes.Length)
            {
                return null;
            }

            //分配结构体内存空间 
            IntPtr structPtr = Marshal.AllocHGlobal(size);

            //将byte数组拷到分配好的内存空间 
            Marshal.Copy(bytes, 0, structPtr, size);

            //将内存空间转换为目标结构体 
            Object obj = Marshal.PtrToStructure(structPtr, type);

            //释放内存空间 
            Marshal.FreeHGlobal(structPtr);
            return obj;
        }

        /// <summary>
        /// Pins a new array of the struct's marshalled size so StructureToPtr can write straight
        /// into it; fDeleteOld is false because the buffer holds no earlier struct. The handle is
        /// freed even if marshalling throws.
        /// </summary>
        public Byte[] Struct2Bytes<T>(T obj)
        {
            Int32 size = Marshal.SizeOf(obj);

            Byte[] bytes = new byte[size];

            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                IntPtr structPtr = handle.AddrOfPinnedObject();

                Marshal.StructureToPtr(obj, structPtr, false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }
    }
}
