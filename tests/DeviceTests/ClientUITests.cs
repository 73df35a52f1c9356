/*
 * Tests Client_UI's Client protocol against local devices. A Camera covers verify, shoot and
 * receiving an image, and hand-written socket sessions cover packets split in two, a device that
 * closes early, and a device that stays busy. Device listens on a free loopback port and serves a
 * single connection on a background thread. Each receive that could hang runs in Task.Run with a
 * 10 s Wait, so a hang fails the test rather than blocking the run.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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
                // The ACK bytes are mapped onto HFCInfo; a status of 1 means the device accepted
                // the verify.
                HFCInfo info = (HFCInfo)c.Bytes2Struct(c.ReceiveACK(0), typeof(HFCInfo));
                Assert.Equal((int)TASK_TYPE.VERIFY_ACK, info.cmd);
                Assert.Equal(1, info.status);
                c.ShootREQ();
                info = (HFCInfo)c.Bytes2Struct(c.ReceiveACK(0), typeof(HFCInfo));
                Assert.Equal((int)TASK_TYPE.SHOOT_ACK, info.cmd);

                int packets = 0, num = 0;
                c.ReceiveImage(ref packets, ref num);
                byte[] sent = File.ReadAllBytes(cam.Files[0]);
                // Each packet carries 948 image bytes, so the expected count is length/948+1. For
                // example, a 2000-byte file gives 2000/948+1 = 3.
                Assert.Equal(sent.Length / 948 + 1, packets);
                // The client writes the received image to test_1.jpg in the current directory, so
                // the file is deleted afterwards.
                Assert.Equal(sent, File.ReadAllBytes("test_1.jpg"));
                File.Delete("test_1.jpg");
            }
        }

        // A device on its own port answering each request by this function, on its own thread.
        static int Device(Action<Socket> session)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            // The listener stops once the single session returns, so each call serves exactly one
            // client.
            new Thread(() => { using (Socket s = l.AcceptSocket()) session(s); l.Stop(); }) { IsBackground = true }.Start();
            return ((IPEndPoint)l.LocalEndpoint).Port;
        }

        // The picture (here UTF-16 text) in packets made by PicContent.InitPicContent, 474 characters
        // each, every packet in two parts; closing: the device closes after the first packet.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PacketsInPartsMakeTheImageAClosedConnectionEndsTheReceive(bool closing)
        {
            string picture = "";
            // Exactly 600 characters make two packets of 474 characters: 474, then 126.
            for (int i = 0; picture.Length < 600; i++) picture += "fundus " + i + " ";
            picture = picture.Substring(0, 600);
            File.Delete("test_1.jpg");
            Client c = null;
            c = new Client("127.0.0.1", Device(s =>
            {
                // c is set only after the constructor has connected, so the session waits for it
                // before calling c.Struct2Bytes.
                SpinWait.SpinUntil(() => c != null);
                for (int at = 0; at < picture.Length; at += 474)
                {
                    string chunk = picture.Substring(at, Math.Min(474, picture.Length - at));
                    PicContent pc = new PicContent();
                    // Sizes are given in bytes, at two per UTF-16 character: a total of 1200, with
                    // chunks of 948 and then 252.
                    pc.InitPicContent("pic.jpg", picture.Length * 2, chunk.Length * 2, chunk, (int)TASK_TYPE.NEXT);
                    byte[] packet = c.Struct2Bytes(pc);
                    // Each packet is sent as its first 500 bytes, a 100 ms pause, and then the
                    // rest. This makes the client read a partial packet and keep reading until it
                    // has the whole one.
                    s.Send(packet, 0, 500, SocketFlags.None);
                    Thread.Sleep(100);
                    s.Send(packet, 500, packet.Length - 500, SocketFlags.None);
                    if (closing) break;
                }
                // The socket stays open a little longer before the using block closes it.
                Thread.Sleep(500);
            }));

            int packets = 0, num = 0;
            Assert.True(Task.Run(() => c.ReceiveImage(ref packets, ref num)).Wait(10000));
            if (closing)
                Assert.False(File.Exists("test_1.jpg"));
            else
                Assert.Equal(Encoding.Unicode.GetBytes(picture), File.ReadAllBytes("test_1.jpg"));
            File.Delete("test_1.jpg");
        }

        // A busy device answers every verify with status 0: Receive gives up (it retried forever).
        [Fact]
        public void ReceiveEndsWhenTheDeviceStaysBusy()
        {
            Client c = new Client("127.0.0.1", Device(s =>
            {
                byte[] buf = new byte[1024], busy = new byte[124];
                // The reply carries the VERIFY_ACK command, and the rest of its 124 bytes stay
                // zero.
                BitConverter.GetBytes((int)TASK_TYPE.VERIFY_ACK).CopyTo(busy, 0);
                while (s.Receive(buf) > 0) s.Send(busy);
            }));
            // the form without its window: the handler reaches no control while the device is busy
            frmWifiClient f = (frmWifiClient)FormatterServices.GetUninitializedObject(typeof(frmWifiClient));
            // GetUninitializedObject skips the constructor, so no window or controls are created.
            // Suppressing finalization keeps the finalizer off this half-built form.
            GC.SuppressFinalize(f);
            const BindingFlags All = BindingFlags.NonPublic | BindingFlags.Instance;
            // The handler uses whichever Client is stored in localClient, so the busy device's
            // client is injected there.
            typeof(frmWifiClient).GetField("localClient", All).SetValue(f, c);
            MethodInfo receive = typeof(frmWifiClient).GetMethod("btnReceive_Click", All);
            // The handler is called with a null sender and null event args, and it has to return
            // within 10 s.
            Assert.True(Task.Run(() => receive.Invoke(f, new object[] { null, null })).Wait(10000));
        }
    }
}
