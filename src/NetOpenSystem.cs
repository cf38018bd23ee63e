/*
 * Runs the TCP server that receives dealt card data. On OPEN_WAIT it listens on all interfaces at
 * port 8899; a listen thread accepts clients and starts a receive thread for each one. Each packet
 * is checked, its card bytes are translated into internal card numbers, and the result is queued
 * in NetCardServer. Control returns to the game only through NetState: an accept sets NET_SEND, a
 * valid packet while in NET_SEND sets NET_GAME for NetGameSystem, and a dropped client sets
 * NET_WAIT_CLIENT. The close states stop both threads and release both sockets.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using Entitas;
using UnityEngine;

public class NetOpenSystem : ReactiveSystem<GameEntity>
{   
	private readonly GameContext _context;
	private readonly Contexts _context1;
	/// <summary>
	/// socketWatch is the listening socket. c_socketSend and r_thread track only the most recently
	/// accepted client and are overwritten on each accept.
	/// </summary>
	private Socket socketWatch ;
	private Thread listen_thread;
	private Thread r_thread;

	private Socket c_socketSend;
	byte[] device_id = new byte[6];

	public NetOpenSystem(Contexts contexts) : base(contexts.game)
	{
		_context = contexts.game;
		_context1 = contexts;
		device_id[0] = 0;
		device_id[1] = 0;
		device_id[2] = 0;
		device_id[3] = 0;
		device_id[4] = 0;
		device_id[5] = 0;
	}


	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
	{
		return context.CreateCollector(GameMatcher.NetState);
	}

	protected override bool Filter(GameEntity entity)
	{
		return ((entity.netState.value == ConstData.GAME_STATE_NET_OPEN_WAIT)
		|| (entity.netState.value == ConstData.GAME_STATE_NET_CLOSE)|| (entity.netState.value == ConstData.GAME_STATE_NET_OPEN_WAIT1) || (entity.netState.value == ConstData.GAME_STATE_NET_EXIT_CLOSE));
	}

	/// <summary>
	/// OPEN_WAIT1 skips socket setup and only returns NetState to NET_SEND, so the existing
	/// connection waits for the next packet.
	/// </summary>
	protected override void Execute(List<GameEntity> entities)
	{
		if(_context.netState.value == ConstData.GAME_STATE_NET_OPEN_WAIT1)
		{
			_context.ReplaceNetState(ConstData.GAME_STATE_NET_SEND);
			return;
		}
		else if((_context.netState.value == ConstData.GAME_STATE_NET_CLOSE) || (_context.netState.value == ConstData.GAME_STATE_NET_EXIT_CLOSE))
		{
			// CLOSE sets NET_NULL before teardown, while EXIT_CLOSE sets EXIT_FINISH only after
			// both sockets are released.
			if(_context.netState.value == ConstData.GAME_STATE_NET_CLOSE)
			{
				_context.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
			}
			
			if(r_thread!=null)
			{
				r_thread.Abort();
			}
			if (listen_thread != null)
			{
				listen_thread.Abort();
			}
			if (c_socketSend != null)
			{
				// A 10-microsecond read poll returns true when data is waiting or the peer has
				// closed. In that case the socket is closed without a Shutdown first.
				if (c_socketSend.Poll(10, SelectMode.SelectRead))
				{
					c_socketSend.Close();
				}
				else
				{
					c_socketSend.Shutdown(SocketShutdown.Both);
					c_socketSend.Close();
				}
				c_socketSend = null;
			}
			if (socketWatch!=null)
			{
				socketWatch.Close();
				socketWatch = null;
			}
			if (_context.netState.value == ConstData.GAME_STATE_NET_EXIT_CLOSE)
			{
				_context.ReplaceNetState(ConstData.GAME_STATE_NET_EXIT_FINISH);
			}
			return;

		}
		
		// NET_OPEN is set before binding, so a failure below replaces it with NET_FAIL.
		_context.ReplaceNetState(ConstData.GAME_STATE_NET_OPEN);

		Debug.Log("NetOpenSystem");
		try
		{
			int port = 8899;
			string ip = "0.0.0.0";

			socketWatch = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ip), port);
			socketWatch.Bind(endPoint);
			Debug.Log("监听成功!");
			socketWatch.Listen(10);

			
			listen_thread = new Thread(Listen);
			listen_thread.IsBackground = true;
			listen_thread.Start(socketWatch);
		}
		catch
		{
			Debug.Log("服务器启动失败...");
			_context.ReplaceNetState(ConstData.GAME_STATE_NET_FAIL);
		}
	}
	/// <summary>
	/// Blocks on Accept in a loop. Any exception, such as the one raised when socketWatch is
	/// closed, ends the loop silently.
	/// </summary>
	private void Listen(object o)
	{
		try
		{
			Socket serverWatch = o as Socket;
			while (true)
			{
				Debug.Log("Accept!!!"); 
				c_socketSend = serverWatch.Accept();
				Debug.Log(c_socketSend.RemoteEndPoint.ToString() + ":连接成功!");

				_context.ReplaceNetState(ConstData.GAME_STATE_NET_SEND);

				r_thread = new Thread(Received);
				r_thread.IsBackground = true;
				r_thread.Start(c_socketSend);

			}
		}
		catch
		{

		}
	}

	private void Received(object o)
	{
		try
		{
			Socket socketSend = o as Socket;

			while (true)
			{
				byte[] buffer = new byte[1024 * 1024 * 3];
				// A poll timeout of -1 waits without limit until the client sends data or closes.
				if (socketSend.Poll(-1, SelectMode.SelectRead))
				{
					try
					{
						int num = socketSend.Receive(buffer);

						if (num == 0)
						{
							Debug.Log("receive 000!!!");
							_context.ReplaceNetState(ConstData.GAME_STATE_NET_WAIT_CLIENT);
							break;
						}
						else if(num==14)
						{
							// A 14-byte packet starting aa 13 00 is skipped without parsing; other
							// 14-byte packets are parsed normally.
							if((buffer[0] == 0xaa) && (buffer[1] == 0x13) && (buffer[2] == 0x00))
							{
								
								continue;
							}
						}
						
						string str = "";
						for (int i = 0; i < num; i++)
						{
							str += buffer[i].ToString("X2");
						}
						Debug.Log("服务器打印：" + socketSend.RemoteEndPoint + ":" + str);

						AnalysisNetData(buffer);
					}
					catch
					{
						// A read failure is treated the same as a clean disconnect:
						// NET_WAIT_CLIENT, and this thread ends.
						_context.ReplaceNetState(ConstData.GAME_STATE_NET_WAIT_CLIENT);
						Debug.Log("连接异常断开！！");
						break;
					}

				}

			}
		}
		catch
		{
			
		}

	}
	//发送字符串数据
	private void Send(string str)
	{
		// The frame is a 0 byte followed by the UTF-8 text, so a 2-byte string goes out as 3
		// bytes.
		byte[] sendData = Encoding.UTF8.GetBytes(str);
		int len = sendData.Length;
		byte[] send_out = new byte[len + 1];
		send_out[0] = 0;
		for (int i = 0; i < len; i++)
		{
			send_out[i + 1] = sendData[i];
		}
		c_socketSend.Send(send_out);
	}

	//发送二进制数据
	private void Send1(byte[] buffer)
	{
		// Same framing as Send but with a leading 1, so the receiver can tell binary from text.
		int len = buffer.Length;
		byte[] send_out = new byte[len + 1];
		send_out[0] = 1;
		for (int i = 0; i < len; i++)
		{
			send_out[i + 1] = buffer[i];
		}
		string str = "";
		for (int i = 0; i < send_out.Length; i++)
		{
			str += send_out[i].ToString("X2");
		}
		Debug.Log("server send1：" + str);
		c_socketSend.Send(send_out);
	}
	private void AnalysisNetData(byte[] buffer)
	{
		if((buffer[0]!=0xaa)&&(buffer[1]!=0x13)&&(buffer[2]!=0x00))
		{
			Debug.Log("Net head error!!!!");
			return;
		}
		int i;
		int len;
		// The checksum XORs bytes 0 through Length-2 of the array and compares the result with the
		// array's final byte.
		byte now_cks1 = buffer[0];
		len = buffer.Length - 2;
		for (i = 0; i < len; i++)
		{
			now_cks1 = (byte)(now_cks1 ^ buffer[i+1]);
		}
		Debug.Log("Net Check="+now_cks1);
		if(buffer[buffer.Length - 1] != now_cks1)
		{
			Debug.Log("Net Check error!!!!");
			return;
		}
		byte[] his_id = new byte[20];
		int his_id_len;
		int pos;
		byte c1;
		bool find_ok;
		his_id_len = 0;
		pos = 3;
		find_ok = false;
		// Reads up to 10 ID bytes from index 3 until a 0xff terminator. For example, an 8-byte ID
		// with 0xff at index 11 leaves his_id_len 8 and pos 12, just past the terminator.
		for (i = 0; i < 10; i++)
		{
			c1= buffer[pos++];
			if (c1 == 0xff)
			{
				find_ok = true;
				break;
			}
			his_id[his_id_len++] = c1;
		}
		Debug.Log("id len=" + his_id_len + ",pos:" + pos);
		int eee_flag;
		eee_flag = CardPosService.Instance.get_eee_flag();
		Debug.Log("eee_flag=" + eee_flag);
		// With eee_flag 0, the ID must equal the configured product ID; a mismatch shows both
		// values in a message box and drops the packet.
		if (eee_flag == 0)
		{
			string rec_str = System.Text.Encoding.UTF8.GetString(his_id, 0, his_id_len);
			string set_id = ParamService.Instance.Get_Product_ID();
			Debug.Log("data_id=" + rec_str + ",set_id:" + set_id);

			if (rec_str != set_id)
			{
				string msg_show = "产品ID不正确!!!" + System.Environment.NewLine + "set(" + set_id + ")" + System.Environment.NewLine + "rev(" + rec_str + ")" + System.Environment.NewLine + System.Environment.NewLine;
				MouseService.Instance.msgbox(msg_show);
				return;
			}
		}
		

		if(find_ok == false)
		{
			Debug.Log("Net 11 byte 0xff error!!!!");
			return;
		}
		int east = ParamService.Instance.Get_East_Cnt();
		int south= ParamService.Instance.Get_South_Cnt();
		int west = ParamService.Instance.Get_West_Cnt();
		int north = ParamService.Instance.Get_North_Cnt();
		// Four count bytes follow the terminator; after them, pos points at the first card block.
		int east1 = buffer[pos++];
		int south1=buffer[pos++];
		int west1=buffer[pos++];
		int north1=buffer[pos++];
		if((eee_flag == 0) && (east1 != east) && (south1 != north) && (west1 != west) && (north1 != south))
		{
			Debug.Log("Net card num error!!!!");
			return;						
		}
		
		Debug.Log("111 pos:" + pos);
		int[] user_cnt = new int[4];
		int[] dir_cnt = new int[4];
		for (i = 0; i < 4; i++)
		{
			// Card blocks are 40 bytes apart. For example, pos 16 puts the blocks at 16, 56, 96
			// and 136.
			user_cnt[i] = pos + 40 * i;
		}
		// When Xi_Dir is nonzero, the second and fourth blocks trade places. Slot 1 then reads the
		// fourth block with the north count, and slot 3 reads the second block with the south
		// count.
		if (ParamService.Instance.Get_Xi_Dir() == 0)
		{
			//西风
			dir_cnt[0] = east;
			dir_cnt[1] = south;
			dir_cnt[2] = west;
			dir_cnt[3] = north;
		}
		else
		{
			//北风
			int temp;
			temp = user_cnt[1];
			user_cnt[1] = user_cnt[3];
			user_cnt[3] = temp;
			dir_cnt[0] = east;
			dir_cnt[1] = north;
			dir_cnt[2] = west;
			dir_cnt[3] = south;
		}
		// The cards are gathered into one array in slot order, and their total must equal the
		// configured card count or the packet is dropped.
		int net_card_cnt = ParamService.Instance.Get_Card_cnt();		
		int[] card = new int[net_card_cnt];
		int card_pos = 0;
		int j;
		for (i = 0; i < 4; i++)
		{
			for (j = 0; j < dir_cnt[i]; j++)
			{
				card[card_pos++] = translate_card(buffer[user_cnt[i]+j]);
			}
		}
		string str = "";
		for (i = 0; i < card_pos; i++)
		{
			str += (i).ToString() + ":" + (card[i]).ToString() + " ";
		}
		Debug.Log("card=" + str);
		if(card_pos != net_card_cnt)
		{
			Debug.Log("Net card total error!!!!");
			return;
		}
		NetCardServer.Instance.add_data(card, card_pos);
		// Data is always queued, but only NET_SEND advances to NET_GAME; in any other state the
		// cards wait in NetCardServer.
		if (_context.netState.value == ConstData.GAME_STATE_NET_SEND)
		{
			_context.ReplaceNetState(ConstData.GAME_STATE_NET_GAME);
		}
	}
	/// <summary>
	/// Maps wire codes to internal card numbers 0 to 43. For example, 11 to 19 become 0 to 8, 1 to
	/// 9 become 9 to 17, and 32 becomes 28 while 31 becomes 29. Any unlisted code returns 0, the
	/// same as code 11.
	/// </summary>
	int translate_card(byte code)
	{
		
		int net_card=0;
		switch(code)
		{
			case 11:
				net_card=0;
				break;
			case 12:
				net_card=1;
				break;
			case 13:
				net_card=2;
				break;
			case 14:
				net_card=3;
				break;
			case 15:
				net_card=4;
				break;
			case 16:
				net_card=5;
				break;
			case 17:
				net_card=6;
				break;
			case 18:
				net_card=7;
				break;
			case 19:
				net_card=8;
				break;
			case 1:
				net_card=9;
				break;
			case 2:
				net_card=10;
				break;
			case 3:
				net_card=11;
				break;
			case 4:
				net_card=12;
				break;
			case 5:
				net_card=13;
				break;
			case 6:
				net_card=14;
				break;
			case 7:
				net_card=15;
				break;
			case 8:
				net_card=16;
				break;
			case 9:
				net_card=17;
				break;
			case 21:
				net_card=18;
				break;
			case 22:
				net_card=19;
				break;
			case 23:
				net_card=20;
				break;
			case 24:
				net_card=21;
				break;
			case 25:
				net_card=22;
				break;
			case 26:
				net_card=23;
				break;
			case 27:
				net_card=24;
				break;
			case 28:
				net_card=25;
				break;
			case 29:
				net_card=26;
				break;
			case 30:
				net_card=27;
				break;
			case 32:
				net_card=28;
				break;
			case 31:
				net_card=29;
				break;
			case 33:
				net_card=30;
				break;
			case 10:
				net_card=31;
				break;
			case 20:
				net_card=32;
				break;
			case 0:
				net_card=33;
				break;
			case 50:
				net_card=34;
				break;
			case 51:
				net_card=35;
				break;
			case 52:
				net_card=36;
				break;
			case 53:
				net_card=37;
				break;
			case 54:
				net_card=38;
				break;
			case 55:
				net_card=39;
				break;
			case 56:
				net_card=40;
				break;
			case 57:
				net_card=41;
				break;
			case 35:
				net_card=42;
				break;
			case 36:
				net_card=43;
				break;
		}
		return net_card;
	}
}
