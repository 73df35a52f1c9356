// Stands in for Windows' ping.exe, which ImagingWorkstation starts every 5 s while it receives
// images (the keep-alive of the WiFi link). As that one does, `ping host` sends four echo
// requests a second apart and prints each reply; the exit code is 0 when any reply came.
// The start command puts this folder's bin/Debug on PATH; Mono runs a managed ping.exe found there.
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;

namespace Ping
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Say("Usage: ping host");
                return 1;
            }
            string host = args[args.Length - 1];
            int received = 0;
            try
            {
                Say("Pinging " + host + " with 32 bytes of data:");
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (i > 0) Thread.Sleep(1000);
                        PingReply reply = ping.Send(host, 4000, new byte[32]);
                        if (reply.Status == IPStatus.Success)
                        {
                            received++;
                            Say("Reply from " + reply.Address + ": bytes=32 time=" + reply.RoundtripTime + "ms");
                        }
                        else
                        {
                            Say("Request failed: " + reply.Status);
                        }
                    }
                }
                Say("Packets: Sent = 4, Received = " + received + ", Lost = " + (4 - received));
            }
            catch (PingException e)
            {
                Say("Ping request could not find host " + host + ": " + e.Message);
            }
            return received > 0 ? 0 : 1;
        }

        // The workstation closes our output without reading it: the pings go on regardless.
        static void Say(string line)
        {
            try { Console.WriteLine(line); }
            catch (IOException) { }
        }
    }
}
