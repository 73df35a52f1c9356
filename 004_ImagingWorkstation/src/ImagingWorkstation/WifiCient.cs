/*
 * Runs a picture capture against a device through the shared Client that Client.GetInstance
 * returns for an IP. SendREQ first verifies the user and then requests a shot. Each stage is tried
 * at most twice, and success is read from the status of the HFCInfo reply. receivePictureContent
 * then fetches the picture header and ReceiveImage fetches the image. Stop-flag and buffer calls
 * pass straight to the client, and the two Marshal helpers convert structs to and from bytes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;

namespace ImagingWorkstation
{
    public class WifiCient
    {
        /// <summary>
        /// Static, so every constructor overwrites it. The receive methods fetch the client again
        /// from this value, so a newer instance built for another IP also changes where older
        /// instances connect.
        /// </summary>
        public static String connectIp = null;        //IP地址

        private Client localClient = null;
        /// <summary>
        /// Written by VerifyUserInfo and ShootPic from the reply's status field, and read by
        /// SendREQ to decide whether to retry.
        /// </summary>
        private int nStatus = 0;  //更新查询状态为:0-查询未完成,1-查询完成

        #region 构造函数
        public WifiCient(String aimIP)
        {
            connectIp = aimIP;
            localClient = Client.GetInstance(connectIp);
            nStatus = 0;
        }
        #endregion

        #region 获取Client状态
        public bool getIsSocketConnect()
        {
            if (localClient != null)
            {
                return localClient.getIsSocketConnect();
            }
            else
                return false;
        }
        #endregion

        #region 关闭WifiCient
        //关闭WifiCient
        public void Close()
        {
            // After Close, localClient is null, so the other methods fall back to messages, false
            // or default structs.
            if (localClient != null)
            {
                localClient.Dispose();
                localClient = null;
            }
        }
        #endregion

        #region 验证用户信息
        /// <summary>
        /// Sends the verification request, then blocks in ReceiveACK for the reply. The status is
        /// taken only when the reply's cmd equals the expected reply code; otherwise it is reset to
        /// 0.
        /// </summary>
        private void VerifyUserInfo()
        {
            if (localClient != null)
            {
                HFCInfo hfcInfo ;
                hfcInfo = new HFCInfo();
                localClient.VerifyREQ();
                //=====处理返回结果
                byte[] retContent = localClient.ReceiveACK();
                try
                {
                    // Any exception while converting leaves hfcInfo at its default, where cmd is
                    // 0, so the check below fails and nStatus becomes 0.
                    hfcInfo = (HFCInfo)localClient.Bytes2Struct(retContent, hfcInfo.GetType());
                }
                catch (Exception)
                {}
                if (hfcInfo.cmd == 0x2001)
                {
                    nStatus = hfcInfo.status;
                }
                else
                {
                    nStatus = 0; //预置状态值
                }
            }
            else
                MessageBox.Show("VerifyUserInfo localClient == null");
        }
        #endregion

        public void SendACK(String fileName)
        {
            if (localClient != null)
            {
                localClient.ClientSendACK(fileName);
            }
            else
                MessageBox.Show("SendACK localClient == null");

        }

        #region 发送拍照请求
        //发送用户拍照请求
        private void ShootPic(String name, String id)
        {
            if (localClient != null)
            {
                HFCInfo hfcInfo ;
                hfcInfo = new HFCInfo();

                // Same pattern as VerifyUserInfo, but it sends the shot request with patient name
                // and ID and expects a different reply code.
                localClient.ShootREQ(name, id);
                //=====处理返回结果
                byte[] retContent = localClient.ReceiveACK();
                try
                {
                    hfcInfo = (HFCInfo)localClient.Bytes2Struct(retContent, hfcInfo.GetType());
                }
                catch
                { }
                if (hfcInfo.cmd == 0x2002)
                {
                    nStatus = hfcInfo.status;
                }
                else
                {
                    nStatus = 0; //预置状态值
                }
            }
            else
                MessageBox.Show("ShootPic localClient == null");
        }
        #endregion

        #region 发送请求
        /// <summary>
        /// Worked trace of a failing stage: try 1 sets nCount to 1 and sleeps 200 ms; try 2 sets
        /// nCount to 2, sleeps again and returns false. Each stage therefore gets at most two
        /// attempts. The method returns true only when verification and then the shot both report
        /// status 1.
        /// </summary>
        public Boolean SendREQ(String name, String id)
        {
            int nCount = 0;
            while(true)
            {
                VerifyUserInfo();
                nCount++;

                if (nStatus == 1)
                {
                    break;
                }
                Thread.Sleep(200);
                if (nCount > 1)
                {
                    return false;
                }
            }
            // The counter is reset so the shot stage gets its own two attempts.
            nCount = 0;
            while (true)
            {
                ShootPic(name, id);
                nCount++;
                if (nStatus == 1)
                {

                    break;
                }
                Thread.Sleep(200);

                if (nCount > 1)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 读取图片内容
        /// <summary>
        /// When the client is null or the call throws, a default PicContent with cmd 0 is returned.
        /// ReceiveImage then rejects it and sets st to 1.
        /// </summary>
        public PicContent receivePictureContent()
        {
            PicContent picContent;
            picContent = new PicContent();

            if (localClient != null)
            {
                try
                {
                    // The client is fetched again for the current static connectIp before each
                    // receive.
                    localClient = Client.GetInstance(connectIp);
                    picContent = localClient.receivePictureContent();
                }
                catch (Exception)
                {
                }
            }
            return picContent;
        }

        #endregion

        #region 接收图像
        public Boolean ReceiveImage(PicContent picContent,ref String imgPath,ref int st,ref String path)
        {
            Boolean bRet = false;

            // Anything other than the picture-content command stops here with st = 1 and false.
            if (picContent.cmd != 0x3001)
            {
                st = 1;
                return bRet;
            }
            if (localClient != null)
            {
                try
                {
                    localClient = Client.GetInstance(connectIp);
                    bRet = localClient.ReceiveImage(picContent,ref imgPath, ref st,ref path);
                    // When the receive fails with st equal to 1, the shared client is disposed.
                    if (!bRet && (st == 1))
                    {
                        localClient.Dispose();
                    }
                }
                catch (Exception)
                {
                }
            }
            return bRet;
        }
        #endregion

        #region 结构体转换
        //字节转换为结构体
        public object Bytes2Struct(Byte[] bytes, Type type)
        {
            // The input must be at least the struct size, or null is returned; extra trailing
            // bytes are ignored. For example, for HFCInfo (124 bytes), 100 bytes gives null and
            // 130 bytes uses only the first 124.
            Int32 size = Marshal.SizeOf(type);

            //如果长度比结构体长度小,则返回
            if (size > bytes.Length)
            {
                return null;
            }
            //分配结构体大小的内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //将byte数组拷贝到分配好的内存空间
            Marshal.Copy(bytes, 0, structPtr, size);
            //将内存空间转换为目标结构体
            object obj = Marshal.PtrToStructure(structPtr, type);
            //释放内存空间
            Marshal.FreeHGlobal(structPtr);
            //返回结构体
            return obj;
        }

        //结构体转换为byte数组
        public byte[] Struct2Bytes<T>(T obj)
        {
            // The size comes from the marshalled layout, for example 156 bytes for ClientInfo. The
            // new array is pinned so that StructureToPtr can write into it directly. fDeleteOld is
            // false because the buffer is fresh, and the finally block unpins it even if
            // marshalling throws.
            int size = Marshal.SizeOf(obj);

            byte[] bytes = new byte[size];

            //固定byte数组,指针指向数组的首个元素
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                IntPtr ptrStruct = handle.AddrOfPinnedObject();
                //将结构体按8bit一个单位拆分到bytes[]中
                Marshal.StructureToPtr(obj, ptrStruct, false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }
        #endregion

        #region 拍照全局控制
        /// <summary>
        /// Passes the stop flag to the client. GetStopFlag reports false once the client is closed.
        /// </summary>
        public void SetStopFlag(bool bFlag)
        {
            if (localClient != null)
            {
                localClient.SetBreakFlag(bFlag);
            }
        }

        public bool GetStopFlag()
        {
            if (localClient != null)
            {
                return localClient.GetBreakFlag();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the client's buffer; it does nothing after Close.
        /// </summary>
        public void ResetBuffer()
        {
            if (localClient != null)
            {
                localClient.ResetBuffer();
            }
        }
        #endregion
    }
}
