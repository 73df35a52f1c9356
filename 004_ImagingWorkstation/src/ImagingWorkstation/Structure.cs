/*
 * Fixed-layout message structs exchanged with the camera and HFC device side. Each starts with an
 * int command and is packed with Pack = 1, so fields sit back to back with no padding. Text fields
 * are fixed-size byte arrays that the Init methods fill with ASCII, padded with '\0'. Struct2Bytes
 * and Bytes2Struct in WifiCient turn these structs into raw bytes and back through Marshal.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ImagingWorkstation
{
    #region 结构体

    //摄像头端IP地址与状态结构体
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ClientInfo
    {
        /// <summary>
        /// Marshalled size is 4 + 20 + 32×4 + 4 = 156 bytes, in field order.
        /// </summary>
        public int cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] UserName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] IP;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] SubNet;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] ClientVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] UserPwd;

        public int status;
        //初始化ClientInfo
        public void InitClientInfo(String name, String pwd, String ip, String subnet, String version, int state, int command)
        {
            // PadRight only lengthens, so input longer than the field width gives a longer array
            // rather than a truncated one. Encoding.ASCII turns each non-ASCII character, such as
            // a Chinese name, into '?'.
            UserName = System.Text.Encoding.ASCII.GetBytes(name.PadRight(20, '\0'));
            IP = System.Text.Encoding.ASCII.GetBytes(ip.PadRight(32, '\0'));
            SubNet = System.Text.Encoding.ASCII.GetBytes(subnet.PadRight(32, '\0'));
            ClientVersion = System.Text.Encoding.ASCII.GetBytes(version.PadRight(32, '\0'));
            UserPwd = System.Text.Encoding.ASCII.GetBytes(pwd.PadRight(32, '\0'));

            status = state;
            cmd = command;

        }

        //登录系统初始化
        public void InitClientInfo(String user, String pwd, String ip, int cmd)
        {
            InitClientInfo(user, pwd, ip, "255.255.255.0", "1.0", 0, cmd);
        }
    }


    //HFC设备IP地址与状态结构体
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HFCInfo
    {
        /// <summary>
        /// Same leading layout as ClientInfo without UserPwd, giving 4 + 20 + 32×3 + 4 = 124 bytes.
        /// </summary>
        public int cmd; //命令号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] UserName; //用户名
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] IP; //IP地址
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] SubNet;//子网掩码
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] HFCVersion;//HFC版本号
        public int status;  //状态

        //初始化HFCInfo
        public void InitHFCInfo(String name, String ip, String subnet, String version, int state, int command)
        {
            UserName = System.Text.Encoding.ASCII.GetBytes(name.PadRight(20, '\0'));
            IP = System.Text.Encoding.ASCII.GetBytes(ip.PadRight(32, '\0'));
            SubNet = System.Text.Encoding.ASCII.GetBytes(subnet.PadRight(32, '\0'));
            HFCVersion = System.Text.Encoding.ASCII.GetBytes(version.PadRight(32, '\0'));
            status = state;
            cmd = command;

        }

        //用户拍照时初始化
        public void InitHFCInfo(String user, String ip, int cmd)
        {
            // Overload used when taking pictures; it uses the same default subnet, version and
            // status as the login overload.
            InitHFCInfo(user, ip, "255.255.255.0", "1.0", 0, cmd);
        }

        public void InitHFCInfo(String IP)
        {
            // Fills a fixed default user name and a fixed command value.
            InitHFCInfo("Harborview", IP, "255.255.255.0", "1.0", 0, 0x1005);
        }
    }

    //患者信息结构体
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PatientInfo
    {
        /// <summary>
        /// cmd is private, so it can only be set through InitPatientInfo. Total size is 4 + 32 + 32
        /// = 68 bytes.
        /// </summary>
        int cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] patientName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] ID;
        public void InitPatientInfo(String name, String id, int command)
        {
            patientName = System.Text.Encoding.ASCII.GetBytes(name.PadRight(32, '\0'));
            ID = System.Text.Encoding.ASCII.GetBytes(id.PadRight(32, '\0'));
            cmd = command;
        }
    }
    //患者信息查询结果结构体
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PatientInfoResult
    {
        /// <summary>
        /// Both fields are private and set only through InitPatientInfoResult; the struct is 8
        /// bytes.
        /// </summary>
        int cmd;
        int result;
        public void InitPatientInfoResult(int command, int res)
        {
            cmd = command;
            result = res;
        }
    }
    //照片信息结构体
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PicInfo
    {
        /// <summary>
        /// Size is 4 + 64 + 4 = 72 bytes; the file name field is twice as wide as in PicContent.
        /// </summary>
        int cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] fileName;//图片文件名
        public int nSize;//图片大小
        public void InitPicInfo(String name, int size, int command)
        {
            fileName = System.Text.Encoding.ASCII.GetBytes(name.PadRight(64, '\0'));
            nSize = size;
            cmd = command;
        }
    }
    //照片内容
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PicContent
    {
        /// <summary>
        /// Layout is cmd, picSize, then a 32-byte name, giving 40 bytes.
        /// </summary>
        public int cmd;
        public int picSize;//图片大小
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] fileName;//图片文件名
        //初始化PicContent
        public void InitPicContent(String name, int pSize, int contSize,String cont, int command)
        {
            // Only the command, size and name are stored in the struct.
            cmd = command;
            picSize = pSize;
            fileName = System.Text.Encoding.ASCII.GetBytes(name.PadRight(32, '\0'));
        }
    }
    #endregion
}
