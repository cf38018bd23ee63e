/*
 * Detects and lays out a kong made of one card each of the tile ids 27, 28, 29 and 30 for one
 * player in an entity-based game context. The three check_gang overloads test whether all four ids
 * are present, in entity arrays or in a plain id array. The two entity overloads also mark the
 * matching cards for open display and append them to g_gang, advancing g_gang_cnt. The
 * do_gang_sort and do_hand_gang_sort overloads read the player's cards from the context by owner
 * and gather one card of each id from the hand, adding the touched card when it is needed. They
 * move those cards to peng and gang owners at positions around CardPosService's peng position,
 * then re-sort the remaining hand cards through EntityService. Each returns false without that
 * final re-sort when the set is not found.
 */
using System.Linq;
using UnityEngine;

namespace TouchGangSpace
{
    /// <summary>
    /// The g_gang array and g_gang_cnt counter written by the check_gang overloads belong to the
    /// SaveGangEntity base. Every owner value used below is a player-1 constant offset by
    /// t_player_id.
    /// </summary>
    class EastWestGang:SaveGangEntity,TouchGangObserver
    {
        //明杠,明杠
        /// <summary>
        /// 判断门前下杠
        /// </summary>
        /// <param name="e_hand">实体类手牌</param>
        /// <param name="e_hand_cnt">实体类手牌的数量</param>
        /// <param name="touch">摸牌</param>
        /// <param name="t_peng">碰牌集合</param>
        /// <param name="t_peng_cnt">碰牌集合的数量</param>
        /// <returns>是否下杠，返回0则没有杠，返回1则有杠</returns>
        public int check_gang(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int[] t_peng, int t_peng_cnt)
        {
            // Returns 1 only when each of the ids 27 to 30 appears at least once among the hand
            // cards plus the touched card, else 0. t_peng and t_peng_cnt are not read.
            int j, k;
            int gang_cnt = 0;
            bool bTryAdd;

            // t holds the hand ids followed by the touched id at index e_hand_cnt, so e_hand_cnt
            // must be at most 19 to fit the 20 slots.
            int[] t = new int[20];
            bool bFirst = false;
            int[] x = new int[5];

            for (j = 0; j < e_hand_cnt; j++)
            {
                t[j] = e_hand[j].iD.value;
            }
            t[e_hand_cnt] = touch.iD.value;

            bFirst = true;
            // Stops at the first of the four ids that is missing, leaving x[j] at -1 and bFirst
            // false. Example: hand 27, 28, 30 with touched 29 fills x[0..3] with 27..30 and keeps
            // bFirst true.
            for (j = 0; j < 4; j++)
            {
                int tile = 27 + j;
                x[j] = -1;
                // The bound is inclusive because index e_hand_cnt holds the touched card.
                for (k = 0; k <= e_hand_cnt; k++)
                {
                    if (tile == t[k])
                    {
                        x[j] = tile;
                        break;
                    }
                }
                if (x[j] < 0)
                {
                    bFirst = false;
                    break;
                }
            }

            if (bFirst)
            {
                gang_cnt++;
                // For each id the first matching hand card is used, and the touched card only when
                // the hand has none of that id. Because bFirst guarantees every id is present,
                // exactly four cards are marked and appended. In the example above, 27, 28 and 30
                // come from the hand and 29 from the touched card.
                for (j = 0; j < 4; j++)
                {
                    int c = 27 + j;
                    bTryAdd = false;
                    for (k = 0; k < e_hand_cnt; k++)
                    {
                        if (e_hand[k].iD.value == c)
                        {
                            bTryAdd = true;
                            e_hand[k].ReplaceOpenCardDisp(2);
                            g_gang[g_gang_cnt++] = e_hand[k];
                            break;
                        }
                    }
                    if (!bTryAdd && touch.iD.value == c)
                    {
                        touch.ReplaceOpenCardDisp(2);
                        g_gang[g_gang_cnt++] = touch;
                    }
                }
            }
            // gang_cnt can only be 0 or 1 here.
            return gang_cnt;
        }
        /// <summary>
        /// 亮杠
        /// </summary>
        /// <param name="e_hand">手牌</param>
        /// <param name="e_hand_cnt">手牌数量</param>
        /// <param name="t_peng">判断是否碰了一样的牌</param>
        /// <param name="t_peng_cnt">判断是否碰了一样的牌的数量</param>
        /// <returns></returns>
        public int check_gang(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt)
        {
            // Same test as the overload above but over the hand alone: returns 1 only when all
            // four ids 27 to 30 are among the first e_hand_cnt cards. t_peng is not read.
            int j, k;
            int gang_cnt = 0;
            bool bTryAdd=false;

            int[] x = new int[5];
            int[] t = new int[20];

            for (j = 0; j < e_hand_cnt; j++)
            {
                t[j] = e_hand[j].iD.value;
            }

            bTryAdd = true;
            for (j = 0; j < 4; j++)
            {
                int tile = 27 + j;
                x[j] = -1;
                // The inclusive bound also reads t[e_hand_cnt], which no card was copied into and
                // so still holds the array default 0. That value cannot match an id from 27 to 30
                // as long as e_hand_cnt stays below 20.
                for (k = 0; k <= e_hand_cnt; k++)
                {
                    if (tile == t[k])
                    {
                        x[j] = tile;
                        break;
                    }
                }
                if (x[j] < 0)
                {
                    bTryAdd = false;
                    break;
                }
            }

            if (bTryAdd)
            {
                gang_cnt++;
                // Marks the first hand card of each id with display mode 2 and appends it to
                // g_gang, raising g_gang_cnt by four in total. Further copies of an id stay
                // unmarked.
                for (j = 0; j < 4; j++)
                {
                    int tile = 27 + j;
                    for (k = 0; k < e_hand_cnt; k++)
                    {
                        if (e_hand[k].iD.value == tile)
                        {
                            e_hand[k].ReplaceOpenCardDisp(2); // 0 not disp, 1 disp, 2 disp_up
                            g_gang[g_gang_cnt++] = e_hand[k];
                            break;
                        }
                    }
                }
            }
            return gang_cnt;
        }
        /// <summary>
        /// 判断是否能提前起手胡，手牌是4个东西南北杠，且能听牌，则能直接报听
        /// </summary>
        /// <param name="t_hand">手牌数据集合</param>
        /// <param name="t_hand_cnt">手牌数据的数量</param>
        /// <param name="t_peng">没用到</param>
        /// <param name="t_peng_cnt">没用到</param>
        /// <returns>0,不可以杠，1能杠</returns>
        public int check_gang(int[] t_hand, int t_hand_cnt, int[] t_peng, int t_peng_cnt)
        {
            // Check over raw ids with no side effects: returns 1 when 27, 28, 29 and 30 all occur,
            // else 0. t_peng and t_peng_cnt are not read.
            int j, k;
            int gang_cnt = 0;
            bool bTryAdd = false;

            int[] x = new int[5];
            int[] t = new int[20];

            bTryAdd = true;
            for (j = 0; j < 4; j++)
            {
                int tile = 27 + j;
                x[j] = -1;
                // Reads t_hand[0] through t_hand[t_hand_cnt] inclusive, so the array needs at
                // least t_hand_cnt+1 elements, and the value at index t_hand_cnt takes part in the
                // match.
                for (k = 0; k <= t_hand_cnt; k++)
                {
                    if (tile == t_hand[k])
                    {
                        x[j] = tile;
                        break;
                    }
                }
                if (x[j] < 0)
                {
                    bTryAdd = false;
                    break;
                }
            }

            if (bTryAdd)
            {
                gang_cnt++;
            }
            return gang_cnt;
        }
        /// <summary>
        /// 判断手牌是否是东南西北杠
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="t_player_id">玩家id</param>
        /// <returns>成功则是true，失败是false</returns>
        public bool do_gang_sort(GameContext _context, int t_player_id)
        {
            int c;
            // Works in three stages: find the player's touched card, collect which ids from 27 to
            // 30 the hand holds, then move one card of each id out and re-sort the rest. hand is
            // sized by Get_Hand_Zhang, so the cards left over must fit that length.
            int len = ParamService.Instance.Get_Hand_Zhang();
            int j;

            int MAX_HU_TYPE_XIAO = 5;
            GameEntity[] hand = new GameEntity[len];
            int hand_cnt = 0;
            // hu has five slots but receives at most one card per id, so four at most.
            GameEntity[] hu = new GameEntity[MAX_HU_TYPE_XIAO];
            int hu_cnt = 0;
            int[] t = new int[len];
            int pos,t_pos;
            int x;

            GameEntity pai = null;// "摸到的牌 的实体类"       
            int[] t_ex = new int[20];

            // Takes the first card whose owner is OWNER_TOUCH_PLAYER_1 offset by the player id.
            // Without one the method returns false before changing anything.
            foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))//获取玩家摸到的牌
            {
                if (e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + t_player_id)
                {
                    pai = e;
                    break;
                }
            }
            if (pai == null) return false;
            //获取手上牌是否有东南西北
            int[] adn = new int[4];
            int adn_cnt = 0;
            for (j = 0; j < 4; j++)
            {
                adn[j] = -1;
            }
            // adn collects the distinct offsets x-27 (0 to 3) of the hand cards in the order first
            // seen. adn_cnt is therefore the number of different ids held, not a card count.
            foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
            {
                if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                {
                    x = e.iD.value;
                    if (x >= 27 && x <= 30)
                    {
                        c = x - 27;
                        if (!DataOperateService.Instance.check_grp_exist(adn,adn_cnt,c))
                        {
                            adn[adn_cnt++] = c;
                        }
                    }
                }
            }
            // With three ids in hand, the touched card must be the fourth. Example: the hand holds
            // 27, 28 and 30, so the search below gives t_adn 2 and the touched card must be 29.
            if (adn_cnt == 3)//有三个东南西北
            {
                //找出没有的东南西北
                int t_adn = -1;
                for(j=0;j<4;j++)
                {
                    if (!DataOperateService.Instance.check_grp_exist(adn, adn_cnt, j))
                    {
                        t_adn = j;
                        break;
                    }
                }
                if (t_adn < 0) return false;
                //检测摸到的牌是否是这个
                if (pai.iD.value != (27+t_adn)) return false;
                //把摸到的牌移动到上方
                pos=CardPosService.Instance.Get_Peng_Pos(t_player_id);

                // The touched card gets the peng position, screen direction 0 and the PENG_OUT
                // owner before the hand is partitioned. The false returns further down therefore
                // leave it already moved.
                pai.ReplaceID1(pos);
                pai.ReplaceScreenDir(0);
                pai.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT+t_player_id);
                
                //把东南西北移动到下方正确位置
                for(j=0;j<3;j++)
                {
                    t_ex[j] = 0;
                }
                // Partition: the first card of each id goes to hu, while repeats and every card
                // outside 27 to 30 go to hand for re-sorting. t_ex is indexed by the slot
                // get_grp_id returns for the offset, and a negative slot aborts.
                foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
                {
                    if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                    {
                        x = e.iD.value;
                        if (x >= 27 && x <= 30)
                        {                            
                            c = x - 27;
                            c=DataOperateService.Instance.get_grp_id(adn, adn_cnt, c);
                            if (c < 0)
                            {
                                return false;
                            }
                            if (t_ex[c] == 1)
                            {
                                hand[hand_cnt++] = e;
                            }
                            else
                            {
                                hu[hu_cnt++] = e;
                                t_ex[c] = 1;
                            }
                        }
                        else
                        {
                            hand[hand_cnt++] = e;
                        }
                    }
                }
                // Fewer than three hu cards means the partition did not meet all three held ids.
                if (hu_cnt < 3)
                {
                    return false;
                }
                // hu[0] and hu[1] go to pos and pos+1 under the PENG owner, and hu[2] goes to
                // pos-1 under the GANG owner; the touched card already sits at pos under PENG_OUT.
                // With pos 10, the four cards land at 10 (upper), 10, 11 and 9.
                for (j = 0; j < 2; j++)
                {
                    t_pos = pos + j;
                    hu[j].ReplaceID1(t_pos);
                    hu[j].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                hu[2].ReplaceID1(pos-1);
                hu[2].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
            }
            else if (adn_cnt == 4)//手牌有东南西北
            {
                //遍历手上牌，把不是东南西北的牌和东南西北的牌分两个集合
                for (j = 0; j < 4; j++)
                {
                    t_ex[j] = 0;
                }
                // Same partition as the three-id branch, now expecting one hu card for each of the
                // four ids.
                foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
                {
                    if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                    {
                        x = e.iD.value;
                        if (x >= 27 && x <= 30)
                        {
                            c = x - 27;
                            c = DataOperateService.Instance.get_grp_id(adn, adn_cnt, c);
                            if(c<0)
                            {
                                return false;
                            }
                            if (t_ex[c] == 1)
                            {
                                hand[hand_cnt++] = e;//重复的东南西北
                            }
                            else
                            {
                                hu[hu_cnt++] = e;//是东南西北的
                                t_ex[c] = 1;
                            }
                        }
                        else
                        {
                            hand[hand_cnt++] = e;
                        }
                    }
                }
                // Only one card per id can enter hu, so hu_cnt reaches 4 at most; anything less
                // aborts before a card is moved.
                if (hu_cnt < 4)
                {
                    return false;
                }


                // With all four ids already in hand, the touched card is not part of the kong. It
                // takes the hand owner and joins the cards to be re-sorted.
                pai.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                hand[hand_cnt++] = pai;

                //把东南西北移动到指定位置
                pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                // Same four positions as the three-id branch. Here hu[0] takes the upper PENG_OUT
                // spot at pos, hu[1] and hu[2] take pos and pos+1, and hu[3] takes pos-1.
                hu[0].ReplaceID1(pos);//杠的牌的位置
                hu[0].ReplaceScreenDir(0);
                hu[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);


                for (j = 0; j < 2; j++)
                {
                    x = pos + j;
                    hu[j + 1].ReplaceID1(x);
                    hu[j + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                hu[3].ReplaceID1(pos-1);
                hu[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
            }
            else
            {
                return false;
            }
            int[] t_out;
            // Get_Card_Sort returns one position per hand card in hand's order. Each card is then
            // flagged isCardSort and moved to its position.
            t_out = EntityService.singleton.Get_Card_Sort(hand, hand_cnt, t_player_id);
            for (j = 0; j < hand_cnt; j++)
            {
                hand[j].isCardSort = true;
                hand[j].ReplaceID1(t_out[j]);
            }
            return true;
        }
        /// <summary>
        /// 判断杠剩下那张牌是否能杠和那张牌是什么牌，然后是否能下杠
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="t_player_id">玩家id</param>
        /// <param name="card">玩家剩下的没有杠的牌</param>
        /// <returns></returns>
        public bool do_gang_sort(GameContext _context, int t_player_id, int card)
        {
            //判断card是否是东南西北
            if (card < 27 || card > 30)
            {
                return false;
            }
            // card must be an id from 27 to 30, checked above. Comparing it with the touched card
            // picks the branch, and in the first branch it is pre-marked so that hand copies of it
            // stay in hand.
            int c;
            int len = ParamService.Instance.Get_Hand_Zhang();
            int j;

            int MAX_HU_TYPE_XIAO = 5;
            GameEntity[] hand = new GameEntity[len];
            int hand_cnt = 0;
            GameEntity[] hu = new GameEntity[MAX_HU_TYPE_XIAO];
            int hu_cnt = 0;
            int[] t = new int[len];
            int pos, t_pos;
            int x;

            GameEntity pai = null;
            int[] t_ex = new int[4];
            // Same touched-card lookup as the overload without card; if none is found the method
            // returns false with nothing moved.
            foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
            {
                if (e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + t_player_id)
                {
                    pai = e;
                    break;
                }
            }
            if (pai == null)
            {
                return false;
            }
            //如果摸到的牌是要杠的那张牌
            if (pai.iD.value == card)//card指的是要杠的牌
            {
                //检测手牌
                bool bTryAdd;
                // Pre-marking card's slot sends every hand copy of card to hand, so hu receives
                // only the other three ids. Example: card 28 is touched and the hand holds 27, 28,
                // 29 and 30. t_ex starts as 0,1,0,0, hu gets 27, 29 and 30, and the hand's 28 is
                // re-sorted.
                for (j = 0; j < 4; j++)
                {
                    t_ex[j] = 0;
                    if (card - 27 == j)
                    {
                        t_ex[j] = 1;
                    }
                }
                foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
                {
                    if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                    {
                        x = e.iD.value;
                        if (x >= 27 && x <= 30)
                        {
                            c = x - 27;
                            // Here t_ex is indexed directly by x-27, with no get_grp_id mapping.
                            if (t_ex[c] == 1)
                            {
                                hand[hand_cnt++] = e;
                            }
                            else
                            {
                                hu[hu_cnt++] = e;
                                t_ex[c] = 1;
                            }
                        }
                        else
                        {
                            hand[hand_cnt++] = e;
                        }
                    }
                }
                bTryAdd = true;
                for (j = 0; j < 4; j++)
                {
                    if (t_ex[j] == 0)
                    {
                        bTryAdd = false;
                        break;
                    }
                }
                // Requires the hand to supply the three ids other than card (hu_cnt 3) with every
                // slot set. The touched card then becomes the upper PENG_OUT card, and the hu
                // cards take pos, pos+1 and pos-1, as in the overload without card.
                if (hu_cnt == 3 && bTryAdd)
                {
                    pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);

                    pai.ReplaceID1(pos);
                    pai.ReplaceScreenDir(0);
                    pai.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);

                    for (j = 0; j < 2; j++)
                    {
                        t_pos = pos + j;
                        hu[j].ReplaceID1(t_pos);
                        hu[j].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                    }
                    hu[2].ReplaceID1(pos - 1);
                    hu[2].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                for (j = 0; j < 4; j++)
                {
                    t_ex[j] = 0;
                }
                // The touched card differs from card, so the hand is partitioned with no pre-mark
                // and hu gets one card for each id the hand holds.
                foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
                {
                    if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                    {
                        x = e.iD.value;
                        if (x >= 27 && x <= 30)
                        {
                            c = x - 27;
                            if (t_ex[c] == 1)
                            {
                                hand[hand_cnt++] = e;
                            }
                            else
                            {
                                hu[hu_cnt++] = e;
                                t_ex[c] = 1;
                            }
                        }
                        else
                        {
                            hand[hand_cnt++] = e;
                        }
                    }
                }
                bool bTryAdd = true;
                for (j = 0; j < 4; j++)
                {
                    if (t_ex[j] == 0)
                    {
                        bTryAdd = false;
                        break;
                    }
                }
                // All four ids are in hand: the touched card returns to the hand owner, and the
                // four hu cards are laid out as in the four-id branch of the overload without
                // card.
                if (hu_cnt == 4 && bTryAdd)
                {
                    pai.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                    hand[hand_cnt++] = pai;

                    pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                    hu[0].ReplaceID1(pos);
                    hu[0].ReplaceScreenDir(0);
                    hu[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);

                    for (j = 0; j < 2; j++)
                    {
                        t_pos = pos + j;
                        hu[j + 1].ReplaceID1(t_pos);
                        hu[j + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                    }
                    hu[3].ReplaceID1(pos - 1);
                    hu[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                }
                else
                {
                    // Fallback when the hand holds exactly three ids: the touched card still
                    // completes the set if its id is the missing one, even though it is not card.
                    // Example: card 28, touched 29, hand 27, 28 and 30. Slot 2 is empty and gets
                    // filled, every slot is then set, and the touched 29 goes up as the PENG_OUT
                    // card.
                    bool bDoUp=false;
                    if (hu_cnt == 3)
                    {
                        if (pai.iD.value >= 27 && pai.iD.value <= 30)
                        {
                            c = pai.iD.value - 27;
                            if (t_ex[c] == 0)
                            {
                                t_ex[c] = 1;
                                bDoUp = true;
                                for (j = 0; j < 4; j++)
                                {
                                    if (t_ex[j] == 0)
                                    {
                                        bDoUp = false;
                                        break;
                                    }
                                }
                                if (bDoUp)
                                {                                    
                                    pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);

                                    pai.ReplaceID1(pos);
                                    pai.ReplaceScreenDir(0);
                                    pai.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);

                                    for (j = 0; j < 2; j++)
                                    {
                                        t_pos = pos + j;
                                        hu[j].ReplaceID1(t_pos);
                                        hu[j].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                                    }
                                    hu[2].ReplaceID1(pos - 1);
                                    hu[2].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                                }
                            }
                        }
                    }
                    // Any other case, including a touched id outside 27 to 30 or one the hand
                    // already holds, returns false with no card moved.
                    if (!bDoUp)
                    {
                        return false;
                    }
                }

            }
            int[] t_out;
            t_out = EntityService.singleton.Get_Card_Sort(hand, hand_cnt, t_player_id);
            for (j = 0; j < hand_cnt; j++)
            {
                hand[j].isCardSort = true;
                hand[j].ReplaceID1(t_out[j]);
            }
            return true;
        }




        /// <summary>
        /// 亮杠，提起手胡
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="t_player_id">玩家id</param>
        /// <returns></returns>
        public bool do_hand_gang_sort(GameContext _context, int t_player_id)
        {
            int c;
            // Variant without a touched card: succeeds only when the hand itself holds all four
            // ids 27 to 30, then lays out one card of each and re-sorts the rest. No OWNER_TOUCH
            // card is looked up.
            int len = ParamService.Instance.Get_Hand_Zhang();
            int j;

            int MAX_HU_TYPE_XIAO = 5;
            GameEntity[] hand = new GameEntity[len];
            int hand_cnt = 0;
            GameEntity[] hu = new GameEntity[MAX_HU_TYPE_XIAO];
            int hu_cnt = 0;
            int[] t = new int[len];
            int pos, t_pos;
            int x;
            int[] tz = new int[20];
            int[] adn = new int[4];
            int adn_cnt = 0;
            for (j = 0; j < 4; j++)
            {
                adn[j] = -1;
            }

            // adn gathers the distinct offsets held, as in do_gang_sort. Any count other than four
            // returns false before a card is moved.
            foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
            {
                if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                {
                    x = e.iD.value;
                    if (x >= 27 && x <= 30)
                    {
                        c = x - 27;
                        if (!DataOperateService.Instance.check_grp_exist(adn, adn_cnt, c))
                        {
                            adn[adn_cnt++] = c;
                        }
                    }
                }
            }
            if (adn_cnt == 4)
            {
                for (j = 0; j < 4; j++)
                {
                    tz[j] = 0;
                }
                // Splits the hand into one hu card per id and the rest of hand. tz plays the role
                // t_ex has elsewhere, with get_grp_id supplying its index.
                foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
                {
                    if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                    {
                        x = e.iD.value;
                        if (x >= 27 && x <= 30)
                        {
                            c = x - 27;
                            c = DataOperateService.Instance.get_grp_id(adn, adn_cnt, c);
                            if (c < 0)
                            {
                                return false;
                            }
                            if (tz[c] == 1)
                            {
                                hand[hand_cnt++] = e;
                            }
                            else
                            {
                                hu[hu_cnt++] = e;
                                tz[c] = 1;
                            }
                        }
                        else
                        {
                            hand[hand_cnt++] = e;
                        }
                    }
                }
                if (hu_cnt < 4)
                {
                    return false;
                }


                // Same layout: hu[0] goes up at pos under PENG_OUT with direction 0, hu[1] and
                // hu[2] go to pos and pos+1 under PENG, and hu[3] goes to pos-1 under GANG.
                pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                hu[0].ReplaceID1(pos);
                hu[0].ReplaceScreenDir(0);
                hu[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);

                for (j = 0; j < 2; j++)
                {
                    t_pos = pos + j;
                    hu[j + 1].ReplaceID1(t_pos);
                    hu[j + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                hu[3].ReplaceID1(pos - 1);
                hu[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
            }
            else
            {
                return false;
            }
            int[] t_out;
            // Only the hand cards left after the kong are re-sorted; there is no touched card to
            // add.
            t_out = EntityService.singleton.Get_Card_Sort(hand, hand_cnt, t_player_id);
            for (j = 0; j < hand_cnt; j++)
            {
                hand[j].isCardSort = true;
                hand[j].ReplaceID1(t_out[j]);
            }
            return true;
        }
        /// <summary>
        /// 手牌东南西北齐全则亮杠
        /// </summary>
        /// <param name="_context"></param>
        /// <param name="t_player_id"></param>
        /// <param name="card"></param>
        /// <returns></returns>
        public bool do_hand_gang_sort(GameContext _context, int t_player_id, int card)
        {
            // card is only range-checked: an id outside 27 to 30 returns false at once, and its
            // value plays no further part.
            if (card < 27 || card > 30)
            {
                return false;
            }
            int c;
            int len = ParamService.Instance.Get_Hand_Zhang();
            int j;

            int MAX_HU_TYPE_XIAO = 5;
            GameEntity[] hand = new GameEntity[len];
            int hand_cnt = 0;
            GameEntity[] hu = new GameEntity[MAX_HU_TYPE_XIAO];
            int hu_cnt = 0;
            int[] t = new int[len];
            int pos, t_pos;
            int x;

            // t_ex is indexed by x-27 directly; the first card of each id goes to hu and the rest
            // to hand.
            int[] t_ex = new int[4];

            bool bTryAdd;
            for (j = 0; j < 4; j++)
            {
                t_ex[j] = 0;
            }
            foreach (var e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD))
            {
                if (e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id)
                {
                    x = e.iD.value;
                    if (x >= 27 && x <= 30)
                    {
                        c = x - 27;
                        if (t_ex[c] == 1)
                        {
                            hand[hand_cnt++] = e;
                        }
                        else
                        {
                            hu[hu_cnt++] = e;
                            t_ex[c] = 1;
                        }
                    }
                    else
                    {
                        hand[hand_cnt++] = e;
                    }
                }
            }
            bTryAdd = true;
            for (j = 0; j < 4; j++)
            {
                if (t_ex[j] == 0)
                {
                    bTryAdd = false;
                    break;
                }
            }
            // Both conditions hold only when the hand has at least one card of each of the four
            // ids. The layout then matches the overload without card, and the remaining hand is
            // re-sorted.
            if (hu_cnt == 4 && bTryAdd)
            {
                pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                hu[0].ReplaceID1(pos);
                hu[0].ReplaceScreenDir(0);
                hu[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);

                for (j = 0; j < 2; j++)
                {
                    t_pos = pos + j;
                    hu[j + 1].ReplaceID1(t_pos);
                    hu[j + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                hu[3].ReplaceID1(pos - 1);
                hu[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
            }
            else
            {
                return false;
            }
            int[] t_out;
            t_out = EntityService.singleton.Get_Card_Sort(hand, hand_cnt, t_player_id);
            for (j = 0; j < hand_cnt; j++)
            {
                hand[j].isCardSort = true;
                hand[j].ReplaceID1(t_out[j]);
            }
            return true;
        }
    }
}
