/*
 * Drives the workstation's device session classes against a simulated camera on the loopback
 * address, and in one test against a hand-written socket server. Each WifiCient test first sends
 * the request with a patient name and ID. It then reads images with ReceiveOne, which fetches the
 * picture header and passes it to ReceiveImage. The Client tests call the Wi-Fi setup and clock
 * sync requests and check whether they return 1 or 0. Receives that are expected to fail run on a
 * task with a ten-second wait, so a hang fails the test instead of blocking it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ImagingWorkstation;
using Xunit;

namespace DeviceTests
{
    // ImagingWorkstation's own session code (Client, WifiCient); its device port is fixed at 8080.
    public class WorkstationClientTests
    {
        const string Ip = "127.0.0.1";
        const int Port = 8080;

        /// <summary>
        /// Creates the target folder first, then reads the picture header with
        /// receivePictureContent and hands it to ReceiveImage. ReceiveImage fills path with the
        /// saved file and state with the session outcome, and its bool is returned as is.
        /// </summary>
        static bool ReceiveOne(WifiCient w, string dir, out string path, out int state)
        {
            Directory.CreateDirectory(dir);
            PicContent pc = w.receivePictureContent();
            path = "";
            state = 0;
            return w.ReceiveImage(pc, ref path, ref state, ref dir);
        }

        [Fact]
        public void VerifyShootAndReceiveEachImage()
        {
            using (Camera cam = new Camera(Port, 2))
            {
                WifiCient w = new WifiCient(Ip);
                try
                {
                    Assert.True(w.SendREQ("Li Lei", "P001"));
                    // The device has to send its files in the order of cam.Files, because each
                    // received file is compared by name and content with the next sent one.
                    foreach (string sent in cam.Files)
                    {
                        Assert.True(ReceiveOne(w, Path.Combine(cam.Dir, "in"), out string path, out int state));
                        Assert.Equal(Path.GetFileName(sent), Path.GetFileName(path));
                        Assert.Equal(File.ReadAllBytes(sent), File.ReadAllBytes(path));
                    }
                }
                finally { w.Close(); }
            }
        }

        // The device ends the session after one image: state 1 is what ImageListView reports
        // as the dropped connection.
        [Fact]
        public void DeviceStoppingMidwayEndsTheSession()
        {
            using (Camera cam = new Camera(Port, 2, stopAfter: 1))
            {
                WifiCient w = new WifiCient(Ip);
                try
                {
                    Assert.True(w.SendREQ("Li Lei", "P001"));
                    string dir = Path.Combine(cam.Dir, "in");
                    Assert.True(ReceiveOne(w, dir, out string path, out int state));
                    // The second receive returns false because no second image comes; the reused
                    // out variables then hold the values of that failed call.
                    Assert.False(ReceiveOne(w, dir, out path, out state));
                    Assert.Equal(1, state);
                }
                finally { w.Close(); }
            }
        }

        // The first image's folder is missing: that image fails at once (the device is told) and the next arrives.
        [Fact]
        public void ImageThatCannotBeWrittenFailsAndTheNextArrives()
        {
            using (Camera cam = new Camera(Port, 2))
            {
                WifiCient w = new WifiCient(Ip);
                try
                {
                    Assert.True(w.SendREQ("Li Lei", "P001"));
                    // The missing folder is never created here, unlike the folder ReceiveOne uses,
                    // so writing the first image into it fails.
                    string missing = Path.Combine(cam.Dir, "missing"), path = "";
                    int state = 0;
                    PicContent pc = w.receivePictureContent();
                    // Runs on a task so that a receive that hangs fails the ten-second Wait
                    // instead of blocking the test; the lambda captures path, state and missing so
                    // they can be passed by ref.
                    Task<bool> first = Task.Run(() => w.ReceiveImage(pc, ref path, ref state, ref missing));
                    Assert.True(first.Wait(10000));
                    Assert.False(first.Result);
                    Assert.True(ReceiveOne(w, Path.Combine(cam.Dir, "in"), out path, out state));
                    // Comparing with cam.Files[1] checks that the receive after the failure gets
                    // the second image with all its bytes.
                    Assert.Equal(File.ReadAllBytes(cam.Files[1]), File.ReadAllBytes(path));
                }
                finally { w.SetStopFlag(true); w.Close(); }
            }
        }

        // A name already taken in the patient's folder (under <year>_<month>): the image is kept beside it.
        [Fact]
        public void ImageWithATakenNameIsKeptBesideTheOldOne()
        {
            using (Camera cam = new Camera(Port, 1))
            {
                // The patient folder name is the ID passed to SendREQ followed directly by the
                // name, inside a fixed year_month folder under cam.Dir.
                string dir = Path.Combine(cam.Dir, "2026_12", "P001Li Lei");
                string old = Path.Combine(dir, Path.GetFileName(cam.Files[0]));
                Directory.CreateDirectory(dir);
                // A file with the incoming name makes that name taken before the session starts.
                File.WriteAllText(old, "old");
                WifiCient w = new WifiCient(Ip);
                try
                {
                    Assert.True(w.SendREQ("Li Lei", "P001"));
                    Assert.True(ReceiveOne(w, dir, out string path, out int state));
                    // The expected name carries an added _1, and the old file still holds its
                    // text, so the earlier file was not overwritten.
                    Assert.Equal("20240301093000_1_OD.jpg", Path.GetFileName(path));
                    Assert.Equal("old", File.ReadAllText(old));
                    Assert.Equal(File.ReadAllBytes(cam.Files[0]), File.ReadAllBytes(path));
                }
                finally { w.Close(); }
            }
        }

        // A device on its own port closes the connection 1000 bytes into a 5000-byte image.
        [Fact]
        public void ConnectionClosedDuringAnImageEndsTheReceive()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // the Client is made.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            new Thread(() =>
            {
                using (Socket s = l.AcceptSocket())
                {
                    // A 40-byte header: an int code at offset 0, the image length 5000 at offset 4
                    // and the ASCII file name from offset 8, with ints in the machine's byte
                    // order.
                    byte[] head = new byte[40];
                    BitConverter.GetBytes(0x3001).CopyTo(head, 0);
                    BitConverter.GetBytes(5000).CopyTo(head, 4);
                    Encoding.ASCII.GetBytes("20240301093000_OD.jpg").CopyTo(head, 8);
                    s.Send(head);
                    // Waits for the client's 8-byte reply to the header, then sends only 1000 of
                    // the announced 5000 bytes and closes the socket on leaving the using block.
                    s.Receive(new byte[8]);
                    s.Send(new byte[1000]);
                }
                l.Stop();
            }) { IsBackground = true }.Start();
            Client c = new Client(Ip, ((IPEndPoint)l.LocalEndpoint).Port);
            try
            {
                PicContent pc = c.receivePictureContent();
                string path = "", dir = Path.GetTempPath();
                int state = 0;
                Task<bool> t = Task.Run(() => c.ReceiveImage(pc, ref path, ref state, ref dir));
                Assert.True(t.Wait(10000));
                Assert.False(t.Result);
                // State 1 marks the lost connection, as in the device-stopping test.
                Assert.Equal(1, state);
            }
            finally { c.SetBreakFlag(true); c.Dispose(); }
        }

        // A client made for a port talks to the device there, not to the one on 8080.
        [Fact]
        public void ClientWithAPortTalksToTheDeviceOnThatPort()
        {
            using (Camera onFixedPort = new Camera(Port, 0))
            using (Camera refusing = new Camera(0, 0, refuse: true))
            {
                // The refusing camera listens on a system-chosen port; the camera on 8080 is not
                // refusing, so a result of 0 shows the request reached the refusing one.
                Client c = new Client(Ip, refusing.Device.LocalPort);
                try { Assert.Equal(0, c.APConfigREQ(0x1008, "Ward3", "12345678", Ip, "255.255.255.0", Ip)); }
                finally { c.Dispose(); }
            }
        }

        // The clock sync without a time sets the device to this computer's time.
        [Fact]
        public void ClockSyncWithoutATimeSetsTheCurrentTime()
        {
            using (Camera cam = new Camera(Port, 0))
            {
                StringWriter log = new StringWriter();
                cam.Device.Log = log;
                Client c = Client.GetInstance(Ip);
                try
                {
                    Assert.Equal(1, c.RTCTimeSyncREQ());
                    string said = log.ToString();
                    // Takes the 19 characters after the log's marker. The logged year is 2000 less
                    // than the real one, so a logged year N is read as 2000 + N before it is
                    // compared with the local clock within five seconds.
                    int at = said.IndexOf("clock set to ") + "clock set to ".Length;
                    DateTime set = DateTime.ParseExact(said.Substring(at, 19), "yyyy-MM-dd HH:mm:ss", null).AddYears(2000);
                    Assert.InRange((DateTime.Now - set).TotalSeconds, -5, 5);
                }
                finally { c.Dispose(); }
            }
        }

        /// <summary>
        /// APConfigREQ and RTCTimeSyncREQ return 1 when the device accepts and 0 when it refuses,
        /// as the two cases show.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]
        public void WifiConfigAndClockSyncReportTheDevicesAnswer(bool refuse, int expected)
        {
            using (Camera cam = new Camera(Port, 0, refuse: refuse))
            {
                Client c = Client.GetInstance(Ip);
                try
                {
                    Assert.Equal(expected, c.APConfigREQ(0x1008, "Ward3", "12345678", Ip, "255.255.255.0", Ip));
                    Assert.Equal(expected, c.RTCTimeSyncREQ(0, 30, 15, 9, 1, 3, 2024));
                }
                finally { c.Dispose(); }
            }
        }
    }
}
