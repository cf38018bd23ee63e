/// <summary>
/// Gives each game-context component a fixed index from 0 to 40. It also keeps a name array and a
/// type array, read by position, so that element i of each describes the component whose constant
/// is i. In Entitas these indices address component slots on an entity, and TotalComponents says
/// how many slots each entity gets. The three parts must stay in step. Adding a component means
/// giving it a constant, moving every later constant up by one, inserting its name and type at the
/// same position, and raising the count.
/// </summary>
public static class GameComponentsLookup {

    public const int Asset = 0;
    public const int AssetListener = 1;
    public const int CardOwner = 2;
    public const int CardOwnerListener = 3;
    public const int CardSort = 4;
    public const int CloseCardDisp = 5;
    public const int CloseCardDispListener = 6;
    public const int CurPlayer = 7;
    public const int Data = 8;
    public const int Destroyed = 9;
    public const int DestroyedListener = 10;
    public const int Dir = 11;
    public const int EnableInput = 12;
    public const int GameSet = 13;
    public const int GameSetListener = 14;
    public const int Gear = 15;
    public const int GearListener = 16;
    public const int ID1 = 17;
    public const int ID1Listener = 18;
    public const int ID2 = 19;
    public const int ID = 20;
    public const int Input = 21;
    public const int Interactive = 22;
    public const int NetState = 23;
    public const int NetStateListener = 24;
    public const int OpenCardDisp = 25;
    public const int OpenCardDispListener = 26;
    public const int Position = 27;
    public const int PositionListener = 28;
    public const int ScreenDir = 29;
    public const int Sel = 30;
    public const int SelListener = 31;
    public const int SpeciaKey = 32;
    public const int State1 = 33;
    public const int State = 34;
    public const int StateListener = 35;
    public const int TouchPos = 36;
    public const int Type = 37;
    public const int UFPlayer = 38;
    public const int UID = 39;
    public const int UIDListener = 40;

    /// <summary>
    /// Equals the number of constants above and the length of both arrays. A context built from
    /// this table has 41 slots per entity, so an index of 41 or more has no slot.
    /// </summary>
    public const int TotalComponents = 41;

    /// <summary>
    /// Indexed by the constants above. For example, componentNames[ID], index 20, is "ID", and it
    /// follows "ID2" at 19.
    /// </summary>
    public static readonly string[] componentNames = {
        "Asset",
        "AssetListener",
        "CardOwner",
        "CardOwnerListener",
        "CardSort",
        "CloseCardDisp",
        "CloseCardDispListener",
        "CurPlayer",
        "Data",
        "Destroyed",
        "DestroyedListener",
        "Dir",
        "EnableInput",
        "GameSet",
        "GameSetListener",
        "Gear",
        "GearListener",
        "ID1",
        "ID1Listener",
        "ID2",
        "ID",
        "Input",
        "Interactive",
        "NetState",
        "NetStateListener",
        "OpenCardDisp",
        "OpenCardDispListener",
        "Position",
        "PositionListener",
        "ScreenDir",
        "Sel",
        "SelListener",
        "SpeciaKey",
        "State1",
        "State",
        "StateListener",
        "TouchPos",
        "Type",
        "UFPlayer",
        "UID",
        "UIDListener"
    };

    /// <summary>
    /// Holds the component class for each index in the same order, e.g. componentTypes[UID], index
    /// 39, is typeof(UIDComponent). Reordering this array without the name array pairs an index
    /// with a different class than its name.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(AssetComponent),
        typeof(AssetListenerComponent),
        typeof(CardOwnerComponent),
        typeof(CardOwnerListenerComponent),
        typeof(CardSortComponent),
        typeof(CloseCardDispComponent),
        typeof(CloseCardDispListenerComponent),
        typeof(CurPlayerComponent),
        typeof(DataComponent),
        typeof(DestroyedComponent),
        typeof(DestroyedListenerComponent),
        typeof(DirComponent),
        typeof(EnableInputComponent),
        typeof(GameSetComponent),
        typeof(GameSetListenerComponent),
        typeof(GearComponent),
        typeof(GearListenerComponent),
        typeof(ID1Component),
        typeof(ID1ListenerComponent),
        typeof(ID2Component),
        typeof(IDComponent),
        typeof(InputComponent),
        typeof(InteractiveComponent),
        typeof(NetStateComponent),
        typeof(NetStateListenerComponent),
        typeof(OpenCardDispComponent),
        typeof(OpenCardDispListenerComponent),
        typeof(PositionComponent),
        typeof(PositionListenerComponent),
        typeof(ScreenDirComponent),
        typeof(SelComponent),
        typeof(SelListenerComponent),
        typeof(SpeciaKeyComponent),
        typeof(State1Component),
        typeof(StateComponent),
        typeof(StateListenerComponent),
        typeof(TouchPosComponent),
        typeof(TypeComponent),
        typeof(UFPlayerComponent),
        typeof(UIDComponent),
        typeof(UIDListenerComponent)
    };
}
