// Stands in for the HFC camera device: starts its TCP service (Device) and announces the
// device's name every second by UDP to 127.0.0.1:20560, where the workstation listens.
//   mono HfcCamera.exe [--name NAME] [--ip 127.0.0.1] [--port 8080] [--images DIR (default: images beside the exe)]
//                      [--stop-after N] [--refuse] [--delay MS]
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HfcCamera
{
    static class Program
    {
        const int AnnouncePort = 20560;

        static int Main(string[] args)
        {
            Device device = new Device();
            device.ImageDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images");
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--name": device.Name = value; i++; break;
                    case "--ip": device.Address = IPAddress.Parse(value); i++; break;
                    case "--port": device.Port = int.Parse(value); i++; break;
                    case "--images": device.ImageDir = value; i++; break;
                    case "--stop-after": device.StopAfter = int.Parse(value); i++; break;
                    case "--delay": device.ShootDelay = int.Parse(value); i++; break;
                    case "--refuse": device.Refuse = true; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            device.Start();
            Console.WriteLine(device.Name + ": listening on " + device.Address + ":" + device.LocalPort + ", images from " +
                System.IO.Path.GetFullPath(device.ImageDir));

            using (UdpClient udp = new UdpClient(new IPEndPoint(device.Address, 0)))
            {
                byte[] name = Encoding.UTF8.GetBytes(device.Name);
                IPEndPoint to = new IPEndPoint(IPAddress.Loopback, AnnouncePort);
                while (true)
                {
                    udp.Send(name, name.Length, to);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
