using System.IO;
using ImagingWorkstation;
using Xunit;

namespace DeviceTests
{
    // ImagingWorkstation's own session code (Client, WifiCient); its device port is fixed at 8080.
    public class WorkstationClientTests
    {
        const string Ip = "127.0.0.1";
        const int Port = 8080;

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
                    Assert.False(ReceiveOne(w, dir, out path, out state));
                    Assert.Equal(1, state);
                }
                finally { w.Close(); }
            }
        }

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
