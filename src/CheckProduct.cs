/*
 * Checks the product against a remote server over TCP whenever the game entity's net state becomes
 * the check-product value. Execute connects a socket to the configured host, starts a background
 * receive loop, then sends one framed request that carries the DES-encrypted product ID and ACT
 * strings. The receive loop parses each reply with AnalysisNetData. Once a reply yields a verdict,
 * the loop writes the OK or FALSE net state and closes the socket. The socketSend and c_thread
 * fields are shared between Execute on the calling thread and that background loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Entitas;
using UnityEngine;

public sealed class CheckProduct : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;

    public CheckProduct(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.NetState);
    }

    protected override bool Filter(GameEntity entity)
    {
        // Only the check-product value triggers a run, so the OK and FALSE states written later by
        // Received do not start another check.
        return entity.netState.value == ConstData.GAME_STATE_NET_CHECK_PRODUCT;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        int port = 8125;
        Debug.Log(" CheckProduct wait server!");
        // IPAddress.Parse needs a literal IP address here and throws on a host name; the port is
        // fixed at 8125.
        string host = ParamService.Instance.Get_Set().Product.Server;
        //创建Socket
        socketSend = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        //连接服务器
        IPEndPoint point = new IPEndPoint(IPAddress.Parse(host), port);
        // Connect blocks the caller until the connection is made and throws if it fails; nothing
        // here catches it, so the receiver and send steps are then skipped.
        socketSend.Connect(point);

        Debug.Log("连接成功!");
        // The receiver runs as a background thread, so it does not keep the process alive when the
        // game exits.
        c_thread = new Thread(Received);
        c_thread.IsBackground = true;
        c_thread.Start();

        do_send();

    }



    /// <summary>
    /// Builds the request frame: the bytes F1 55 00 01, a one-byte length and the encrypted ID
    /// bytes, then FF FF, then a one-byte length and the encrypted ACT bytes. Encrypt returns
    /// Base64, which is decoded back to raw cipher bytes before they are copied. For example, a
    /// 6-byte ID and a 10-byte ACT encrypt to 8 and 16 bytes, giving a frame of 4+1+8+2+1+16 = 32
    /// bytes.
    /// </summary>
    private void do_send()
    {
        // The 1000-byte array is only scratch space; only the first idx bytes are copied out and
        // sent.
        byte[] sendBuffer = new byte[1000];
        sendBuffer[0] = 0xF1;
        sendBuffer[1] = 0x55;

        sendBuffer[2] = 0;
        sendBuffer[3] = 1;

        string user = ParamService.Instance.Get_Product_ID();
        string pwd = ParamService.Instance.Get_Product_ACT();
        byte[] byteData = Convert.FromBase64String(Encrypt(user, "SEND_KEY"));

        int length = byteData.Length;

        // Only the low byte of the length is stored, and the reply parser reads its lengths the
        // same way.
        sendBuffer[4] = (byte)(length & 0xff);
        int idx = 5;
        for (int i = 0; i < byteData.Length; i++)
        {
            sendBuffer[idx++] = (byte)byteData[i];
        }
        string salt = Encrypt(pwd, "SEND_KEY");
        sendBuffer[idx++] = 0xff;
        sendBuffer[idx++] = 0xff;
        byteData = Convert.FromBase64String(salt);



        sendBuffer[idx++] = (byte)(byteData.Length & 0xff);

        for (int i = 0; i < byteData.Length; i++)
        {
            sendBuffer[idx++] = (byte)byteData[i];
        }

        byte[] buf_send = new byte[idx];
        for (int i = 0; i < idx; i++)
        {
            buf_send[i] = sendBuffer[i];
        }


        bt_send(buf_send);
    }

    /// <summary>
    /// Reverses Encrypt for server replies. The key text is padded with spaces to 8 characters, and
    /// its UTF-8 bytes become the DES key. The static key field is the IV. The Base64 input is
    /// decoded, run through a decryptor and read back as UTF-8. Bad padding or bad Base64 throws,
    /// and the caller must handle that.
    /// </summary>
    public static string Decrypt(string decryptString, string decryptKey)
    {
        decryptKey = decryptKey.PadRight(8, ' ');
        byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(decryptKey);
        byte[] rgbIV = key;
        byte[] inputByteArray = Convert.FromBase64String(decryptString);
        System.Security.Cryptography.DESCryptoServiceProvider DCSP = new System.Security.Cryptography.DESCryptoServiceProvider();
        System.IO.MemoryStream mStream = new System.IO.MemoryStream();
        System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), System.Security.Cryptography.CryptoStreamMode.Write);
        cStream.Write(inputByteArray, 0, inputByteArray.Length);
        cStream.FlushFinalBlock();
        return System.Text.Encoding.UTF8.GetString(mStream.ToArray());
    }

    /// <summary>
    /// Pads the key text to 8 characters and uses its first 8 as the DES key, with the static key
    /// field as IV. It returns the cipher bytes as Base64. Under the provider's default CBC mode
    /// with PKCS7 padding, output length is the input length rounded up to the next multiple of 8,
    /// with a full extra block when the input is already a multiple of 8. For example, 5 bytes
    /// become 8 and 8 bytes become 16.
    /// </summary>
    public static string Encrypt(string encryptString, string encryptKey)
    {
        encryptKey = encryptKey.PadRight(8, ' ');
        byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
        byte[] rgbIV = key;
        byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(encryptString);
        System.Security.Cryptography.DESCryptoServiceProvider DCSP = new System.Security.Cryptography.DESCryptoServiceProvider();
        System.IO.MemoryStream mStream = new System.IO.MemoryStream();
        System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(mStream, DCSP.CreateEncryptor(rgbKey, rgbIV), System.Security.Cryptography.CryptoStreamMode.Write);
        cStream.Write(inputByteArray, 0, inputByteArray.Length);
        cStream.FlushFinalBlock();
        return Convert.ToBase64String(mStream.ToArray());
    }
    /// <summary>
    /// Serves as the IV for both Encrypt and Decrypt, so both directions and the server must share
    /// the same 8 bytes.
    /// </summary>
    static byte[] key = new byte[8];

    Socket socketSend;
    Thread c_thread;

    /// <summary>
    /// Sends only when the socket exists; any exception from Send is swallowed, so a failed send
    /// leaves the receive loop waiting with no error shown.
    /// </summary>
    void bt_send(byte[] buffer)
    {
        try
        {
            Debug.Log("client send!!!");
            if (socketSend != null)
            {
                Debug.Log("client send--ok-!!!");
                socketSend.Send(buffer);
            }
        }
        catch { }
    }

    /// <summary>
    /// Runs on the background thread. Each pass blocks on Receive into a new 3 MB buffer. A reply
    /// that AnalysisNetData rejects with -1 is ignored, and the loop waits for the next read. Any
    /// other result sets the net state and closes the socket. Exceptions, including parse and
    /// decrypt errors, are swallowed, and the loop tries again.
    /// </summary>
    void Received()
    {

        while (true)
        {
            try
            {

                byte[] buffer = new byte[1024 * 1024 * 3];
                int r = socketSend.Receive(buffer);

                // receive 为0 ，说明掉线
                if (r == 0)
                {
                    break;
                }
                string test = "";
                for (int i = 0; i < r; ++i)
                {
                    test += buffer[i].ToString("X2");
                }

                // The whole buffer is parsed and not just the r bytes read, so a reply must arrive
                // in a single Receive to be read correctly.
                int chk_result = AnalysisNetData(buffer);
                if (chk_result >= 0)
                {
                    // Only result 1, a fresh timestamp, counts as success; results 0, 2, 3 and 4
                    // all become FALSE.
                    if (chk_result == 1)
                    {
                        _context.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT_OK);
                    }
                    else
                    {
                        _context.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT_FALSE);
                    }

                    socketSend.Shutdown(SocketShutdown.Both);
                    socketSend.Close();
                    break;
                }

            }
            catch
            {
            }
        }

    }   //  Received

    /// <summary>
    /// Parses a reply with the same layout as the request but with type byte 02. It returns -1 for
    /// a wrong header, 2 or 3 when the FF separator is missing, and 4 when the first decrypted
    /// field differs from the expected literal. It returns 1 when the second field parses as a date
    /// less than 180 seconds before now, and 0 otherwise. The first field is decrypted before the
    /// separator is checked, so a bad first block throws instead of returning 2.
    /// </summary>
    private int AnalysisNetData(byte[] buffer)
    {
        if (buffer[0] != 0xf1)
        {
            return -1;
        }
        if (buffer[1] != 0x55)
        {
            return -1;
        }
        if (buffer[2] != 0)
        {
            return -1;
        }
        if (buffer[3] != 0x02)
        {
            return -1;
        }
        int idx = 4;

        int length = buffer[idx++];
        byte[] s0 = new byte[length];

        for (int i = 0; i < length; i++)
        {
            s0[i] = buffer[idx++];
        }
        string str1 = Convert.ToBase64String(s0);

        string str0 = Decrypt(str1, "RECV_KEY");

        // Each check post-increments idx, so after both checks idx points at the second length
        // byte.
        if (buffer[idx++] != 0xff) return 2;
        if (buffer[idx++] != 0xff) return 3;


        length = buffer[idx++];
        s0 = new byte[length];

        for (int i = 0; i < length; i++)
        {
            s0[i] = buffer[idx++];
        }
        str1 = Convert.ToBase64String(s0);

        string resultStr = Decrypt(str1, "RECV_KEY");


        if (str0 != "EXPECTED_TOKEN")
        {
            return 4;
        }

        // Convert.ToDateTime uses the current culture and throws on text it cannot parse; that
        // exception ends up in Received's catch.
        DateTime oldDate = Convert.ToDateTime(resultStr);
        DateTime newDate = DateTime.Now;

        TimeSpan ts = newDate.Subtract(oldDate);

        // Example: a server time of 10:00:00 and a local time of 10:02:00 give 120 s and return 1,
        // while 10:04:00 gives 240 s and returns 0. A server clock ahead of local time gives a
        // negative span, which is also below 180.
        if (ts.TotalSeconds < 180)
        {
            return 1;
        }
        return 0;
    }
}
