/*
 * Acts on the message a player selected after a discard: once State is set to
 * GAME_STATE_ACCEPT_MSG, it takes the first selected TYPE_MSG entity and branches on its ID. The
 * MSG_MO, MSG_CHI and MSG_HU branches move the card waiting in OWNER_GAME_OUT_MSG to a new owner,
 * make the player stored in the message's ID1 current and write the next state, so State is both
 * this system's trigger and its output. MSG_PENG and MSG_GANG are handed to PengGangService. Most
 * branches then flag message entities destroyed, keeping MSG_HU messages whose player is still in
 * ParamService's win list.
 */
using Entitas;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static ConstData;

public class AcceptMsgSystem : ReactiveSystem<GameEntity> {

    private readonly GameContext _context;
    private readonly Contexts _context1;
    /// <summary>
    /// Caches the EntityService singleton at construction; only Do_Chi_Sort reads this field, while
    /// the other methods call EntityService.singleton directly.
    /// </summary>
    private EntityService entityService=EntityService.singleton;

    public AcceptMsgSystem(Contexts contexts) : base(contexts.game) {
        _context=contexts.game;
        _context1=contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        // Collects each entity whose State component is added or replaced; Filter then keeps only
        // those whose value is GAME_STATE_ACCEPT_MSG.
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity) {
        return entity.state.value==GAME_STATE_ACCEPT_MSG;
    }

    protected override void Execute(List<GameEntity> entities) {
        // Only the first selected message is used; if several carry isSel, the rest are ignored on
        // this pass.
        var t_msg_enties=_context.GetEntities().Where((e) => e.hasType&&e.isSel&&e.type.value==TYPE_MSG);
        bool is_found=false;
        GameEntity t_sel=null;
        foreach(var t_entity in t_msg_enties) {
            t_sel=t_entity;
            is_found=true;
            break;
        }
        if(is_found==false) {
            // Setting the same state again replaces the component, which the collector picks up,
            // so the system checks again on a later execution until a message is selected.
            _context.ReplaceState(GAME_STATE_ACCEPT_MSG);
            return;
        }
        // Runs before any branch, so every hand card of all four players gets CLOSE_DISP_PENG_RECT
        // and its open display reset to GAME_KEY_NULL, whatever was chosen.
        close_peng_gang_rect();
        if(t_sel.iD.value==MSG_MO) {
            this.Do_Mo(t_sel);
            this.Clear_Msg(false);
        } else if(t_sel.iD.value==MSG_PENG) {
            PengGangService.Instance.do_peng(this._context,t_sel);
            this.Clear_Msg(false);
        } else if(t_sel.iD.value==MSG_GANG) {
            PengGangService.Instance.do_gang(this._context,t_sel);
            this.Clear_Msg(false);
            // Called after Clear_Msg so that the MSG_ANY_GANG entity it may create is not flagged
            // destroyed in the same pass.
            this.Show_Any_Gang();
        } else if(t_sel.iD.value==MSG_CHI) {
            // Do_Eat calls Clear_Msg itself only when exactly one combination fits; with several,
            // the messages stay while the choice cards are shown.
            this.Do_Eat(t_sel);
        } else if(t_sel.iD.value==MSG_HU) {
            this.Do_Hu(t_sel);
            // Deselects the win message before Clear_Msg, which may keep it alive when its player
            // is in the win list, so the isSel query does not find it again.
            t_sel.isSel=false;
            this.Clear_Msg(false);
        }

    }

    /// <summary>
    /// Moves the waiting discard to OWNER_GAME_OUT with ID1 set to EntityService's current out
    /// count, makes the message's player current and moves to GAME_STATE_TOUCH_WAIT. If no card is
    /// waiting, it returns and leaves State unchanged.
    /// </summary>
    private void Do_Mo(GameEntity t_entity) {
        var t_out_entities=_context.GetEntities().Where((e) => e.hasType&&e.type.value==TYPE_CARD&&e.cardOwner.value==OWNER_GAME_OUT_MSG);
        GameEntity t_msg_entity=null;
        bool is_found=false;
        foreach(var t_entity1 in t_out_entities) {
            t_msg_entity=t_entity1;
            is_found=true;
            break;
        }
        if(is_found==false) {
            return;
        }
        var t_out_cnt=EntityService.singleton.Get_Out_Cnt();
        t_msg_entity.ReplaceID1(t_out_cnt);
        t_msg_entity.ReplaceCardOwner(OWNER_GAME_OUT);
        // The player index comes from the message's ID1, not from curPlayer.
        int t_player_id=t_entity.iD1.value;
        _context.ReplaceCurPlayer(t_player_id);
        _context.ReplaceState(GAME_STATE_TOUCH_WAIT);
    }

    /// <summary>
    /// Looks up the combinations the message's player can make with the waiting discard. With zero
    /// it returns and leaves State unchanged. With exactly one it completes the meld at once. With
    /// more than one it creates choice cards and waits in GAME_STATE_EAT_SEL_WAIT.
    /// </summary>
    private void Do_Eat(GameEntity t_entity) {
        var t_out_entities=_context.GetEntities().Where((e) => e.hasType
                            && e.type.value==TYPE_CARD
                            && e.cardOwner.value==OWNER_GAME_OUT_MSG);
        GameEntity t_msg_entity=null;
        bool is_found=false;
        foreach(var t_entity1 in t_out_entities) {
            t_msg_entity=t_entity1;
            is_found=true;
            break;
        }
        if(is_found==false) {
            return;
        }
        int t_player_id=t_entity.iD1.value;
        var t_eats_grp=MsgService.Instance.Get_EAT_GRP(t_player_id,t_msg_entity.iD.value);
        if(t_eats_grp.t_eats_cnt<1) {
            return;
        }
        if(t_eats_grp.t_eats_cnt==1) {
            // The discard joins the player's OWNER_P*_PENG_OUT block at SCREEN_BOTTOM; for
            // example, player index 2 gives 20 + 2 = 22, OWNER_P3_PENG_OUT.
            t_msg_entity.ReplaceID1(CardPosService.Instance.Get_Peng_Pos(t_player_id));
            t_msg_entity.ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
            t_msg_entity.ReplaceCardOwner(OWNER_P1_PENG_OUT+t_player_id);
            this.Do_Chi_Sort(t_eats_grp,t_player_id);
            // Reads curPlayer before it is replaced, so the forecast moves from the previous
            // player to the claimer.
            ForeCastService.Instance.Update_Forecast_Pos(
                        this._context,
                        _context.curPlayer.player_id,
                        t_player_id,false);
            ForeCastService.Instance.Close_ForeCast_TingHu(this._context);
            // Must come before check_hand_hua and check_hand_gang, which read curPlayer to choose
            // the hand they inspect.
            _context.ReplaceCurPlayer(t_player_id);
            this.Clear_Msg(false);
            // When flowers are enabled with hua type 1 and the claimer holds one, the flow leaves
            // for GAME_STATE_PENG_OUT_HUA and skips the arrow step below.
            if(ParamService.Instance.check_hua_enable()
                    &&ParamService.Instance.get_hua_type()==1
                    &&this.check_hand_hua()) {
                _context.ReplaceState(GAME_STATE_PENG_OUT_HUA);
                return;
            }
            // The step that follows GAME_STATE_PLAYER_ARROW is kept in State1. If check_hand_gang
            // finds four of a value in hand, or a hand card matching the player's OWNER_P*_PENG
            // block, GAME_STATE_PENG_AFTER_GANG_WAIT is chosen instead of
            // GAME_STATE_PENG_OUT_WAIT.
            int t_next_step=GAME_STATE_PENG_OUT_WAIT;
            if(this.check_hand_gang()) {
                t_next_step=GAME_STATE_PENG_AFTER_GANG_WAIT;
            }
            EntityService.singleton.Clear_Arrow();
            // Only the first entity with State1 is written, and its field is assigned in place,
            // not through ReplaceState1, so no replace event fires for State1.
            foreach(var t_entity1 in _context.GetEntities().Where((e) =>e.hasState1)) {
                t_entity1.state1.value=t_next_step;
                break;
            }
            this._context.ReplaceState(GAME_STATE_PLAYER_ARROW);
            return;
        }
        // t_cnt runs across all combinations while i marks the group; for example, two
        // combinations give ID1 values 10, 11, 22 and 23 through Create_Eat_Sel.
        int t_cnt=0;
        for(int i=0;i<t_eats_grp.t_eats_cnt;i++) {
            this.Create_Eat_Sel(t_eats_grp.t_eats[i].eat1,t_cnt++,i,t_player_id);
            this.Create_Eat_Sel(t_eats_grp.t_eats[i].eat2,t_cnt++,i,t_player_id);
        }
        ForeCastService.Instance.Update_Forecast_Pos(
                        this._context,
                        _context.curPlayer.player_id,
                        t_player_id,false);
        ForeCastService.Instance.Close_ForeCast_TingHu(this._context);
        _context.ReplaceCurPlayer(t_player_id);
        _context.ReplaceState(GAME_STATE_EAT_SEL_WAIT);
    }

    /// <summary>
    /// Gives the waiting discard to the winner's OWNER_P*_HU block and records the win. Play then
    /// moves to the player after the winner, not the winner, in GAME_STATE_HU.
    /// </summary>
    private void Do_Hu(GameEntity t_entity) {
        var t_out_entities=_context.GetEntities().Where((e) => e.hasType
                            && e.type.value==TYPE_CARD
                            && e.cardOwner.value==OWNER_GAME_OUT_MSG);
        GameEntity t_msg_entity=null;
        bool is_found=false;
        foreach(var t_entity1 in t_out_entities) {
            t_msg_entity=t_entity1;
            is_found=true;
            break;
        }
        if(is_found==false) {
            return;
        }
        int t_player_id=t_entity.iD1.value;
        int t_screen_dir;
        t_msg_entity.ReplaceCardOwner(OWNER_P1_HU+t_player_id);
        ParamService.Instance.Add_HU(t_player_id);
        // Only when Get_Blood_Hu() returns 1 is the winner's screen direction computed and added
        // to Person23Service; otherwise t_screen_dir stays unassigned and unread.
        if(ParamService.Instance.Get_Blood_Hu()==1) {
            t_screen_dir=CardPosService.Instance.Get_Screen_Dir(t_player_id);
            Person23Service.Instance.add_que_dir(t_screen_dir);
        }


        t_player_id=EntityService.singleton.Get_Next_Player(t_player_id);
        _context.ReplaceCurPlayer(t_player_id);
        _context.ReplaceState(GAME_STATE_HU);
    }

    private void close_peng_gang_rect() {
        var t_entities=_context.GetEntities().Where((e) => e.hasType
                                        && e.type.value==TYPE_CARD
                                        && e.cardOwner.value>=OWNER_GAME_PLAYER_1
                                        && e.cardOwner.value<=OWNER_GAME_PLAYER_4);
        foreach(var t_entity in t_entities) {
            t_entity.ReplaceCloseCardDisp(CLOSE_DISP_PENG_RECT);
            t_entity.ReplaceOpenCardDisp(ConstData.GAME_KEY_NULL);
        }
    }

    /// <summary>
    /// Moves the hand cards matching the first combination's eat1 and eat2 into the player's
    /// OWNER_P*_PENG block and re-sorts the remaining hand. Only combination 0 is read, which
    /// matches the single-combination caller.
    /// </summary>
    private void Do_Chi_Sort(MsgService.EAT_DATA_GRP t_eats_grp,int t_player_id) {
        var t_entities=_context.GetEntities().Where((e) => e.hasType
                                        && e.type.value==TYPE_CARD
                                        && e.cardOwner.value==OWNER_GAME_PLAYER_1+t_player_id);
        int i;
        int t_entities_cnt=ParamService.Instance.Get_Hand_Zhang();
        int t_touch_cnt=5;
        // Sized by ParamService's hand size, so the player's hand must not hold more cards than
        // Get_Hand_Zhang returns; the meld array holds five.
        GameEntity[] t_card_entities=new GameEntity[t_entities_cnt];
        int t_card_cnt=0;
        GameEntity[] t_chi_entities=new GameEntity[t_touch_cnt];
        int t_chi_cnt=0;
        int first_dir;
        int[] t_sort_array=new int[t_entities_cnt];
        bool t_chi_flag=false;
        bool t_chi_flag1=false;
        foreach(var t_entity in t_entities) {
            // The flags take one card per value, so a hand holding two copies of eat1 moves one
            // and keeps the other in t_card_entities.
            if(!t_chi_flag&&t_entity.iD.value==t_eats_grp.t_eats[0].eat1) {
                t_chi_entities[t_chi_cnt++]=t_entity;
                t_chi_flag=true;
                continue;
            }
            if(!t_chi_flag1&&t_entity.iD.value==t_eats_grp.t_eats[0].eat2) {
                t_chi_entities[t_chi_cnt++]=t_entity;
                t_chi_flag1=true;
                continue;
            }
            t_card_entities[t_card_cnt++]=t_entity;
        }
        if(t_chi_cnt>0) {
            first_dir=CardPosService.Instance.Get_Peng_Pos(t_player_id);
            for(i=0;i<t_chi_cnt;i++) {
                t_chi_entities[i].ReplaceID1(first_dir);
                // For example, player index 1 gives OWNER_P2_PENG = 17. first_dir rises by one per
                // card, so two cards take Get_Peng_Pos and the next position.
                t_chi_entities[i].ReplaceCardOwner(OWNER_P1_PENG+t_player_id);
                first_dir++;
            }
        }

        // Only the t_card_cnt cards left in hand are re-sorted and flagged isCardSort; array slots
        // past that count stay null.
        t_sort_array=entityService.Get_Card_Sort(t_card_entities,t_card_cnt,t_player_id);
        for(i=0;i<t_card_cnt;i++) {
            t_card_entities[i].isCardSort=true;
            t_card_entities[i].ReplaceID1(t_sort_array[i]);
        }
    }

    /// <summary>
    /// Adds an interactive MSG_ANY_GANG message with ID1 GAME_KEY_NULL and the "msg" asset only
    /// when Get_Gang_Sort() returns 2; otherwise it does nothing.
    /// </summary>
    private void Show_Any_Gang() {
        if(ParamService.Instance.Get_Gang_Sort()==2) {
            GameEntity t_entity=_context.CreateEntity();
            t_entity.AddID(MSG_ANY_GANG);
            t_entity.AddID1(ConstData.GAME_KEY_NULL);
            t_entity.isInteractive=true;
            t_entity.AddType(TYPE_MSG);
            t_entity.AddAsset("msg");
        }
    }

    /// <summary>
    /// Builds one interactive choice card in the player's OWNER_P*_EAT_SEL block. ID1 holds grp + 1
    /// in the tens digit and the running card index in the units; for example, grp 1 with cnt 3
    /// gives 2 * 10 + 3 = 23.
    /// </summary>
    private void Create_Eat_Sel(int card,int cnt,int grp,int t_player_id) {
        GameEntity t_entity=_context.CreateEntity();
        t_entity.AddID(card);
        int t_cnt=(grp+1)*10+cnt;
        t_entity.AddID1(t_cnt);
        t_entity.AddCardOwner(OWNER_P1_EAT_SEL+t_player_id);
        t_entity.isInteractive=true;
        t_entity.AddType(TYPE_CARD);
        t_entity.AddAsset("Eat");
    }



    /// <summary>
    /// With is_all set, every message entity is flagged destroyed. Otherwise everything but MSG_HU
    /// goes, and a MSG_HU survives only if its ID1 player is among the hu_cnt entries Get_Hu_Dir
    /// wrote into t_hu_dir.
    /// </summary>
    private void Clear_Msg(bool is_all=false) {
        // Four slots, one per seat; the count returned by Get_Hu_Dir limits how many entries
        // check_grp_exist looks at.
        int[] t_hu_dir=new int[4];
        int hu_cnt=ParamService.Instance.Get_Hu_Dir(t_hu_dir);
        var t_entities=_context.GetEntities().Where((e) => e.hasType
                                        && e.type.value==TYPE_MSG);
        foreach(var t_entity in t_entities) {
            if(is_all==true) {
                t_entity.isDestroyed=true;
            } else {
                if(t_entity.iD.value!=MSG_HU) {
                    t_entity.isDestroyed=true;
                } else {
                    // A MSG_HU message is kept only while check_grp_exist finds its ID1 player
                    // among the first hu_cnt entries of t_hu_dir.
                    if(DataOperateService.Instance.check_grp_exist(t_hu_dir,hu_cnt,t_entity.iD1.value)==false) {
                        t_entity.isDestroyed=true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first card of the current player's hand that check_is_hua accepts,
    /// reading hand_cnt entries of a 20-slot buffer.
    /// </summary>
    private bool check_hand_hua() {
        int t_player_id=_context.curPlayer.player_id;
        int[] hand_zhang=new int[20];
        int hand_cnt=EntityService.singleton.Get_Player_Hand(t_player_id,hand_zhang);
        for(int i=0; i<hand_cnt; i++) {
            if(ParamService.Instance.check_is_hua(hand_zhang[i])) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True when get_reply_data finds four of one value in the current player's hand, or when a
    /// value it finds twice in that player's OWNER_P*_PENG block is also in hand.
    /// </summary>
    private bool check_hand_gang() {
        var t_id=_context.curPlayer.player_id;
        int[] hand_zhang=new int[20];
        int hand_cnt=EntityService.singleton.Get_Player_Hand(t_id,hand_zhang);
        if(DataOperte.Instance.get_reply_data(hand_zhang,hand_cnt,4)>0) {
            return true;
        }
        int[] t_play_peng=new int[30];
        int t_peng_cnt=0;
        var t_peng_entities=_context.GetEntities().Where((e) => e.hasType
            && e.type.value==TYPE_CARD
            && e.cardOwner.value==OWNER_P1_PENG+t_id);
        foreach(var t_peng_entity in t_peng_entities) {
            t_play_peng[t_peng_cnt++]=t_peng_entity.iD.value;
        }
        // The returned count replaces t_peng_cnt and bounds the loop, so only the leading entries
        // of t_play_peng, as get_reply_data leaves them, are compared with the hand.
        t_peng_cnt=DataOperateService.Instance.get_reply_data(t_play_peng,t_peng_cnt,2);
        if(t_peng_cnt>0) {
            for(int i=0;i<t_peng_cnt;i++) {
                for(int j=0;j<hand_cnt;j++) {
                    if(t_play_peng[i]==hand_zhang[j]) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

}
