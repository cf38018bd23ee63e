/// <summary>
/// Fixed integer ids for every card kind, grouped in ranges. The three numbered suits (WAN, PIN,
/// SOU) each take nine consecutive values from 0, so for any id below 27 the suit is id / 9 and the
/// rank is id % 9 + 1. For example, ID_PIN_5 is 13, which gives suit 1 and rank 5. Ids 27 to 33 are
/// the seven named cards, and ids 34 to 49 are the season, plant and HUA groups.
/// </summary>
public static class CardCode {
	public const int ID_WAN_1 = 0;
    public const int ID_WAN_2 = 1;
	public const int ID_WAN_3 = 2;
	public const int ID_WAN_4 = 3;
	public const int ID_WAN_5 = 4;
    public const int ID_WAN_6 = 5;
    public const int ID_WAN_7 = 6;
	public const int ID_WAN_8 = 7;
	public const int ID_WAN_9 = 8;
	
	public const int ID_PIN_1 = 9;
    public const int ID_PIN_2 = 10;
	public const int ID_PIN_3 = 11;
	public const int ID_PIN_4 = 12;
	public const int ID_PIN_5 = 13;
    public const int ID_PIN_6 = 14;
    public const int ID_PIN_7 = 15;
	public const int ID_PIN_8 = 16;
	public const int ID_PIN_9 = 17;
	
	public const int ID_SOU_1 = 18;
    public const int ID_SOU_2 = 19;
	public const int ID_SOU_3 = 20;
	public const int ID_SOU_4 = 21;
	public const int ID_SOU_5 = 22;
    public const int ID_SOU_6 = 23;
    public const int ID_SOU_7 = 24;
	public const int ID_SOU_8 = 25;
	public const int ID_SOU_9 = 26;

	public const int ID_DONG = 27;
	public const int ID_NAN = 28;
	public const int ID_XI = 29;
	public const int ID_BEI = 30;
	public const int ID_ZHONG = 31;
	public const int ID_FA = 32;
	public const int ID_BAN = 33;

	public const int ID_SPRING = 34;
	public const int ID_SUMMER = 35;
	public const int ID_AUTU = 36;
	public const int ID_WINTER = 37;

	public const int ID_MEI = 38;
	public const int ID_LAN = 39;
	public const int ID_ZHU = 40;
	public const int ID_JU = 41;

	public const int ID_HUA_1 = 42;
	public const int ID_HUA_2 = 43;
	public const int ID_HUA_3 = 44;
	public const int ID_HUA_4 = 45;
	public const int ID_HUA_5 = 46;
	public const int ID_HUA_6 = 47;
	public const int ID_HUA_7 = 48;
	public const int ID_HUA_8 = 49;

	/// <summary>
	/// The ids above 49 skip some values. There is a gap of three after ID_ADD and a gap of four
	/// after ID_CAI, so they cannot be scanned as one range.
	/// </summary>
	public const int ID_ALL = 50;
	public const int ID_ADD = 51;
	public const int ID_CAI = 55;

	public const int ID_ERROR = 60; // unknown card

	/// <summary>
	/// ID_MAX equals ID_BAN, the last of the suit and named ids. ID_ITEM_MAX is 34, the number of
	/// ids from 0 through 33, which fits a per-kind count array.
	/// </summary>
	public const int ID_MAX = 33;
	public const int ID_ITEM_MAX = 34;
	
}
