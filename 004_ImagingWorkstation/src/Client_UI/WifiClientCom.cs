/*
 * Declares the fixed-layout records exchanged with the device. Each struct is laid out
 * sequentially, and its byte arrays are marshalled inline through ByValArray, so Marshal.SizeOf
 * gives a fixed wire size. Client builds them with the Init methods, turns them into bytes with
 * Struct2Bytes to send, and turns received bytes back into them with Bytes2Struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Client_UI
{
    /// <summary>
    /// Marshals to 156 bytes: 4 for cmd, 20 + 4 × 32 for the byte fields, and 4 for status.
    /// </summary>
    public struct ClientInfo
    {
        public int cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] UserName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] IP;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] SubNet;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] ClientVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] UserPwd;
        public int status;

        /// <summary>
        /// Each string is padded with NUL to the field's SizeConst in characters, then encoded as
        /// UTF-16 at two bytes per character, so the array is twice SizeConst long; PadRight never
        /// shortens, so longer input yields more bytes still.
        /// </summary>
        public void InitClientInfo(string name, string pwd, string ip, string subnet, string version, int state, int command)
        {
            this.UserName = System.Text.Encoding.Unicode.GetBytes(name.PadRight(20, '\0'));
            this.IP = System.Text.Encoding.Unicode.GetBytes(ip.PadRight(32, '\0'));
            this.SubNet = System.Text.Encoding.Unicode.GetBytes(subnet.PadRight(32, '\0'));
            this.ClientVersion = System.Text.Encoding.Unicode.GetBytes(version.PadRight(32, '\0'));
            this.UserPwd = System.Text.Encoding.Unicode.GetBytes(pwd.PadRight(32, '\0'));
            this.status = state;
            this.cmd = command;
        }

        /// <summary>
        /// Fills address, subnet and version with fixed defaults and sets status to 0.
        /// </summary>
        public void InitClientInfo(string user, string pwd,int cmd)
        {
            InitClientInfo(user, pwd, "192.168.1.1", "255.255.255.0", "1.0", 0, cmd);
        }
    }

    /// <summary>
    /// Reply layout the form decodes: ClientInfo without the password field, 124 bytes.
    /// </summary>
    public struct HFCInfo
    {
        public int cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] UserName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] IP;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] SubNet;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] HFCVersion;
        public int status;

        public void InitHFCInfo(string name, string ip, string subnet, string version, int state, int command)
        {
            this.UserName = System.Text.Encoding.Unicode.GetBytes(name.PadRight(20, '\0'));
            this.IP = System.Text.Encoding.Unicode.GetBytes(ip.PadRight(32, '\0'));
            this.SubNet = System.Text.Encoding.Unicode.GetBytes(subnet.PadRight(32, '\0'));
            this.HFCVersion = System.Text.Encoding.Unicode.GetBytes(version.PadRight(32, '\0'));
            this.status = state;
            this.cmd = command;
        }
        public void InitHFCInfo(string user, int cmd)
        {
            InitHFCInfo(user, "192.168.1.1", "255.255.255.0", "1.0", 0, cmd);
        }
    }

    /// <summary>
    /// 68 bytes on the wire; cmd is private, so in code it is set only through InitPatientInfo.
    /// </summary>
    public struct PatientInfo
    {
        private int cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] patientName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] ID;

        public void InitPatientInfo(string name, string id, int command)
        {
            this.patientName = System.Text.Encoding.Unicode.GetBytes(name.PadRight(32, '\0'));
            this.ID = System.Text.Encoding.Unicode.GetBytes(id.PadRight(32, '\0'));
            this.cmd = command;
        }
    }

    /// <summary>
    /// 72 bytes: cmd, a 64-byte name field, and nSize, which ReceiveImageACK reports as the file
    /// size.
    /// </summary>
    public struct PicInfo
    {
        private int cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] fileName;
        public int nSize;

        public void InitPicInfo(string name, int size, int command)
        {
            this.fileName = System.Text.Encoding.Unicode.GetBytes(name.PadRight(64, '\0'));
            this.nSize = size;
            this.cmd = command;
        }
    }

    /// <summary>
    /// One image packet, 4 + 4 + 4 + 64 + 948 = 1024 bytes, matching Client's receive buffer.
    /// picSize is the whole image's payload length and contentSize the valid bytes in content (0 to
    /// 948); in ReceiveImage a packet with fewer than 948 valid bytes ends an image.
    /// </summary>
    public struct PicContent
    {
        public int cmd;
        public int picSize;
        public int contentSize;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public Byte[] fileName;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 948)]
        public Byte[] content;

        public void InitPicContent(string name, int pSize, int contSize, string cont,int command)
        {
            this.cmd = command;
            this.picSize = pSize;
            this.contentSize = contSize;
            this.fileName = System.Text.Encoding.Unicode.GetBytes(name.PadRight(64, '\0'));
            this.content = System.Text.Encoding.Unicode.GetBytes(cont.PadRight(948, '\0'));
        }
    }
}
