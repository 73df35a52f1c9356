/*
 * Form driving a single Client: its constructor creates the Client, which connects at once, and
 * each button sends one request or reads one reply on that socket. The verify and shoot handlers
 * decode the reply as HFCInfo and copy its status into nStatus only when the reply command is the
 * matching acknowledgement. The Receive button chains verify, shoot and one image transfer, using
 * nStatus to decide whether to go on, then shows the saved file. All socket work and sleeps run on
 * the UI thread, so the form does not respond while they wait.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace Client_UI
{
    public partial class frmWifiClient : Form
    {

        private Client localClient;
        private String filename;
        private String filesize;
        /// <summary>
        /// Status from the last verify or shoot reply; 0 when the reply had another command or
        /// could not be decoded.
        /// </summary>
        private int nStatus;

        public frmWifiClient()
        {
            InitializeComponent();
            this.localClient = new Client();
            filename = "";
            filesize = "";
            nStatus = 0;
        }

        public Object Bytes2Struct(Byte[] bytes, Type type)
        {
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

        /*
         * 界面响应接口
         */
        private void btnVerify_Click(object sender, EventArgs e)
        {
            byte[] data;

            localClient.VerifyREQ();
            data = localClient.ReceiveACK(0);

            HFCInfo info = new HFCInfo();
            info.InitHFCInfo("nordetra", 999);
            try
            {
                // A "Timeout!" reply is 8 bytes, less than HFCInfo's 124, so Bytes2Struct returns
                // null and the cast throws; the empty catch then leaves info as initialised and
                // txtRecv unchanged.
                info = (HFCInfo)localClient.Bytes2Struct(data, info.GetType());
                txtRecv.Text = info.cmd.ToString() + "  " + info.status.ToString() + "  " + Encoding.ASCII.GetString(info.IP);

            }
            catch (Exception)
            { 
            }
            // nStatus takes the reply's status only when the reply acknowledges the verify
            // request; anything else resets it to 0.
            if (info.cmd == (short)TASK_TYPE.VERIFY_ACK)
            {
                this.nStatus = info.status;
            }
            else
            {
                this.nStatus = 0;
            }
        }

        private void btnShoot_Click(object sender, EventArgs e)
        {
            byte[] data;

            localClient.ShootREQ();
            data = localClient.ReceiveACK(0);
            HFCInfo info = new HFCInfo();
            try
            {
                info = (HFCInfo)localClient.Bytes2Struct(data, info.GetType());
                txtRecv.Text = info.cmd.ToString() + "  " + info.status.ToString() + "  " + Encoding.ASCII.GetString(info.IP);
            }
            catch
            {
            }
            // Same rule as verify with the shoot acknowledgement; here a failed decode leaves cmd
            // at its default of 0.
            if (info.cmd == (short)TASK_TYPE.SHOOT_ACK)
            {
                this.nStatus = info.status;
            }
            else
            {
                this.nStatus = 0;
            }
        }

        private void btnRecvImg_Click(object sender, EventArgs e)
        {
            int nPackRecv = 0;
            int fileIndex = 0;

            // Both counters start at 0, so the transfer saves to test_1.jpg and the box shows the
            // number of accepted packets.
            localClient.ReceiveImage(ref nPackRecv, ref fileIndex);
            txtRecv.Text = nPackRecv.ToString();
        }

        private void btnRecvImgACK_Click(object sender, EventArgs e)
        {
            byte[] data;

            data = localClient.ReceiveImageACK(ref filename,ref filesize);
            txtRecv.Text = Encoding.ASCII.GetString(data);
        }



		private void btnReceive_Click(object sender, EventArgs e)
		{
            // Each stage is tried at most twice: nCount reaches 2 on the second failure and 2 > 1
            // returns, and a 200 ms sleep follows every failed try.
            int nCount = 0;
            while (true)
            {
                btnVerify_Click(null, null);
                nCount++;
                if (nStatus == 1)
                {
                    break;
                }
                Thread.Sleep(200);
                if (nCount > 1)
                {
                    return;
                }
            }
            // Shooting starts only after a verify reply with status 1.
            nCount = 0;
            while (true)
            {
                btnShoot_Click(null, null);
                nCount++;
                if (nStatus == 1)
                {
                    break;
                }
                Thread.Sleep(200);
                if (nCount > 1)
                {
                    return;
                }
            }

			int nPackRecv = 0;
			int passes = 0;

			while (true)
			{
				nPackRecv = 0;
				// fileIndex restarts at 0, so ReceiveImage names the file test_1.jpg and imagePath
				// matches it; if this transfer saved nothing, the path refers to an earlier file
				// or to none.
				int fileIndex = 0;
				localClient.ReceiveImage(ref nPackRecv, ref fileIndex);
				string imagePath = "test_" + fileIndex.ToString() + ".jpg";
				pbxRecv.ImageLocation = imagePath;
				pbxRecv.SizeMode = PictureBoxSizeMode.Zoom;
				txtRecv.Text = nPackRecv.ToString();
				passes++;
				if (passes > 0)
				{
					break;
				}
			}
			MessageBox.Show("Over!");
		}

        /// <summary>
        /// Connects the existing socket again using the DeviceIP setting.
        /// </summary>
        private void btnConn_Click(object sender, EventArgs e)
        {
            localClient.Connect();
        }

    }
}
