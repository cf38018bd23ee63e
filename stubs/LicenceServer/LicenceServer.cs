// Stand-in for the licence server that CheckProduct asks (TCP, port 8125; the program reaches it
// through set.json's Product.Server). It reads and decrypts the request, logs the product ID and
// always refuses: its reply is well formed but never carries the token the client accepts, so
// CheckProduct ends in netState 13. Usage: LicenceServer.exe [port]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

static class LicenceServer
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8125;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("licence server stand-in on 127.0.0.1:" + port + " (refuses every request)");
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
                while (true)
                {
                    byte[] head = Read(s, 4);
                    if (head[0] != 0xF1 || head[1] != 0x55 || head[2] != 0)
                    {
                        Console.WriteLine("bad frame " + BitConverter.ToString(head));
                        return;
                    }
                    if (head[3] == 0x03)
                    {
                        Console.WriteLine("test frame F1 55 00 03");
                        continue;
                    }
                    if (head[3] != 0x01)
                    {
                        Console.WriteLine("unknown frame type " + head[3]);
                        return;
                    }
                    // F1 55 00 01 | L1 | DES(ID) | FF FF | L2 | DES(ACT)
                    string id = Decrypt(Read(s, Read(s, 1)[0]), "SEND_KEY");
                    Read(s, 2);
                    string act = Decrypt(Read(s, Read(s, 1)[0]), "SEND_KEY");
                    Console.WriteLine("request: product ID \"" + id + "\", activation of " + act.Length + " characters: refused");
                    // F1 55 00 02 | L1 | DES(token) | FF FF | L2 | DES(date)
                    MemoryStream reply = new MemoryStream();
                    reply.Write(new byte[] { 0xF1, 0x55, 0x00, 0x02 }, 0, 4);
                    Field(reply, Encrypt("REFUSED", "RECV_KEY"));
                    reply.Write(new byte[] { 0xFF, 0xFF }, 0, 2);
                    Field(reply, Encrypt(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "RECV_KEY"));
                    s.Write(reply.ToArray(), 0, (int)reply.Length);
                }
            }
            catch (IOException)
            {
            }
        }
    }

    static void Field(MemoryStream m, byte[] data)
    {
        m.WriteByte((byte)data.Length);
        m.Write(data, 0, data.Length);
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

    // DES-CBC, PKCS7, the key's 8 UTF-8 bytes, a zero IV: as CheckProduct.Encrypt/Decrypt.
    static SymmetricAlgorithm Des(string key)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = Encoding.UTF8.GetBytes(key);
        des.IV = new byte[8];
        return des;
    }

    static string Decrypt(byte[] data, string key)
    {
        return Encoding.UTF8.GetString(Des(key).CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
    }

    static byte[] Encrypt(string text, string key)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        return Des(key).CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
    }
}
