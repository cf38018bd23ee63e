/*
 * Runs a short TCP exchange with the product server that either reads or writes a four-byte
 * card-count setting, driven by the game context's netState. When netState becomes a search or set
 * state, Execute connects and starts a background thread in Received. That thread waits for a
 * registration packet, answers it, then sends either a set request built from the current gear or
 * a search request. Replies go through analysis_data, which either marks the set as done or maps
 * the returned counts back to a gear code through change_gear. The close states make Execute stop
 * the thread and release the socket, and socketSend is shared by both threads, with null meaning
 * no open connection.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using Entitas;
using UnityEngine;

/// <summary>
/// Entitas calls Execute once per batch of netState changes that pass Filter. The result states
/// this class writes (SET_CARD_OK, CARD_SEARCH_OK, CARD_SEARCH_CLOSE_FINISH, NULL) fail Filter, so
/// writing them never starts another exchange.
/// </summary>
public class NetCardCnt : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _context1;

    /// <summary>
    /// Holds the open connection or null. Execute sets it, both Execute and the receive thread
    /// clear it, and every send and parse method checks it for null before use.
    /// </summary>
    private Socket socketSend;
    /// <summary>
    /// Runs Received. A new thread is started after each successful connect and is aborted when a
    /// close state arrives while a connection is open.
    /// </summary>
    private Thread c_thread;
    public NetCardCnt(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _context1 = contexts;

    }
    /// <summary>
    /// Fires on every add or replace of the netState component, whatever its value; Filter then
    /// narrows the batch.
    /// </summary>
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.NetState);
    }

    /// <summary>
    /// Lets through only the two search states and the three set states. Any other netState value
    /// reaching the collector is dropped here.
    /// </summary>
    protected override bool Filter(GameEntity entity)
    {
        if (entity.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH || entity.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH_CLOSE)
        {
            return true;
        }
        if (entity.netState.value == ConstData.GAME_STATE_NET_SET_CARD)
        {
            return true;
        }
        if (entity.netState.value == ConstData.GAME_STATE_NET_SET_CARD_CLOSE)
        {
            return true;
        }
        if (entity.netState.value == ConstData.GAME_STATE_NET_SET_CARD_EXIT)
        {
            return true;
        }
        return false;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // The branch is chosen from the context's unique netState at run time, not from the
        // collected entities, so a batch with several changes is handled once using the current
        // value.
        if (_context.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH_CLOSE || _context.netState.value == ConstData.GAME_STATE_NET_SET_CARD_CLOSE || _context.netState.value == ConstData.GAME_STATE_NET_SET_CARD_EXIT)
        {

            // With no open connection, a close state does nothing and netState keeps the close
            // value.
            if (socketSend != null)
            {
                // The receive thread is stopped first, then the socket is shut down in both
                // directions and released. It is set to null so the send and parse methods treat
                // the connection as gone.
                c_thread.Abort();
                socketSend.Shutdown(SocketShutdown.Both);
                socketSend.Close();
                socketSend = null;
                // A search close reports CARD_SEARCH_CLOSE_FINISH, while a set close or a set exit
                // both report NULL.
                if (_context.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH_CLOSE)
                {
                    _context.ReplaceNetState(ConstData.GAME_STATE_NET_CARD_SEARCH_CLOSE_FINISH);
                }
                else
                {
                    _context.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
                }
            }
            return;
        }
        // Every outgoing packet carries the product id as eight ASCII bytes. A missing or
        // wrong-length id stops here with no connection, and netState keeps its search or set
        // value.
        if (get_user() == null)
        {
            Debug.Log("NetCardCnt user error!!!");
            return;
        }
        try
        {
           
            int port = 8100;
            // IPAddress.Parse accepts only a literal address, not a host name. A name or bad text
            // throws, and the catch below handles it.
            string ip = ParamService.Instance.Get_Set().Product.Server;

            socketSend = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            // Connect blocks the calling thread until the server accepts or the attempt fails.
            socketSend.Connect(endPoint);
            Debug.Log("连接成功!");

            c_thread = new Thread(Received);
            // As a background thread it does not keep the process alive on exit.
            c_thread.IsBackground = true;
            c_thread.Start();
        }
        catch
        {
            // Any failure while parsing, connecting or starting the thread lands here. A partly
            // created socket is closed and netState is reset to NULL.
            Debug.Log("连接错误!!!");
            if (socketSend != null)
            {
                socketSend.Close();
                socketSend = null;
            }
            _context.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
        }
    }

    /// <summary>
    /// Receive loop on the background thread. Each packet is three header bytes, a type byte at
    /// index 3, an eight-byte product id at indexes 4 to 11, an optional payload, and the three
    /// fixed bytes F5 88 07. All state changes made from here happen on this thread.
    /// </summary>
    private void Received(object o)
    {
        while (true)
        {
            try
            {
                // 1024 * 1024 * 3 = 3,145,728 bytes are allocated on every pass. Whatever one
                // Receive call returns is parsed as a single packet starting at index 0.
                byte[] buffer = new byte[1024 * 1024 * 3];
                int num = socketSend.Receive(buffer);

                // Receive returns 0 when the server closes its side, which ends the loop normally.
                if (num == 0)
                {
                    break;
                }
                // Builds a hex dump for the log with two uppercase digits per byte, so 0xAA
                // becomes "AA".
                string str = "";
                for (int i = 0; i < num; i++)
                {
                    str += buffer[i].ToString("X2");
                }
                Debug.Log("客户端打印：" + str);
                if ((buffer[0] == 0xaa) && (buffer[1] == 0xdd) && (buffer[2] == 0x00))
                {
                    // Type 0x02 is the server's registration packet. register_client answers it,
                    // and only then is the real request sent.
                    if (buffer[3] == 0x02)
                    {
                        register_client(buffer);
                        // The request sent depends on netState at the moment the registration
                        // arrives: set sends the gear's card counts, search asks for the stored
                        // counts. Any other state sends nothing more.
                        if (_context.netState.value == ConstData.GAME_STATE_NET_SET_CARD)
                        {
                            send_set_card();
                        }
                        else if (_context.netState.value == ConstData.GAME_STATE_NET_CARD_SEARCH)
                        {
                            send_search_card();
                        }
                    }
                    else
                    {
                        Debug.Log("收到错误数据包1!!!");
                    }
                }
                else if ((buffer[0] == 0xbb) && (buffer[1] == 0xcc) && (buffer[2] == 0x00))
                {
                    // The same three-byte header that this side uses for its own packets.
                    // analysis_data dispatches on the type byte.
                    analysis_data(buffer);
                }
                else
                {
                    Debug.Log("收到错误数据包2!!!");
                }

            }
            catch
            {
                // Any exception, whether from Receive or from parsing a short packet, ends the
                // loop and falls through to the cleanup below.
                break;
            }
        }
        Debug.Log("---------NetCardCnt-----Received---CLOSE-----");
        // Shared cleanup after the server closes or an error occurs. It releases the socket,
        // clears the field and resets netState to NULL.
        socketSend.Shutdown(SocketShutdown.Both);
        socketSend.Close();
        socketSend = null;
        _context.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
    }
    /// <summary>
    /// Checks that the registration packet ends with the trailer at offset 12, then sends back a
    /// 15-byte reply: BB CC 00, type 03, the eight product-id bytes, and F5 88 07.
    /// </summary>
    void register_client(byte[] t_buffer)
    {

        if (socketSend == null)
        {
            return;
        }
        int i;
        int len1 = 4;
        byte[] product_id = new byte[8];
        // The copy moves the read offset from 4 to 12, where the trailer must begin.
        for (i = 0; i < 8; i++)
        {
            product_id[i] = t_buffer[len1++];
        }

        // On a trailer mismatch no reply is sent. The receive loop keeps waiting, but Received
        // still goes on to send the set or search request.
        if ((t_buffer[len1] != (byte)0Xf5) || (t_buffer[len1 + 1] != (byte)0X88) || (t_buffer[len1 + 2] != (byte)7))
        {
            Debug.Log("客户端注册错误!!!");
            return;
        }

        // A 200-byte scratch buffer is filled and then trimmed to the exact length. The reply here
        // comes to len = 15.
        byte[] buffer = new byte[200];

        int len = 0;
        buffer[len++] = 0xbb;
        buffer[len++] = 0xcc;
        buffer[len++] = 0x00;
        buffer[len++] = 0x03;
        byte[] user = get_user();
        for (i = 0; i < 8; i++)
        {
            buffer[len++] = user[i];
        }

        buffer[len++] = 0xf5;
        buffer[len++] = 0x88;
        buffer[len++] = 0x07;
        byte[] send_data = new byte[len];
        for (i = 0; i < len; i++)
        {
            send_data[i] = buffer[i];
        }
        string str = "";
        for (i = 0; i < len; i++)
        {
            str += send_data[i].ToString("X2");
        }
        Debug.Log("send_search:" + str);
        socketSend.Send(send_data);
    }
    /// <summary>
    /// Sends a 19-byte packet of type 09: header, eight product-id bytes, four card counts and
    /// trailer. For gear 9 the count bytes are 24, 24, 24, 0, and the server answers with type
    /// 0x0a.
    /// </summary>
    void send_set_card()
    {
        if (socketSend == null)
        {
            return;
        }
        int i;
        int gear = _context.gear.gear;
        byte[] card_cnt = get_card_cnt(gear);
        // A gear code missing from get_card_cnt sends nothing, and netState stays at the set
        // state.
        if (card_cnt == null)
        {
            return;
        }
        byte[] user = get_user();
        byte[] buffer = new byte[200];
        int len = 0;
        buffer[len++] = 0xbb;
        buffer[len++] = 0xcc;
        buffer[len++] = 0x00;
        buffer[len++] = 0x09;

        for (i = 0; i < 8; i++)
        {
            buffer[len++] = user[i];
        }

        for (i = 0; i < 4; i++)
        {
            buffer[len++] = card_cnt[i];
        }
        buffer[len++] = 0xf5;
        buffer[len++] = 0x88;
        buffer[len++] = 0x07;
        byte[] send_data = new byte[len];
        for (i = 0; i < len; i++)
        {
            send_data[i] = buffer[i];
        }
        string str = "";
        for (i = 0; i < len; i++)
        {
            str += send_data[i].ToString("X2");
        }
        Debug.Log("send set card:" + str);
        socketSend.Send(send_data);
    }
    /// <summary>
    /// Sends a 15-byte packet of type 0B with no payload. The server answers with type 0x0c, which
    /// carries the stored counts.
    /// </summary>
    void send_search_card()
    {
        if (socketSend == null)
        {
            return;
        }

        int i;
        byte[] user = get_user();

        byte[] buffer = new byte[200];
        int len = 0;
        buffer[len++] = 0xbb;
        buffer[len++] = 0xcc;
        buffer[len++] = 0x00;
        buffer[len++] = 0x0b;

        for (i = 0; i < 8; i++)
        {
            buffer[len++] = user[i];
        }

        buffer[len++] = 0xf5;
        buffer[len++] = 0x88;
        buffer[len++] = 0x07;
        byte[] send_data = new byte[len];
        for (i = 0; i < len; i++)
        {
            send_data[i] = buffer[i];
        }
        string str = "";
        for (i = 0; i < len; i++)
        {
            str += send_data[i].ToString("X2");
        }
        Debug.Log("send set card:" + str);
        socketSend.Send(send_data);
    }
    /// <summary>
    /// Returns the ASCII bytes of the configured product id, or null unless it is exactly eight
    /// characters long. These bytes fill the id field of every outgoing packet.
    /// </summary>
    byte[] get_user()
    {
        byte[] user = new byte[8];
        string str = ParamService.Instance.Get_Product_ID();

        if (str.Length != 8)
        {
            return null;
        }
        return Encoding.ASCII.GetBytes(str);

    }
    /// <summary>
    /// Type 0x0a is the answer to a set request and 0x0c is the answer to a search. Any other type
    /// byte is ignored without a log entry.
    /// </summary>
    void analysis_data(byte[] buffer)
    {
        if (socketSend == null)
        {
            return;
        }
        switch (buffer[3])
        {
            case 0x0a:
                set_card_ok(buffer);
                break;
            case 0x0c:
                get_card_net(buffer);
                break;
        }
    }
    /// <summary>
    /// The set answer carries only the id at offsets 4 to 11 and the trailer at 12 to 14. The id is
    /// read only to reach the trailer, and a matching trailer moves netState to SET_CARD_OK.
    /// </summary>
    void set_card_ok(byte[] buffer)
    {
        int i;
        int len1 = 4;
        byte[] product_id = new byte[8];
        byte[] card_cnt = new byte[4];
        for (i = 0; i < 8; i++)
        {
            product_id[i] = buffer[len1++];

        }

        if ((buffer[len1] != (byte)0Xf5) || (buffer[len1 + 1] != (byte)0X88) || (buffer[len1 + 2] != (byte)7))
        {
            Debug.Log("客户端得到设置张数指令错误!!!");
            return;
        }
        _context.ReplaceNetState(ConstData.GAME_STATE_NET_SET_CARD_OK);
    }
    /// <summary>
    /// The search answer holds the id at offsets 4 to 11, four counts at 12 to 15 and the trailer
    /// at 16 to 18. The counts are used only if the trailer and the id both check out.
    /// </summary>
    void get_card_net(byte[] buffer)
    {
        int i;
        int len1 = 4;
        byte[] product_id = new byte[8];
        byte[] card_cnt = new byte[4];
        for (i = 0; i < 8; i++)
        {
            product_id[i] = buffer[len1++];
        }
        for (i = 0; i < 4; i++)
        {
            card_cnt[i] = buffer[len1++];

        }

        if ((buffer[len1] != (byte)0Xf5) || (buffer[len1 + 1] != (byte)0X88) || (buffer[len1 + 2] != (byte)7))
        {
            Debug.Log("客户端得到张数指令错误!!!");
            return;
        }
        string card_str = "";
        for (i = 0; i < 4; i++)
        {
            card_str += (card_cnt[i]).ToString() + ",";
        }
        // The eight id bytes are decoded and compared with the configured id string. A different
        // id leaves the gear and netState unchanged.
        string user = Encoding.UTF8.GetString(product_id, 0, 8);
        Debug.Log("search_card_cnt user:" + user + ",card_cnt:" + card_str);
        if (user != ParamService.Instance.Get_Product_ID())
        {
            Debug.Log("客户端得到张数中用户名错误!!!");
            return;
        }
        change_gear(card_cnt);
    }
    /// <summary>
    /// Reverses get_card_cnt by mapping a four-count pattern back to its gear code. For example,
    /// 26, 28, 26, 28 gives 7 and 28, 26, 28, 26 gives 39. Each of the 25 patterns is distinct, so
    /// the first match is the only match.
    /// </summary>
    void change_gear(byte[] card_cnt)
    {
        int gear = -1;
        if ((card_cnt[0] == 34) && (card_cnt[1] == 34) && (card_cnt[2] == 34) && (card_cnt[3] == 34))
        {
            gear = 3;
        }
        else if ((card_cnt[0] == 26) && (card_cnt[1] == 28) && (card_cnt[2] == 26) && (card_cnt[3] == 28))
        {
            gear = 7;
        }
        else if ((card_cnt[0] == 28) && (card_cnt[1] == 26) && (card_cnt[2] == 28) && (card_cnt[3] == 26))
        {
            gear = 39;
        }
        else if ((card_cnt[0] == 32) && (card_cnt[1] == 32) && (card_cnt[2] == 32) && (card_cnt[3] == 32))
        {
            gear = 4;
        }
        else if ((card_cnt[0] == 30) && (card_cnt[1] == 30) && (card_cnt[2] == 30) && (card_cnt[3] == 30))
        {
            gear = 5;
        }
        else if ((card_cnt[0] == 28) && (card_cnt[1] == 28) && (card_cnt[2] == 28) && (card_cnt[3] == 28))
        {
            gear = 6;
        }
        else if ((card_cnt[0] == 26) && (card_cnt[1] == 26) && (card_cnt[2] == 26) && (card_cnt[3] == 26))
        {
            gear = 27;
        }
        else if ((card_cnt[0] == 24) && (card_cnt[1] == 26) && (card_cnt[2] == 24) && (card_cnt[3] == 26))
        {
            gear = 8;
        }
        else if ((card_cnt[0] == 24) && (card_cnt[1] == 24) && (card_cnt[2] == 24) && (card_cnt[3] == 0))
        {
            gear = 9;
        }
        else if ((card_cnt[0] == 18) && (card_cnt[1] == 18) && (card_cnt[2] == 18) && (card_cnt[3] == 18))
        {
            gear = 19;
        }
        else if ((card_cnt[0] == 28) && (card_cnt[1] == 28) && (card_cnt[2] == 28) && (card_cnt[3] == 0))
        {
            gear = 14;
        }
        else if ((card_cnt[0] == 20) && (card_cnt[1] == 22) && (card_cnt[2] == 20) && (card_cnt[3] == 22))
        {
            gear = 16;
        }
        else if ((card_cnt[0] == 28) && (card_cnt[1] == 30) && (card_cnt[2] == 28) && (card_cnt[3] == 30))
        {
            gear = 12;
        }
        else if ((card_cnt[0] == 28) && (card_cnt[1] == 28) && (card_cnt[2] == 28) && (card_cnt[3] == 26))
        {
            gear = 13;
        }
        else if ((card_cnt[0] == 24) && (card_cnt[1] == 20) && (card_cnt[2] == 20) && (card_cnt[3] == 20))
        {
            gear = 15;
        }
        else if ((card_cnt[0] == 32) && (card_cnt[1] == 34) && (card_cnt[2] == 32) && (card_cnt[3] == 34))
        {
            gear = 23;
        }
        else if ((card_cnt[0] == 32) && (card_cnt[1] == 32) && (card_cnt[2] == 32) && (card_cnt[3] == 0))
        {
            gear = 24;
        }
        else if ((card_cnt[0] == 30) && (card_cnt[1] == 32) && (card_cnt[2] == 30) && (card_cnt[3] == 32))
        {
            gear = 25;
        }
        else if ((card_cnt[0] == 32) && (card_cnt[1] == 32) && (card_cnt[2] == 32) && (card_cnt[3] == 30))
        {
            gear = 26;
        }
        else if ((card_cnt[0] == 26) && (card_cnt[1] == 26) && (card_cnt[2] == 26) && (card_cnt[3] == 24))
        {
            gear = 28;
        }
        else if ((card_cnt[0] == 24) && (card_cnt[1] == 24) && (card_cnt[2] == 24) && (card_cnt[3] == 24))
        {
            gear = 29;
        }
        else if ((card_cnt[0] == 34) && (card_cnt[1] == 34) && (card_cnt[2] == 34) && (card_cnt[3] == 6))
        {
            gear = 38;
        }
        else if ((card_cnt[0] == 22) && (card_cnt[1] == 20) && (card_cnt[2] == 22) && (card_cnt[3] == 20))
        {
            gear = 18;
        }
        else if ((card_cnt[0] == 34) && (card_cnt[1] == 36) && (card_cnt[2] == 34) && (card_cnt[3] == 36))
        {
            gear = 2;
        }
        else if ((card_cnt[0] == 36) && (card_cnt[1] == 36) && (card_cnt[2] == 36) && (card_cnt[3] == 36))
        {
            gear = 1;
        }

        // Only a recognised pattern reports CARD_SEARCH_OK. An unknown pattern leaves netState at
        // the search state.
        if (gear > 0)
        {
            _context.ReplaceNetState(ConstData.GAME_STATE_NET_CARD_SEARCH_OK);
        }
        Debug.Log("---net search---change_gear:" + gear);
        // The gear is replaced even when no pattern matched, in which case it becomes -1.
        _context.ReplaceGear(gear);
    }
    /// <summary>
    /// Maps a gear code to the four count bytes sent in a set request, covering the same 25 codes
    /// that change_gear recognises. Any other code returns null, and send_set_card then sends
    /// nothing. A code added here needs the matching pattern in change_gear, or a search of that
    /// setting would yield -1.
    /// </summary>
    byte[] get_card_cnt(int gear)
    {
        byte[] card_cnt = new byte[4];
        switch (gear)
        {
            case 1:
                {
                    card_cnt[0] = 36;
                    card_cnt[1] = 36;
                    card_cnt[2] = 36;
                    card_cnt[3] = 36;
                }
                break;
            case 2:
                {
                    card_cnt[0] = 34;
                    card_cnt[1] = 36;
                    card_cnt[2] = 34;
                    card_cnt[3] = 36;
                }
                break;
            case 3:
                {
                    card_cnt[0] = 34;
                    card_cnt[1] = 34;
                    card_cnt[2] = 34;
                    card_cnt[3] = 34;
                }
                break;
            case 4:
                {
                    card_cnt[0] = 32;
                    card_cnt[1] = 32;
                    card_cnt[2] = 32;
                    card_cnt[3] = 32;
                }
                break;
            case 5:
                {
                    card_cnt[0] = 30;
                    card_cnt[1] = 30;
                    card_cnt[2] = 30;
                    card_cnt[3] = 30;
                }
                break;
            case 6:
                {
                    card_cnt[0] = 28;
                    card_cnt[1] = 28;
                    card_cnt[2] = 28;
                    card_cnt[3] = 28;
                }
                break;
            case 7:
                {
                    card_cnt[0] = 26;
                    card_cnt[1] = 28;
                    card_cnt[2] = 26;
                    card_cnt[3] = 28;
                }
                break;
            case 8:
                {
                    card_cnt[0] = 24;
                    card_cnt[1] = 26;
                    card_cnt[2] = 24;
                    card_cnt[3] = 26;
                }
                break;
            case 9:
                {
                    card_cnt[0] = 24;
                    card_cnt[1] = 24;
                    card_cnt[2] = 24;
                    card_cnt[3] = 0;
                }
                break;
            case 12:
                {
                    card_cnt[0] = 28;
                    card_cnt[1] = 30;
                    card_cnt[2] = 28;
                    card_cnt[3] = 30;
                }
                break;
            case 13:
                {
                    card_cnt[0] = 28;
                    card_cnt[1] = 28;
                    card_cnt[2] = 28;
                    card_cnt[3] = 26;
                }
                break;
            case 14:
                {
                    card_cnt[0] = 28;
                    card_cnt[1] = 28;
                    card_cnt[2] = 28;
                    card_cnt[3] = 0;
                }
                break;
            case 15:
                {
                    card_cnt[0] = 24;
                    card_cnt[1] = 20;
                    card_cnt[2] = 20;
                    card_cnt[3] = 20;
                }
                break;
            case 16:
                {
                    card_cnt[0] = 20;
                    card_cnt[1] = 22;
                    card_cnt[2] = 20;
                    card_cnt[3] = 22;
                }
                break;
            case 18:
                {
                    card_cnt[0] = 22;
                    card_cnt[1] = 20;
                    card_cnt[2] = 22;
                    card_cnt[3] = 20;
                }
                break;
            case 19:
                {
                    card_cnt[0] = 18;
                    card_cnt[1] = 18;
                    card_cnt[2] = 18;
                    card_cnt[3] = 18;
                }
                break;
            case 23:
                {
                    card_cnt[0] = 32;
                    card_cnt[1] = 34;
                    card_cnt[2] = 32;
                    card_cnt[3] = 34;
                }
                break;
            case 24:
                {
                    card_cnt[0] = 32;
                    card_cnt[1] = 32;
                    card_cnt[2] = 32;
                    card_cnt[3] = 0;
                }
                break;
            case 25:
                {
                    card_cnt[0] = 30;
                    card_cnt[1] = 32;
                    card_cnt[2] = 30;
                    card_cnt[3] = 32;
                }
                break;
            case 26:
                {
                    card_cnt[0] = 32;
                    card_cnt[1] = 32;
                    card_cnt[2] = 32;
                    card_cnt[3] = 30;
                }
                break;
            case 27:
                {
                    card_cnt[0] = 26;
                    card_cnt[1] = 26;
                    card_cnt[2] = 26;
                    card_cnt[3] = 26;
                }
                break;
            case 28:
                {
                    card_cnt[0] = 26;
                    card_cnt[1] = 26;
                    card_cnt[2] = 26;
                    card_cnt[3] = 24;
                }
                break;
            case 29:
                {
                    card_cnt[0] = 24;
                    card_cnt[1] = 24;
                    card_cnt[2] = 24;
                    card_cnt[3] = 24;
                }
                break;
            case 38:
                {
                    card_cnt[0] = 34;
                    card_cnt[1] = 34;
                    card_cnt[2] = 34;
                    card_cnt[3] = 6;
                }
                break;
            case 39:
                {
                    card_cnt[0] = 28;
                    card_cnt[1] = 26;
                    card_cnt[2] = 28;
                    card_cnt[3] = 26;
                }
                break;
            default:
                {
                    card_cnt = null;
                }
                break;
        }

        return card_cnt;
    }
}
