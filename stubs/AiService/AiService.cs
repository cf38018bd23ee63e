// Stand-in for the AI service that GameBtnSetView.http_post asks (HTTP POST
// http://ai-service.example/Ai, form fields DecisionType, HardCard, CardWall). The program reaches
// it as its HTTP proxy: start the program with http_proxy=http://127.0.0.1:<port>. It answers each
// POST with the fields it got, as JSON. Usage: AiService.exe [port]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class AiService
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 80;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("AI service stand-in on 127.0.0.1:" + port);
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
                // The request line and headers, up to the blank line.
                StringBuilder head = new StringBuilder();
                while (!head.ToString().EndsWith("\r\n\r\n"))
                {
                    int b = s.ReadByte();
                    if (b < 0) return;
                    head.Append((char)b);
                }
                string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                int length = 0;
                foreach (string line in lines)
                {
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(line.Substring(15).Trim());
                    if (line.Equals("Expect: 100-continue", StringComparison.OrdinalIgnoreCase))
                        s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                }
                byte[] body = new byte[length];
                for (int got = 0, r; got < length; got += r)
                {
                    r = s.Read(body, got, length - got);
                    if (r == 0) return;
                }
                List<string> fields = new List<string>();
                foreach (string pair in Encoding.UTF8.GetString(body).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    fields.Add("\"" + Unescape(kv[0]) + "\":\"" + (kv.Length > 1 ? Unescape(kv[1]) : "") + "\"");
                }
                string answer = "{" + string.Join(",", fields) + "}";
                Console.WriteLine(lines[0] + " " + answer);
                byte[] reply = Encoding.UTF8.GetBytes(answer);
                byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                    + reply.Length + "\r\nConnection: close\r\n\r\n");
                s.Write(header, 0, header.Length);
                s.Write(reply, 0, reply.Length);
            }
            catch (IOException)
            {
            }
        }
    }

    static string Unescape(string s)
    {
        return Uri.UnescapeDataString(s.Replace('+', ' ')).Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
}
