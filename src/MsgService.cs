/*
 * Works out which claims (eat, peng, gang, hu) other players can make on the card just put out,
 * and which players can make them. It reads hands, the current player and the out card from
 * EntityService and rule switches from ParamService, and hands peng, gang and hu matching to
 * PengGangService and HuService. Check_Msg_Exist is the entry point: it runs each enabled check,
 * and those checks store the claiming players in the public player_* fields. Eat checks build
 * candidate partner pairs by card range, then match them against the hand, where cai cards may
 * fill in for one missing partner when the rules allow it.
 */
using UnityEngine;

public class MsgService
{
    /// <summary>
    /// Two partner cards that, together with the claimed card, make one eat option.
    /// </summary>
    public class EAT_DATA
    {
        public int eat1;
        public int eat2;
    }
    /// <summary>
    /// Fixed buffer of 20 options; only the first t_eats_cnt slots are filled, and the slots after
    /// them stay null.
    /// </summary>
    public class EAT_DATA_GRP
    {
        public int t_eats_cnt=0;
        public EAT_DATA[] t_eats= new EAT_DATA[20];
    }

    /// <summary>
    /// Set by the parameterless Check_Eat to the player after the current one when an eat is
    /// possible.
    /// </summary>
    public int player_eat_id=0;
    /// <summary>
    /// Written by both Check_Gang and Check_Peng with the first player id PengGangService reports.
    /// </summary>
    public int player_peng_id = 0;
    /// <summary>
    /// Number of valid entries in player_hu_id; Check_Hu and Check_Good_Hu reset it to 0 before
    /// filling it.
    /// </summary>
    public int player_hu_cnt = 0;
    /// <summary>
    /// Both hu loops skip the current player, so at most three of the four slots are filled per
    /// check.
    /// </summary>
    public int[] player_hu_id = new int[4];
    static MsgService _instance = null;
    /// <summary>
    /// Created on first access, then shared, so the player_* results persist between calls.
    /// </summary>
    public static MsgService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MsgService();
                
            }

            return _instance;
        }
    }

    /// <summary>
    /// Adds one fixed value per available claim: eat 1, peng 10, gang 110, hu 1000, so the digits
    /// show which claims exist. For example, eat plus peng gives 11, and gang plus peng gives 120.
    /// Gang is checked before peng, so when both succeed player_peng_id keeps the peng result.
    /// Get_Eat_Hu selects the hu test: 0 skips it, 1 uses plain Check_Hu, and any other positive
    /// value uses Check_Good_Hu.
    /// </summary>
    public int Check_Msg_Exist()
    {
        int ret = 0;
        int eat_data = ParamService.Instance.Get_Eat_Enable();
        int peng_data = ParamService.Instance.Get_Peng_Enable();
        int gang_data = ParamService.Instance.Get_Gang_Enable();
        if (eat_data == 1)
        {
            if (Check_Eat() == true)
            {
                ret = ret + 1;
            }
        }
        if (gang_data == 1)
        {
            if (Check_Gang() == true)
            {
                ret = ret + 110;
            }
        }
        if (peng_data == 1)
        {
            if (Check_Peng() == true)
            {
                ret = ret + 10;
            }
        }
        int hu_data = ParamService.Instance.Get_Eat_Hu();
        if (hu_data > 0)
        {          
            if (hu_data == 1)
            {
                if (Check_Hu() == true)
                {
                    ret = ret + 1000;
                }
            }
            else
            {
                if (Check_Good_Hu() == true)
                {
                    ret = ret + 1000;
                }
            }
        }
       
        return ret;
    }



    /// <summary>
    /// Lists the eat options player_id can take on eat_card, in the order the candidate builders
    /// produce them. Unlike Check_Eat, it does not gate the card through check_eat_ok first.
    /// </summary>
    public EAT_DATA_GRP Get_EAT_GRP(int player_id,int eat_card)
    {
        int max_zhang= ParamService.Instance.Get_Hand_Zhang();
        int cnt,i;
        int[] t_hands = new int[max_zhang];
        int  t_hands_cnt;
        t_hands_cnt = EntityService.singleton.Get_Player_Hand(player_id, t_hands);
        
        int start_card, end_card;

        int[] t_cai_hands = new int[max_zhang];
        int t_cai_hands_cnt = 0;
        int[] t_nocai_hands = new int[max_zhang];
        int t_nocai_hands_cnt = 0;

        // Splits the hand into cai and non-cai cards. The copy into t_hands makes the matching
        // below see only non-cai cards, so a cai card is never matched as its own face value.
        if (ParamService.Instance.Cai_Enable()==true)
        {
            for (i = 0; i < t_hands_cnt; i++)
            {
                if(ParamService.Instance.Check_Card_Cai(t_hands[i])==true)
                {
                    t_cai_hands[t_cai_hands_cnt++] = t_hands[i];
                }
                else
                {
                    t_nocai_hands[t_nocai_hands_cnt++] = t_hands[i];
                }
            }
            DataOperateService.Instance.data_backup(t_nocai_hands, t_nocai_hands_cnt, t_hands);
            t_hands_cnt = t_nocai_hands_cnt;
        }
        
        EAT_DATA_GRP t_out_eat_grp;

        // Picks the run of nine that holds the card; for example, 12 gives 9 to 17. 27 to 30 go to
        // the Font builder and anything higher goes to Round3.
        if (eat_card <= 26)
        {
            if (eat_card <= 8)
            {
                start_card = 0;
                end_card = 8;
            }
            else if (eat_card <= 17)
            {
                start_card = 9;
                end_card = 17;
            }
            else
            {
                start_card = 18;
                end_card = 26;
            }

            t_out_eat_grp = Get_Eat_Grp(eat_card, start_card, end_card);
        }
        else if (eat_card <= 30)
        {
            t_out_eat_grp = Get_Eat_Grp_Font(eat_card);
        }
        else
        {
            t_out_eat_grp = Get_Eat_Grp_Round3(eat_card);
        }

        EAT_DATA_GRP t_eat_grp = new EAT_DATA_GRP();

        t_eat_grp.t_eats_cnt = 0;
        bool eat1_card_exist, eat2_card_exist;
        int eat_cai_card_index = 0;
       for(cnt=0;cnt< t_out_eat_grp.t_eats_cnt;cnt++)
        {
            eat1_card_exist = false;
            eat2_card_exist = false;
            if (DataOperateService.Instance.check_grp_exist(t_hands, t_hands_cnt, t_out_eat_grp.t_eats[cnt].eat1) == true)
            {
                eat1_card_exist = true;
            }
            if (DataOperateService.Instance.check_grp_exist(t_hands, t_hands_cnt, t_out_eat_grp.t_eats[cnt].eat2) == true)
            {
                eat2_card_exist = true;
            }
            
            // A candidate with both partners in hand is kept as it is; the same EAT_DATA object is
            // shared with t_out_eat_grp.
            if (eat1_card_exist == true && eat2_card_exist == true)
            {
                t_eat_grp.t_eats[t_eat_grp.t_eats_cnt++] = t_out_eat_grp.t_eats[cnt];
            }
            else if (ParamService.Instance.Cai_Enable() == true && ParamService.Instance.Get_CaiEatPengGang_Enable()==1)
            {
                if (eat1_card_exist == true && t_cai_hands_cnt > eat_cai_card_index)
                {
                    t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
                    t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1=t_out_eat_grp.t_eats[cnt].eat1;
                    t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = t_cai_hands[eat_cai_card_index];
                    eat_cai_card_index++;
                    t_eat_grp.t_eats_cnt++;
                }
                else if (eat2_card_exist == true && t_cai_hands_cnt > eat_cai_card_index)
                {
                    t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
                    t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = t_cai_hands[eat_cai_card_index];
                    t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = t_out_eat_grp.t_eats[cnt].eat2;
                    eat_cai_card_index++;
                    t_eat_grp.t_eats_cnt++;
                }

            }        
        }

        return t_eat_grp;
    }

    /// <summary>
    /// Cards 0 to 26 can always be eaten; 27 to 30 only when Get_Font_Eat is on, 31 to 33 only when
    /// Get_Round3_Eat is on, and any card above 33 never can.
    /// </summary>
    bool check_eat_ok(int card)
    {        
        if (ParamService.Instance.Get_Font_Eat()==true && card>=27 && card <= 30)
        {
            return true;
        }
        if (ParamService.Instance.Get_Round3_Eat() == true && card >= 31 && card <= 33)
        {
            return true;
        }
        if (card <= 26)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same matching as Get_EAT_GRP, but for a given player and card, returning true at the first
    /// usable option instead of listing them.
    /// </summary>
    public bool Check_Eat(int card,int player_id)
    {
        int max_zhang = ParamService.Instance.Get_Hand_Zhang();
        int cnt, i;
        int[] t_hands = new int[max_zhang];
        int t_hands_cnt;
        t_hands_cnt = EntityService.singleton.Get_Player_Hand(player_id,t_hands);

        int start_card, end_card;

        int[] t_cai_hands = new int[max_zhang];
        int t_cai_hands_cnt = 0;
        int[] t_nocai_hands = new int[max_zhang];
        int t_nocai_hands_cnt = 0;

        if (ParamService.Instance.Cai_Enable() == true)
        {
            for (i = 0; i < t_hands_cnt; i++)
            {
                if (ParamService.Instance.Check_Card_Cai(t_hands[i]) == true)
                {
                    t_cai_hands[t_cai_hands_cnt++] = t_hands[i];
                }
                else
                {
                    t_nocai_hands[t_nocai_hands_cnt++] = t_hands[i];
                }
            }
            DataOperateService.Instance.data_backup(t_nocai_hands, t_nocai_hands_cnt, t_hands);
            t_hands_cnt = t_nocai_hands_cnt;
        }

        if (check_eat_ok(card)==false)
        {
            return false;
        }
        EAT_DATA_GRP t_out_eat_grp;

        if (card <= 26)
        {
            if (card <= 8)
            {
                start_card = 0;
                end_card = 8;
            }
            else if (card <= 17)
            {
                start_card = 9;
                end_card = 17;
            }
            else
            {
                start_card = 18;
                end_card = 26;
            }

            t_out_eat_grp = Get_Eat_Grp(card, start_card, end_card);
        }
        else if (card <= 30)
        {
            t_out_eat_grp = Get_Eat_Grp_Font(card);
        }
        else
        {
            t_out_eat_grp = Get_Eat_Grp_Round3(card);
        }
        
        for (cnt = 0; cnt < t_out_eat_grp.t_eats_cnt; cnt++)
        {
            bool eat1_card_exist = false, eat2_card_exist = false;
            if (DataOperateService.Instance.check_grp_exist(t_hands, t_hands_cnt, t_out_eat_grp.t_eats[cnt].eat1) == true)
            {
                eat1_card_exist = true;
            }
            if (DataOperateService.Instance.check_grp_exist(t_hands, t_hands_cnt, t_out_eat_grp.t_eats[cnt].eat2) == true)
            {
                eat2_card_exist = true;
            }

            if (eat1_card_exist==true && eat2_card_exist==true)
            {
                return true;
            }
            // With cai eat enabled, one real partner plus at least one cai card in hand is enough.
            if (ParamService.Instance.Cai_Enable() == true && ParamService.Instance.Get_CaiEatPengGang_Enable() == 1 && (eat1_card_exist == true || eat2_card_exist == true) && t_cai_hands_cnt>0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Tests whether the player after the current one can eat the card just put out
    /// (Get_Player_Out), and on success records that player in player_eat_id. Only that next player
    /// is examined.
    /// </summary>
    bool Check_Eat()
    {
        int max_zhang = ParamService.Instance.Get_Hand_Zhang();
        int cnt, i;

        int t_src_player = EntityService.singleton.Get_Cur_Player();
        int t_need_player = EntityService.singleton.Get_Next_Player(t_src_player);

        int[] t_hands = new int[max_zhang];
        int t_hands_cnt;
        t_hands_cnt = EntityService.singleton.Get_Player_Hand(t_need_player, t_hands);
        
        int t_out = EntityService.singleton.Get_Player_Out();

        int start_card, end_card;

        int[] t_cai_hands = new int[max_zhang];
        int t_cai_hands_cnt = 0;
        int[] t_nocai_hands = new int[max_zhang];
        int t_nocai_hands_cnt = 0;
        if (ParamService.Instance.Cai_Enable() == true)
        {
            for (i = 0; i < t_hands_cnt; i++)
            {
                if (ParamService.Instance.Check_Card_Cai(t_hands[i]) == true)
                {
                    t_cai_hands[t_cai_hands_cnt++] = t_hands[i];
                }
                else
                {
                    t_nocai_hands[t_nocai_hands_cnt++] = t_hands[i];
                }
            }
            DataOperateService.Instance.data_backup(t_nocai_hands, t_nocai_hands_cnt, t_hands);
            t_hands_cnt = t_nocai_hands_cnt;
        }

        if (check_eat_ok(t_out) == false)
        {
            return false;
        }
        EAT_DATA_GRP t_out_eat_grp;

        if (t_out <= 26)
        {
            if (t_out <= 8)
            {
                start_card = 0;
                end_card = 8;
            }
            else if (t_out <= 17)
            {
                start_card = 9;
                end_card = 17;
            }
            else
            {
                start_card = 18;
                end_card = 26;
            }

            t_out_eat_grp = Get_Eat_Grp(t_out, start_card, end_card);
        }
        else if (t_out <= 30)
        {
            t_out_eat_grp = Get_Eat_Grp_Font(t_out);
        }
        else
        {
            t_out_eat_grp = Get_Eat_Grp_Round3(t_out);
        }

        for (cnt = 0; cnt < t_out_eat_grp.t_eats_cnt; cnt++)
        {
            bool eat1_card_exist = false, eat2_card_exist = false;
            if (DataOperateService.Instance.check_grp_exist(t_hands, t_hands_cnt, t_out_eat_grp.t_eats[cnt].eat1) == true)
            {
                eat1_card_exist = true;
            }
            if (DataOperateService.Instance.check_grp_exist(t_hands, t_hands_cnt, t_out_eat_grp.t_eats[cnt].eat2) == true)
            {
                eat2_card_exist = true;
            }

            if (eat1_card_exist == true && eat2_card_exist == true)
            {
                player_eat_id = t_need_player;
                return true;
            }
            if (ParamService.Instance.Cai_Enable() == true && ParamService.Instance.Get_CaiEatPengGang_Enable() == 1 && (eat1_card_exist == true || eat2_card_exist == true) && t_cai_hands_cnt>0)
            {                
                player_eat_id = t_need_player;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// PengGangService fills player_ids and returns how many players qualify; only the first is
    /// kept.
    /// </summary>
    bool Check_Gang()
    {
        int[] player_ids = new int[4];
        if (PengGangService.Instance.check_out_gang(player_ids) > 0)
        {
            player_peng_id = player_ids[0];
            return true;
        }
        return false;
    }

    bool Check_Peng()
    {
        int[] player_ids = new int[4];
        if (PengGangService.Instance.check_out_peng(player_ids) > 0)
        {
            player_peng_id = player_ids[0];
            return true;
        }
        return false;
    }
    /// <summary>
    /// Tests every seat except the current player's for a plain hu on the out card and records each
    /// winning seat in player_hu_id. Seats flagged by Check_Dir_Hu, and seats with an empty hand,
    /// are skipped.
    /// </summary>
    bool Check_Hu()
    {
        int max_zhang = ParamService.Instance.Get_Hand_Zhang();
        int cnt;
        int max_player = 4;
        int t_cur_player = EntityService.singleton.Get_Cur_Player();
        int[] t_hands = new int[max_zhang];
        int t_out = EntityService.singleton.Get_Player_Out();
        int[] t_cards = new int[20];
        int t_hands_cnt, t_cards_cnt;
        bool t_hu_ret = false;
        player_hu_cnt = 0;

        for (cnt = 0; cnt < max_player; cnt++)
        {
            if(t_cur_player==cnt)
            {
                continue;
            }
            if (ParamService.Instance.Check_Dir_Hu(cnt))
            {
                continue;
            }
            t_hands_cnt = EntityService.singleton.Get_Player_Hand(cnt, t_hands);
            if (t_hands_cnt == 0)
            {
                continue;
            }

            // The hand is copied into t_cards and the out card appended, so the array
            // EntityService filled is not extended. The hand must hold fewer than 20 cards to fit.
            DataOperateService.Instance.data_backup(t_hands, t_hands_cnt, t_cards);
            t_cards_cnt = t_hands_cnt;
            t_cards[t_cards_cnt++] = t_out;

            if (HuService.Instance.Check_Hu(t_cards, t_cards_cnt) == true)
            {                
                player_hu_id[player_hu_cnt++] = cnt;
                t_hu_ret = true;
            }
        }

        return t_hu_ret;
    }

    /// <summary>
    /// Like Check_Hu, but the hu must match one of the types from Get_HU_Type. When no types are
    /// configured it returns false before player_hu_cnt is reset, so the previous results stay.
    /// </summary>
    public bool Check_Good_Hu()
    {
        int max_zhang = ParamService.Instance.Get_Hand_Zhang();
        int cnt;
        int max_player = 4;
        int t_cur_player = EntityService.singleton.Get_Cur_Player();
        int[] t_hands = new int[max_zhang];
        int t_out = EntityService.singleton.Get_Player_Out();
        int[] t_cards = new int[20];
        int t_hands_cnt, t_cards_cnt;
        bool t_hu_ret = false;
        int[] t_hu_type = ParamService.Instance.Get_HU_Type();
        int[] t_gou ;
        if (t_hu_type== null)
        {
            return false;
        }
        player_hu_cnt = 0;

        for (cnt = 0; cnt < max_player; cnt++)
        {
            if (t_cur_player == cnt)
            {
                continue;
            }
            if (ParamService.Instance.Check_Dir_Hu(cnt))
            {
                continue;
            }
            t_hands_cnt = EntityService.singleton.Get_Player_Hand(cnt, t_hands);
            if (t_hands_cnt == 0)
            {
                continue;
            }

            DataOperateService.Instance.data_backup(t_hands, t_hands_cnt, t_cards);
            t_cards_cnt = t_hands_cnt;
            t_cards[t_cards_cnt++] = t_out;

            t_gou = new int[2];
            // t_gou[0] comes back non-zero when HuService already found a matching type; a zero
            // means the peng cards still have to be considered.
            if (HuService.Instance.Check_Hu(t_hands,t_hands_cnt, t_out, t_gou, t_hu_type) == true)
            {
                if (t_gou[0] == 0)
                {
                    
                    // Holds only when the hand has fewer cards than Get_Hand_Zhang, meaning some
                    // cards sit in peng groups. For example, with 13 as the limit, a 10-card hand
                    // gives 11 < 14 and is checked together with its pengs, while a full 13-card
                    // hand is not.
                    if (t_cards_cnt < ParamService.Instance.Get_Hand_Zhang()+1)
                    {
                        int[] pengs = new int[20];
                        int pengs_cnt;
                        pengs_cnt = EntityService.singleton.Get_Player_Peng_Card(cnt, pengs);
                        t_gou[0] = HuService.Instance.get_hu_type(t_hands, t_hands_cnt, pengs, pengs_cnt, t_out, t_hu_type,
                                        t_hu_type.Length);
                        if (t_gou[0] != 0)
                        {
                            player_hu_id[player_hu_cnt++] = cnt;
                            t_hu_ret = true;
                        }
                    }                    
                }
                else
                {
                    player_hu_id[player_hu_cnt++] = cnt;
                    t_hu_ret = true;
                }
            }
        }

        return t_hu_ret;
    }

    /// <summary>
    /// Lists the seats, other than player, that could hu on card, and writes them into player_hu.
    /// It returns how many it found. The local player_hu_cnt hides the field, so this call leaves
    /// the shared results untouched.
    /// </summary>
    public int Check_Hu(int player, int card,int[] player_hu)
    {
        int max_zhang = ParamService.Instance.Get_Hand_Zhang();
        int cnt;
        int max_player = 4;
        int t_cur_player = EntityService.singleton.Get_Cur_Player();
        int[] t_hands = new int[max_zhang];
        int t_out = EntityService.singleton.Get_Player_Out();
        int[] t_cards = new int[20];
        int t_hands_cnt, t_cards_cnt;
        int player_hu_cnt = 0;

        for (cnt = 0; cnt < max_player; cnt++)
        {
            if (player == cnt)
            {
                continue;
            }
            if (ParamService.Instance.Check_Dir_Hu(cnt))
            {
                continue;
            }
            t_hands_cnt = EntityService.singleton.Get_Player_Hand(cnt, t_hands);
            if (t_hands_cnt == 0)
            {
                continue;
            }

            DataOperateService.Instance.data_backup(t_hands, t_hands_cnt, t_cards);
            t_cards_cnt = t_hands_cnt;
            t_cards[t_cards_cnt++] = card;

            if (HuService.Instance.Check_Hu(t_cards, t_cards_cnt) == true)
            {
                player_hu[player_hu_cnt++]=cnt;
            }
        }

        return player_hu_cnt;               
    }

    /// <summary>
    /// Appends card to a copy of hand and tests the result, leaving the caller's array unchanged.
    /// cnt must be below 20.
    /// </summary>
    public bool Check_Hu(int[] hand, int cnt,int card)
    {
        int[] t_cards = new int[20];
        DataOperateService.Instance.data_backup(hand, cnt, t_cards);
        int t_cards_cnt = cnt;
        t_cards[t_cards_cnt++] = card;

        if (HuService.Instance.Check_Hu(t_cards, t_cards_cnt) == true)
        {
            return true;
        }
        return false;       
    }

    /// <summary>
    /// Tests the first cnt cards of hand as they are, through a 20-slot copy.
    /// </summary>
    public bool Check_Hu(int[] hand, int cnt)
    {
        int[] t_cards = new int[20];
        DataOperateService.Instance.data_backup(hand, cnt, t_cards);
        int t_cards_cnt = cnt;
        

        if (HuService.Instance.Check_Hu(t_cards, t_cards_cnt) == true)
        {
            return true;
        }
        return false;
    }


    public bool check_touch_gang(GameEntity[] e_hand,int e_hand_cnt,GameEntity touch,int[] t_peng,int t_peng_cnt)  // 检查touch 是否可以杠牌
    {
        return PengGangService.Instance.check_touch_gang(e_hand, e_hand_cnt, touch,t_peng,t_peng_cnt);
    }
    
    /// <summary>
    /// Forwards to PengGangService unchanged.
    /// </summary>
    public int get_touch_gang_cnt(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int[] t_peng, int t_peng_cnt, GameEntity[] e_gang, int[] e_gang_cnt)
    {
        return PengGangService.Instance.get_touch_gang_cnt(e_hand, e_hand_cnt, touch, t_peng, t_peng_cnt, e_gang, e_gang_cnt);
    }
    
    /// <summary>
    /// Forwards to PengGangService.get_gang_cnt with the same arguments.
    /// </summary>
    public int get_hand_gang_cnt(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt, GameEntity[] e_gang, int[] e_gang_cnt)
    {
        return PengGangService.Instance.get_gang_cnt(e_hand, e_hand_cnt, t_peng, t_peng_cnt, e_gang,e_gang_cnt);
    }

    /// <summary>
    /// Builds up to three neighbour pairs inside start..end: two below, one on each side, and two
    /// above. For example, with start 9 and end 17, card 10 gives (9,11) and (11,12), and card 9
    /// gives only (10,11).
    /// </summary>
    EAT_DATA_GRP Get_Eat_Grp(int t_out,int start,int end)
    {
        EAT_DATA_GRP t_eat_grp = new EAT_DATA_GRP();


        t_eat_grp.t_eats_cnt = 0;

        if (t_out > (start + 1))
        {
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = t_out - 2;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = t_out - 1;
            t_eat_grp.t_eats_cnt++;

        }
        if ((t_out != start) && (t_out != end))
        {
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = t_out - 1;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = t_out + 1;
            t_eat_grp.t_eats_cnt++;

        }
        if (t_out < (end - 1))
        {
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = t_out + 1;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = t_out + 2;
            t_eat_grp.t_eats_cnt++;
        }

        return t_eat_grp;

    }

    /// <summary>
    /// For each of 27, 28 and 29, returns the three pairs drawn from the other three values in
    /// 27..30. Any other card takes the last branch and is treated as 30.
    /// </summary>
    EAT_DATA_GRP Get_Eat_Grp_Font(int t_out)
    {
        EAT_DATA_GRP t_eat_grp = new EAT_DATA_GRP();


        t_eat_grp.t_eats_cnt = 0;

        if (t_out == 27)
        {
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 28;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 29;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 28;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 30;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 29;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 30;
            t_eat_grp.t_eats_cnt++;
        }
        else if(t_out == 28)
        {
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 27;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 29;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 27;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 30;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 29;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 30;
            t_eat_grp.t_eats_cnt++;
        }
        else if (t_out == 29)
        {
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 27;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 28;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 27;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 30;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 28;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 30;
            t_eat_grp.t_eats_cnt++;
        }
        else
        {
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 27;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 28;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 27;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 29;
            t_eat_grp.t_eats_cnt++;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = 28;
            t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = 29;
            t_eat_grp.t_eats_cnt++;
        }
        
        return t_eat_grp;

    }

    /// <summary>
    /// For a card in 31..33, returns one option made of the other two values; for example, 32 gives
    /// (31,33).
    /// </summary>
    EAT_DATA_GRP Get_Eat_Grp_Round3(int t_out)
    {
        int cnt;
        int[] cards = new int[2];
        int cards_cnt = 0;
        int t1_card;
        EAT_DATA_GRP t_eat_grp = new EAT_DATA_GRP();

        t_eat_grp.t_eats_cnt = 0;
        
        for (cnt = 0; cnt < 3; cnt++)
        {
            t1_card = 31+cnt;
            if (t1_card != t_out)
            {
                cards[cards_cnt++] = t1_card;
            }
        }
        
        t_eat_grp.t_eats[t_eat_grp.t_eats_cnt] = new EAT_DATA();
        t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat1 = cards[0];
        t_eat_grp.t_eats[t_eat_grp.t_eats_cnt].eat2 = cards[1];
        t_eat_grp.t_eats_cnt++;

        return t_eat_grp;

    }

    /// <summary>
    /// True only when cai and Get_Cai_Hua_Bu are both on and the hand plus card holds at least two
    /// cai cards. For example, one cai card in hand plus a cai card drawn gives 2, which returns
    /// true.
    /// </summary>
    public bool Check_Cai_Hua(int[] hand, int cnt, int card)
    {        
        if (ParamService.Instance.Cai_Enable() == false || ParamService.Instance.Get_Cai_Hua_Bu() == false)
        {
            return false;
        }
        int[] t_cards = new int[20];
        int t_cards_cnt = cnt;
        DataOperateService.Instance.data_backup(hand, cnt, t_cards);
        t_cards[t_cards_cnt++] = card;

        int cai_cnt = 0;
        int i;
        for(i=0;i< t_cards_cnt; i++)
        {
            if(ParamService.Instance.Check_Card_Cai(t_cards[i]) == true)
            {
                cai_cnt++;
            }
        }

        if (cai_cnt > 1)
        {
            return true;
        }
        return false;
    }

}
