/*
 * Finishes an eat after the player has picked the pair to use. Execute moves the claimed card from
 * the out-message area into the current player's peng-out area and finds the two candidates in the
 * selected group. Do_Chi_Sort then moves the matching hand cards into the meld and re-sorts the
 * rest of the hand. Next, Execute destroys the candidate cards and any message entity whose iD1 is
 * not in the Get_Hu_Dir list, then picks the next state: PENG_OUT_HUA when a hua card is in hand,
 * otherwise PLAYER_ARROW with state1 set to PENG_OUT_WAIT, or to PENG_AFTER_GANG_WAIT when
 * check_hand_gang succeeds.
 */
using System.Collections.Generic;
using Entitas;
using System.Linq;

//吃牌后处理
public class EatSelSystem : ReactiveSystem<GameEntity> {
    GameContext _context;
    Contexts _context1;

    private EntityService entityService = EntityService.singleton;
    public EatSelSystem(Contexts contexts) : base(contexts.game) {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity) {
        return entity.state.value == ConstData.GAME_STATE_EAT_SEL;
    }

    protected override void Execute(List<GameEntity> entities) {
        var t_player_id = _context.curPlayer.player_id;

        bool get_peng_card = false;
        //找到吃牌碰上来的牌

        GameEntity[] t_eat = new GameEntity[10];

        int t_eat_cnt = 0;
        int t_zhang_value = 0;
        //找到碰上来的牌
        GameEntity peng_entity = null;
        // Only the first card owned by OWNER_GAME_OUT_MSG is used; with none, Execute changes
        // nothing.
        foreach (var card in _context.GetEntities().Where(e => e.hasType
                                                       && e.type.value == ConstData.TYPE_CARD
                                                       && e.cardOwner.value == ConstData.OWNER_GAME_OUT_MSG)) {
            peng_entity = card;
            get_peng_card = true;
            break;
        }
        if (!get_peng_card) {
            return;
        }
        peng_entity.ReplaceID1(CardPosService.Instance.Get_Peng_Pos(t_player_id));
        peng_entity.ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
        peng_entity.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);

        //找到吃牌
        foreach (var card in _context.GetEntities().Where(e => e.hasType
                                            && e.type.value == ConstData.TYPE_CARD
                                            && e.cardOwner.value == (24 + t_player_id))) {
            // Candidates are the cards owned by 24 plus the player id, stored in t_eat, which has
            // room for 10. The selected card's iD1 divided by 10 gives the group: iD1 23 selects
            // group 2, whose members have iD1 20 to 29.
            if (card.isSel) {
            int t_huidx = card.iD1.value /10;
            t_zhang_value = t_huidx;
            get_peng_card = true;
            }
            t_eat[t_eat_cnt] = card;
            t_eat_cnt++;
        }
        if (!get_peng_card) {
            return;
        }
        //做排序
        int[] t_eat_sort = new int[10];
        int t_ea_cnt = 0;
        int t_each = 0;
        // Collects the iD values of the candidates in the selected group. Exactly two are
        // required, or Execute stops before any hand card moves.
        for (t_each=0;t_each<t_eat_cnt;++t_each) {
            if (t_eat[t_each].iD1.value/10 ==t_zhang_value) {
                t_eat_sort[t_ea_cnt] = t_eat[t_each].iD.value;
                t_ea_cnt++;
            }
        }
        if (t_ea_cnt != 2) {
            return;
        }
        Do_Chi_Sort(t_eat_sort[0],t_eat_sort[1],t_player_id);
        //设置不显示
        for (t_each=0;t_each<t_eat_cnt;++t_each) {
            // Every candidate in t_eat is flagged, including those of other groups.
            t_eat[t_each].isDestroyed = true;
        }
        //赋予碰状态
        int[] t_zu_info = new int[4];
        int t_zu_cnt = 0;

        // Get_Hu_Dir fills t_zu_info and returns how many entries are valid; claim prompts whose
        // iD1 is not among them are destroyed.
        t_zu_cnt = ParamService.Instance.Get_Hu_Dir(t_zu_info);

        foreach (var card in _context.GetEntities().Where(e=> e.hasType
            && e.type.value ==ConstData.TYPE_MSG
        )) {
            if (!DataOperateService.Instance.check_grp_exist(t_zu_info,t_zu_cnt,card.iD1.value)) {
                 card.isDestroyed = true;
            }
        }

        // With hua enabled and hua type 1, a hua card in hand sends the game to PENG_OUT_HUA,
        // skipping the arrow and state1 setup.
        if (ParamService.Instance.check_hua_enable() && ParamService.Instance.get_hua_type() == 1) {
            if (check_hand_hua()) {
                _context.ReplaceState(ConstData.GAME_STATE_PENG_OUT_HUA);
                return;
            }
        }
        int tst_val = ConstData.GAME_STATE_PENG_OUT_WAIT;
        if (check_hand_gang()) {
            tst_val = ConstData.GAME_STATE_PENG_AFTER_GANG_WAIT;
        }


        EntityService.singleton.Clear_Arrow();
        // Only the first entity with State1 gets the follow-up state. The field is written
        // directly, so no replace event fires for it.
        foreach (var gamestate in _context.GetEntities().Where(e=> e.hasState1)) {
        gamestate.state1.value = tst_val;
        break;
        }
        _context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
    }
    /// <summary>
    /// Splits the current player's hand into the two eaten cards and the rest. It takes the first
    /// card with iD eat1 and the first other card with iD eat2, so equal ids still take two
    /// distinct cards: with two cards of iD 15 and eat1 = eat2 = 15, the first goes to eat1 and the
    /// second to eat2. Eaten cards get consecutive iD1 values from Get_Peng_Pos and owner
    /// OWNER_P1_PENG plus the player. The remaining cards get new iD1 values from Get_Card_Sort and
    /// are flagged isCardSort.
    /// </summary>
    void Do_Chi_Sort(int eat1,int eat2,int t_player_id) {
        int t_card_cnt = ParamService.Instance.Get_Hand_Zhang();
        int t_jingang_cnt = 5;
        // The hand must hold no more than Get_Hand_Zhang cards besides the two eaten ones, or
        // pool_en overflows.
        GameEntity[] pool_en = new GameEntity[t_card_cnt];
        int pool_en_cnt = 0;
        GameEntity[] t_eat_sort = new GameEntity[t_jingang_cnt];
        int t_eat_cnt = 0;

        int[] t_sort_value = new int[t_card_cnt];
        bool have_eat1 = false;
        bool have_eat2 = false;
        //分池子并找到吃牌

        foreach (var en in _context.GetEntities().Where(e=>
        e.hasType
        && e.type.value == ConstData.TYPE_CARD
        && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)) {

            if(!have_eat1 && en.iD.value == eat1)
            {
                t_eat_sort[t_eat_cnt++] =en;
                have_eat1 = true;
            }else if(!have_eat2 && en.iD.value == eat2)
            {
                t_eat_sort[t_eat_cnt++] =en;
                have_eat2 = true;
            }else
            {
                pool_en[pool_en_cnt++] = en;
            }
        }
        int each_cnt = 0;
        int st_pos = 0;
        //排序段吃牌上
        if(t_eat_cnt>0)
        {
            st_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
            for(each_cnt=0;each_cnt<t_eat_cnt;++each_cnt)
            {
                t_eat_sort[each_cnt].ReplaceID1(st_pos);
                t_eat_sort[each_cnt].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                st_pos++;
            }
        }
        //做排序
        t_sort_value = entityService.Get_Card_Sort(pool_en,pool_en_cnt,t_player_id);
        //赋值
        for(each_cnt=0;each_cnt<pool_en_cnt;++each_cnt) {
                      
            pool_en[each_cnt].isCardSort = true;
            pool_en[each_cnt].ReplaceID1(t_sort_value[each_cnt]);
        }
    }
    /// <summary>
    /// Reads up to 20 of the current player's hand ids and returns true at the first hua card.
    /// </summary>
    bool check_hand_hua() {
        int curPlayer = _context.curPlayer.player_id;
        int[] t_hua_id = new int[20];
        int hua_cnt = 0;
        hua_cnt = EntityService.singleton.Get_Player_Hand(curPlayer,t_hua_id);
        for (int i = 0;i < hua_cnt;i++) {
            if (ParamService.Instance.check_is_hua(t_hua_id[i])) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the hand alone yields a gang reply, or when a hand card matches one of the peng
    /// reply ids taken from the player's melded cards.
    /// </summary>
    bool check_hand_gang() {
        int curPlayer = _context.curPlayer.player_id;
        int i;
        int[] t_hand_id = new int[20];
        int total_card = EntityService.singleton.Get_Player_Hand(curPlayer,t_hand_id);
        if(DataOperte.Instance.get_reply_data(t_hand_id,total_card,ConstData.GANG_GEN_REPLY) > 0)
        {
            return true;
        }

        int t_put_pek_cnt = 0;
        int[] t_put_pek_id = new int[30];

        //手中及明牌是否有刚
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType
                                            && e.type.value == ConstData.TYPE_CARD
                                            && e.cardOwner.value == ConstData.OWNER_P1_PENG + curPlayer)) {
            t_put_pek_id[t_put_pek_cnt] = entity.iD.value;
            t_put_pek_cnt++;
        }

        // The returned count replaces t_put_pek_cnt, and the loop below reads that many leading
        // entries of t_put_pek_id as the reply ids.
        t_put_pek_cnt = DataOperateService.Instance.get_reply_data(t_put_pek_id,t_put_pek_cnt,ConstData.PENG_REPLY);

        if(t_put_pek_cnt  >0)
        {
            int each_put = 0;
            for(each_put = 0;each_put < t_put_pek_cnt;each_put++)
            {
                for(i=0;i<total_card;i++)
                {
                    if(t_put_pek_id[each_put] == t_hand_id[i])
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

}
