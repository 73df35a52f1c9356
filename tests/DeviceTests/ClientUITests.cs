using System.IO;
using Client_UI;
using Xunit;

namespace DeviceTests
{
    public class ClientUITests
    {
        // Client_UI's older format: UTF-16 strings, the image in 1024-byte packets saved as test_1.jpg
        [Fact]
        public void VerifyShootAndReceiveAnImage()
        {
            using (Camera cam = new Camera(0, 1))
            {
                Client c = new Client("127.0.0.1", cam.Device.LocalPort);
                c.VerifyREQ();
                HFCInfo info = (HFCInfo)c.Bytes2Struct(c.ReceiveACK(0), typeof(HFCInfo));
                Assert.Equal((int)TASK_TYPE.VERIFY_ACK, info.cmd);
                Assert.Equal(1, info.status);
                c.ShootREQ();
                info = (HFCInfo)c.Bytes2Struct(c.ReceiveACK(0), typeof(HFCInfo));
                Assert.Equal((int)TASK_TYPE.SHOOT_ACK, info.cmd);

                int packets = 0, num = 0;
                c.ReceiveImage(ref packets, ref num);
                byte[] sent = File.ReadAllBytes(cam.Files[0]);
                Assert.Equal(sent.Length / 948 + 1, packets);
                Assert.Equal(sent, File.ReadAllBytes("test_1.jpg"));
                File.Delete("test_1.jpg");
            }
        }
    }
}
