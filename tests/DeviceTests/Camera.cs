/*
 * Runs an HfcCamera Device on a loopback port, serving images from a new temporary folder of
 * generated JPEGs, and Dispose removes both. Image i is 640+i pixels wide and has its own colour,
 * so every file differs in size and content.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using HfcCamera;

namespace DeviceTests
{
    // A stand-in camera on 127.0.0.1 with a folder of freshly drawn JPEGs.
    sealed class Camera : IDisposable
    {
        public readonly Device Device = new Device();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "hfc-" + Guid.NewGuid().ToString("N"));
        public readonly string[] Files;

        /// <summary>
        /// With port 0 the device picks a free port, which callers read back from Device.LocalPort.
        /// stopAfter and refuse are passed to the Device unchanged.
        /// </summary>
        public Camera(int port, int images, int stopAfter = -1, bool refuse = false)
        {
            Directory.CreateDirectory(Dir);
            Files = new string[images];
            for (int i = 0; i < images; i++)
            {
                Files[i] = Path.Combine(Dir, "2024030109300" + i + "_OD.jpg");
                using (Bitmap b = new Bitmap(640 + i, 480))
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(Color.FromArgb(90, 30 * i, 10));
                    b.Save(Files[i], ImageFormat.Jpeg);
                }
            }
            Device.ImageDir = Dir;
            Device.Port = port;
            Device.StopAfter = stopAfter;
            Device.Refuse = refuse;
            // Each shot is delayed by 200 ms, and device log output is discarded.
            Device.ShootDelay = 200;
            Device.Log = TextWriter.Null;
            Device.Start();
        }

        public void Dispose()
        {
            // The device is stopped before the folder is deleted, so it no longer serves files
            // from it.
            Device.Stop();
            Directory.Delete(Dir, true);
        }
    }
}
