// Stands in for the HFC camera device: answers the workstation's TCP session on 127.0.0.1
// (verify, shoot, then the images of a folder with their acknowledgements; AP/STA WiFi
// configuration; clock sync) in the current format (ASCII strings, 40-byte PicContent header
// then the JPEG bytes) and in Client_UI's older one (UTF-16 strings, 1024-byte packets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HfcCamera
{
    public class Device
    {
        public string Name = "HFC-Camera";
        public IPAddress Address = IPAddress.Loopback;
        public int Port = 8080;
        public string ImageDir = ".";
        public int StopAfter = -1;    // end the session after this many images (-1: never)
        public bool Refuse;           // answer WiFi configuration and clock sync with a refusal
        public int ShootDelay = 500;  // ms before each image is sent
        public TextWriter Log = Console.Out;

        const int VerifyReq = 0x1001, ShootReq = 0x1002, ClientAck = 0x1005, ApSet = 0x1008, StaSet = 0x100B;
        const int VerifyAck = 0x2001, ShootAck = 0x2002, OldPicPacket = 0x2003;
        const int PicHeader = 0x3001, PicHeaderAck = 0x3002, PicDataAck = 0x4001;
        const int Accepted = 0x2001, Refused = 0;
        const int OldContentSize = 948;

        TcpListener listener;
        readonly List<Socket> sessions = new List<Socket>();
        TimeSpan clockOffset = TimeSpan.Zero;  // device clock = local time + offset

        public int LocalPort { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener = new TcpListener(Address, Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (sessions)
                foreach (Socket s in sessions) s.Close();
        }

        void AcceptLoop()
        {
            while (true)
            {
                Socket s;
                try { s = listener.AcceptSocket(); }
                catch (Exception) { return; }
                lock (sessions) sessions.Add(s);
                new Thread(() => Session(s)) { IsBackground = true }.Start();
            }
        }

        void Say(string text)
        {
            lock (Log) Log.WriteLine(Name + ": " + text);
        }

        // One connection: each message is told apart by its size and command word.
        void Session(Socket s)
        {
            byte[] buf = new byte[2048];
            bool utf16 = false;
            int sent = 0;
            Say("connected " + s.RemoteEndPoint);
            try
            {
                while (true)
                {
                    int n = s.Receive(buf);
                    if (n == 0) break;
                    int cmd = BitConverter.ToInt32(buf, 0);
                    if (n == 156 && cmd == VerifyReq)
                    {
                        // UserName[20] at offset 4: the older client writes UTF-16, so its second byte is 0
                        utf16 = buf[4] != 0 && buf[5] == 0;
                        Say("verify user " + Text(buf, 4, 20, utf16) + (utf16 ? " (UTF-16 format)" : ""));
                        s.Send(HfcInfo(VerifyAck, 1, utf16));
                    }
                    else if (n == 68 && cmd == ShootReq)
                    {
                        Say("shoot for patient " + Text(buf, 4, 32, utf16) + " / ID " + Text(buf, 36, 32, utf16));
                        s.Send(HfcInfo(ShootAck, 1, utf16));
                        if (!(utf16 ? SendOldImage(s, ref sent) : SendImages(s, ref sent)))
                        {
                            Say("stopped after " + sent + " image(s)");
                            break;
                        }
                    }
                    else if (n == 152)
                        WifiConfig(s, buf);
                    else if (n == 28)
                        TimeSync(s, buf);
                    else if (n == 124 && cmd == ClientAck)
                        Say("client ACK from " + Text(buf, 24, 32, false));
                    else
                        Say("unknown message, " + n + " bytes, command 0x" + cmd.ToString("X"));
                }
            }
            catch (Exception e)
            {
                Say("session ends: " + e.Message);
            }
            lock (sessions) sessions.Remove(s);
            s.Close();
            Say("disconnected");
        }

        string[] Images()
        {
            string[] files = Directory.GetFiles(ImageDir, "*.jpg");
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        bool Stopping(int sent)
        {
            return StopAfter >= 0 && sent >= StopAfter;
        }

        // Current format: per image a 40-byte PicContent {0x3001, size, fileName[32]}, the client's
        // {0x3002, 1}, the JPEG bytes, the client's {0x4001, result}. False: end the session.
        bool SendImages(Socket s, ref int sent)
        {
            foreach (string file in Images())
            {
                if (Stopping(sent)) return false;
                Thread.Sleep(ShootDelay);
                byte[] jpg = File.ReadAllBytes(file);
                byte[] head = new byte[40];
                Put(head, 0, PicHeader);
                Put(head, 4, jpg.Length);
                byte[] name = Encoding.ASCII.GetBytes(Path.GetFileName(file));
                Array.Copy(name, 0, head, 8, Math.Min(32, name.Length));
                s.Send(head);
                if (ReadAck(s, PicHeaderAck) != 1) return false;
                s.Send(jpg);
                int result = ReadAck(s, PicDataAck);
                if (result < 0) return false;
                sent++;
                Say("sent " + Path.GetFileName(file) + ", " + jpg.Length + " bytes" + (result == 1 ? "" : ", client reports failure"));
            }
            return !Stopping(sent);
        }

        // The 8-byte {cmd, result} answer; -1 when the client sends anything else or closes.
        int ReadAck(Socket s, int expected)
        {
            byte[] ack = new byte[8];
            int got = 0;
            while (got < 8)
            {
                int n = s.Receive(ack, got, 8 - got, SocketFlags.None);
                if (n == 0) return -1;
                got += n;
            }
            return BitConverter.ToInt32(ack, 0) == expected ? BitConverter.ToInt32(ack, 4) : -1;
        }

        // Older format: one image per shoot, in 1024-byte packets {0x2003, picSize, contentSize,
        // fileName[64] UTF-16, content[948]}; a packet with less than 948 bytes of content ends it.
        bool SendOldImage(Socket s, ref int sent)
        {
            string[] files = Images();
            if (files.Length == 0 || Stopping(sent)) return false;
            Thread.Sleep(ShootDelay);
            string file = files[sent % files.Length];
            byte[] jpg = File.ReadAllBytes(file);
            byte[] name = Encoding.Unicode.GetBytes(Path.GetFileName(file));
            int offset = 0, len;
            do
            {
                len = Math.Min(OldContentSize, jpg.Length - offset);
                byte[] packet = new byte[1024];
                Put(packet, 0, OldPicPacket);
                Put(packet, 4, jpg.Length);
                Put(packet, 8, len);
                Array.Copy(name, 0, packet, 12, Math.Min(64, name.Length));
                Array.Copy(jpg, offset, packet, 76, len);
                s.Send(packet);
                offset += len;
                Thread.Sleep(1);  // one packet per read on the client side
            } while (len == OldContentSize);
            sent++;
            Say("sent " + Path.GetFileName(file) + ", " + jpg.Length + " bytes in 1024-byte packets");
            return !Stopping(sent);
        }

        // APConfig {descriptor, SSID[20], password[32], IP[32], netmask[32], gateway[32]}; the
        // answer is the same record with descriptor 0x2001 (accepted) or 0 (refused).
        void WifiConfig(Socket s, byte[] buf)
        {
            int mode = BitConverter.ToInt32(buf, 0);
            string what = mode == ApSet ? "AP" : mode == StaSet ? "STA" : "0x" + mode.ToString("X");
            Say((Refuse ? "refuses " : "sets ") + what + " WiFi: SSID " + Text(buf, 4, 20, false) + ", password " +
                Text(buf, 24, 32, false) + ", IP " + Text(buf, 56, 32, false) + ", netmask " + Text(buf, 88, 32, false) +
                ", gateway " + Text(buf, 120, 32, false));
            byte[] reply = new byte[152];
            Array.Copy(buf, reply, 152);
            Put(reply, 0, Refuse ? Refused : Accepted);
            s.Send(reply);
        }

        // RTCTime {descriptor, sec, min, hour, day, month, year}; the answer carries the device's
        // clock after the request, descriptor 0x2001 (accepted) or 0 (refused).
        void TimeSync(Socket s, byte[] buf)
        {
            int[] v = new int[7];
            for (int i = 0; i < 7; i++) v[i] = BitConverter.ToInt32(buf, i * 4);
            string asked = string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", v[6], v[5], v[4], v[3], v[2], v[1]);
            if (!Refuse)
            {
                try { clockOffset = new DateTime(v[6] < 100 ? 2000 + v[6] : v[6], v[5], v[4], v[3], v[2], v[1]) - DateTime.Now; }
                catch (ArgumentException) { Say("keeps its clock, invalid time " + asked); }
            }
            Say((Refuse ? "refuses clock " : "clock set to ") + asked);
            byte[] reply = new byte[28];
            DateTime clock = DateTime.Now + clockOffset;
            int[] now = { Refuse ? Refused : Accepted, clock.Second, clock.Minute, clock.Hour, clock.Day, clock.Month, clock.Year };
            for (int i = 0; i < 7; i++) Put(reply, i * 4, now[i]);
            s.Send(reply);
        }

        // HFCInfo {cmd, UserName[20], IP[32], SubNet[32], HFCVersion[32], status}: 124 bytes
        byte[] HfcInfo(int cmd, int status, bool utf16)
        {
            byte[] b = new byte[124];
            Put(b, 0, cmd);
            PutText(b, 4, 20, Name, utf16);
            PutText(b, 24, 32, Address.ToString(), utf16);
            PutText(b, 56, 32, "255.255.255.0", utf16);
            PutText(b, 88, 32, "1.0", utf16);
            Put(b, 120, status);
            return b;
        }

        static void Put(byte[] b, int at, int value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, b, at, 4);
        }

        static void PutText(byte[] b, int at, int size, string text, bool utf16)
        {
            byte[] t = (utf16 ? Encoding.Unicode : Encoding.ASCII).GetBytes(text);
            Array.Copy(t, 0, b, at, Math.Min(size, t.Length));
        }

        static string Text(byte[] b, int at, int size, bool utf16)
        {
            return (utf16 ? Encoding.Unicode : Encoding.ASCII).GetString(b, at, size).TrimEnd('\0');
        }
    }
}
