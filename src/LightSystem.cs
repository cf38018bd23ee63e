using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using Entitas;
using System.Text;
using DG.Tweening;

/// <summary>
/// Connects to the lighting controller over TCP when NetState becomes LIGHT_ON or LIGHT_OFF,
/// and drops the link on LIGHT_FINISH. A background thread handles the controller's frames and
/// writes the resulting NetState back.
/// </summary>
public class LightSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _context1;
    private Socket socketSend;
    private Thread c_thread;
    private byte[] device_id = new byte[6];

    public LightSystem(Contexts contexts) : base(contexts.game)
    {
        this._context = contexts.game;
        this._context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.NetState);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.netState.value == ConstData.GAME_STATE_NET_LIGHT_ON
                 || entity.netState.value == ConstData.GAME_STATE_NET_LIGHT_FINISH
                 || entity.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // This reads the unique NetState rather than the collected entities, so only the latest
        // value in a batch is acted on.
        if (this._context.netState.value == ConstData.GAME_STATE_NET_LIGHT_FINISH)
        {
            if (socketSend != null)
            {
                // LIGHT_FINISH only ends the link locally and sends no light-off frame. LIGHT_OFF
                // is the state that switches the light off.
                c_thread.Abort();
                socketSend.Shutdown(SocketShutdown.Both);
                socketSend.Close();
                socketSend = null;

                _context.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
            }
            else
            {
                _context.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
            }

            return;
        }

        // Each login or light-off request opens a new socket. The on or off command goes out only
        // after the controller's registration frame arrives on the receive thread.
        try
        {
            int port = 8100; //端口
            string host = ParamService.Instance.Get_Set().Product.Server; //IP

            // A link still open from an earlier request is ended before the new one replaces it.
            if (socketSend != null)
            {
                c_thread.Abort();
                socketSend.Close();
            }
            socketSend = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);  //创建Socket
            IPEndPoint ip_end_point = new IPEndPoint(IPAddress.Parse(host), port);  //服务器端口和IP

            socketSend.Connect(ip_end_point);  
            Debug.Log("连接成功!");

            c_thread = new Thread(new ParameterizedThreadStart(Received));
            c_thread.IsBackground = true;
            c_thread.Start();
        }
        catch
        {
            Debug.Log("连接错误!!!");
            // The socket that failed to connect is closed and cleared, so no later state finds it.
            if (socketSend != null)
            {
                socketSend.Close();
                socketSend = null;
            }
            // A failed connect turns LIGHT_ON into LIGHT_ON_ERROR and LIGHT_OFF into
            // LIGHT_OFF_ERROR.
            if (this._context.netState.value == ConstData.GAME_STATE_NET_LIGHT_ON)
            {
                _context.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_ON_ERROR);
            }
            else
            {
                _context.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_OFF_ERROR);
            }
        }
    }

	/// <summary>
	/// Runs on the background thread. A zero-length read means the controller closed the
	/// connection, so the loop ends, the socket is closed and NetState goes back to
	/// GAME_STATE_NET_NULL. An exception ends the loop the same way.
	/// </summary>
	private void Received(object o)
	{
		while(true)
		{
		    try
		    {
		        byte[] buffer = new byte[1024 * 1024 * 3];  //缓存区域
		        int buf_len = socketSend.Receive(buffer);  //用此来进行接收信息

		        if(buf_len == 0) //服务器准备关闭，客户端也退出
		        {
		            break;
		        }

		        string s = "";
		        for(int i = 0; i < buf_len; i++)
		        {
					s += buffer[i].ToString("X2");//打印16进制
		        }
		        Debug.Log("客户端打印：" + s);

		        // Bytes 0-2 select the frame family. AA DD 00 with 0x02 in byte 3 is the
		        // controller's registration, and BB CC 00 is a reply to an on/off command.
		        if(buffer[0] == 0xAA && buffer[1] == 0xDD && buffer[2] == 0)
		        {
		            if(buffer[3] == 0x02)
		            {
					    register_client(buffer);
		                // The state at registration time picks the command: LIGHT_ON sends
		                // light on, LIGHT_OFF sends light off.
		                if(this._context.netState.value == ConstData.GAME_STATE_NET_LIGHT_ON)
		                {
		                    send_light_on();
		                }
		                else if(this._context.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF)
		                {
		                    send_light_off();
		                }
		            }
		            else
		            {
		                Debug.Log("收到错误数据包1!!!");
		            }
		        }
		        else if(buffer[0] == 0xBB && buffer[1] == 0xCC && buffer[2] == 0)
		        {
		            analysis_data(buffer);
		        }
		        else
		        {
		            Debug.Log("收到错误数据包2!!!");
		        }
		    }
		    catch
		    {
		        break;
		    }
		}

		socketSend.Shutdown(SocketShutdown.Both);
		socketSend.Close();
		socketSend = null;

		_context.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
	}

   	/// <summary>
   	/// Expects 8 bytes at offsets 4-11 followed by the trailer F5 88 07 at 12-14. It answers with
   	/// BB CC 00 03, the 8-byte product id and the same trailer, 15 bytes in all. The 8 bytes read
   	/// here go into a local array, not the device_id field.
   	/// </summary>
   	private void register_client(byte[] t_buffer)
	{
		if(socketSend == null) return;

		int i;
		int index = 4;
		byte[] device_id = new byte[8];
		
		for(i = 0; i < 8; i++)
		{
		    device_id[i] = t_buffer[index++];
		}

		if(t_buffer[index] != 0xF5 || t_buffer[index + 1] != 0x88 || t_buffer[index + 2] != 0x07)
		{
		    Debug.Log("客户端注册错误!!!");
		    return;
		}
		
		byte[] buffer = new byte[200];
		int ndx = 0;
		buffer[ndx++] = 0xBB;
		buffer[ndx++] = 0xCC;
		buffer[ndx++] = 0x00;
		buffer[ndx++] = 0x03;

		byte[] user = get_user();
		for(i = 0; i < 8; i++)
		{
		    buffer[ndx++] = user[i];
		}

		buffer[ndx++] = 0xF5;
		buffer[ndx++] = 0x88;
		buffer[ndx++] = 0x07;

		// Only the ndx bytes actually written are sent, not the whole 200-byte scratch buffer.
		byte[] sbuffer = new byte[ndx];
		for (i = 0; i < ndx; i++)
		{
		    sbuffer[i] = buffer[i];
		}

		string s = "";
		for (i = 0; i < ndx; i++)
		{
		    s += sbuffer[i].ToString("X2");//打印16进制
		}
		Debug.Log("send_search:" + s);

		socketSend.Send(sbuffer);
	}

	/// <summary>
	/// Returns null unless the product id is exactly 8 characters, which give the 8 ASCII bytes
	/// every frame carries at offsets 4-11.
	/// </summary>
	private byte[] get_user()
	{
		byte[] user = new byte[8];

		string productId = ParamService.Instance.Get_Product_ID();
		if(productId.Length != 8) return null;
		return Encoding.ASCII.GetBytes(productId);
	}
	
	/// <summary>
	/// Frame layout is BB CC 00 0D, the 8-byte product id, command byte 0x11 and the trailer F5 88
	/// 07, 16 bytes in all.
	/// </summary>
	private void send_light_on()
	{
		int i;

		if(socketSend == null) return;

		byte[] user = get_user();
		byte[] buffer = new byte[200];
		int ndx = 0;
		buffer[ndx++] = 0xBB;
		buffer[ndx++] = 0xCC;
		buffer[ndx++] = 0x00;
		buffer[ndx++] = 0x0D;
		for(i = 0; i < 8; i++)
		{
		    buffer[ndx++] = user[i];
		}

		buffer[ndx++] = 0x11;   /* 开灯 */

		buffer[ndx++] = 0xF5;
		buffer[ndx++] = 0x88;
		buffer[ndx++] = 0x07;

		byte[] sbuffer = new byte[ndx];
		for (i = 0; i < ndx; i++)
		{
		    sbuffer[i] = buffer[i];
		}

		string s = "";
		for (i = 0; i < ndx; i++)
		{
		    s += sbuffer[i].ToString("X2");//打印16进制
		}
		Debug.Log("send light on:" + s);

		socketSend.Send(sbuffer);
	}

	/// <summary>
	/// Same 16-byte layout as send_light_on, with command byte 0x00.
	/// </summary>
	private void send_light_off()
	{
		int i;

		if (socketSend == null) return;

		byte[] user = get_user();
		byte[] buffer = new byte[200];
		int ndx = 0;
		buffer[ndx++] = 0xBB;
		buffer[ndx++] = 0xCC;
		buffer[ndx++] = 0x00;
		buffer[ndx++] = 0x0D;
		for (i = 0; i < 8; i++)
		{
		    buffer[ndx++] = user[i];
		}

		buffer[ndx++] = 0x00;   /* 关灯 */

		buffer[ndx++] = 0xF5;
		buffer[ndx++] = 0x88;
		buffer[ndx++] = 0x07;

		byte[] sbuffer = new byte[ndx];
		for (i = 0; i < ndx; i++)
		{
		    sbuffer[i] = buffer[i];
		}

		string s = "";
		for (i = 0; i < ndx; i++)
		{
		    s += sbuffer[i].ToString("X2");//打印16进制
		}
		Debug.Log("send light off:" + s);

		socketSend.Send(sbuffer);
	}

	/// <summary>
	/// Accepts only type 0x0E with the trailer at offsets 12-14, and only when bytes 4-11 spell the
	/// configured product id. Every state other than LIGHT_ON ends in LIGHT_OFF_OK, so the
	/// light-off reply lands there too.
	/// </summary>
	private void analysis_data(byte[] buffer)
	{
		int i;
		int index = 4;
		byte[] user = new byte[8];

		if(buffer[3] != 0x0e) return;
		

		for (i = 0; i < 8; i++)
		{
		    user[i] = buffer[index++];
		}

		if (buffer[index] == 0xF5 && buffer[index + 1] == 0x88 && buffer[index + 2] == 0x07) //灯光ok
		{

			string str_user = System.Text.Encoding.UTF8.GetString(user, 0, 8);

		    Debug.Log("light on off ok user:" + str_user);


		    if (str_user != ParamService.Instance.Get_Product_ID()) 
		    {
		        Debug.Log("客户端得到灯光ok用户名错误!!!");
		        return;
		    }

		    if(this._context.netState.value == ConstData.GAME_STATE_NET_LIGHT_ON)
		    {

		        _context.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_ON_OK);

		    }
		    else
		    {

		        _context.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_OFF_OK);
		    }

		}
		else
		{
		    Debug.Log("客户端得到灯光ok指令错误!!!");
		}
	}
}
