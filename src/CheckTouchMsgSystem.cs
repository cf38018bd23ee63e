/*
 * Handles a newly drawn card when the state becomes the check-touch-message value. It finds the
 * drawn card and its player, gathers that player's hand and peng cards, and asks MsgService
 * whether Hu, gang or Cai_Hua apply. When Get_East_North returns 1, a Liang_Touch check also runs.
 * Each option found spawns a "msg" entity placed from ConstData's per-player coordinate tables.
 * The state then moves to TOUCH when nothing applies, or to TOUCH_MSG after a no-gang message is
 * also added. Execute builds a fresh Msg_Touch_Flow each time and injects the optional check into
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;
public sealed class CheckTouchMsgSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;

    public CheckTouchMsgSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity)
    {
        // Only this state value runs the check, and the flow always replaces State with TOUCH or
        // TOUCH_MSG, except when no drawn card exists.
        return entity.state.value == ConstData.GAME_STATE_CHECK_TOUCH_MSG;
    }
/////////////////////////////////////////////////////////////////////////////////////////////
////  通用的检查

    interface ITouchMsg
    {
        /// <summary>
        /// An optional extra check for Msg_Touch_Flow. Returning true means it showed a message,
        /// which sends the flow down the TOUCH_MSG path.
        /// </summary>
        bool do_touch_msg(GameContext _context, GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int t_player);
    }

    class Msg_Touch_Flow
    {
        ITouchMsg g_touch;
        public Msg_Touch_Flow(ITouchMsg t_touch)
        {
            g_touch = t_touch;
        }

        /// <summary>
        /// Creates the Hu message with kind id 3 in ID. The passed player selects both ID1 and the
        /// HU coordinate slot.
        /// </summary>
        private void Show_Hu_Msg(GameContext _context, int player)
        {
            int MSG_HU = 3;

            GameEntity msg_entity = _context.CreateEntity();
            msg_entity.AddID(MSG_HU);
            msg_entity.AddID1(player);
            msg_entity.AddPosition(new IntVector2(ConstData.HU_X[player], ConstData.HU_Y[player]));
            msg_entity.isInteractive = true;
            msg_entity.AddType(ConstData.TYPE_MSG);
            msg_entity.AddAsset("msg");
        }

        /// <summary>
        /// Creates the gang message, kind 2. Unlike Show_Hu_Msg, it takes its ID1 and position from
        /// curPlayer.player_id and does not use the player argument.
        /// </summary>
        private void Show_Gang_Msg(GameContext _context, int player)
        {
            int player1 = _context.curPlayer.player_id;
            int MSG_GANG = 2;

            GameEntity msg_entity = _context.CreateEntity();
            msg_entity.AddID(MSG_GANG);
            msg_entity.AddID1(player1);
            msg_entity.AddPosition(new IntVector2(ConstData.GANG_X[player1], ConstData.GANG_Y[player1]));
            msg_entity.isInteractive = true;
            msg_entity.isCardSort = true;
            msg_entity.AddType(ConstData.TYPE_MSG);
            msg_entity.AddAsset("msg");
        }
        /// <summary>
        /// Creates the Cai_Hua message, kind 10, at the CHI coordinates of curPlayer.player_id, and
        /// flags it CardSort like the gang message.
        /// </summary>
        private void Show_Cai_Hua(GameContext _context, int player)
        {
            int player1 = _context.curPlayer.player_id;
            int MSG_GANG = 10;
            GameEntity msg_entity = _context.CreateEntity();
            msg_entity.AddID(MSG_GANG);
            msg_entity.AddID1(player1);
            msg_entity.AddPosition(new IntVector2(ConstData.CHI_X[player1], ConstData.CHI_Y[player1]));
            msg_entity.isInteractive = true;
            msg_entity.isCardSort = true;
            msg_entity.AddType(ConstData.TYPE_MSG);
            msg_entity.AddAsset("msg");
        }

        /// <summary>
        /// Creates the MSG_NO_GANG message for the passed player at the MO coordinates; it is added
        /// whenever at least one other option was offered.
        /// </summary>
        private void Show_No_Gang_Msg(GameContext _context, int player)
        {
            GameEntity msg_entity = _context.CreateEntity();
            msg_entity.AddID(ConstData.MSG_NO_GANG);
            msg_entity.AddID1(player);
            msg_entity.AddPosition(new IntVector2(ConstData.MO_X[player], ConstData.MO_Y[player]));
            msg_entity.isInteractive = true;
            msg_entity.AddType(ConstData.TYPE_MSG);
            msg_entity.AddAsset("msg");
        }

        /// <summary>
        /// Looks up the "Sound" GameObject on every call and maps ids 0–3 to the chi, peng, gang
        /// and hu clips; any other id plays nothing. If no such object exists, Find returns null
        /// and GetComponent throws.
        /// </summary>
        private void player_sound(int sound_id)
        {
            GameObject s_sound = GameObject.Find("Sound");
            audio_ctr ctr_p = s_sound.GetComponent<audio_ctr>();
            switch (sound_id)
            {
                case 0:
                    ctr_p.play_chi();
                    break;
                case 1:
                    ctr_p.play_peng();
                    break;
                case 2:
                    ctr_p.play_gang();
                    break;
                case 3:
                    ctr_p.play_hu();
                    break;
            }
        }

        public void check_touch_msg(GameContext _context)
        {
            // A single snapshot of the entities feeds all three queries, so message entities
            // created later in this call are not in it.
            GameEntity[] touch_entities = _context.GetEntities();
            GameEntity touch = null;
            // Takes the first card whose owner is one of the four touch-owner values. Every
            // TYPE_CARD entity must carry a CardOwner component, or this access throws.
            foreach (var e in touch_entities.Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
            e.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4))
            {
                touch = e;
                break;
            }

            if (touch == null)
            {
                // With no drawn card, the state is left as it is and no message appears.
                return;
            }
            // This gives a 0-based player index only when the touch owners are the four
            // consecutive values starting at 7; for example, owner 9 gives player 2.
            int t_player = touch.cardOwner.value - 7;
            int[] cnt_num = new int[ConstData.ALL_DIR_CNT];
            int handCnt = ParamService.Instance.Get_Hand_Zhang();
            // e_hand holds Get_Hand_Zhang entries, so a player holding more hand cards than that
            // overflows it.
            GameEntity[] e_hand = new GameEntity[handCnt];

            int e_hand_cnt = 0;
            int e_data_cnt = 0;
            int[] e_id = new int[handCnt];
            int[] e_data = new int[handCnt];
            // The hand owner is OWNER_GAME_PLAYER_1 plus the index, so the game-player owner
            // values must also be consecutive.
            foreach (var e in touch_entities.Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
            e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player))
            {
                e_hand[e_hand_cnt++] = e;
            }
            for (int i = 0; i < e_hand_cnt; i++)
            {
                e_id[i] = e_hand[i].iD.value;
            }

            bool result_Hu = false;
            bool result_Gang = false;
            bool result_Liang = false;
            bool result_Touch = false;

            if (MsgService.Instance.Check_Hu(e_id, e_hand_cnt, touch.iD.value))
            {
                result_Hu = true;
                Show_Hu_Msg(_context, t_player);
            }

            e_data_cnt = 0;
            // Gathers the ids of this player's peng cards; e_data has handCnt slots, so the peng
            // group must not be larger.
            foreach (var e in touch_entities.Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
            e.cardOwner.value == ConstData.OWNER_P1_PENG + t_player))
            {
                e_data[e_data_cnt++] = e.iD.value;
            }

            // This check takes entities for the hand and the drawn card, but plain ids for the
            // peng group.
            if (MsgService.Instance.check_touch_gang(e_hand, e_hand_cnt, touch, e_data, e_data_cnt) == true)
            {
                result_Gang = true;
                Show_Gang_Msg(_context, t_player);
            }

            if (MsgService.Instance.Check_Cai_Hua(e_id, e_hand_cnt, touch.iD.value))
            {
                result_Touch = true;
                Show_Cai_Hua(_context, t_player);
            }

            if (g_touch != null)
            {
                result_Liang = g_touch.do_touch_msg(_context, e_hand, e_hand_cnt, touch, t_player);
            }

            // At most one sound plays, and Hu takes precedence over gang; Liang and Cai_Hua
            // results play no sound.
            if (result_Hu)
            {
                player_sound(3);
            }
            else if (result_Gang)
            {
                player_sound(2);
            }
            // If any option was found, the player is offered a choice: the no-gang message is
            // added and the state goes to TOUCH_MSG. Otherwise play continues straight to TOUCH.
            if (result_Hu == false && result_Gang == false && result_Liang == false && result_Touch == false)
            {
                _context.ReplaceState(ConstData.GAME_STATE_TOUCH);
            }
            else
            {
                Show_No_Gang_Msg(_context, t_player);
                _context.ReplaceState(ConstData.GAME_STATE_TOUCH_MSG);
            }
        }
    }

//////////////////////////////////////////////////////////////////////////////////////
/// 亮处理流程

    class Liang_Touch : ITouchMsg
    {
        /// <summary>
        /// Succeeds only when the hand plus the drawn card hold each of ids 31, 32 and 33 at least
        /// once. On success it marks one card per id by replacing its OpenCardDisp with
        /// GAME_KEY_NULL, taking a hand card first and the drawn card only if no hand card matches.
        /// For example, a hand with 31 and 33 and a drawn 32 returns true and marks all three.
        /// </summary>
        private bool Check_Liang(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch)
        {
            int i, j;

            bool find = false;
            int[] cnt = new int[5];
            // data stores the hand plus the drawn card, so e_hand_cnt can be at most 19.
            int[] data = new int[20];

            for (i = 0; i < e_hand_cnt; i++)
            {
                data[i] = e_hand[i].iD.value;
            }
            data[e_hand_cnt] = touch.iD.value;

            find = true;
            for (i = 0; i < 3; i++)
            {
                int cur_id = 31 + i;
                cnt[i] = -1;
                // The loop bound is inclusive so that the drawn card at data[e_hand_cnt] is
                // searched as well.
                for (j = 0; j <= e_hand_cnt; j++)
                {
                    if (cur_id == data[j])
                    {
                        cnt[i] = cur_id;
                        break;
                    }
                }
                if (cnt[i] < 0)
                {
                    find = false;
                    break;
                }
            }
            if (find)
            {
               
                for (i = 0; i < 3; i++)
                {
                    int cur_id = 31 + i;
                    bool find1 = false;
                    for (j = 0; j < e_hand_cnt; j++)
                    {
                        if (e_hand[j].iD.value == cur_id)
                        {
                            find1 = true;
                            e_hand[j].ReplaceOpenCardDisp(ConstData.GAME_KEY_NULL);
                            break;
                        }
                    }
                    if (find1 == false)
                    {
                        if (touch.iD.value == cur_id)
                        {
                            touch.ReplaceOpenCardDisp(ConstData.GAME_KEY_NULL);
                        }
                    }
                }
            }

            return find;
        }

        /// <summary>
        /// Creates the Liang message, kind 9, at the PENG coordinates of curPlayer.player_id.
        /// </summary>
        private void Show_Liang_Msg(GameContext _context, int player)
        {
            int player1 = _context.curPlayer.player_id;
            int MSG_GANG = 9;

            GameEntity msg_entity = _context.CreateEntity();
            msg_entity.AddID(MSG_GANG);
            msg_entity.AddID1(player1);
            msg_entity.AddPosition(new IntVector2(ConstData.PENG_X[player1], ConstData.PENG_Y[player1]));
            msg_entity.isInteractive = true;
            msg_entity.isCardSort = true;
            msg_entity.AddType(ConstData.TYPE_MSG);
            msg_entity.AddAsset("msg");
        }

        public bool do_touch_msg(GameContext _context, GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int t_player)
        {
            bool result = false;
            if (Check_Liang(e_hand, e_hand_cnt, touch))
            {
                result = true;
                Show_Liang_Msg(_context, t_player);
            }
            return result;
        }
    }

    /// <summary>
    /// Nothing is kept between runs; the optional Liang check is chosen again from ParamService on
    /// every trigger.
    /// </summary>
    protected override void Execute(List<GameEntity> entities)
    {
        ITouchMsg touch = null;
        if (ParamService.Instance.Get_East_North() == 1)
        {
            touch = new Liang_Touch();
        }
        Msg_Touch_Flow flow = new Msg_Touch_Flow(touch);
        flow.check_touch_msg(_context);   
    }
}
