/*
 * Handles the player's choice among message buttons after a draw, reacting when the state becomes
 * touch-msg. Each run wraps an optional variant handler, created only when Get_East_North returns
 * 1, in a MsgFlow. The flow reads the selected message entity or, failing that, a card picked
 * during gang selection. The chosen action moves cards between owner areas, refreshes forecasts,
 * points the first State1 entity at a follow-up state and switches to the player-arrow or hu
 * state. MsgFun supplies the shared cleanup of message entities and highlight displays.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 触发碰杠胡消息系统
/// </summary>
public class TouchMsgSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _contexts;
    private EntityService entityService = EntityService.singleton;

    public TouchMsgSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.state.value == ConstData.GAME_STATE_TOUCH_MSG;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // Without the variant handler, any message id that MsgFlow does not handle itself is
        // ignored.
        ITouchMsg lang_msg = null;
        if (ParamService.Instance.Get_East_North() == 1)
        {
            //三王聊
            lang_msg = new LangMsg();
        }


        MsgFlow msgFlow = new MsgFlow(lang_msg);
        msgFlow.accept_msg(_context);
    }

    /// <summary>
    /// 消息响应流程
    /// </summary>
    private class MsgFlow : MsgFun
    {
        private ITouchMsg g_touch_msg;

        public MsgFlow(ITouchMsg msg)
        {
            this.g_touch_msg = msg;
        }

        public void accept_msg(GameContext _context)
        {
            int i, j;

            GameEntity t_entity = null;
            // Only the first selected message is used, and its selection is cleared so a later run
            // does not read it again.
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.isSel && e.type.value == ConstData.TYPE_MSG))
            {
                t_entity = card;
                t_entity.isSel = false;
                break;
            }

            // No message is selected, so a card selected while in gang-select mode names the gang
            // to perform.
            if (t_entity == null)
            {
                int t_sel_card = -1;  //选中牌
                foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.isSel))
                {

                    //选择id
                    t_sel_card = card.iD.value;
                    card.isSel = false;

                    break;
                }


                // Clear_Msg runs before Show_Any_Gang, so the any-gang button created there is not
                // removed by this cleanup.
                if (t_sel_card >= 0)
                {
                    close_peng_gang_rect( _context);

                    Do_Gang(_context, t_sel_card);

                    Clear_Msg( _context);
                    Close_ForeCast_TingHU( _context);

                    Show_Any_Gang(_context);
                }
                else
                {
                    // Nothing is selected at all: re-replacing the same state fires the State
                    // trigger again, so the flow polls until the player picks something.
                    _context.ReplaceState( ConstData.GAME_STATE_TOUCH_MSG);
                }

                return;
            }

            // Declining the gang returns to the touch state and removes the buttons and
            // highlights.
            if (t_entity.iD.value == ConstData.MSG_NO_GANG)
            {
                _context.ReplaceState( ConstData.GAME_STATE_TOUCH);
                Clear_Msg(_context);
                close_peng_gang_rect( _context);
                return;
            }

            if (t_entity.iD.value == ConstData.MSG_GANG)
            {
                // MsgService fills gang_card and cnt_group. Only the first cnt_group[0] entries of
                // gang_card are read below, and the array holds at most 20.
                GameEntity[] gang_card = new GameEntity[20];
                int[] cnt_group = new int[2];
                int gang_cnt = get_touch_gang_cnt( _context, gang_card, cnt_group);
                // A single possible gang is performed at once. Several gangs are highlighted and
                // the state moves to gang-select, whose card pick returns through the no-message
                // branch above. A count of zero does nothing.
                if (gang_cnt == 1)
                {
                    close_peng_gang_rect( _context);

                    //杠
                    Do_Gang( _context);

                    Clear_Msg( _context);
                    Close_ForeCast_TingHU( _context);

                    Show_Any_Gang(_context);
                }
                else if (gang_cnt > 1)
                {
                    //亮起
                    for (i = 0; i < cnt_group[0]; i++)
                    {
                        gang_card[i].ReplaceOpenCardDisp( ConstData.CLOSE_DISP_GANG_SEL);
                    }

                    _context.ReplaceState( ConstData.GAME_STATE_TOUCH_GANG_SEL);
                }

                return;
            }

            // A message with id 3 runs Do_Hu, which takes the winning position from the message's
            // ID1.
            if (t_entity.iD.value == 3)
            {
                close_peng_gang_rect(_context);

                Do_Hu(_context, t_entity);

                Clear_Msg( _context);

                return;
            }

            if (t_entity.iD.value == ConstData.MSG_CAI_HUA)
            {
                //采花
                Do_Cai_Hua(_context);

                Clear_Msg( _context);

                return;
            }

            // Message ids not matched above go to the variant handler when one exists.
            if(g_touch_msg != null)
            {
                g_touch_msg.do_touch_msg(_context, t_entity);
                return;
            }
        }

        /// <summary>
        /// 显示随时杠数
        /// </summary>
        private void Show_Any_Gang(GameContext _context)
        {
            // Only gang sort 2 shows the any-gang button. Its ID1 is 0, so a later Clear_Msg keeps
            // it only while 0 is among the hu directions.
            if (ParamService.Instance.Get_Gang_Sort() == 2)
            {
                var msg = _context.CreateEntity();
                msg.AddID( ConstData.MSG_ANY_GANG);
                msg.AddID1( 0);
                msg.isInteractive = true;
                msg.AddType( ConstData.TYPE_MSG);
                msg.AddAsset("msg");
            }       
        }

        /// <summary>
        /// 做出胡
        /// </summary>
        private void Do_Hu(GameContext _context, GameEntity t_entity)
        {
            // The hu position comes from the message's ID1, not from the current player. The
            // current player's touched card moves to that position's hu area, and with no touched
            // card nothing changes.
            GameEntity t_card = null;
            bool is_get_entity = false;

            int t_hu_pos = t_entity.iD1.value;
            int cur_player = _context.curPlayer.player_id;

            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + cur_player))
            {
                t_card = card;
                is_get_entity = true;
                break;
            }

            if(is_get_entity == false)
            {
                return;
            }

            t_card.ReplaceCardOwner( ConstData.OWNER_P1_HU + t_hu_pos);

            ParamService.Instance.Add_HU( t_hu_pos);

            // In blood-hu mode the winner's screen direction is added to the queue through
            // Person23Service.
            if (ParamService.Instance.Get_Blood_Hu() == 1)
            {
                //公家，置栏
                Person23Service.Instance.add_que_dir( CardPosService.Instance.Get_Screen_Dir(t_hu_pos));
            }

            // Play resumes from the player after the winner rather than after the player who drew,
            // and the state becomes hu.
            t_hu_pos = EntityService.singleton.Get_Next_Player( t_hu_pos);
            _context.ReplaceCurPlayer( t_hu_pos);
            _context.ReplaceState( ConstData.GAME_STATE_HU);
        }

        /// <summary>
        /// Collects the current player's hand cards, the ids of their pong cards and their touched
        /// card, then lets MsgService count gangs and fill e_gang and e_gang_cnt. Both local arrays
        /// are sized by Get_Hand_Zhang, so the hand and the pong set must each fit in that many
        /// entries. With no touched card the count is 0.
        /// </summary>
        private int get_touch_gang_cnt(GameContext _context, GameEntity[] e_gang,  int[] e_gang_cnt)
        {
            int hand_zhang = ParamService.Instance.Get_Hand_Zhang();
            GameEntity send_card = null; //准备出牌的牌
            GameEntity[] t_hand_card = new GameEntity[hand_zhang];
            int t_hnd_card_cnt = 0;
            int[] t_peng_cards = new int[hand_zhang];
            int t_peng_cnt = 0;

            int t_player = _context.curPlayer.player_id;

            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player))
            {
                t_hand_card[t_hnd_card_cnt++] = card;
            }

            t_peng_cnt = 0;
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + t_player))
            {
                t_peng_cards[t_peng_cnt++] = card.iD.value;
            }

            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + t_player))
            {
                send_card = card;
                break;
            }

            if(send_card == null)
            {
                //没有牌
                return 0;
            }

            return MsgService.Instance.get_touch_gang_cnt(t_hand_card, t_hnd_card_cnt,
                send_card, t_peng_cards, t_peng_cnt, e_gang, e_gang_cnt);
        }

        /// <summary>
        /// 选中杠
        /// </summary>
        private void Do_Gang(GameContext _context, int card = -1)
        {
            int t_player = _context.curPlayer.player_id;

            // A negative card lets PengGangService pick the gang itself; a card id from gang
            // selection performs that specific gang.
            if (card < 0)
            {
                PengGangService.Instance.Do_Touch_Gang_Sort(_context, t_player);  //整理排序
            }
            else
            {
                PengGangService.Instance.Do_Touch_Gang_Sort( _context, t_player, card);  //整理排序
            }

            //更新听口
            if (ParamService.Instance.Get_Gang_Sort() == 0)
            {
                //有杠牌则更新所有人
                ForeCastService.Instance.Update_all_Forecast( _context, false);
            }
            else
            {
                // Gang sort 0 refreshes every player's forecast above; other sorts refresh only
                // the current player's.
                ForeCastService.Instance.Update_Forecast( _context, t_player);
            }

            EntityService.singleton.Clear_Arrow(); //抹掉箭头牌

            // This default follow-up state is used for every gang sort other than 0 and 2.
            int state = 20;  //跳转状态
            if (ParamService.Instance.Get_Gang_Sort() == 0)
            {
                state = ConstData.GAME_STATE_TOUCH_WAIT;
            }
            else if (ParamService.Instance.Get_Gang_Sort() == 2)
            {
                //随时杠
                state = ConstData.GAME_STATE_ANY_TOUCH_WAIT;
            }

            // Only the first State1 entity gets the follow-up state, which is set before the
            // switch to player-arrow.
            foreach (var arrow in _context.GetEntities().Where(e => e.hasState1))
            {
                arrow.state1.value = state;
                break;
            }
            _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
            return;
        }

        /// <summary>
        /// 采花
        /// </summary>
        private void Do_Cai_Hua(GameContext _context)
        {
            // When no cai card can be taken, the arrow and the state are left unchanged.
            if(Cai_Hua_Sort(_context) == false)
            {
                return;
            }

            EntityService.singleton.Clear_Arrow(); //抹掉箭头牌

            // Taking a cai hua always continues with an any-touch-wait follow-up.
            int state = ConstData.GAME_STATE_ANY_TOUCH_WAIT;  //跳转状态

            foreach (var arrow in _context.GetEntities().Where(e => e.hasState1))
            {
                arrow.state1.value = state;
                break;
            }
            _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
            return;
        }

        /// <summary>
        /// 采花排序
        /// </summary>
        private bool Cai_Hua_Sort(GameContext _context)
        {
            // Returns false when the player has no touched card or no cai card in hand. Otherwise
            // it sets one cai card aside as a hua and returns true.
            int hand_zhang = ParamService.Instance.Get_Hand_Zhang();
            int player = _context.curPlayer.player_id;

            GameEntity t_send_card = null; //准备出牌的牌
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + player))
            {
                t_send_card = card;
                break;
            }

            if(t_send_card == null)
            {
                return false;
            }

            // A touched cai card is set aside directly, and the hand is not re-sorted.
            if (ParamService.Instance.Check_Card_Cai(t_send_card.iD.value))
            {
                Set_Cai_Hua(_context, t_send_card, player);
                return true;
            }
            bool is_get_cai_hua = false;
            GameEntity[] t_hand_card = new GameEntity[hand_zhang];  //手排
            int t_hnd_card_cnt = 0;
            GameEntity cai_card = null;  //财花
            int[] cai_des_id = new int[hand_zhang];
            // Only the first cai card found is taken, and any later ones stay in t_hand_card.
            // Example: a 13-card hand with one cai yields 12 entries, and adding the touched card
            // brings the count back to 13. The count therefore stays within Get_Hand_Zhang when
            // the hand size does.
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + player))
            {
                if (is_get_cai_hua)
                {
                    t_hand_card[t_hnd_card_cnt++] = card;
                }
                else if (ParamService.Instance.Check_Card_Cai(card.iD.value))
                {
                    cai_card = card;
                    is_get_cai_hua = true;
                }
                else
                {
                    t_hand_card[t_hnd_card_cnt++] = card;
                }
            }

            if(cai_card == null)
            {
                return false;
            }

            Set_Cai_Hua(_context, cai_card, player);
            // The touched card joins the hand in place of the removed cai card. Every hand card
            // then gets a new ID1 from Get_Card_Sort and is flagged for sorting.
            t_send_card.ReplaceCardOwner( ConstData.OWNER_GAME_PLAYER_1 + player);
            t_hand_card[t_hnd_card_cnt++] = t_send_card;  //待出牌变为手牌
            cai_des_id = EntityService.singleton.Get_Card_Sort(t_hand_card, t_hnd_card_cnt, player);

            for (int i = 0; i < t_hnd_card_cnt; i++)
            {
                t_hand_card[i].isCardSort = true;
                t_hand_card[i].ReplaceID1(cai_des_id[i]);
            }

            return true;
        }

        /// <summary>
        /// The card's ID1 becomes the player's current hua count, which places it after the
        /// existing hua cards: with 2 hua already, it takes slot 2.
        /// </summary>
        private void Set_Cai_Hua(GameContext _context, GameEntity t_entity, int player)
        {
            int hua_cnt = EntityService.singleton.Get_Player_Hua_Cnt(player);

            t_entity.ReplaceID1( hua_cnt);
            t_entity.ReplaceCardOwner( ConstData.OWNER_GAME_HUA_1 + player);  //改为采花
        }

    }

    /// <summary>
    /// 临江聊
    /// </summary>
    private class LangMsg : MsgFun, ITouchMsg
    {
        /// <summary>
        /// Only the liang message is handled; any other id leaves the state unchanged.
        /// </summary>
        public void do_touch_msg(GameContext _context, GameEntity t_entity)
        {
            if (t_entity.iD.value == ConstData.MSG_LIANG)
            {
                close_peng_gang_rect( _context);
                Do_Liang( _context);
                Clear_Msg( _context);
                return;
            }
        }

        /// <summary>
        /// Sorts the liang set, clears the arrow card, then gives the first State1 entity a fixed
        /// follow-up state before switching to player-arrow.
        /// </summary>
        private void Do_Liang(GameContext _context)
        {
            int t_player = _context.curPlayer.player_id;
            Do_Liang_Sort( _context, t_player);

            EntityService.singleton.Clear_Arrow(); //抹掉箭头牌

            int state = 18;  //跳转状态

            foreach (var arrow in _context.GetEntities().Where(e => e.hasState1))
            {
                arrow.state1.value = state;
                break;
            }
            _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
            return;
        }

        /// <summary>
        /// Pairs the touched card with wind tiles from the hand, ids 31 to 33 grouped as 0 to 2,
        /// into a pong set, then re-sorts the rest of the hand. It needs a touched card and either
        /// two or three distinct wind groups in hand, and it returns at once when fewer than two
        /// groups are present.
        /// </summary>
        private void Do_Liang_Sort(GameContext _context, int t_player_id)
        {
            int hand_zhang = ParamService.Instance.Get_Hand_Zhang();
            int i, j, n;  //循环用
            int peng_pos_cnt = 5;   //碰牌数相加（剔除明杠）
            GameEntity[] t_hand_card = new GameEntity[hand_zhang];  //手排
            int t_hnd_card_cnt = 0;

            GameEntity[] t_peng_card = new GameEntity[peng_pos_cnt];    //碰信息
            int t_peng_card_cnt = 0;
            // First used as per-group "already taken" flags, then overwritten with the sort result
            // for the remaining hand.
            int[] t_des_id = new int[hand_zhang];    //牌值
            int peng_start, t_card_grp_id;

            GameEntity liang_card = null;
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + t_player_id))
            {
                liang_card = card;
                break;
            }

            if(liang_card == null)
            {
                return;
            }

            int[] t_grop = new int[3];  //组合id
            int t_grop_cnt = 0;
            for(i = 0; i < 3; i++)
            {
                t_grop[i] = -1;
            }
            // Collects each distinct wind group present in the hand; for example, hand ids 31, 31,
            // 33 give groups {0, 2}.
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
            {
                if(card.iD.value >= 31 && card.iD.value <= 33)
                {
                    //风牌
                    t_card_grp_id = card.iD.value - 31;

                    if (DataOperateService.Instance.check_grp_exist(t_grop, t_grop_cnt, t_card_grp_id) == false)
                    {
                        t_grop[t_grop_cnt++] = t_card_grp_id;
                    }
                }
            }

            // With two groups, the touched card must be the missing wind. Example: groups {0, 2}
            // leave group 1, so only a touched 32 proceeds.
            if(t_grop_cnt == 2)
            {
                //两个风同连
                //找出不同的
                int uesr_dir = -1;
                for (i = 0; i < 3; i++)
                {
                    if(DataOperateService.Instance.check_grp_exist(t_grop, t_grop_cnt, i) == false)
                    {
                        uesr_dir = i;
                        break;
                    }
                }

                if(uesr_dir < 0)
                {
                    return;
                }

                if(liang_card.iD.value != 31 + uesr_dir)
                {
                    return;
                }

                // The touched card takes the pong position as the face-up card, with screen
                // direction 0 and owner PENG_OUT.
                int peng_pos = CardPosService.Instance.Get_Peng_Pos( t_player_id);
                liang_card.ReplaceID1( peng_pos);
                liang_card.ReplaceScreenDir( 0);
                liang_card.ReplaceCardOwner( ConstData.OWNER_P1_PENG_OUT + t_player_id);
                t_des_id[0] = 0; //风牌
                t_des_id[1] = 0; //用掉的那种风牌

                // The first card of each present group goes to the pong set, flagged in t_des_id
                // by its index in t_grop, and duplicates stay in the hand. With 31, 31, 33 in hand
                // and a touched 32, one 31 and the 33 join the set.
                foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                {
                    if (card.iD.value >= 31 && card.iD.value <= 33)
                    {
                        //风牌
                        t_card_grp_id = card.iD.value - 31;
                        j = DataOperateService.Instance.get_grp_id(t_grop, t_grop_cnt, t_card_grp_id);
                        if(j < 0)
                        {
                            return;
                        }

                        if (t_des_id[j] == 1)
                        {
                            t_hand_card[t_hnd_card_cnt++] = card;
                        }
                        else
                        {
                            t_peng_card[t_peng_card_cnt++] = card;
                            t_des_id[j] = 1;
                        }
                    }
                    else
                    {
                        t_hand_card[t_hnd_card_cnt++] = card;
                    }
                }

                if (t_peng_card_cnt < 2)
                {
                    return;
                }

                // The two hand winds take pong positions peng_pos and peng_pos + 1.
                for (i = 0; i < 2; i++)
                {
                    t_card_grp_id = peng_pos + i;
                    t_peng_card[i].ReplaceID1( t_card_grp_id);
                    t_peng_card[i].ReplaceCardOwner( ConstData.OWNER_P1_PENG + t_player_id);
                }
            }
            else if( t_grop_cnt == 3)
            {
                //三个风同连
                for(i = 0; i < 3; i++)
                {
                    t_des_id[i] = 0;
                }

                // With three groups, one card of each wind forms the set, and the touched card
                // goes back into the hand to be re-sorted with it.
                foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                {
                    if (card.iD.value >= 31 && card.iD.value <= 33)
                    {
                        //风牌
                        t_card_grp_id = card.iD.value - 31;
                        j = DataOperateService.Instance.get_grp_id(t_grop, t_grop_cnt, t_card_grp_id);
                        if(j < 0)
                        {
                            return;
                        }

                        if (t_des_id[j] == 1)
                        {
                            t_hand_card[t_hnd_card_cnt++] = card;
                        }
                        else
                        {
                            t_peng_card[t_peng_card_cnt++] = card;
                            t_des_id[j] = 1;
                        }
                    }
                    else
                    {
                        t_hand_card[t_hnd_card_cnt++] = card;
                    }
                }

                if (t_peng_card_cnt < 3)
                {
                    return;
                }

                liang_card.ReplaceCardOwner( ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                t_hand_card[t_hnd_card_cnt++] = liang_card;

                peng_start = CardPosService.Instance.Get_Peng_Pos( t_player_id);
                // The first collected wind becomes the PENG_OUT card at peng_start, and the other
                // two take peng_start and peng_start + 1 as PENG cards. Which wind comes first
                // depends on entity enumeration order.
                t_peng_card[0].ReplaceID1( peng_start);
                t_peng_card[0].ReplaceScreenDir( 0);
                t_peng_card[0].ReplaceCardOwner( ConstData.OWNER_P1_PENG_OUT + t_player_id);

                for (i = 0; i < 2; i++)
                {
                    n = peng_start + i;
                    t_peng_card[i + 1].ReplaceID1( n);
                    t_peng_card[i + 1].ReplaceCardOwner( ConstData.OWNER_P1_PENG + t_player_id);
                }

            }
            else
            {
                return;
            }

            // The remaining hand cards get new ID1 positions from Get_Card_Sort and are flagged
            // for sorting.
            t_des_id = EntityService.singleton.Get_Card_Sort(t_hand_card, t_hnd_card_cnt, t_player_id);

            for (i = 0; i < t_hnd_card_cnt; i++)
            {
                t_hand_card[i].isCardSort = true;
                t_hand_card[i].ReplaceID1(t_des_id[i]);
            }
        }

    }

    /// <summary>
    /// 公用消息函数
    /// </summary>
    private abstract class MsgFun
    {
        //清除消息
        public void Clear_Msg(GameContext _context)
        {
            // Destroys every message entity that has an ID1, except those whose ID1 is a hu
            // direction; messages without ID1 are untouched. t_hu holds four entries, and only the
            // first hu_cnt are checked.
            int[] t_hu = new int[4];
            int hu_cnt = ParamService.Instance.Get_Hu_Dir(t_hu);
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_MSG && e.hasID1))
            {
                if(DataOperateService.Instance.check_grp_exist(t_hu, hu_cnt, card.iD1.value) == false)
                {
                    card.isDestroyed = true;
                }
            }
        }

        /// <summary>
        /// 关闭碰杠矩阵
        /// </summary>
        public void close_peng_gang_rect(GameContext _context)
        {
            //先闭合
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD
                && ((e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4)
                || ((e.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1) && e.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4))))
            {
                // Applies to cards held or just touched by players 1 to 4. An open pong-rect or
                // gang-select display is switched to its closed form and the open display is
                // reset. The owner ranges assume the four player owner values are contiguous.
                if (card.hasOpenCardDisp)
                {
                    if(card.openCardDisp.state == ConstData.CLOSE_DISP_PENG_RECT)
                    {
                        card.ReplaceCloseCardDisp( ConstData.CLOSE_DISP_PENG_RECT);
                        card.ReplaceOpenCardDisp( ConstData.GAME_KEY_NULL);
                    }
                    else if( card.openCardDisp.state == ConstData.CLOSE_DISP_GANG_SEL)
                    {
                        card.ReplaceCloseCardDisp( ConstData.CLOSE_DISP_GANG_SEL);
                        card.ReplaceOpenCardDisp( ConstData.GAME_KEY_NULL);
                    }
                }
            }
        }

        /// <summary>
        /// 关闭听口列表
        /// </summary>
        public void  Close_ForeCast_TingHU(GameContext _context)
        {
            // Closes open forecast displays in state 1 on the four forecast owner areas in the
            // same way.
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD
                && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4))
            {
                if (card.hasOpenCardDisp && card.openCardDisp.state == 1)
                {
                    card.ReplaceCloseCardDisp( 1);
                    card.ReplaceOpenCardDisp( ConstData.GAME_KEY_NULL);
                }
            }
        }


    }

    /// <summary>
    /// 单机消息前端流程
    /// </summary>
    private interface ITouchMsg
    {
        /// <summary>
        /// 选中消息
        /// </summary>
        void do_touch_msg(GameContext _context, GameEntity t_entity);
    }
}
