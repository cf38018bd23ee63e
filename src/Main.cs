/*
 * Drives the start screen: it reacts to game-state and net-state changes on its entity and decides
 * whether to enter the game directly or after a lighting step. OnGameclick starts the flow: it
 * checks connectivity and the product fields, then sets the CHECK_PRODUCT net state. OnNetState
 * handles the result states; apart from CHECK_PRODUCT_FALSE, each leads to hiding this panel and
 * entering the game, directly or after a one-second wait. Win32 calls back the window buttons. A
 * small TCP client keeps up to three connections, each read and logged by its own background
 * thread.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using Entitas;
using Entitas.Unity;

public class Main : MonoBehaviour, IView, IStateListener, INetStateListener
{
    // From Window API
    [DllImport("user32.dll")]
    public static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern IntPtr GetForegroundWindow();
    [DllImport("winInet.dll")]
    private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

    /// <summary>
    /// Show commands passed to ShowWindow by win_min and win_max.
    /// </summary>
    const int SW_SHOWMINIMIZED = 2;
    const int SW_SHOWMAXIMIZED = 3;
    const int SW_SHOWRESTORE = 1;

    const uint SWP_SHOWWINDOW = 0x0040;
    const int GWL_STYLE = (-16);
    const int WS_BORDER = 0x00800000;

    [DllImport("user32.dll")]
    private static extern IntPtr SetWindowLong(IntPtr hwnd, int _nIndex, int dwNewLong);

    [DllImport("RedrawTitlebar", CallingConvention = CallingConvention.Cdecl)]
    static extern void RedrawTitlebar(IntPtr _hWnd, IntPtr _hInst);
    private GameEntity g_entity;
    private GameContext _gameContext;

    /// <summary>
    /// Holds the most recent connection; test_net replaces it on each successful call, and bt_send
    /// writes to it.
    /// </summary>
    private Socket socketSend;
    /// <summary>
    /// Cap on test_net connections; socket_cnt counts only successful connects.
    /// </summary>
    private int max = 3;        // 最多创建3个连接
    private int socket_cnt = 0;
    private Thread c_thread;
    /// <summary>
    /// Subscribes to both state and net-state changes on the entity. The handlers read the current
    /// values from the context, not from the value argument.
    /// </summary>
    public virtual void Link(IEntity entity, IContext context)
    {
        this.gameObject.Link(entity, context);
        
        GameEntity tmp = (GameEntity)entity;
        tmp.AddStateListener(this);
        tmp.AddNetStateListener(this);
        g_entity = tmp;
        _gameContext = (GameContext)context;
    }

    /// <summary>
    /// States other than MAIN and APP_EXIT leave the panel's visibility as it is.
    /// </summary>
    public void OnState(GameEntity entity, int value)
    {
        if (_gameContext.state.value == ConstData.GAME_STATE_MAIN)
        {
            this.gameObject.SetActive(true);
        }  
        else if(_gameContext.state.value == ConstData.GAME_STATE_APP_EXIT)
        {
            win_close();
        }
    }

    /// <summary>
    /// Acts only while the game is on the main screen; net-state changes during other states are
    /// ignored.
    /// </summary>
    public void OnNetState(GameEntity entity, int value)
    {
        if(_gameContext.state.value != ConstData.GAME_STATE_MAIN)
        {
            return;
        }

        if(_gameContext.netState.value == ConstData.GAME_STATE_NET_CHECK_PRODUCT_OK)
        {
            // Must run before the flag test below, because this call is what sets the eee flag.
            this.do_user_eee();

            // 禁止使用,则退出起始界面
            if(CardPosService.Instance.get_eee_flag() == 0)
            {
                // With flag 0, the lighting step is skipped entirely and the game is entered with
                // the net state reset to NULL.
                this.gameObject.SetActive(false);
                _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
                _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_ENTER);
                return;
            }

            // 延后打开
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_ON);
            // Waits one second for a LIGHT_ON_OK or LIGHT_ON_ERROR result. Both branches below
            // cancel this call; if neither arrives, wait_light_on enters the game anyway.
            this.Invoke ("wait_light_on", 1.0f); 
        }
        else if(_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_ON_ERROR)
        {
            this.CancelInvoke("wait_light_on");
            this.gameObject.SetActive(false);
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
            _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_ENTER);
        }
        else if(_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_ON_OK) 
        {
            this.CancelInvoke("wait_light_on");
            // Only the OK result records the light flag; the timeout and error paths enter without
            // it.
            CardPosService.Instance.set_light_flag(1);
            this.gameObject.SetActive(false);
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_FINISH);
            _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_ENTER);
        }
        else if(_gameContext.netState.value == ConstData.GAME_STATE_NET_CHECK_PRODUCT_FALSE) 
        {
            // Resetting to NULL lets OnGameclick start a new check, since it acts only on the NULL
            // net state.
            _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
           MouseService.Instance.msgbox(0);
        }
    }

    /// <summary>
    /// Timeout path: the same exit as the OK result, with net state LIGHT_FINISH, but the light
    /// flag is not set.
    /// </summary>
    private void wait_light_on()
    {
        this.gameObject.SetActive(false);
        _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_FINISH);
        _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_ENTER);
    }

    void Start()
    {
        // The title comes from the running executable's file name: everything after the last slash
        // or backslash, cut at the last dot. A path ending in "Game.exe" shows "Game".
        string fileAll = Process.GetCurrentProcess().MainModule.FileName;
        int i = fileAll.LastIndexOfAny(new[] { '\\', '/' });
        string name = fileAll.Substring(i + 1);

        i = name.LastIndexOf(".");
        name = name.Substring(0, i);
        // Any failure in finding the title text is ignored, leaving the title unchanged.
        try
        {
            UnityEngine.UI.Text Title = transform.Find("TitlePanel").Find("Title").GetComponent<Text>();
            if (Title != null)
                Title.text = name;
        }
        catch
        {
        }
    }

    /***************WIN窗体的网格和x键*******************/
    // 窗体最小化
    public void win_min()
    {
        // GetForegroundWindow returns whichever window has focus, so this acts on the app window
        // only while it is in front.
        ShowWindow(GetForegroundWindow(), SW_SHOWMINIMIZED);
    }

    // 窗口最大化
    public void win_max()
    {
        ShowWindow(GetForegroundWindow(), SW_SHOWMAXIMIZED);
    }

    public void win_close()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }

    void Update()
    {
    }

    // 系统创建机制
    public void OnParamclick()
    {
       // Hides this panel and switches to the parameter screen, but only from the main state.
       if(_gameContext.state.value == ConstData.GAME_STATE_MAIN)
       {
            this.gameObject.SetActive(false);
            _gameContext.ReplaceState(ConstData.GAME_STATE_PARAM);
       }
    }

    public void OnGameclick()
    {
       if(_gameContext.state.value == ConstData.GAME_STATE_MAIN)
       {
            if(_gameContext.netState.value == ConstData.GAME_STATE_NET_NULL)
            {
                int imode = 0;
                // InternetGetConnectedState returns false when the system reports no connection;
                // the flags written to imode are not used.
                if (!InternetGetConnectedState(ref imode, 0))
                {
                    UnityEngine.Debug.Log("当前没有联网，请您先联网后再进行操作！");
                    MouseService.Instance.msgbox("本游戏需联网才能继续使用,请查看网络连接是否正常,并重启游戏。");
                    return;
                }
                else
                {
                    UnityEngine.Debug.Log("NET ok!!!");
                }
                string ID_Info = ParamService.Instance.Get_Product_ID();
                string ACT_Info = ParamService.Instance.Get_Product_ACT();
                // Both product fields must be non-empty before a check can start; otherwise the
                // same message box as a failed check is shown.
                if(ID_Info.Length == 0 || ACT_Info.Length == 0)
                {
                    MouseService.Instance.msgbox(0);
                    return;
                }

                // The net state moves to CHECK_PRODUCT, and OnNetState then waits for the result
                // states that follow it.
                if(_gameContext.netState.value == ConstData.GAME_STATE_NET_NULL)
                {
                    UnityEngine.Debug.Log("OnGameclick");
                    _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT);
                }
            }
       }
    }

    public void OnExit()
    {
       if(_gameContext.state.value == ConstData.GAME_STATE_MAIN)
       {
            Application.Quit();
       }
    }

    public void send_test()
    {
        // Builds a fixed four-byte message and sends it on the latest connection; nothing is sent
        // if test_net never connected.
        byte[] buffer = new byte[4];

        buffer[0] = 0xf1;
        buffer[1] = 0x55;
        buffer[2] = 0x00;
        buffer[3] = 0x03;

         this.bt_send(buffer);
    }

    public void test_net()
    {
        try
        {
            // Each call that gets past this check makes a new socket, and at most three succeed.
            if(socket_cnt >= max)
            {
            return;
            }

            // 服务器IP地址
            string host = "127.0.0.1";
            int port = 8125;

            socketSend = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint ipe = new IPEndPoint(IPAddress.Parse(host), port);//把ip和端口转化为IPEndPoint实例
            socketSend.Connect(ipe);//连接到服务器

            UnityEngine.Debug.Log("连接成功!");

            // 异步接收数据
            c_thread = new System.Threading.Thread(Received);
            c_thread.IsBackground = true;
            c_thread.Start();

            // Reached only after a successful connect, so failed attempts do not use up the cap.
            socket_cnt ++;
        }
        catch (Exception)
        {
            UnityEngine.Debug.Log("IP或者端口号错误...");
        }
    }

    /// <summary>
    /// Runs on a background thread until Receive returns 0 or throws. Any exception is swallowed and
    /// the loop ends.
    /// </summary>
    void Received()
    {
        Socket sock = socketSend;
        while (true)
        {
            try
            {
                // A buffer of 1024 * 3072 bytes, about 3 MB, allocated for each Receive call.
                byte[] bt_data = new byte[1024 * 3072];
                int data_len = sock.Receive(bt_data);
                UnityEngine.Debug.Log("!!!start receive len=" + data_len);
                if (data_len == 0)   //数据为0时,说明客服端关闭了连接
                {
                     UnityEngine.Debug.Log("break receive");  
                    break;
                }

                string str = "";
                for(int i = 0; i < data_len; i ++)
                {
                    // Each byte becomes two uppercase hex digits, so bytes 0x0A and 0xFF log as
                    // "0AFF".
                    str += bt_data[i].ToString("X2");
                }
                UnityEngine.Debug.Log("客户端打印：" + str);
            }
            catch
            {
                break;
            }
        }

    }

    // 这是客户端
    void bt_send(byte[] buffer)
    {
        try
        {
            // Without a connection the send is skipped, and send errors are swallowed.
            if(this.socketSend != null)
            {
                this.socketSend.Send(buffer);//传输信息
            }
        }
        catch
        {
        }
    }

    // 判断是否体验使用
    void do_user_eee()
    {
      
        // 判断特殊用户名，体验使用
        string ID_Info = ParamService.Instance.Get_Product_ID();
        // A match sets the eee flag to 0, which OnNetState reads to skip the lighting step;
        // otherwise the flag is 1.
        if(this.is_eee_flag(ID_Info))
        {
              CardPosService.Instance.set_eee_flag(0);
        }
        else
        {
              CardPosService.Instance.set_eee_flag(1);
        }
    }

    bool is_eee_flag(string user)
    {
        // When ENABLE_EEE_FLAG is 0 every user matches; otherwise only the 31 IDs listed below do,
        // compared exactly.
        if(CardPosService.Instance.ENABLE_EEE_FLAG == 0) {return true;}

        if(user == "eee00001") {return true;}
        if(user == "eee00002") {return true;}
        if(user == "eee00003") {return true;}
        if(user == "eee00004") {return true;}
        if(user == "eee00005") {return true;}
        if(user == "eee00006") {return true;}
        if(user == "eee00007") {return true;}
        if(user == "eee00008") {return true;}
        if(user == "eee00009") {return true;}
        if(user == "eee00010") {return true;}
        if(user == "eee00011") {return true;}
        if(user == "eee00012") {return true;}
        if(user == "eee00013") {return true;}
        if(user == "eee00014") {return true;}
        if(user == "eee00015") {return true;}
        if(user == "eee00016") {return true;}
        if(user == "eee00017") {return true;}
        if(user == "eee00018") {return true;}
        if(user == "eee00019") {return true;}
        if(user == "eee00020") {return true;}
        if(user == "eee00021") {return true;}
        if(user == "eee00022") {return true;}
        if(user == "eee00023") {return true;}
        if(user == "eee00024") {return true;}
        if(user == "eee00025") {return true;}
        if(user == "eee00026") {return true;}
        if(user == "eee00027") {return true;}
        if(user == "eee00028") {return true;}
        if(user == "eee00029") {return true;}
        if(user == "eee00030") {return true;}
        if(user == "eee00031") {return true;}

        return false;
    }
}
