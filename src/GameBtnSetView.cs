/*
 * Drives the main game screen's button bar and connects Unity input and UI to the Entitas game
 * context. Link binds the view to an entity and registers it for netState, state and GameSet
 * changes. Button handlers and the per-frame Update mostly check the current state and then
 * replace it, leaving the actual work to systems that react to the new state. Before a handler
 * enters a modal or waiting state, it saves the current state in the first entity that has a
 * state1 component, and OnGameSet restores it from there. The exit paths share one rule: while a
 * network link or the eee flag is active, a light-off exchange runs first, with a one-second
 * Invoke fallback. A separate raw TCP client reads from the socket on a background thread and logs
 * whatever arrives.
 */
using Entitas;
using Entitas.Unity;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public partial class GameBtnSetView : MonoBehaviour, IView,
    INetStateListener,
    IStateListener,
    IGameSetListener
{
  /// <summary>
  /// The entity this view is linked to: OnGameSet ignores events from any other entity,
  /// Ma_Color_Click writes its iD and data, and destroy removes it.
  /// </summary>
  private GameEntity g_entity;
  private GameContext _gameContext;
  /// <summary>
  /// The total that disp_next_cnt last showed; Update compares NetCardServer's count with it, so
  /// the label is rewritten only when the count changes.
  /// </summary>
  private int g_card_cnt = 0;
  /// <summary>
  /// Corners of the drag box in screen pixels, with the origin at the bottom left as
  /// Input.mousePosition reports them; OnGUI flips y to draw the box and Do_Ma_Set converts both
  /// corners to world space.
  /// </summary>
  private Vector2 mouseStartPos;
  private Vector2 mouseEndPos;
  /// <summary>
  /// True while a Ctrl plus left-button drag is in progress; it makes OnGUI draw the box and lets
  /// the button release in Update run the selection.
  /// </summary>
  private bool mBDrawMouseRect;

  /// <summary>
  /// Written by OnClient_Click and read by the Received thread; that thread copies the reference
  /// when it starts, so replacing this field later does not redirect a reader that is already
  /// running.
  /// </summary>
  private Socket socketSend;
  private Thread c_thread;

  private const int SW_SHOWMINIMIZED = 2;  //{最小化, 激活}  
  private const int SW_SHOWMAXIMIZED = 3; //{最大化}  
  private const int SW_SHOWRESTORE = 1; //还原  

  /// <summary>
  /// Used by win_min and win_max; they act on whichever window has the foreground when they are
  /// called, not on a stored handle.
  /// </summary>
  [DllImport("user32.dll", EntryPoint = "ShowWindow", SetLastError = false)]
  public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

  [DllImport("user32.dll", EntryPoint = "GetForegroundWindow", SetLastError = false)]
  private static extern IntPtr GetForegroundWindow();

  /// <summary>
  /// Update and every handler read _gameContext, so they depend on Link having run before the first
  /// frame or click.
  /// </summary>
  public virtual void Link(IEntity entity, IContext context)
  {
    gameObject.Link(entity, context);
    GameEntity g_entity = (GameEntity)entity;
    this.g_entity = g_entity;
    _gameContext = (GameContext)context;
    // Every newly linked view resets the shared game state to GAME_WAIT.
    _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_WAIT);

    // After these registrations, OnNetState, OnState and OnGameSet run whenever those components
    // on this entity are replaced.
    g_entity.AddNetStateListener(this);
    g_entity.AddStateListener(this);
    g_entity.AddGameSetListener(this);
  }

  private void Start()
  {
    Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
    cam.backgroundColor = Get_BG_Color();
    // Takes the executable name without its folder or extension: for a path ending in
    // "\Table.exe", the cut after the last slash drops the folder and the cut at the last dot
    // leaves "Table".
    string file_name = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
    int pos = file_name.LastIndexOfAny(new[] { '\\', '/' });
    file_name = file_name.Substring(pos + 1);
    pos = file_name.LastIndexOf(".");
    file_name = file_name.Substring(0, pos);
    // If any child under TitlePanel is missing, the lookup throws and the empty catch skips the
    // remaining labels; the dropdown below is built either way.
    try
    {
      Transform light_text = transform.Find("TitlePanel").Find("Light");
      // The light label appears once for each time the flag is raised, because the flag is cleared
      // here; the next Start hides the label unless something sets the flag again.
      if (CardPosService.Instance.get_light_flag() == 1)
      {
        CardPosService.Instance.set_light_flag(0);
        light_text.GetComponent<Text>().gameObject.SetActive(true);
      }
      else
      {
        light_text.GetComponent<Text>().gameObject.SetActive(false);
      }

      Transform title_text = transform.Find("TitlePanel").Find("Title");
      Text title = title_text.GetComponent<Text>();
      if (title != null)
      {
        title.text = file_name;
      }

      // get_ip returns the last IPv4 address of this host, or an empty string if there is none or
      // the lookup fails.
      string ip = get_ip();
      Transform ip_text = transform.Find("TitlePanel").Find("IP");
      Text ip_t = ip_text.GetComponent<Text>();
      if (ip_t != null)
      {
        ip_t.text = ip;
      }
    }
    catch
    {

    }
    Ma_Down_Create();
  }
  public void win_min()
  {
    IntPtr ip_hand = GetForegroundWindow();
    ShowWindow(ip_hand, SW_SHOWMINIMIZED);
  }
  public void win_max()
  {
    IntPtr ip_hand = GetForegroundWindow();
    ShowWindow(ip_hand, SW_SHOWMAXIMIZED);
  }
  /// <summary>
  /// Closes the application in stages. Nothing happens in the modal states that Check_End_State
  /// rejects. While networked and the light is not yet handled, EXIT_CLOSE is handed to the net
  /// side and OnNetState finishes the exit later. With the eee flag set, the light is turned off
  /// first. Only when neither applies does teardown run and the state become APP_EXIT.
  /// </summary>
  public void win_close()
  {
    if (!Check_End_State())
    {
      return;
    }

    if(_gameContext.netState.value != ConstData.GAME_STATE_NET_NULL)
    {
      if(!check_light_status())
      {
        _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_EXIT_CLOSE);
        return;
      }
    }
    // With the eee flag set, LIGHT_OFF is requested and light_off is scheduled one second later as
    // a fallback. If the light is already in one of its settled states, this returns without
    // closing.
    if(CardPosService.Instance.get_eee_flag() == 1)
    {
      if (!check_light_status())
      {
        _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_OFF);
        Invoke("light_off",1);
      }
      return;
    }

    // Table children are cleared before destroy removes this object and its entity, and netState
    // goes back to NULL before APP_EXIT is set.
    All_Destroy();
    destroy();
    _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
    _gameContext.ReplaceState(ConstData.GAME_STATE_APP_EXIT);
  }
  /// <summary>
  /// Returns true when netState is any of the light states (off requested, off ok, on ok, finish,
  /// off error), that is, when a light exchange has begun or ended; the callers treat false as "the
  /// light still has to be handled".
  /// </summary>
  private bool check_light_status()
  {
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF_OK)
    {
      return true;
    }
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF)
    {
      return true;
    }
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_ON_OK)
    {
      return true;
    }
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF_OK)
    {
      return true;
    }
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_FINISH)
    {
      return true;
    }
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF_ERROR)
    {
      return true;
    }
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF_ERROR)
    {
      return true;
    }
    return false;
  }
  private void Update()
  {
    bool is_ok = false;
    // The X key and the right mouse button are two bindings for the same back action; OnBack_Click
    // decides whether back is allowed in the current state.
    if (Input.GetKeyDown(KeyCode.X))
    {
      is_ok = true;
    }
    if (Input.GetMouseButtonDown(1))
    {
      is_ok = true;
    }
    if (is_ok)
    {
      OnBack_Click();
    }

    //shift key
    if (Input.GetKey(KeyCode.LeftShift))
    {
      // SpeciaKey follows left Shift on every frame, 1 while held and 0 otherwise, so other
      // systems can read it from the context.
      _gameContext.ReplaceSpeciaKey(1);
    }
    else
    {
      _gameContext.ReplaceSpeciaKey(0);
    }

    // The label updates only on a change; for example, a count going from 80 to 79 rewrites the
    // text once and then caches 79.
    int cn = NetCardServer.Instance.get_data_cnt();
    if(cn != g_card_cnt)
    {
      disp_next_cnt(cn);
      g_card_cnt = cn;
    }

    // A selection drag can start only in TOUCH or ZHU and only while left Ctrl is held. The start
    // corner is taken on the press frame, and the end corner is refreshed on every frame the
    // button stays down.
    if (_gameContext.state.value == ConstData.GAME_STATE_TOUCH ||
      _gameContext.state.value == ConstData.GAME_STATE_ZHU)
    {
      if (Input.GetKey(KeyCode.LeftControl))
      {
        if (Input.GetMouseButtonDown(0))
        {
          Vector3 MousePosition1 = Input.mousePosition;
          mouseStartPos = new Vector2(MousePosition1.x, MousePosition1.y);
        }
        if (Input.GetMouseButton(0))
        {
          mBDrawMouseRect = true;
          Vector3 MousePosition1 = Input.mousePosition;
          mouseEndPos = new Vector2(MousePosition1.x, MousePosition1.y);
        }
      }
    }

    // Releasing the button ends the drag in any state, but the selection runs only if Ctrl is
    // still down; releasing Ctrl first discards the box.
    if (mBDrawMouseRect && Input.GetMouseButtonUp(0))
    {
      mBDrawMouseRect = false;
      if (Input.GetKey(KeyCode.LeftControl))
      {
        Do_Ma_Set();
      }
    }
  }
  private void OnGUI()
  {
    // GUI coordinates grow downward, so y is flipped with Screen.height, and the left edge is
    // chosen so the width is never negative. Example with Screen.height 600, start (100,500) and
    // end (300,400): x1 is 100 and w is 200; y1 is 600-500 = 100; 400 is not below 100, so h is
    // (600-400)-100 = 100, giving Rect(100,100,200,100).
    if (mBDrawMouseRect)
    {
      float x1;
      float y1;
      float w;
      float h;

      x1 = mouseStartPos.x;
      if (mouseEndPos.x < x1)
      {
        x1 = mouseEndPos.x;
        w = mouseStartPos.x - x1;
      }
      else
      {
        w = mouseEndPos.x - x1;
      }

      y1 = Screen.height - mouseStartPos.y;
      if (mouseEndPos.y < y1)
      {
        y1 = Screen.height - mouseEndPos.y;
        h = (Screen.height - mouseStartPos.y) - y1;
      }
      else
      {
        h = (Screen.height - mouseEndPos.y) - y1;
      }
      GUI.Box(new Rect(x1, y1, w, h), "");
    }
  }

  /// <summary>
  /// Branches on the context's netState rather than the value argument. A failure resets the state
  /// to NULL and shows red, SEND shows green, and WAIT_CLIENT shows yellow.
  /// </summary>
  public void OnNetState(GameEntity entity, int value)
  {
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_FAIL)
    {
      Debug.Log("net fail");
      _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
      Change_Light(0);
    }
    else if (_gameContext.netState.value == ConstData.GAME_STATE_NET_SEND)
    {
      Change_Light(2);
    }
    else if (_gameContext.netState.value == ConstData.GAME_STATE_NET_WAIT_CLIENT)
    {
      Change_Light(1);
    }
    else if (_gameContext.netState.value == ConstData.GAME_STATE_NET_EXIT_FINISH)
    {
      // Once the net side reports the exit finished, the eee flag still forces the light-off step,
      // the same one win_close and Exit_Click use; otherwise Net_Exit returns to the main screen.
      if(CardPosService.Instance.get_eee_flag() == 1)
      {
        if(!check_light_status())
        {
          _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_OFF);
          Invoke("light_off",1);
        }
        return;
      }
      Net_Exit();
    }
    else if(_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF_OK)
    {
      // An ok or error reply to the light-off request cancels the pending one-second light_off, so
      // Net_Exit runs only once, and then leaves to the main screen.
      _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
      CancelInvoke("light_off");
      Net_Exit();
    }
    else if(_gameContext.netState.value == ConstData.GAME_STATE_NET_LIGHT_OFF_ERROR)
    {
      _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
      CancelInvoke("light_off");
      Net_Exit();
    }
  }

  public void OnState(GameEntity entity, int value)
  {
    // The rulers are shown in ZHU and hidden when a start or head2 start begins. The head2 layout
    // is used only at HEAD2_POS when Head2 is 1 and the hand size is 13.
    if (_gameContext.state.value == ConstData.GAME_STATE_ZHU)
    {
      disp_ruler();
    }
    else if (_gameContext.state.value == ConstData.GAME_STATE_START_WAIT ||
      _gameContext.state.value == ConstData.GAME_STATE_HEAD2_START)
    {
      close_ruler();
    }
    else if (_gameContext.state.value == ConstData.GAME_STATE_HEAD2_POS && ParamService.Instance.Get_Head2() == 1 &&
     ParamService.Instance.Get_Hand_Zhang() == 13)
    {
      disp_ruler1();
    }
  }

  public void Exercise_Click()
  {
    // Practice mode can be entered only with no network state and only from GAME_WAIT or
    // GAME_ENTER.
    if (_gameContext.netState.value != ConstData.GAME_STATE_NET_NULL)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_GAME_WAIT || _gameContext.state.value == ConstData.GAME_STATE_GAME_ENTER)
    {
      _gameContext.ReplaceState(ConstData.GAME_STATE_EXERCISE_WAIT);
    }
  }

  public void Cai_Set_Click()
  {
    // Blocked while another modal state (GAME_SET, GUO_WAIT, GUO, EVERY_CAI_SET) is active; a
    // second click while in SET_CAI requests a cancel instead.
    if (_gameContext.state.value == ConstData.GAME_STATE_GAME_SET)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_GUO_WAIT)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_GUO)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_EVERY_CAI_SET)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_SET_CAI)
    {
      _gameContext.ReplaceState(ConstData.GAME_STATE_SET_CAI_CANCEL);
      return;
    }
    // The state before SET_CAI is stored in the first entity that has state1, the single slot
    // later used to return to it.
    int last_state = _gameContext.state.value;
    _gameContext.ReplaceState(ConstData.GAME_STATE_SET_CAI);
    // The break stops after the first match, so only one entity ever acts as the saved-state slot.
    foreach (var e in _gameContext.GetEntities())
    {
      if (e.hasState1)
      {
        e.state1.value = last_state;
        break;
      }
    }
  }
  public void Guo_Click()
  {
    // A click while GUO_WAIT or GUO is active requests a cancel; entering is allowed only from
    // ZHU, and ZHU is saved in the state1 slot.
    if (_gameContext.state.value == ConstData.GAME_STATE_GUO_WAIT || _gameContext.state.value == ConstData.GAME_STATE_GUO)
    {
      _gameContext.ReplaceState(ConstData.GAME_STATE_SET_GUO_CANCEL);
      return;
    }
    if (_gameContext.state.value != ConstData.GAME_STATE_ZHU)
    {
      return;
    }
    int last_state = _gameContext.state.value;
    _gameContext.ReplaceState(ConstData.GAME_STATE_GUO_WAIT);
    foreach (var e in _gameContext.GetEntities())
    {
      if (e.hasState1)
      {
        e.state1.value = last_state;
        break;
      }
    }
  }

  /// <summary>
  /// Ends the current round without leaving the screen: hides the rulers, clears the table objects
  /// and returns to GAME_WAIT.
  /// </summary>
  public void End_Click()
  {
    if (!Check_End_State())
    {
      return;
    }
    close_ruler();
    All_Destroy();
    _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_WAIT);
    // netState is replaced with the value it already has; an Entitas replace still raises the
    // change, so net listeners run again for the new round.
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_GAME)
    {
      _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_GAME);
    }
  }

  /// <summary>
  /// Uses the same gating as win_close, including deferring to the net side and the light-off step,
  /// but hides the rulers and ends at MAIN rather than APP_EXIT.
  /// </summary>
  public void Exit_Click()
  {
    if (!Check_End_State())
    {
      return;
    }
    if (_gameContext.netState.value != ConstData.GAME_STATE_NET_NULL)
    {
      if(!check_light_status())
      {
        _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_EXIT_CLOSE);
        return;
      }
    }
    if(CardPosService.Instance.get_eee_flag() == 1)
    {
      if (!check_light_status())
      {
        _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_OFF);
        Invoke("light_off",1);
      }
      return;
    }
    close_ruler();
    All_Destroy();
    destroy();
    _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
    _gameContext.ReplaceState(ConstData.GAME_STATE_MAIN);
  }

  /// <summary>
  /// The fallback that Invoke runs one second after LIGHT_OFF is requested, unless a reply in
  /// OnNetState cancels it; it marks the exchange finished and leaves. Invoke and CancelInvoke find
  /// this method by name, so renaming it breaks those calls.
  /// </summary>
  private void light_off()
  {
    _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_LIGHT_FINISH);
    Net_Exit();
  }
  /// <summary>
  /// Performs the same teardown as the local exit paths; both OnNetState and light_off call it once
  /// the network side is done.
  /// </summary>
  private void Net_Exit()
  {
    All_Destroy();
    destroy();
    _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_NULL);
    _gameContext.ReplaceState(ConstData.GAME_STATE_MAIN);
  }

  public void Rotate_Click()
  {
    // Rotation can start only from ZHU, and the rulers are shown for it.
    if (_gameContext.state.value != ConstData.GAME_STATE_ZHU)
    {
      return;
    }
    _gameContext.ReplaceState(ConstData.GAME_STATE_ROTATE_WAIT);
    disp_ruler();
  }
  /// <summary>
  /// Rebuilds the options of DropdownMa. Entry 0 is always the no-picture item. With four or more
  /// players, the four direction labels follow. Otherwise only the screen directions of the four
  /// seats outside the excluded group from ParamService are listed, in ascending order.
  /// </summary>
  private void Ma_Down_Create()
  {
    Dropdown drop = transform.Find("DropdownMa").GetComponent<Dropdown>();
    drop.options.Clear();
    List<Dropdown.OptionData> optionsList = new List<Dropdown.OptionData>();   //创建item的list
    optionsList.Add(new Dropdown.OptionData("无图片"));
    int player_cnt = ParamService.Instance.Get_Player_Cnt();
    // Example: with 3 players, Get_Player3_Que returning 2, and the seats mapping to screen
    // directions 0, 1, 2 and 3, dirs becomes {0,1,3}, and the list holds the no-picture item plus
    // the labels for 0, 1 and 3.
    if (player_cnt < 4)
    {
      int[] zu_dir = new int[2];
      int que_cnt = 0;
      if (player_cnt == 3)
      {
        zu_dir[0] = ParamService.Instance.Get_Player3_Que();
        que_cnt = 1;
      }
      else if (player_cnt == 2)
      {
        int[] tmp = ParamService.Instance.Get_Player2_Que();
        que_cnt = 2;
        zu_dir[0] = tmp[0];
        zu_dir[1] = tmp[1];
      }
      int[] dirs = new int[3];
      int dir_cnt = 0;
      for (int i = 0; i < 4; i++)
      {
        int screen_dir = CardPosService.Instance.Get_Screen_Dir(i);
        if (!DataOperateService.Instance.check_grp_exist(zu_dir, que_cnt, screen_dir))
        {
          dirs[dir_cnt++] = screen_dir;
        }
      }
      DataOperateService.Instance.sort_up(dirs, dir_cnt);
      for (int i = 0; i < dir_cnt; i++)
      {
        // Direction values 0 to 3 each add their own label in that order; any other value adds
        // nothing.
        switch (dirs[i])
        {
          case 0:
            optionsList.Add(new Dropdown.OptionData("东"));
            break;
          case 1:
            optionsList.Add(new Dropdown.OptionData("南"));
            break;
          case 2:
            optionsList.Add(new Dropdown.OptionData("西"));
            break;
          case 3:
            optionsList.Add(new Dropdown.OptionData("北"));
            break;
          default:
            break;
        }
      }
    }
    else
    {
      optionsList.Add(new Dropdown.OptionData("东"));
      optionsList.Add(new Dropdown.OptionData("南"));
      optionsList.Add(new Dropdown.OptionData("西"));
      optionsList.Add(new Dropdown.OptionData("北"));
    }
    // The options were cleared above, so rebuilding never leaves the old entries in place.
    drop.AddOptions(optionsList);
  }
  public void Ma_Color_Click()
  {
    // The chosen index is read and the dropdown is reset to 0 at once, so picking the same item
    // again still counts as a change.
    int value = transform.Find("DropdownMa").GetComponent<Dropdown>().value;
    transform.Find("DropdownMa").GetComponent<Dropdown>().value = 0;
    // In these states the pick is dropped, though the dropdown has already been reset.
    switch (_gameContext.state.value)
    {
      case ConstData.GAME_STATE_GAME_ENTER:
      case ConstData.GAME_STATE_GAME_WAIT:
      case ConstData.GAME_STATE_GAME:
      case ConstData.GAME_STATE_EXERCISE_WAIT:
      case ConstData.GAME_STATE_SELECT_ZHU:
      case ConstData.GAME_STATE_ZHU:
      case ConstData.GAME_STATE_SET_CAI:
      case ConstData.GAME_STATE_GUO_WAIT:
      case ConstData.GAME_STATE_GUO:
      case ConstData.GAME_STATE_MAIN:
      case ConstData.GAME_STATE_TOUCH_MSG:
      case ConstData.GAME_STATE_ROTATE_WAIT:
      case ConstData.GAME_STATE_ROTATE:
        return;
    }
    if (value == 0)
    {
      return;
    }
    // What is stored is the option index, not a direction value, so with fewer than four players
    // it refers to a position in the filtered, sorted list.
    g_entity.iD.value = ConstData.MOUSE_INPUT_NUMBER;
    g_entity.data.value[0] = value;
    foreach (var e in _gameContext.GetEntities().Where(e => e.hasState1))
    {
      e.state1.value = _gameContext.state.value;
      break;
    }
    // The current state is saved in the state1 slot before MA_COLOR_WAIT is set, so the system
    // that handles the pick can return to it.
    _gameContext.ReplaceState(ConstData.GAME_STATE_MA_COLOR_WAIT);

  }

  public void OnBack_Click()
  {
    // Back is refused in the entry, setup and modal states listed in Check_Back_Condition;
    // otherwise the current state is saved and BACK_WAIT is requested.
    if (!Check_Back_Condition())
    {
      return;
    }
    foreach (var e in _gameContext.GetEntities().Where(e => e.hasState1))
    {
      e.state1.value = _gameContext.state.value;
      break;
    }
    _gameContext.ReplaceState(ConstData.GAME_STATE_BACK_WAIT);
  }
  public void OnRest_Click()
  {
    if (!Check_Reset_Condition())
    {
      return;
    }
    // Reset_Destroy is subscribed before the reset is requested and removes itself when
    // ResetSystem raises D_reset, so the table is cleared once per reset.
    ResetSystem.D_reset += Reset_Destroy;
    foreach (var e in _gameContext.GetEntities().Where(e => e.hasState1))
    {
      e.state1.value = _gameContext.state.value;
      break;
    }
    _gameContext.ReplaceState(ConstData.GAME_STATE_RESET);
  }
  public void OnLink_Click()
  {
    // Works as a toggle. While a link is open or pending a client, it is closed and the light
    // turns red; during OPEN_WAIT or a running net game the click is ignored.
    if (_gameContext.netState.value == ConstData.GAME_STATE_NET_WAIT_CLIENT || _gameContext.netState.value == ConstData.GAME_STATE_NET_SEND || _gameContext.netState.value == ConstData.GAME_STATE_NET_OPEN)
    {
      _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_CLOSE);
      Change_Light(0);
    }
    else if (_gameContext.netState.value == ConstData.GAME_STATE_NET_OPEN_WAIT || _gameContext.netState.value == ConstData.GAME_STATE_NET_OPEN || _gameContext.netState.value == ConstData.GAME_STATE_NET_GAME)
    {
      return;
    }
    else
    {
      if (!Check_End_State())
      {
        return;
      }

      // Starting a link shows yellow, clears the table and sets OPEN_WAIT one second later through
      // Invoke by name.
      Change_Light(1);
      All_Destroy();
      Invoke("Open_Net", 1.0f);
    }
  }
  public void AIOut_Click()
  {
    // Shows only a fixed message box; nothing else happens.
    MouseService.Instance.msgbox("您的权限暂未开放,可咨询升级!!!");
  }
  private void Open_Net()
  {
    _gameContext.ReplaceNetState(ConstData.GAME_STATE_NET_OPEN_WAIT);
  }
  public void Set_Click()
  {
    // Blocked while cai setting or guo is active; a second click while in GAME_SET requests a
    // cancel.
    if (_gameContext.state.value == ConstData.GAME_STATE_SET_CAI)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_GUO)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_GUO_WAIT)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_EVERY_CAI_SET)
    {
      return;
    }
    if (_gameContext.state.value == ConstData.GAME_STATE_GAME_SET)
    {
      _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_SET_CANCEL);
      return;
    }
    foreach (var e in _gameContext.GetEntities().Where(e => e.hasState1))
    {
      e.state1.value = _gameContext.state.value;
      break;
    }
    _gameContext.ReplaceState(ConstData.GAME_STATE_GAME_SET);
    // Creating an entity with the asset "GameSet" brings up the settings view; when it reports
    // back, OnGameSet restores the saved state.
    var entity = _gameContext.CreateEntity();
    entity.AddAsset("GameSet");
  }

  public void OnGameSet(GameEntity entity, int value)
  {
    // Events for other entities are ignored; a value of 0 or less leaves the state unchanged.
    if (g_entity != entity)
    {
      return;
    }
    if (value > 0)
    {
      // The dropdown is rebuilt because the settings may have changed the player count or the
      // excluded directions.
      Ma_Down_Create();
      // Falls back to GAME_WAIT if no entity has state1.
      int last_state = ConstData.GAME_STATE_GAME_WAIT;
      foreach (var e in _gameContext.GetEntities().Where(e => e.hasState1))
      {
        last_state = e.state1.value;
        break;
      }
      _gameContext.ReplaceState(last_state);
    }
  }

  //客户端点击事件------------------------------------------------------------
  public void OnClient_Click()
  {
    // Connects to a fixed local TCP endpoint and starts the reader thread. Any failure, such as a
    // refused connection, is only logged.
    try
    {
      // An existing connection is shut down and dropped first, so each click starts a fresh
      // connection.
      if (socketSend != null && socketSend.Connected)
      {
        Debug.Log("NetOpenSystem Connected reset!!!");
        socketSend.Shutdown(SocketShutdown.Both);
        socketSend.Close();
        socketSend = null;
      }

      int port = 8899;
      string ip = "127.0.0.1";
      socketSend = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp); //选择ip4协议，使用流通信，tcp连接
      IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ip), port);
      socketSend.Connect(endPoint);

      Debug.Log("连接成功!");
      c_thread = new Thread(Received);
      // The reader is a background thread, so it does not keep the process alive.
      c_thread.IsBackground = true;
      c_thread.Start();
    }
    catch (Exception el)
    {
      Debug.Log("IP或者端口号错误...");
    }
  }

  public void OnClientClose_Click()
  {
    // Stops the reader thread, then shuts down and closes the socket; both fields keep their
    // references afterwards.
    if (c_thread != null)
    {
      c_thread.Abort();
    }

    if (socketSend != null)
    {
      socketSend.Shutdown(SocketShutdown.Both);
      //关闭连接
      socketSend.Close();
    }
  }

  public void OnClientSend_Click()
  {
    // Builds a 177-byte frame: a 16-byte header, 40 card bytes for each of four directions at
    // offsets 16 to 175, and a checksum byte at 176.
    byte[] buffer = new byte[177];

    int fc = 0;
    buffer[fc++] = 0xaa; buffer[fc++] = 0x13; buffer[fc++] = 0; buffer[fc++] = 0x65; buffer[fc++] = 0x65; buffer[fc++] = 0x65; buffer[fc++] = 48; buffer[fc++] = 48;
    buffer[fc++] = 48; buffer[fc++] = 48; buffer[fc++] = 53; buffer[fc++] = 0xff;
    int pos = 16;

    // fc is 12 at this point; these four bytes bring it to 16, where pos begins the card data.
    buffer[fc++] = 26;
    buffer[fc++] = 28;
    buffer[fc++] = 26;
    buffer[fc++] = 28;
    // Each direction takes positions 0 to 39 from get_card, so pos ends at 16 + 4*40 = 176.
    for (int dir = 0; dir < 4; dir++)
    {
      for (int i = 0; i < 40; i++)
      {
        buffer[pos++] = get_card(i, dir);
      }

    }
    
    Debug.Log("send pos=" + pos);
    // The checksum is the XOR of bytes 0 to 175: it starts from buffer[0], and the loop of pos-1
    // steps XORs buffer[1] through buffer[175].
    byte check = buffer[0];
    int size = pos - 1;
    for (int i = 0; i < size; i++)
    {
      check ^= buffer[i + 1];
    }
    buffer[pos] = check;
    Debug.Log("send check=" + check.ToString("X2"));
    bt_send(buffer);
  }
  /// <summary>
  /// Maps a position to a fixed byte value; positions not listed (34 and up, or negative) give 0.
  /// </summary>
  private byte get_card(int pos)
  {
    byte value = 0;
    switch (pos)
    {
      case 0: value = 21; break;
      case 1: value = 23; break;
      case 2: value = 25; break;
      case 3: value = 27; break;
      case 4: value = 29; break;
      case 5: value = 1; break;
      case 6: value = 3; break;
      case 7: value = 5; break;
      case 8: value = 7; break;
      case 9: value = 9; break;
      case 10: value = 11; break;
      case 11: value = 13; break;
      case 12: value = 15; break;
      case 13: value = 23; break;
      case 14: value = 25; break;
      case 15:
      case 16:
      case 17:
      case 18:
        value = 30; break;
      case 19:
      case 20:
      case 21:
      case 22:
        value = 31; break;
      case 23:
      case 24:
      case 25:
      case 26:
        value = 32; break;
      case 27:
      case 28:
      case 29:
      case 30:
        value = 33; break;
      case 31:
      case 32:
      case 33:
        value = 10; break;
    }
    return value;
  }
  /// <summary>
  /// Uses the same table as get_card(int) and then trims by direction: directions 0 and 2 keep
  /// positions 0 to 25 (26 values), and directions 1 and 3 keep positions 0 to 27 (28 values);
  /// every later position becomes 0.
  /// </summary>
  private byte get_card(int pos,int dir)
  {
    byte value = 0;
    switch (pos)
    {
      case 0: value = 21; break;
      case 1: value = 23; break;
      case 2: value = 25; break;
      case 3: value = 27; break;
      case 4: value = 29; break;
      case 5: value = 1; break;
      case 6: value = 3; break;
      case 7: value = 5; break;
      case 8: value = 7; break;
      case 9: value = 9; break;
      case 10: value = 11; break;
      case 11: value = 13; break;
      case 12: value = 15; break;
      case 13: value = 23; break;
      case 14: value = 25; break;
      case 15:
      case 16:
      case 17:
      case 18:
        value = 30; break;
      case 19:
      case 20:
      case 21:
      case 22:
        value = 31; break;
      case 23:
      case 24:
      case 25:
      case 26:
        value = 32; break;
      case 27:
      case 28:
      case 29:
      case 30:
        value = 33; break;
      case 31:
      case 32:
      case 33:
        value = 10; break;
    }
    if (dir == 0 || dir == 2)
    {
      if (pos > 25)
      {
        value = 0;
      }
    }
    else
    {
      if (pos > 27)
      {
        value = 0;
      }
    }
    return value;
  }
  public void Server_Send_Click()
  {
    //接收服务器IP---------
    string serverIP = "";
    // Logs every IPv4 address of this host and sends nothing; a failed lookup returns silently.
    try
    {
      //注意获取IP4和IP6的自适应  
      IPHostEntry iPHostEntry = Dns.GetHostEntry(Dns.GetHostName());

      for (int i = 0; i < iPHostEntry.AddressList.Length; i++)
      {
        if (iPHostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
        {
          serverIP = iPHostEntry.AddressList[i].ToString();
          Debug.Log("ip:"+serverIP);
        }
      }
      Debug.Log("---------1111------------");
    }
    catch (Exception ef)
    {
      Debug.Log("---------2222------------");
      return;
    }
  }
  //客户端接收服务端返回信息----------------------
  private void Received()
  {
    // Runs on c_thread with its own copy of the socket reference, taken at start.
    Socket sock = socketSend;
    while (true)
    {
      try
      {
        // Each pass allocates a new buffer. A Receive result of 0 means the peer has closed, which
        // ends the loop.
        byte[] buffer = new byte[1024 * 1024 * 3];
        //实际接受到的有效字节数
        int len = sock.Receive(buffer);
        Debug.Log("!!!start receive len=" + len);
        if (len == 0)
        {
          Debug.Log("break receive");
          break;
        }

        string str = "";
        // Each byte becomes two uppercase hex digits, so the bytes 0A, 1B and FF log as "0A1BFF".
        for (int i = 0; i < len; i++)
        {
          str += buffer[i].ToString("X2");
        }
        Debug.Log("客户端打印：" + sock.RemoteEndPoint + ":" + str);
      }
      catch
      {
        // Any socket error, including the socket being closed by OnClientClose_Click, ends the
        // thread.
        break;
      }
    }
    Debug.Log("Received---stop---");

  }
  //客户端发送消息到服务器----------------------
  private void bt_send_Click(string str)
  {

    // Sends the UTF-8 bytes of the string; GetBytes replaces the preallocated array. Errors,
    // including a null socket, are swallowed.
    try
    {
      string sendStr = str;
      byte[] sendBytes = new byte[1024 * 1024 * 3];
      sendBytes = Encoding.UTF8.GetBytes(sendStr);
      socketSend.Send(sendBytes);
    }
    catch
    {

    }
  }
  //客户端发送消息到服务器----------------------
  private void bt_send(byte[] buffer)
  {

    try
    {
      // The raw buffer goes out as is; with no connection, the exception is swallowed and nothing
      // is reported.
      Debug.Log("client send!!!");
      socketSend.Send(buffer);
    }
    catch
    {

    }
  }

  //显示剩余牌数量
  private void disp_next_cnt(int g_card_cnt)
  {
    // Looks up Next_Total each time; the value shown is the count Update just read.
    Transform node_text = transform.Find("Next_Total");
    node_text.GetComponent<Text>().text = "总张数:" + g_card_cnt;
  }

  private void Do_Ma_Set()
  {
    // The z of Input.mousePosition is passed to ScreenToWorldPoint for both corners, and after
    // conversion the same min-and-extent logic as OnGUI gives the box. Example: world corners
    // (2,1) and (-1,3) give x1 -1 and width 3, and y1 1 and height 2, so the selection covers x
    // from -1 to 2 and y from 1 to 3 inclusive.
    Vector3 canvasPos = Input.mousePosition;
    Vector3 leftButtomPosition = new Vector3(mouseStartPos.x, mouseStartPos.y, canvasPos.z);
    Vector3 rightButtomPosition = new Vector3(mouseEndPos.x, mouseEndPos.y, canvasPos.z);
    leftButtomPosition = Camera.main.ScreenToWorldPoint(leftButtomPosition);
    rightButtomPosition = Camera.main.ScreenToWorldPoint(rightButtomPosition);
    float x, x1, y, y1;
    x = x1 = leftButtomPosition.x;
    if (rightButtomPosition.x < x1)
    {
      x1 = rightButtomPosition.x;
      x = leftButtomPosition.x - x1;
    }
    else
    {
      x = rightButtomPosition.x - x1;
    }
    y = y1 = leftButtomPosition.y;
    if (rightButtomPosition.y < y1)
    {
      y1 = rightButtomPosition.y;
      y = leftButtomPosition.y - y1;
    }
    else
    {
      y = rightButtomPosition.y - y1;
    }
    bool is_ok = false;
    // Only cards owned by the game desk can be selected. Cards are added to the selection, and
    // cards selected earlier are not cleared here.
    foreach (var e in _gameContext.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
    {
      if (e.position.value.x >= x1 && e.position.value.x <= x1 + x && e.position.value.y >= y1 && e.position.value.y <= y1 + y)
      {
        e.isSel = true;
        is_ok = true;
      }
    }
    // If no card falls inside the box, the state is left unchanged; otherwise the current state is
    // saved and ZHU leads to SEL_ZHU_MA_SET while any other state leads to OUT_MA_SET.
    if (is_ok)
    {

      foreach (var e in _gameContext.GetEntities().Where(e => e.hasState1))
      {
        e.state1.value = _gameContext.state.value;
        break;
      }
      if (_gameContext.state.value == ConstData.GAME_STATE_ZHU)
      {
        _gameContext.ReplaceState(ConstData.GAME_STATE_SEL_ZHU_MA_SET);
      }
      else
      {
        _gameContext.ReplaceState(ConstData.GAME_STATE_OUT_MA_SET);
      }
    }
  }
  //http测试
  public void http_post()
  {
    // Sends three keys, each with the value "1", through PostRequest and logs the reply.
    string url = "http://ai-service.example/Ai";
    //参数列表
    string[] keys = new string[3];
    string[] values = new string[3];
    keys[0] = "DecisionType";
    values[0] = "1";
    keys[1] = "HardCard";
    values[1] = "1";
    keys[2] = "CardWall";
    values[2] = "1";
    string post = PostRequest(url, keys, values);
    Debug.Log("---post:" + post);
  }

  protected virtual void destroy()
  {
    // The object is unlinked before its entity is destroyed, and the isEnabled check keeps an
    // entity that is already destroyed from being destroyed again.
    gameObject.Unlink();
    if (g_entity != null && g_entity.isEnabled)
    {
      g_entity.Destroy();
    }
    Destroy(gameObject);
  }

  private bool Check_End_State()
  {
    //不执行  
    bool is_ok = true;
    // Rejects the modal guo, cai-setting and game-setting states; End_Click, Exit_Click, win_close
    // and OnLink_Click all refuse to act in them.
    switch (_gameContext.state.value)
    {
      case ConstData.GAME_STATE_GUO:
        is_ok = false;
        break;
      case ConstData.GAME_STATE_GUO_WAIT:
        is_ok = false;
        break;
      case ConstData.GAME_STATE_SET_CAI:
        is_ok = false;
        break;
      case ConstData.GAME_STATE_GAME_SET:
        is_ok = false;
        break;
    }
    return is_ok;
  }
  private void All_Destroy()
  {
    // Finds the container by the name "GameObject" on every call. For each child, the linked
    // entity is destroyed and unlinked before the object is destroyed; Unity removes the objects
    // at the end of the frame.
    foreach (Transform child in GameObject.Find("GameObject").gameObject.transform)
    {
      if (child.gameObject.GetEntityLink() != null)
      {
        child.gameObject.GetEntityLink().entity.Destroy();
        child.gameObject.Unlink();
      }
      Destroy(child.gameObject);
    }
  }
  private void Reset_Destroy()
  {
    // Runs when ResetSystem raises D_reset, then unsubscribes itself so later resets do not call
    // it.
    All_Destroy();
    //释放事件  
    ResetSystem.D_reset -= Reset_Destroy;
  }
  private void Destry_All_Entity()
  {
    // Only flags entities as destroyed; an entity is kept only if its asset is "main", so entities
    // without an asset are flagged too.
    foreach (var e in _gameContext.GetEntities())
    {
      if (!e.hasAsset || e.asset.value != "main")
      {
        e.isDestroyed = true;
      }
    }
  }
  private bool Check_Back_Condition()
  {
    // Compared with Check_Reset_Condition, this list also refuses ZHU, the START states and
    // TOUCH_WAIT, so reset is allowed in those states while back is not.
    switch (_gameContext.state.value)
    {
      case ConstData.GAME_STATE_GAME_ENTER:
      case ConstData.GAME_STATE_GAME_WAIT:
      case ConstData.GAME_STATE_GAME:
      case ConstData.GAME_STATE_EXERCISE_WAIT:
      case ConstData.GAME_STATE_SELECT_ZHU:
      case ConstData.GAME_STATE_ZHU:
      case ConstData.GAME_STATE_START_WAIT:
      case ConstData.GAME_STATE_START_HAND:
      case ConstData.GAME_STATE_START_SORT:
      case ConstData.GAME_STATE_TOUCH_WAIT:
      case ConstData.GAME_STATE_SET_CAI:
      case ConstData.GAME_STATE_GUO_WAIT:
      case ConstData.GAME_STATE_GUO:
      case ConstData.GAME_STATE_GAME_SET:
        return false;
    }
    return true;
  }
  private bool Check_Reset_Condition()
  {
    switch (_gameContext.state.value)
    {
      case ConstData.GAME_STATE_GAME_ENTER:
      case ConstData.GAME_STATE_GAME_WAIT:
      case ConstData.GAME_STATE_GAME:
      case ConstData.GAME_STATE_EXERCISE_WAIT:
      case ConstData.GAME_STATE_SELECT_ZHU:
      case ConstData.GAME_STATE_SET_CAI:
      case ConstData.GAME_STATE_GUO_WAIT:
      case ConstData.GAME_STATE_GUO:
      case ConstData.GAME_STATE_GAME_SET:
        return false;
    }
    return true;
  }
  private void Change_Light(int flag)
  {
    // Flag 0 gives red, 1 gives yellow and any other value gives green, loaded from Resources
    // under icon/.
    Image img = transform.Find("Light").GetComponent<Image>();
    string file = "icon/";
    if (flag == 0)
    {
      file += "circle_red";
    }
    else if (flag == 1)
    {
      file += "circle_yellow";
    }
    else
    {
      file += "circle_green";
    }
    Sprite loadSprite = Resources.Load(file, typeof(Sprite)) as Sprite;
    img.sprite = loadSprite;
  }

  private void disp_ruler()
  {
    // Each side shows half its screen count as labels; for example, a bottom count of 34 gives 17
    // labels.
    int cnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_BOTTOM) / 2;
    int rcnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_RIGHT) / 2;
    int tcnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_TOP) / 2;
    int lcnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_LEFT) / 2;
    string bottom_name = "Bottom_Ruler";
    string left_name = "Left_Ruler";
    string right_name = "Right_Ruler";
    string top_name = "Top_Ruler";
    // The Any_ ruler set replaces the normal one when Any_Zhua is enabled; close_ruler makes the
    // same choice.
    if (ParamService.Instance.Get_Any_Zhua() == ConstData.ANY_ZHUA_YES)
    {
      bottom_name = "Any_Bottom_Ruler";
      left_name = "Any_Left_Ruler";
      right_name = "Any_Right_Ruler";
      top_name = "Any_Top_Ruler";
    }
    transform.Find(bottom_name).gameObject.SetActive(true);
    transform.Find(left_name).gameObject.SetActive(true);
    transform.Find(right_name).gameObject.SetActive(true);
    transform.Find(top_name).gameObject.SetActive(true);
    set_ruler_id(bottom_name, cnt);
    set_ruler_id(right_name, rcnt);
    set_ruler_id(top_name, tcnt);
    set_ruler_id(left_name, lcnt);
  }

  private void disp_ruler1()
  {
    int cnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_BOTTOM) / 2;
    int rcnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_RIGHT) / 2;
    int tcnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_TOP) / 2;
    int lcnt = CardPosService.Instance.Get_Screen_Cnt(ConstData.SCREEN_LEFT) / 2;
    string bottom_name = "Bottom_Ruler";
    string left_name = "Left_Ruler";
    string right_name = "Right_Ruler";
    string top_name = "Top_Ruler";
    if (ParamService.Instance.Get_Any_Zhua() == ConstData.ANY_ZHUA_YES)
    {
      bottom_name = "Any_Bottom_Ruler";
      left_name = "Any_Left_Ruler";
      right_name = "Any_Right_Ruler";
      top_name = "Any_Top_Ruler";
    }
    transform.Find(bottom_name).gameObject.SetActive(true);
    transform.Find(left_name).gameObject.SetActive(true);
    transform.Find(right_name).gameObject.SetActive(true);
    transform.Find(top_name).gameObject.SetActive(true);
    // The head2 variant drops the first three labels on each side and renumbers the rest.
    set_ruler_id(bottom_name, cnt, true);
    set_ruler_id(right_name, rcnt, true);
    set_ruler_id(top_name, tcnt, true);
    set_ruler_id(left_name, lcnt, true);
  }
  private void set_ruler_id(string ruler_name, int dir_cnt, bool is_head2 = false)
  {
    // Each ruler has children Text1 to Text18. Normal example, dir_cnt 10: Text1 to Text10 show 10
    // down to 1 and the rest are hidden. Head2 example, dir_cnt 10: end_cnt is 7, Text1 to Text3
    // are hidden, Text4 to Text7 show 10-3-3 = 4 down to 1, and the rest are hidden.
    int end_cnt = dir_cnt;
    if (is_head2)
    {
      end_cnt = dir_cnt - 3;
    }
    for (int i = 0; i < 18; i++)
    {
      string text_name = "Text" + (i + 1).ToString();
      Text t = transform.Find(ruler_name).Find(text_name).GetComponent<Text>();
      if (is_head2)
      {
        if (i < 3 || i >= end_cnt)
        {
          t.gameObject.SetActive(false);
        }
        else
        {
          t.gameObject.SetActive(true);
          t.text = (dir_cnt - i - 3).ToString();
        }
      }
      else if (i >= dir_cnt)
      {
        t.gameObject.SetActive(false);
      }
      else
      {
        t.gameObject.SetActive(true);
        t.text = (dir_cnt - i).ToString();
      }
    }
  }
  private void close_ruler()
  {
    string bottom_name = "Bottom_Ruler";
    string left_name = "Left_Ruler";
    string right_name = "Right_Ruler";
    string top_name = "Top_Ruler";
    // Hides whichever set the current Any_Zhua setting selects, so that setting must be the same
    // as when the rulers were shown.
    if (ParamService.Instance.Get_Any_Zhua() == ConstData.ANY_ZHUA_YES)
    {
      bottom_name = "Any_Bottom_Ruler";
      left_name = "Any_Left_Ruler";
      right_name = "Any_Right_Ruler";
      top_name = "Any_Top_Ruler";
    }
    transform.Find(bottom_name).gameObject.SetActive(false);
    transform.Find(left_name).gameObject.SetActive(false);
    transform.Find(right_name).gameObject.SetActive(false);
    transform.Find(top_name).gameObject.SetActive(false);
  }
  private Color Get_BG_Color()
  {
    // Unknown settings fall back to opaque black.
    switch (ParamService.Instance.Get_Bg_Color())
    {
      case ConstData.BG_COLOR_BLACK:
        return new Color32(41, 36, 33, 255);
      case ConstData.BG_COLOR_GREEN:
        return new Color32(46, 139, 87, 255);
      case ConstData.BG_COLOR_BLUE:
        return new Color32(72, 61, 139, 255);
      default:
        return new Color32(0, 0, 0, 255);
    }
  }
  private string get_ip()
  {
    string ip = "";
    try
    {
      //注意获取IP4和IP6的自适应  
      IPHostEntry iPHostEntry = Dns.GetHostEntry(Dns.GetHostName());

      // When a host has several IPv4 addresses, the last one in the list wins; the result stays
      // empty if there is none.
      for (int i = 0; i < iPHostEntry.AddressList.Length; i++)
      {
        if (iPHostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
        {
          ip = iPHostEntry.AddressList[i].ToString();
          Debug.Log("ip:" + ip);
        }
      }
    }
    catch (Exception ef)
    {
    }
    return ip;
  }
  private void get_web_ip()
  {
    string web_ip = string.Empty;
    try
    {
      Debug.Log("---------get_web_ip------1------");
      // Sends a fixed ASCII request to a fixed TCP endpoint and reads at most 50 bytes, trimming
      // trailing NUL padding. On any error it logs and rethrows, so the fallback text set in the
      // catch is never logged.
      Socket socketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      socketClient.Connect("203.0.113.54", 8125);
      byte[] msg = new byte[50];
      string text = "Please tell me My Public Network IPAddress";
      msg = Encoding.ASCII.GetBytes(text);
      socketClient.Send(msg);
      byte[] msg1 = new byte[50];
      socketClient.Receive(msg1);
      web_ip = Encoding.ASCII.GetString(msg1).TrimEnd('\0');
      socketClient.Shutdown(SocketShutdown.Both);
      socketClient.Close();
      socketClient.Dispose();
    }
    catch (Exception ex)
    {
      Debug.Log("---------get_web_ip------2------");
      web_ip = "服务器异常";
      throw ex;
    }
    Debug.Log("---------get_web_ip------3------");
    Debug.Log(web_ip);
  }

  void get_web_ip1()
  {
    try
    {
      // Makes two requests: the first reply is searched for a location.href target, and the reply
      // from that target is cut to the text between its first '[' and ']'. Failures are only
      // logged.
      WebClient wc = new WebClient();
      wc.Encoding = Encoding.Default;
      Match match = Regex.Match(wc.UploadString("http://iframe.ip138.com/ipcity.asp", ""), "location.href=\"(.*)\"");
      Debug.Log("---------get_web_ip----------");
      if (match.Success && match.Groups.Count > 1)
      {
        string ip = wc.UploadString(match.Groups[1].Value, "").Split('[')[1].Split(']')[0];
        Console.Write(ip);
        Debug.Log("---------get_web_ip----1------");
        Debug.Log(ip);
      }
    }
    catch (Exception ex)
    {
      Debug.Log("---------get_web_ip----2------");
    }
    Console.Read();
  }

	IEnumerator get_web_ip2()
	{
    // A coroutine, so it does nothing unless started with StartCoroutine; it waits for the request
    // to finish and then logs the response body.
    Debug.Log("---------get_web_ip----------");
    WWW www = new WWW("http://ip.taobao.com/service/getIpInfo.php?ip=192.168.1.2");
		yield return www;
		Debug.Log(www.text);
    Debug.Log("---------get_web_ip---1-------");
  }
}
