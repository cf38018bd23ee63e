// Stand-in for the relay of the table's light and card counts that LightSystem and NetCardCnt ask
// (TCP, port 8100; the program reaches it through set.json's Product.Server). It sends its prompt,
// keeps per product ID the light state and the last counts set, and answers light (0D -> 0E), set
// counts (09 -> 0A) and query counts (0B -> 0C) from them. Usage: Relay.exe [port]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Relay
{
    static readonly Dictionary<string, byte> light = new Dictionary<string, byte>();
    static readonly Dictionary<string, byte[]> counts = new Dictionary<string, byte[]>();

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8100;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("relay stand-in on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream s = client.GetStream())
        {
            try
            {
                // The prompt: AA DD 00 02 | 8 bytes | F5 88 07
                Send(s, new byte[] { 0xAA, 0xDD, 0x00, 0x02 }, new byte[8], null);
                while (true)
                {
                    byte[] head = Read(s, 12);
                    if (head[0] != 0xBB || head[1] != 0xCC || head[2] != 0)
                    {
                        Console.WriteLine("bad frame " + BitConverter.ToString(head));
                        return;
                    }
                    byte[] user = new byte[8];
                    Array.Copy(head, 4, user, 0, 8);
                    string id = Encoding.ASCII.GetString(user);
                    // Each frame is BB CC 00 type | ID | its body | F5 88 07.
                    byte[] body = Read(s, head[3] == 0x0D ? 1 : head[3] == 0x09 ? 4 : 0);
                    byte[] tail = Read(s, 3);
                    if (tail[0] != 0xF5 || tail[1] != 0x88 || tail[2] != 0x07)
                    {
                        Console.WriteLine("bad trailer " + BitConverter.ToString(tail));
                        return;
                    }
                    lock (light)
                    {
                        switch (head[3])
                        {
                            case 0x03:
                                Console.WriteLine(id + ": registered");
                                break;
                            case 0x0D:
                                light[id] = body[0];
                                Console.WriteLine(id + ": light " + (body[0] == 0x11 ? "on" : "off"));
                                Send(s, new byte[] { 0xBB, 0xCC, 0x00, 0x0E }, user, null);
                                break;
                            case 0x09:
                                counts[id] = body;
                                Console.WriteLine(id + ": counts set " + string.Join(" ", body));
                                Send(s, new byte[] { 0xBB, 0xCC, 0x00, 0x0A }, user, null);
                                break;
                            case 0x0B:
                                // An ID with no counts set yet has the full wall, 34 a seat (gear 3).
                                byte[] cnt;
                                if (!counts.TryGetValue(id, out cnt)) cnt = new byte[] { 34, 34, 34, 34 };
                                Console.WriteLine(id + ": counts queried, " + string.Join(" ", cnt));
                                Send(s, new byte[] { 0xBB, 0xCC, 0x00, 0x0C }, user, cnt);
                                break;
                            default:
                                Console.WriteLine(id + ": unknown frame type " + head[3]);
                                return;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
        }
    }

    // One frame per write: head | ID | body | F5 88 07
    static void Send(Stream s, byte[] head, byte[] user, byte[] body)
    {
        MemoryStream m = new MemoryStream();
        m.Write(head, 0, head.Length);
        m.Write(user, 0, user.Length);
        if (body != null) m.Write(body, 0, body.Length);
        m.Write(new byte[] { 0xF5, 0x88, 0x07 }, 0, 3);
        s.Write(m.ToArray(), 0, (int)m.Length);
    }

    static byte[] Read(Stream s, int n)
    {
        byte[] b = new byte[n];
        for (int got = 0, r; got < n; got += r)
        {
            r = s.Read(b, got, n - got);
            if (r == 0) throw new EndOfStreamException();
        }
        return b;
    }
}
