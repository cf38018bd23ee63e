// Stand-in for the automatic table: it shuffles a full wall for the counts it is given, connects to
// the program's listener (NetOpenSystem, port 8899; it retries until Link has opened it) and sends
// the frame AA 13 00 | ID | FF | E S W N | four blocks of 40 tile codes | XOR. It stays connected;
// each line on standard input sends a newly shuffled wall.
// Usage: Table.exe ID E S W N [port]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Table
{
    // Tile codes in the program's tile order (NetOpenSystem.translate_card): WAN 1-9, PIN 1-9,
    // SOU 1-9, DONG NAN XI BEI, ZHONG FA BAN, then the eight flowers.
    static readonly byte[] codes = {
        11, 12, 13, 14, 15, 16, 17, 18, 19, 1, 2, 3, 4, 5, 6, 7, 8, 9, 21, 22, 23, 24, 25, 26, 27, 28, 29,
        30, 32, 31, 33, 10, 20, 0, 50, 51, 52, 53, 54, 55, 56, 57 };
    static readonly Random random = new Random();

    static void Main(string[] args)
    {
        if (args.Length < 5)
        {
            Console.WriteLine("usage: Table.exe ID E S W N [port]");
            return;
        }
        byte[] id = Encoding.ASCII.GetBytes(args[0]);
        byte[] cnt = new byte[4];
        for (int i = 0; i < 4; i++) cnt[i] = byte.Parse(args[1 + i]);
        int port = args.Length > 5 ? int.Parse(args[5]) : 8899;

        TcpClient client = new TcpClient();
        while (true)
        {
            try
            {
                client.Connect(IPAddress.Loopback, port);
                break;
            }
            catch (SocketException)
            {
                client.Close();
                client = new TcpClient();
                Thread.Sleep(200);
            }
        }
        Console.WriteLine("table stand-in connected to 127.0.0.1:" + port);
        NetworkStream s = client.GetStream();
        new Thread(() => { while (Console.ReadLine() != null) Send(s, id, cnt); }) { IsBackground = true }.Start();
        Send(s, id, cnt);
        // Stays until the program closes the connection.
        byte[] buf = new byte[1024];
        try
        {
            while (s.Read(buf, 0, buf.Length) > 0)
            {
            }
        }
        catch (System.IO.IOException)
        {
        }
        Console.WriteLine("closed by the program");
    }

    static void Send(NetworkStream s, byte[] id, byte[] cnt)
    {
        int total = cnt[0] + cnt[1] + cnt[2] + cnt[3];
        // The full wall: four of each of the 34 tiles, then the flowers, as many as the counts hold.
        List<byte> wall = new List<byte>();
        for (int i = 0; wall.Count < total && i < 34 * 4 + 8; i++)
        {
            wall.Add(codes[i < 34 * 4 ? i / 4 : 34 + i - 34 * 4]);
        }
        if (wall.Count < total)
        {
            Console.WriteLine("counts " + total + " are more than a full wall of " + wall.Count);
            return;
        }
        for (int i = wall.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            byte t = wall[i];
            wall[i] = wall[j];
            wall[j] = t;
        }
        List<byte> frame = new List<byte> { 0xAA, 0x13, 0x00 };
        frame.AddRange(id);
        frame.Add(0xFF);
        frame.AddRange(cnt);
        int pos = 0;
        for (int dir = 0; dir < 4; dir++)
        {
            // Each block holds 40 codes: the direction's tiles, then zero bytes.
            for (int k = 0; k < 40; k++)
            {
                frame.Add(k < cnt[dir] ? wall[pos++] : (byte)0);
            }
        }
        byte xor = 0;
        foreach (byte b in frame) xor ^= b;
        frame.Add(xor);
        s.Write(frame.ToArray(), 0, frame.Count);
        Console.WriteLine("sent a wall of " + total + " tiles (E S W N): " + string.Join(" ", wall));
    }
}
