/*
 * Holds the program's shared numeric codes and layout values: game states stored in the State
 * component, network states, card owners, seat and screen sides, entity types, message IDs, arrow
 * packing, backup slot indexes and win types, plus EnumGear. Most groups are consecutive integers,
 * and code such as AcceptMsgSystem adds a player index 0 to 3 to a group's first member. The order
 * and spacing inside each group must therefore be kept.
 */
using UnityEngine;

public static class ConstData
{

    /// <summary>
    /// Values written to the game context's State component. They are distinct, but not a dense
    /// range: 40 is unused and GAME_STATE_NULL sits apart at 200.
    /// </summary>
    public const int GAME_STATE_GAME_ENTER = 0;
    public const int GAME_STATE_GAME_WAIT = 1;
    public const int GAME_STATE_GAME = 2;
    public const int GAME_STATE_EXERCISE_WAIT = 3;
    public const int GAME_STATE_EXERCISE = 4;
    public const int GAME_STATE_SELECT_ZHU = 5; //誰が親になるかを決める
    public const int GAME_STATE_ZHU = 6;
    public const int GAME_STATE_START_WAIT = 7;
    public const int GAME_STATE_START_HAND = 8;
    public const int GAME_STATE_START_SORT = 9;
    public const int GAME_STATE_TOUCH_WAIT = 10;
    public const int GAME_STATE_TOUCH = 11;
    public const int GAME_STATE_OUT_WAIT = 12;
    public const int GAME_STATE_OUT = 13;
    public const int GAME_STATE_OUT_SORT = 14;
    public const int GAME_STATE_CHECK_OUT_MSG = 15;
    public const int GAME_STATE_OUT_MSG = 16;
    /// <summary>
    /// AcceptMsgSystem runs only while State holds this value, and sets it again when no message is
    /// selected yet.
    /// </summary>
    public const int GAME_STATE_ACCEPT_MSG = 17;
    /// <summary>
    /// AcceptMsgSystem stores this, or GAME_STATE_PENG_AFTER_GANG_WAIT, in State1 as the step after
    /// GAME_STATE_PLAYER_ARROW when a single MSG_CHI combination is taken.
    /// </summary>
    public const int GAME_STATE_PENG_OUT_WAIT = 18;
    public const int GAME_STATE_PENG_OUT = 19;
    public const int GAME_STATE_GANG_TOUCH = 20;
    public const int GAME_STATE_EAT_SEL_WAIT = 21;
    public const int GAME_STATE_EAT_SEL = 22;
    public const int GAME_STATE_PLAYER_ARROW = 23;
    public const int GAME_STATE_TOUCH_ARROW = 24;
    public const int GAME_STATE_SET_CAI = 25;
    public const int GAME_STATE_GUO_WAIT = 26;
    public const int GAME_STATE_GUO = 27;
    public const int GAME_STATE_MAIN = 28;
    public const int GAME_STATE_PARAM = 29;
    public const int GAME_STATE_CHECK_TOUCH_MSG = 30;
    public const int GAME_STATE_TOUCH_MSG = 31;
    public const int GAME_STATE_ROTATE_WAIT = 32;
    public const int GAME_STATE_ROTATE = 33;
    public const int GAME_STATE_MA_COLOR_WAIT = 34;
    public const int GAME_STATE_MA_CLEAR_COLOR = 35;
    public const int GAME_STATE_MA_COLOR = 36;
    public const int GAME_STATE_MA = 37;
    public const int GAME_STATE_CLEAR_MA_WAIT = 38;
    public const int GAME_STATE_CLEAR_MA = 39;
    public const int GAME_STATE_OUT_MA = 41;
    public const int GAME_STATE_CLEAR_OUT_MA_WAIT = 42;
    public const int GAME_STATE_CLEAR_OUT_MA = 43;
    public const int GAME_STATE_FORECAST_ARROW = 44;
    public const int GAME_STATE_BACK_WAIT = 45;
    public const int GAME_STATE_BACK = 46;
    public const int GAME_STATE_RESET_WAIT = 47;
    public const int GAME_STATE_RESET = 48;
    public const int GAME_STATE_BACK_FORECAST_ARROW = 49;
    public const int GAME_STATE_GUO_FINISH = 50;
    public const int GAME_STATE_ANY_TOUCH_WAIT = 51;
    public const int GAME_STATE_ANY_TOUCH = 52;
    public const int GAME_STATE_HU = 53;
    public const int GAME_STATE_TOUCH_MSG_WAIT = 54;
    public const int GAME_STATE_GANG_OUT = 55;
    public const int GAME_STATE_START_TOUCH = 56;
    public const int GAME_STATE_EVERY_CAI_SET = 57;
    public const int GAME_STATE_EVERY_CAI_FINISH = 58;
    public const int GAME_STATE_APP_EXIT = 59;
    public const int GAME_STATE_TOUCH_SELF_MSG = 60;
    public const int GAME_STATE_TOUCH_SELF_WAIT_MSG = 61;
    public const int GAME_STATE_TOUCH_GANG_SEL = 62;
    public const int GAME_STATE_GAME_SET = 63;
    public const int GAME_STATE_HEAD2_POS = 64;
    public const int GAME_STATE_HEAD2_START = 65;
    public const int GAME_STATE_HEAD2_FINISH = 66;
    public const int GAME_STATE_HEAD2_WAIT = 67;
    public const int GAME_STATE_ANY_ZHUA = 68;
    public const int GAME_STATE_ANY_ZHUA_FINISH = 69;
    public const int GAME_STATE_TOUCH_HUA = 70;
    public const int GAME_STATE_TOUCH_HUA_SORT = 71;
    public const int GAME_STATE_GANG_HUA = 72;
    public const int GAME_STATE_GANG_HUA_SORT = 73;
    public const int GAME_STATE_PENG_OUT_HUA = 74;
    public const int GAME_STATE_PENG_OUT_HUA_SORT = 75;
    public const int GAME_STATE_PENG_AFTER_GANG_WAIT = 76;
    public const int GAME_STATE_PENG_AFTER_OUT = 77;
    public const int GAME_STATE_PENG_AFTER_GANG = 78;
    public const int GAME_STATE_EVERY_JUMP = 79;
    public const int GAME_STATE_EVERY_JUMP_FINISH = 80;
    public const int GAME_STATE_HEAD2_EVERY_JUMP = 81;
    public const int GAME_STATE_ZHU14X13_ZHUA = 82;
    public const int GAME_STATE_ANY_ZHUA_FINISH_FRESH = 83;
    public const int GAME_STATE_PENG_AFTER_GANG_SEL = 84;
    public const int GAME_STATE_SET_CAI_CANCEL = 85;
    public const int GAME_STATE_SET_GUO_CANCEL = 86;
    public const int GAME_STATE_GAME_SET_CANCEL = 87;
    public const int GAME_STATE_START_WAIT_1 = 88;
    public const int GAME_STATE_DESK_CHANGE = 89;
    public const int GAME_STATE_DESK_CHANGE_FINISH = 90;
    public const int GAME_STATE_OUT_MA_SET = 91;
    public const int GAME_STATE_SEL_ZHU_MA_SET = 92;
    /// <summary>
    /// Far above every other game state number, so it equals none of them.
    /// </summary>
    public const int GAME_STATE_NULL = 200;

	/// <summary>
	/// The first seven literals equal GAME_STATE_GAME_ENTER, GAME_WAIT, SET_CAI, GUO_WAIT, MAIN,
	/// PARAM and GAME_SET. They are not linked by name, so renumbering any of those constants
	/// leaves this array out of step.
	/// </summary>
	public static int[] CANVAS_DISP_STATE = {
		0, 1, 25, 26, 28, 29, 63, GAME_STATE_EVERY_CAI_SET, GAME_STATE_EVERY_JUMP, GAME_STATE_HEAD2_EVERY_JUMP
	};

    /// <summary>
    /// Network states start again from 0, so they share values with the game states above. For
    /// example, 10 is both GAME_STATE_NET_EXIT_FINISH and GAME_STATE_TOUCH_WAIT, and a value only
    /// has meaning within its own set.
    /// </summary>
    public const int GAME_STATE_NET_NULL = 0;
    public const int GAME_STATE_NET_CLOSE = 1;
    public const int GAME_STATE_NET_OPEN_WAIT = 2;
    public const int GAME_STATE_NET_OPEN_WAIT1 = 3;
    public const int GAME_STATE_NET_OPEN = 4;
    public const int GAME_STATE_NET_FAIL = 5;
    public const int GAME_STATE_NET_GAME = 6;
    public const int GAME_STATE_NET_SEND = 7;
    public const int GAME_STATE_NET_WAIT_CLIENT = 8;
    public const int GAME_STATE_NET_EXIT_CLOSE = 9;
    public const int GAME_STATE_NET_EXIT_FINISH = 10; //アプリを終了する
    public const int GAME_STATE_NET_CHECK_PRODUCT = 11;
    public const int GAME_STATE_NET_CHECK_PRODUCT_OK = 12;
    public const int GAME_STATE_NET_CHECK_PRODUCT_FALSE = 13;
    public const int GAME_STATE_NET_CARD_SEARCH = 14;
    public const int GAME_STATE_NET_CARD_SEARCH_OK = 15;
    public const int GAME_STATE_NET_CARD_SEARCH_CLOSE = 16;
    public const int GAME_STATE_NET_CARD_SEARCH_CLOSE_FINISH = 17;
    public const int GAME_STATE_NET_SET_CARD = 18;
    public const int GAME_STATE_NET_SET_CARD_OK = 19;
    public const int GAME_STATE_NET_SET_CARD_CLOSE = 20;
    public const int GAME_STATE_NET_SET_CARD_EXIT = 21;
    public const int GAME_STATE_NET_LIGHT_ON = 22;
    public const int GAME_STATE_NET_LIGHT_OFF = 23;
    public const int GAME_STATE_NET_LIGHT_ON_OK = 24;
    public const int GAME_STATE_NET_LIGHT_OFF_OK = 25;
    public const int GAME_STATE_NET_LIGHT_FINISH = 26;
    public const int GAME_STATE_NET_LIGHT_ON_ERROR = 27;
    public const int GAME_STATE_NET_LIGHT_OFF_ERROR = 28;
    public const int GAME_STATE_NET_CHECK_PRODUCT_START = 29;

    /// <summary>
    /// GAME_KEY_NULL also serves as an empty marker: AcceptMsgSystem resets OpenCardDisp to it and
    /// gives it as ID1 to the MSG_ANY_GANG message.
    /// </summary>
    public const int GAME_KEY_NULL = 0;
    public const int GAME_KEY_SHIFT = 1;

    /// <summary>
    /// What ParamService.Get_Any_Zhua returns while the any-draw rule is on.
    /// </summary>
    public const int ANY_ZHUA_YES = 1;
    /// <summary>
    /// Indexes of the BgColor dropdown, saved as XiDir.BGColor.
    /// </summary>
    public const int BG_COLOR_BLACK = 0;
    public const int BG_COLOR_GREEN = 1;
    public const int BG_COLOR_BLUE = 2;
    /// <summary>
    /// ID of the GameBtnSet entity once the ma-colour dropdown has put a seat in its data[0]. The
    /// entity is created with ID 0 and MaColorSystem acts only on a positive ID.
    /// </summary>
    public const int MOUSE_INPUT_NUMBER = 1;
    /// <summary>
    /// ParamService.get_bu_hua value whose replacement for a flower is drawn forward from
    /// touchPos.cur_pos, as HuaService and HuaSystem do for 0.
    /// </summary>
    public const int Bu_Hua = 0;
    /// <summary>
    /// ParamService.Get_Reverse_Touch value for drawing forward (CardPosService.get_start_id).
    /// </summary>
    public const int Fowrad_Touch = 0;
    /// <summary>
    /// Copies get_reply_data must find: four in hand make a kong, two in a player's OWNER_P*_PENG
    /// block make a pung.
    /// </summary>
    public const int GANG_GEN_REPLY = 4;
    public const int PENG_REPLY = 2;
    /// <summary>
    /// Indexes of CreateStartHandSystem.g_class_name, so they keep its order.
    /// </summary>
    public const int START_HAND_NORMAL = 0;
    public const int START_HAND_HEAD2 = 1;
    public const int START_HAND_ANY = 2;
    public const int START_HAND_ZHU14X13 = 3;
    public const int START_HAND_EVERY_JUMP = 4;

    public const string PREFABS_PATH = "Prefabs/";
    /// <summary>
    /// Seat directions 0 to 3, a separate set from the SCREEN_* sides below even though both run 0
    /// to 3.
    /// </summary>
    public const int DIR_EAST = 0;
    public const int DIR_SOURTH = 1;
    public const int DIR_WEST = 2;
    public const int DIR_NORTH = 3;

    /// <summary>
    /// Screen sides 0 to 3; AcceptMsgSystem places a claimed discard at SCREEN_BOTTOM.
    /// </summary>
    public const int SCREEN_BOTTOM = 0;
    public const int SCREEN_RIGHT = 1;
    public const int SCREEN_TOP = 2;
    public const int SCREEN_LEFT = 3;

    /// <summary>
    /// Card owners. Each per-player group holds four consecutive values for players 1 to 4, so base
    /// + player index 0 to 3 picks a player's owner; for example, OWNER_GAME_PLAYER_1 + 2 = 5 =
    /// OWNER_GAME_PLAYER_3. Inserting a value inside a group would shift that arithmetic.
    /// </summary>
    public const int OWNER_XIAPI_DESK = 0;
    public const int OWNER_GAME_DESK = 1;
    public const int OWNER_GAME_OUT = 2;
    /// <summary>
    /// Hand owners 3 to 6; AcceptMsgSystem selects all four hands with one range test from
    /// OWNER_GAME_PLAYER_1 to OWNER_GAME_PLAYER_4, so they must stay contiguous.
    /// </summary>
    public const int OWNER_GAME_PLAYER_1 = 3;
    public const int OWNER_GAME_PLAYER_2 = 4;
    public const int OWNER_GAME_PLAYER_3 = 5;
    public const int OWNER_GAME_PLAYER_4 = 6;
    public const int OWNER_TOUCH_PLAYER_1 = 7;
    public const int OWNER_TOUCH_PLAYER_2 = 8;
    public const int OWNER_TOUCH_PLAYER_3 = 9;
    public const int OWNER_TOUCH_PLAYER_4 = 10;
    public const int OWNER_FORECAST_PLAYER_1 = 11;
    public const int OWNER_FORECAST_PLAYER_2 = 12;
    public const int OWNER_FORECAST_PLAYER_3 = 13;
    public const int OWNER_FORECAST_PLAYER_4 = 14;
    /// <summary>
    /// Owner of the discard waiting for other players' messages; the MSG_MO, MSG_CHI and MSG_HU
    /// branches take the first such card and give it a new owner.
    /// </summary>
    public const int OWNER_GAME_OUT_MSG = 15;
    /// <summary>
    /// Hand cards moved into a meld by Do_Chi_Sort land in OWNER_P*_PENG, while the claimed discard
    /// itself goes to OWNER_P*_PENG_OUT below.
    /// </summary>
    public const int OWNER_P1_PENG = 16;
    public const int OWNER_P2_PENG = 17;
    public const int OWNER_P3_PENG = 18;
    public const int OWNER_P4_PENG = 19;
    public const int OWNER_P1_PENG_OUT = 20;
    public const int OWNER_P2_PENG_OUT = 21;
    public const int OWNER_P3_PENG_OUT = 22;
    public const int OWNER_P4_PENG_OUT = 23;
    /// <summary>
    /// Owners of the choice cards created when several MSG_CHI combinations fit; each card's ID1
    /// holds its group + 1 in the tens digit.
    /// </summary>
    public const int OWNER_P1_EAT_SEL = 24;
    public const int OWNER_P2_EAT_SEL = 25;
    public const int OWNER_P3_EAT_SEL = 26;
    public const int OWNER_P4_EAT_SEL = 27;
    public const int OWNER_GAME_MA = 28;
    /// <summary>
    /// A winning discard goes to the winner's block; for example, player index 1 gives 29 + 1 = 30,
    /// OWNER_P2_HU.
    /// </summary>
    public const int OWNER_P1_HU = 29;
    public const int OWNER_P2_HU = 30;
    public const int OWNER_P3_HU = 31;
    public const int OWNER_P4_HU = 32;
    /// <summary>
    /// Each value sits 33 - 16 = 17 above the matching OWNER_P*_PENG value, which
    /// OWNER_PENG_TO_GANG depends on.
    /// </summary>
    public const int OWNER_P1_GANG = 33;
    public const int OWNER_P2_GANG = 34;
    public const int OWNER_P3_GANG = 35;
    public const int OWNER_P4_GANG = 36;
    public const int OWNER_GAME_DESK_HEAD2_1 = 37;
    public const int OWNER_GAME_DESK_HEAD2_2 = 38;
    public const int OWNER_GAME_DESK_HEAD2_3 = 39;
    public const int OWNER_GAME_DESK_HEAD2_4 = 40;
    public const int OWNER_GAME_HUA_1 = 41;
    public const int OWNER_GAME_HUA_2 = 42;
    public const int OWNER_GAME_HUA_3 = 43;
    public const int OWNER_GAME_HUA_4 = 44;
    /// <summary>
    /// Added to a player's OWNER_P*_PENG owner it gives the same player's OWNER_P*_GANG owner.
    /// </summary>
    public const int OWNER_PENG_TO_GANG = OWNER_P1_GANG - OWNER_P1_PENG;


    public const int DISABLE_INPUT = 0;
    public const int ENABLE_INPUT = 1;

    public const float BOTTOM_DIR_X = 0.38f; //0.38
    public const float BOTTOM_DIR_Y = -1.34f; //-1.34
    public const float RIGHT_DIR_X = 1.86f; //1.86
    public const float RIGHT_DIR_Y = -0.22f; //-0.22
    public const float TOP_DIR_X = 0.38f; //0.38
    public const float TOP_DIR_Y = 0.9f; //0.9
    public const float LEFT_DIR_X = -1.1f; //-1.1
    public const float LEFT_DIR_Y = -0.22f; //-0.22

    /// <summary>
    /// Values of the Type component; AcceptMsgSystem tells cards (TYPE_CARD) from message entities
    /// (TYPE_MSG) by it.
    /// </summary>
    public const int TYPE_CARD = 0;
    public const int TYPE_SELECT_ZHU = 1;
    public const int TYPE_MSG = 2;
    public const int TYPE_ARROW = 3;
    public const int TYPE_GUO = 4;
    public const int TYPE_TING = 5;
    public const int TYPE_TING_CARD = 6;

    /// <summary>
    /// Ting-list entries after the tile codes 0 to 33 and flower codes 34 to 41: TING_DISP_ALL
    /// stands for more winning tiles than the list holds, TING_DISP_ALL + 1 heads a list cut to six.
    /// </summary>
    public const int TING_DISP_ALL = 42;

    public const float ZHU_POS_X = 4.71f;
    public const float ZHU_POS_Y = 3.39f;

    /// <summary>
    /// IDs of TYPE_MSG entities. AcceptMsgSystem branches on MSG_CHI through MSG_MO and creates
    /// MSG_ANY_GANG itself; it does not handle the other IDs.
    /// </summary>
    public const int MSG_CHI = 0;
    public const int MSG_PENG = 1;
    public const int MSG_GANG = 2;
    public const int MSG_HU = 3;
    public const int MSG_MO = 4;
    public const int MSG_NO_GANG = 5;
    public const int MSG_TING = 6;
    public const int MSG_ANY_GANG = 7;
    public const int MSG_NO_HU = 8;
    public const int MSG_LIANG = 9;
    public const int MSG_CAI_HUA = 10;

    /// <summary>
    /// Position tables with four entries each, paired by name as X and Y. In all five pairs, index
    /// 0 has Y -2.422 and index 2 has Y 1.95, while indexes 1 and 3 have X 3.71 and -3.53, so each
    /// index lines up along one axis.
    /// </summary>
    public static float[] CHI_X = { 0.438f, 3.71f, 1.54f, -3.53f }; //0.438
    public static float[] CHI_Y = { -2.422f, 0.65f, 1.95f, 1.76f };
    public static float[] MO_X = { 0.044f, 3.71f, 1.13f, -3.53f };
    public static float[] MO_Y = { -2.422f, 0.24f, 1.95f, 1.36f };
    public static float[] PENG_X = { -0.35f, 3.71f, 0.73f, -3.53f };
    public static float[] PENG_Y = { -2.422f, -0.17f, 1.95f, 0.96f };
    public static float[] GANG_X = { -0.75f, 3.71f, 0.32f, -3.53f };
    public static float[] GANG_Y = { -2.422f, -0.57f, 1.95f, 0.56f };
    public static float[] HU_X = { 0.862f, 3.71f, 1.95f, -3.53f };
    public static float[] HU_Y = { -2.422f, 1.05f, 1.95f, 2.15f };

    public const int MSG_BASCI = 0;
    public const int MSG_GANG_BU = 1;

    public const int INPUT_TYPE_EAT = 0;
    public const int INPUT_TYPE_PENG = 1;
    public const int INPUT_TYPE_GANG = 2;
    public const int INPUT_TYPE_TOUCH = 3;
    public const int INPUT_TYPE_BACK = 4;
    public const int INPUT_TYPE_MOUSE_MIDDLE = 5;

    public const int EAT_SEL_CNT = 10;
    public const int PENG_CNT = 5;

    public const int ARROW_RIGHT = 0;
    public const int ARROW_LEFT = 1;
    public const int ARROW_TOP = 2;

    public const int ARROW_TYPE_EAT = 0;
    public const int ARROW_TYPE_PENG = 1;
    public const int ARROW_TYPE_GANG = 2;
    public const int ARROW_TYPE_HU = 3;
    public const int ARROW_TYPE_CNT = 10;

    public const float ARROW_TOP_SHIFT = 0.43f;
    public const float ARROW_FORECAST_TOP_SHIFT = 0.38f;

    /// <summary>
    /// Worked example with the strides below: a forecast ARROW_TYPE_PENG arrow for player 2 in slot
    /// 1, centre index 0 of 2 centres, packs as (2 + 4) + 1 * 10 + (1 + 1) * 100 + 0 * 1000 + 2 *
    /// 10000 = 20216.
    /// </summary>
    public const  int ARROW_FORECAST_START = 4;
    /// <summary>
    /// Strides that pack an arrow's ID1 in the decimal digits ArrowView reads back: units the
    /// player (plus ARROW_FORECAST_START for a forecast), tens the stack slot, hundreds the
    /// ARROW_TYPE_* value + 1, thousands the centre index and ten-thousands the centre count.
    /// </summary>
    public const int ARROW_ID1_SLOT = 10;
    public const int ARROW_ID1_TYPE = 100;
    public const int ARROW_ID1_UP_ID = 1000;
    public const int ARROW_ID1_UP_CNT = 10000;

    /// <summary>
    /// The trailing digit of each asset name is the matching ARROW_TYPE_* value + 1, the same
    /// offset the ID1 hundreds digit uses.
    /// </summary>
    public static string ARROW_EAT_RIGHT = "Arrow_Right1";
    public static string ARROW_PENG_RIGHT = "Arrow_Right2";
    public static string ARROW_GANG_RIGHT = "Arrow_Right3";
    public static string ARROW_HU_RIGHT = "Arrow_Right4";
    public static string ARROW_EAT_UP = "Arrow_Up1";
    public static string ARROW_PENG_UP = "Arrow_Up2";
    public static string ARROW_GANG_UP = "Arrow_Up3";
    public static string ARROW_HU_UP = "Arrow_Up4";

    /// <summary>
    /// Distinct codes 0 to 13 in one sequence; GUO_CNT and GUO_HLAF_CNT below are separate
    /// quantities outside it.
    /// </summary>
    public const int ALL_GUO_DONG = 0;
    public const int ALL_GUO_ZHANG = 1;
    public const int ALL_GUO_DONGHALF = 2;
    public const int DIR_TIAO_ZHANG = 3;
    public const int DIR_TIAO_DONG = 4;
    public const int DIR_UP_DOWN = 5;
    public const int DIR_RECLY_ZHANG = 6;
    public const int DIR_GUO_DONG = 7;
    public const int DIR_GUO_ZHANG = 8;
    public const int DIR_2_GUO = 9;
    public const int GUO_BACK = 10;
    public const int GUO_RESET = 11;
    public const int GUO_OK = 12;
    public const int DIR_UP_DOWN_ALL = 13;
    public const int GUO_CNT = 200;

    public const int GUO_HLAF_CNT = 7;

    /// <summary>
    /// Each value equals the number in its name, covering totals from 72 to 144; they are listed in
    /// no numeric order.
    /// </summary>
    public const int CARDS_COUNT_136 = 136;
    public const int CARDS_COUNT_108 = 108;
    public const int CARDS_COUNT_72 = 72;
    public const int CARDS_COUNT_84 = 84;
    public const int CARDS_COUNT_120 = 120;
    public const int CARDS_COUNT_104 = 104;
    public const int CARDS_COUNT_112 = 112;
    public const int CARDS_COUNT_100 = 100;
    public const int CARDS_COUNT_128 = 128;
    public const int CARDS_COUNT_116 = 116;
    public const int CARDS_COUNT_110 = 110;
    public const int CARDS_COUNT_132 = 132;
    public const int CARDS_COUNT_96 = 96;
    public const int CARDS_COUNT_124 = 124;
    public const int CARDS_COUNT_126 = 126;
    public const int CARDS_COUNT_102 = 102;
    public const int CARDS_COUNT_140 = 140;
    public const int CARDS_COUNT_144 = 144;

    public const int ALL_DIR_CNT = 4;
    /// <summary>
    /// Slot count of an out-card backup record; it must stay one more than the highest index below,
    /// CARD_STATE_BACKUP = 5.
    /// </summary>
    public const int OUT_BACKUP_CNT = 6;
    public const int OUT_BAKCUP_CARD_TYPE = 0;
    public const int OUT_BAKCUP_SCREEN_DIR = 1;
    public const int OUT_BAKCUP_OWNER = 2;
    public const int OUT_BAKCUP_ID1 = 3;
    public const int EAT_SEL_BAKCUP_ID = 4;
    public const int CARD_STATE_BACKUP = 5;

    /// <summary>
    /// The same rule applies to message backups: three slots indexed 0 to 2.
    /// </summary>
    public const int MSG_BACKUP_CNT = 3;
    public const int MSG_BAKCUP_TYPE = 0;
    public const int MSG_BAKCUP_ID = 1;
    public const int MSG_BAKCUP_PLAYER = 2;


    public const int CAI_TYPE_ONE = 0;
    public const int CAI_TYPE_TWO = 1;
    public const int CAI_TYPE_FRONT_TOUCH = 2;
    public const int CAI_TYPE_FRONT_TOUCH_UP = 3;
    public const int CAI_TYPE_END_TOUCH = 4;
    public const int CAI_TYPE_END_TOUCH_UP = 5;
    public const int CAI_TYPE_EVERY_SET = 6;
    public const int CAI_TYPE_FRONT_TOUCH_UP1 = 7;

    /// <summary>
    /// Display codes starting at 1; AcceptMsgSystem sets CLOSE_DISP_PENG_RECT on every hand card
    /// when a message is accepted.
    /// </summary>
    public const int CLOSE_TINGHU = 1;
    public const int CLOSE_DISP_PENG_RECT = 2;
    public const int CLOSE_DESK_END = 3;
    public const int CLOSE_FRT_GANG = 4;
    public const int CLOSE_DISP_GANG_SEL = 5;

    public const int HU_TYPE_PING = 0;
    public const int HU_TYPE_GRP7 = 1;
    public const int HU_TYPE_GRP13 = 2;
    public const int HU_TYPE_COLOR_1 = 3;
    public const int HU_TYPE_MIX_COLOR_1 = 4;
    public const int HU_TYPE_PENG = 5;
    public const int HU_TYPE_JANG258 = 6;
    public const int HU_TYPE_DOOR_CLEAN = 7;
    public const int HU_TYPE_ROUND3_BIG = 8;
    public const int HU_TYPE_ROUND3_LITTLE = 9;
    public const int HU_TYPE_AN_GUI4 = 10;
    public const int HU_TYPE_MING_GUI4 = 11;
    public const int HU_TYPE_GANG_HU = 12;

}

/// <summary>
/// Card-count gears: the numbers GearView sets, SetView.get_dir_cnt turns into seat counts
/// (east, south, west, north in the comments) and NetCardCnt.change_gear finds from the relay's.
/// </summary>
public enum EnumGear
{
    /// <summary>
    /// Values are explicit and skip 10, 11, 17, 20 to 22 and 30 to 37, so a gear must be stored and
    /// compared by its number, never by its position in the enum.
    /// </summary>
    Gear_144 = 1,      // 36 36 36 36
    Gear_ZHOU10 = 2,   // 34 36 34 36
    Gear_100 = 3,      // 34 34 34 34
    Gear_128 = 4,      // 32 32 32 32
    Gear_120 = 5,      // 30 30 30 30
    Gear_112 = 6,      // 28 28 28 28
    Gear_136 = 7,      // 26 28 26 28
    Gear_DONG = 8,     // 24 26 24 26
    /// <summary>
    /// A 0 in the seat comment leaves that seat with no cards; here 24 + 24 + 24 + 0 = 72, with the
    /// north seat empty.
    /// </summary>
    Gear_ZHANG = 9,    // 24 24 24 0
    Gear_WAN = 12,     // 28 30 28 30
    Gear_ER = 13,      // 28 28 28 26
    Gear_ZHA = 14,     // 28 28 28 0
    Gear_15 = 15,      // 24 20 20 20
    Gear_ER_84 = 16,   // 20 22 20 22
    Gear_XIAN88 = 18,  // 22 20 22 20
    Gear_72 = 19,      // 18 18 18 18
    Gear_23 = 23,      // 32 34 32 34
    Gear_24 = 24,      // 32 32 32 0
    Gear_25 = 25,      // 30 32 30 32
    Gear_26 = 26,      // 32 32 32 30
    Gear_104 = 27,     // 26 26 26 26
    Gear_28 = 28,      // 26 26 26 24
    Gear_29 = 29,      // 24 24 24 24
    Gear_38 = 38,      // 34 34 34 6
    Gear_KouKou = 39,  // 28 26 28 26
}
