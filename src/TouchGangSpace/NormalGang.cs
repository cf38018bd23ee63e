/*
 * Finds and lays out gang groups for one player's cards, which are Entitas GameEntity cards
 * grouped by their cardOwner value. The check_gang overloads count distinct card ids that can form
 * a gang from three sources. These are a touched card that matches three hand cards or two peng
 * entries, ids that get_reply_data reports for count 4 in the hand, and ids it reports for count 2
 * in the peng list that the hand also holds. The entity overloads also set those cards to
 * OpenCardDisp 2 and append them to the inherited g_gang list. The do_gang_sort and
 * do_hand_gang_sort overloads move entities between owner groups by rewriting cardOwner, iD1 and
 * screenDir, then re-sort the cards they collected as the rest of the hand. Owner values are the
 * player-1 constant plus t_player_id.
 */
using UnityEngine;
using System.Linq;
using System.Windows.Forms;
using Entitas;
using System.Xml.Serialization;

namespace TouchGangSpace
{
    /// <summary>
    /// g_gang and g_gang_cnt come from SaveGangEntity. No method here resets g_gang_cnt, so each
    /// entity-based check_gang call appends after whatever earlier calls left.
    /// </summary>
    class NormalGang : SaveGangEntity,TouchGangObserver
    {
        /// <summary>
        /// Returns how many distinct gang ids the hand offers once the touched card is counted; it
        /// returns the count, not the ids. Every contributing entity is also set to OpenCardDisp 2
        /// and appended to g_gang. Cards are compared through iD.value only.
        /// </summary>
        public int check_gang(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int[] t_peng, int t_peng_cnt)
        {
            int i, j;
            int[] gang_cards = new int[20];
            int gang_cnt = 0;
            int same_card_num = 0;
            bool can_gang = false;
            int[] same_card_index = new int[5];
            int[] copy_hand = new int[20];

            // Collects the hand positions whose id equals the touched card's id.
            for (i = 0; i < e_hand_cnt; i++)
            {
                if (e_hand[i].iD.value == touch.iD.value)
                {
                    same_card_index[same_card_num] = i;
                    same_card_num++;
                }
            }
            // Three matching hand cards plus the touched card make four. For example, touch id 5
            // with three 5s in hand marks and appends four entities and seeds gang_cards with 5.
            if (same_card_num >= 3)//明杠
            {
                can_gang = true;
                for (i = 0; i < same_card_num; i++)
                {
                    e_hand[same_card_index[i]].ReplaceOpenCardDisp(2);//显示公共牌
                    this.g_gang[this.g_gang_cnt++] = e_hand[same_card_index[i]];
                }
                touch.ReplaceOpenCardDisp(2);//显示公共牌
                this.g_gang[this.g_gang_cnt++] = touch;
            }
            else
            {
                same_card_num = 0;
                // Otherwise the touched id needs two copies among the peng ids. For example,
                // t_peng {7, 7, 9} with touch 7 reaches a count of 2 at index 1 and stops. Only
                // the touched entity is appended here, not the peng cards.
                for (i = 0; i < t_peng_cnt; i++)//碰杠
                {
                    if (t_peng[i] == touch.iD.value)
                    {
                        same_card_num++;
                    }
                    if (same_card_num >= 2)
                    {
                        can_gang = true;
                        break;
                    }
                }
                if (can_gang)
                {
                    touch.ReplaceOpenCardDisp(2);//显示公共牌
                    this.g_gang[this.g_gang_cnt++] = touch;
                }
            }

            // The touched id is entered first, ahead of any hand or peng result. Each of those
            // results is tested against gang_cards with check_grp_exist before being added.
            if (can_gang)
            {
                gang_cards[gang_cnt++] = touch.iD.value;
            }

            //暗杠
            for (i = 0; i < e_hand_cnt; i++)
            {
                // Hand ids are copied into an int array for get_reply_data. The code then treats
                // the first reply_cnt entries of copy_hand as its results.
                copy_hand[i] = e_hand[i].iD.value;
            }
            int reply_cnt = DataOperateService.Instance.get_reply_data(copy_hand, e_hand_cnt, 4);
            if (reply_cnt > 0)
            {
                for (i = 0; i < reply_cnt; i++)
                {
                    // Results for which check_grp_exist reports true against gang_cards are
                    // skipped, so they do not raise gang_cnt.
                    if (DataOperte.Instance.check_grp_exist(gang_cards, gang_cnt, copy_hand[i]))
                    {
                        continue;
                    }
                    gang_cards[gang_cnt++] = copy_hand[i];
                }
                // Marking runs for every result and every matching hand entity, independent of the
                // skip above. So all hand copies of each reported id are set to OpenCardDisp 2 and
                // appended.
                for (i = 0; i < reply_cnt; i++)
                {
                    for (j = 0; j < e_hand_cnt; j++)
                    {
                        if (e_hand[j].iD.value == copy_hand[i])
                        {
                            e_hand[j].ReplaceOpenCardDisp(2);//显示公共牌
                            this.g_gang[this.g_gang_cnt++] = e_hand[j];
                        }
                    }
                }
            }


            // The peng ids overwrite the front of copy_hand. Entries past t_peng_cnt still hold
            // hand ids from the previous step.
            for (i = 0; i < t_peng_cnt; i++)
            {
                copy_hand[i] = t_peng[i];
            }
            // For each peng id reported with count 2, every hand entity with that id is marked and
            // appended, and its id is kept in t_cards. A peng id absent from the hand adds
            // nothing.
            reply_cnt = DataOperateService.Instance.get_reply_data(copy_hand, t_peng_cnt, 2);
            if (reply_cnt > 0)
            {
                int[] t_cards = new int[20];
                int t_cards_cnt = 0;
                for (i = 0; i < reply_cnt; i++)
                {
                    for (j = 0; j < e_hand_cnt; j++)
                    {
                        if (e_hand[j].iD.value == copy_hand[i])
                        {
                            t_cards[t_cards_cnt++] = copy_hand[i];
                            e_hand[j].ReplaceOpenCardDisp(2);//显示公共牌
                            this.g_gang[this.g_gang_cnt++] = e_hand[j];
                        }
                    }
                }
                // t_cards holds the id once per matching hand entity. Each entry is checked
                // against gang_cards before it can raise gang_cnt.
                for (i = 0; i < t_cards_cnt; i++)
                {
                    if (DataOperte.Instance.check_grp_exist(gang_cards, gang_cnt, t_cards[i]))
                    {
                        continue;
                    }
                    gang_cards[gang_cnt++] = t_cards[i];
                }
            }

            return gang_cnt;
        }

        /// <summary>
        /// Runs the same hand and peng passes as the touch overload, without the touched-card step.
        /// It returns the count of gang ids added and still marks and appends the matching entities
        /// to g_gang.
        /// </summary>
        public int check_gang(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt)
        {
            int i, j;
            int[] gang_cards = new int[20];
            int gang_cnt = 0;
            int[] copy_hand = new int[20];
          
            //暗杠
            for (i = 0; i < e_hand_cnt; i++)
            {
                copy_hand[i] = e_hand[i].iD.value;
            }
            int reply_cnt = DataOperateService.Instance.get_reply_data(copy_hand, e_hand_cnt, 4);
            if (reply_cnt > 0)
            {
                for (i = 0; i < reply_cnt; i++)
                {
                    if (DataOperte.Instance.check_grp_exist(gang_cards, gang_cnt, copy_hand[i]))
                    {
                        continue;
                    }
                    gang_cards[gang_cnt++] = copy_hand[i];
                }
                for (i = 0; i < reply_cnt; i++)
                {
                    for (j = 0; j < e_hand_cnt; j++)
                    {
                        if (e_hand[j].iD.value == copy_hand[i])
                        {
                            e_hand[j].ReplaceOpenCardDisp(2);//显示公共牌
                            this.g_gang[this.g_gang_cnt++] = e_hand[j];
                        }
                    }
                }
            }


            for (i = 0; i < t_peng_cnt; i++)
            {
                copy_hand[i] = t_peng[i];
            }
            reply_cnt = DataOperateService.Instance.get_reply_data(copy_hand, t_peng_cnt, 2);
            if (reply_cnt > 0)
            {
                int[] t_cards = new int[20];
                int t_cards_cnt = 0;
                for (i = 0; i < reply_cnt; i++)
                {
                    for (j = 0; j < e_hand_cnt; j++)
                    {
                        if (e_hand[j].iD.value == copy_hand[i])
                        {
                            t_cards[t_cards_cnt++] = copy_hand[i];
                            e_hand[j].ReplaceOpenCardDisp(2);//显示公共牌
                            this.g_gang[this.g_gang_cnt++] = e_hand[j];
                        }
                    }
                }
                for (i = 0; i < t_cards_cnt; i++)
                {
                    if (DataOperte.Instance.check_grp_exist(gang_cards, gang_cnt, t_cards[i]))
                    {
                        continue;
                    }
                    gang_cards[gang_cnt++] = t_cards[i];
                }
            }

            return gang_cnt;
        }

        /// <summary>
        /// Integer-only variant that counts the same hand and peng results from plain id arrays,
        /// and leaves entities and g_gang alone. t_hand and t_peng are passed to get_reply_data
        /// directly, and the first reply_cnt entries of each are read as its results.
        /// </summary>
        public int check_gang(int[] t_hand, int t_hand_cnt, int[] t_peng, int t_peng_cnt)
        {
            int i, j;
            int[] gang_cards = new int[20];
            int gang_cnt = 0;
            int[] copy_hand = new int[20];
            // copy_hand is filled before get_reply_data receives t_hand. The peng match below
            // compares against copy_hand, not t_hand.
            DataOperateService.Instance.data_backup(t_hand, t_hand_cnt, copy_hand);
            //暗杠
            int reply_cnt = DataOperateService.Instance.get_reply_data(t_hand, t_hand_cnt, 4);
            if (reply_cnt > 0)
            {
                for (i = 0; i < reply_cnt; i++)
                {
                    if (DataOperte.Instance.check_grp_exist(gang_cards, gang_cnt, t_hand[i]))
                    {
                        continue;
                    }
                    gang_cards[gang_cnt++] = t_hand[i];
                }
            }

            reply_cnt = DataOperateService.Instance.get_reply_data(t_peng, t_peng_cnt, 2);
            if (reply_cnt > 0)
            {
                int[] t_cards = new int[20];
                int t_cards_cnt = 0;
                // Each peng result adds one t_cards entry per hand copy of that id, so a peng id
                // held twice in hand appears twice before the gang_cards check.
                for (i = 0; i < reply_cnt; i++)
                {
                    for (j = 0; j < t_hand_cnt; j++)
                    {
                        if (copy_hand[j] == t_peng[i])
                        {
                            t_cards[t_cards_cnt++] = copy_hand[j];
                        }
                    }
                }
                for (i = 0; i < t_cards_cnt; i++)
                {
                    if (DataOperte.Instance.check_grp_exist(gang_cards, gang_cnt, t_cards[i]))
                    {
                        continue;
                    }
                    gang_cards[gang_cnt++] = t_cards[i];
                }
            }

            return gang_cnt;
        }

        /// <summary>
        /// Lays out a gang for the player's touched card, trying three cases in order. First, the
        /// hand holds three of the touched id. Second, the peng area holds two of it. Third, some
        /// other id qualifies from the peng area or the hand. Returns false, with no entity
        /// changed, when there is no touched card or no case fits; on success the collected rest of
        /// the hand is re-sorted.
        /// </summary>
        public bool do_gang_sort(GameContext _context, int t_player_id)
        {
            int hand_zhang = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int gang_card_cnt = 5;
            GameEntity[] c_other = new GameEntity[hand_zhang];
            int c_other_cnt = 0;
            GameEntity[] card_set = new GameEntity[gang_card_cnt];
            int card_set_cnt = 0;
            int[] t_ids = new int[hand_zhang];
            int j;
            GameEntity mGang = null;

            // Only the first entity owned by the player's touch slot is used as the touched card.
            foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + t_player_id))
            {
                mGang = e;
                break;
            }

            if (mGang == null)
            {
                return false;
            }

            // Splits the hand into entities with the touched id and everything else. c_other later
            // becomes the set that is re-sorted.
            foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
            {
                if (y.iD.value == mGang.iD.value)
                {
                    card_set[card_set_cnt++] = y;
                }
                else
                {
                    c_other[c_other_cnt++] = y;
                }
            }
            // Touched card plus three hand copies, anchored at o_pos from Get_Peng_Pos. For
            // example, o_pos 10 puts the touched card at 10 under OWNER_P1_PENG_OUT facing
            // SCREEN_BOTTOM, and card_set[0] and [1] at 10 and 11 under OWNER_P1_PENG. card_set[2]
            // goes to 9 under OWNER_PENG_TO_GANG + OWNER_P1_PENG + t_player_id.
            if (card_set_cnt == 3)//暗杠
            {
                int o_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                mGang.ReplaceID1(o_pos);
                mGang.ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
                mGang.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                for (i = 0; i < 2; i++)
                {
                    int p_pos = o_pos + i;
                    card_set[i].ReplaceID1(p_pos);
                    card_set[i].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                card_set[2].ReplaceID1(o_pos - 1);
                card_set[2].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
            }
            else
            {
                GameEntity[] p_set = new GameEntity[5];
                int p_set_cnt = 0;
                // Looks for peng entities with the touched id, stopping at the second one.
                foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + t_player_id))
                {
                    if (y.iD.value == mGang.iD.value)
                    {
                        p_set[p_set_cnt++] = y;
                        if (p_set_cnt >= 2)
                        {
                            break;
                        }
                    }
                }
                // With two such peng cards, the touched card alone joins them, one position before
                // the first peng card found. It is not added to c_other, so the re-sort leaves it
                // out.
                if (p_set_cnt == 2)//碰杠
                {
                    mGang.ReplaceID1(p_set[0].iD1.value - 1);
                    mGang.ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                }
                else
                {
                    // Neither case matched the touched id, so the search now looks for a different
                    // id, first among peng results and then in the hand.
                    int[] copy_hand = new int[ParamService.Instance.Get_Hand_Zhang()];
                    int copy_hand_cnt = EntityService.singleton.Get_Player_Hand(t_player_id, copy_hand);
                    int[] copy_peng = new int[20];
                    int copy_peng_cnt = 0;
                    foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + t_player_id))
                    {
                        copy_peng[copy_peng_cnt++] = y.iD.value;
                    }
                    // Peng ids reported with count 2 are tried in order. The first one that
                    // check_grp_exist also finds in the hand becomes w_card.
                    int reply_cnt = DataOperateService.Instance.get_reply_data(copy_peng, copy_peng_cnt, 2);
                    bool w_gang = false;
                    if (reply_cnt > 0)
                    {
                        int w_card = 0;
                        for (j = 0; j < reply_cnt; j++)
                        {
                            if (DataOperateService.Instance.check_grp_exist(copy_hand, copy_hand_cnt, copy_peng[j]))
                            {
                                w_gang = true;
                                w_card = copy_peng[j];
                                break;
                            }
                        }
                        if (w_gang)
                        {
                            // The counters restart because card_set and c_other were filled for
                            // the touched id. p_set is reused for the hand cards with w_card.
                            p_set_cnt = 0;
                            c_other_cnt = 0;
                            foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                            {
                                if (y.iD.value == w_card)
                                {
                                    p_set[p_set_cnt++] = y;
                                }
                                else
                                {
                                    c_other[c_other_cnt++] = y;
                                }
                            }
                            // The touched card moves back to the hand owner and joins c_other, so
                            // it is re-sorted with the rest.
                            mGang.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                            c_other[c_other_cnt++] = mGang;
                            // tx is the iD1 of the first peng entity with w_card. The first hand
                            // copy goes to tx - 1 under the PENG_TO_GANG owner; for example, tx 6
                            // gives 5.
                            int tx = 0;
                            foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + t_player_id))
                            {
                                if (y.iD.value == w_card)
                                {
                                    tx = y.iD1.value;
                                    break;
                                }
                            }
                            p_set[0].ReplaceID1(tx - 1);
                            p_set[0].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                        }
                    }
                    // Fallback when no peng id qualifies. Only copy_hand[0], the first count-4
                    // result, is laid out, even when more results are reported.
                    if (!w_gang)//暗杠
                    {
                        reply_cnt = DataOperateService.Instance.get_reply_data(copy_hand, copy_hand_cnt, 4);
                        if (reply_cnt <= 0)
                        {
                            return false;
                        }
                        c_other_cnt = 0;
                        p_set_cnt = 0;
                        foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                        {
                            if (y.iD.value == copy_hand[0])
                            {
                                p_set[p_set_cnt++] = y;
                            }
                            else
                            {
                                c_other[c_other_cnt++] = y;
                            }
                        }
                        // Exactly gang_card_cnt - 1, that is 4, hand entities with that id are
                        // required. Any other count returns false before anything is changed.
                        if (p_set_cnt != gang_card_cnt - 1)
                        {
                            return false;
                        }
                        mGang.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                        c_other[c_other_cnt++] = mGang;

                        // Same layout as the three-copy case, but all four cards come from the
                        // hand. p_set[0] goes to o_pos under PENG_OUT facing SCREEN_BOTTOM,
                        // p_set[1] and [2] to o_pos and o_pos + 1, and p_set[3] to o_pos - 1.
                        int o_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                        p_set[0].ReplaceID1(o_pos);
                        p_set[0].ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
                        p_set[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                        for (i = 0; i < 2; i++)
                        {
                            int p_pos = o_pos + i;
                            p_set[i + 1].ReplaceID1(p_pos);
                            p_set[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                        }
                        p_set[3].ReplaceID1(o_pos - 1);
                        p_set[3].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                    }
                }
            }
            // Get_Card_Sort returns one position per c_other entry. Each entity takes its position
            // as iD1 and is flagged isCardSort.
            int[] zhang_set = EntityService.singleton.Get_Card_Sort(c_other, c_other_cnt, t_player_id);
            for (i = 0; i < c_other_cnt; i++)
            {
                c_other[i].isCardSort = true;
                c_other[i].ReplaceID1(zhang_set[i]); //定张
            }
            return true;
        }

        /// <summary>
        /// Like the two-argument do_gang_sort, but the caller names the gang id in card instead of
        /// it being searched for. When card equals the touched id, the touched card completes the
        /// group. Otherwise the touched card goes back to the hand, and card is laid out from hand
        /// and peng-out cards. Returns false, with no entity changed, when there is no touched card
        /// or the counts fit no case.
        /// </summary>
        public bool do_gang_sort(GameContext _context, int t_player_id, int card)
        {
            int hand_zhang = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int gang_card_cnt = 5;
            GameEntity[] c_other = new GameEntity[hand_zhang];
            int c_other_cnt = 0;
            GameEntity[] card_set = new GameEntity[gang_card_cnt];
            int card_set_cnt = 0;
            int[] t_ids = new int[hand_zhang];
            GameEntity mGang = null;

            foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + t_player_id))
            {
                mGang = e;
                break;
            }

            if (mGang == null)
            {
                return false;
            }

            // Branch for card equal to the touched id. The number of hand copies, 3 or 0, decides
            // the case; any other count fails.
            if (mGang.iD.value == card)//暗杠
            {
                foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                {
                    if (y.iD.value == mGang.iD.value)
                    {
                        card_set[card_set_cnt++] = y;
                    }
                    else
                    {
                        c_other[c_other_cnt++] = y;
                    }
                }
                if (card_set_cnt == 3)//暗杠
                {
                    int o_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                    mGang.ReplaceID1(o_pos);
                    mGang.ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
                    mGang.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                    for (i = 0; i < 2; i++)
                    {
                        int p_pos = o_pos + i;
                        card_set[i].ReplaceID1(p_pos);
                        card_set[i].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                    }
                    card_set[2].ReplaceID1(o_pos - 1);
                    card_set[2].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                }
                else if (card_set_cnt == 0)
                {
                    GameEntity l_entity = null;
                    // With no hand copies, the touched card attaches one position before the first
                    // OWNER_P1_PENG_OUT entity with its id; for example, that entity at iD1 8 puts
                    // the touched card at 7. This searches PENG_OUT, whereas the two-argument
                    // overload searches OWNER_P1_PENG.
                    foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT + t_player_id))
                    {
                        if (e.iD.value == mGang.iD.value)
                        {
                            l_entity = e;
                            break;
                        }
                    }
                    if (l_entity != null)
                    {
                        mGang.ReplaceID1(l_entity.iD1.value - 1);
                        mGang.ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // card differs from the touched id, so hand entities with card are gathered
                // instead, and the touched card is later returned to the hand.
                foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                {
                    if (y.iD.value == card)
                    {
                        card_set[card_set_cnt++] = y;
                    }
                    else
                    {
                        c_other[c_other_cnt++] = y;
                    }
                }
                // Four hand copies: the touched card rejoins the hand, and the four copies are
                // laid out as one group around o_pos in the same pattern as do_gang_sort.
                if (card_set_cnt == gang_card_cnt - 1)//暗杠
                {
                    mGang.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                    c_other[c_other_cnt++] = mGang;

                    int o_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                    card_set[0].ReplaceID1(o_pos);
                    card_set[0].ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
                    card_set[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                    for (i = 0; i < 2; i++)
                    {
                        int p_pos = o_pos + i;
                        card_set[i + 1].ReplaceID1(p_pos);
                        card_set[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                    }
                    card_set[3].ReplaceID1(o_pos - 1);
                    card_set[3].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                }
                else if (card_set_cnt == 1)
                {
                    // One hand copy: it goes one position before the OWNER_P1_PENG_OUT entity with
                    // the same id, and the touched card rejoins the hand.
                    GameEntity l_entity = null;
                    foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT + t_player_id))
                    {
                        if (e.iD.value == card)
                        {
                            l_entity = e;
                            break;
                        }
                    }
                    if (l_entity != null)
                    {
                        mGang.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                        c_other[c_other_cnt++] = mGang;

                        card_set[0].ReplaceID1(l_entity.iD1.value - 1);
                        card_set[0].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // Every successful branch ends here. Failing branches returned before any entity was
            // changed.
            int[] zhang_set = EntityService.singleton.Get_Card_Sort(c_other, c_other_cnt, t_player_id);
            for (i = 0; i < c_other_cnt; i++)
            {
                c_other[i].isCardSort = true;
                c_other[i].ReplaceID1(zhang_set[i]); //定张
            }
            return true;
        }

        /// <summary>
        /// Hand-only version of the search in do_gang_sort, with no touched card involved. A peng
        /// id with count 2 that the hand also holds wins; otherwise the first count-4 hand result
        /// is laid out. Returns false when neither applies or the hand does not hold exactly four
        /// of the chosen id.
        /// </summary>
        public bool do_hand_gang_sort(GameContext _context, int t_player_id)
        {
            int hand_zhang = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int gang_card_cnt = 5;
            GameEntity[] c_other = new GameEntity[hand_zhang];
            int c_other_cnt = 0;
            GameEntity[] card_set = new GameEntity[gang_card_cnt];
            int card_set_cnt = 0;
            int[] t_ids = new int[hand_zhang];
            int j;

            int[] copy_hand = new int[ParamService.Instance.Get_Hand_Zhang()];
            int copy_hand_cnt = EntityService.singleton.Get_Player_Hand(t_player_id, copy_hand);
            int[] copy_peng = new int[20];
            int copy_peng_cnt = 0;
            foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + t_player_id))
            {
                copy_peng[copy_peng_cnt++] = y.iD.value;
            }
            int reply_cnt = DataOperateService.Instance.get_reply_data(copy_peng, copy_peng_cnt, 2);
            bool w_gang = false;
            if (reply_cnt > 0)
            {
                int w_card = 0;
                for (j = 0; j < reply_cnt; j++)
                {
                    if (DataOperateService.Instance.check_grp_exist(copy_hand, copy_hand_cnt, copy_peng[j]))
                    {
                        w_gang = true;
                        w_card = copy_peng[j];
                        break;
                    }
                }
                // Only card_set[0] is moved, to one position before the first peng entity with
                // w_card.
                if (w_gang)
                {
                    card_set_cnt = 0;
                    c_other_cnt = 0;
                    foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                    {
                        if (y.iD.value == w_card)
                        {
                            card_set[card_set_cnt++] = y;
                        }
                        else
                        {
                            c_other[c_other_cnt++] = y;
                        }
                    }

                    int tx = 0;
                    foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + t_player_id))
                    {
                        if (y.iD.value == w_card)
                        {
                            tx = y.iD1.value;
                            break;
                        }
                    }
                    card_set[0].ReplaceID1(tx - 1);
                    card_set[0].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                }
            }
            // Without a peng match, copy_hand[0] from the count-4 result is used, and it must
            // appear exactly four times among the hand entities.
            if (!w_gang)//暗杠
            {
                reply_cnt = DataOperateService.Instance.get_reply_data(copy_hand, copy_hand_cnt, 4);
                if (reply_cnt <= 0)
                {
                    return false;
                }
                c_other_cnt = 0;
                card_set_cnt = 0;
                foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                {
                    if (y.iD.value == copy_hand[0])
                    {
                        card_set[card_set_cnt++] = y;
                    }
                    else
                    {
                        c_other[c_other_cnt++] = y;
                    }
                }
                if (card_set_cnt != gang_card_cnt - 1)
                {
                    return false;
                }

                // Four-card layout around Get_Peng_Pos. For example, o_pos 12 puts card_set[0] at
                // 12 under PENG_OUT facing SCREEN_BOTTOM, card_set[1] and [2] at 12 and 13, and
                // card_set[3] at 11 under the PENG_TO_GANG owner.
                int o_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                card_set[0].ReplaceID1(o_pos);
                card_set[0].ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
                card_set[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                for (i = 0; i < 2; i++)
                {
                    int p_pos = o_pos + i;
                    card_set[i + 1].ReplaceID1(p_pos);
                    card_set[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                card_set[3].ReplaceID1(o_pos - 1);
                card_set[3].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
            }
            // c_other holds the hand cards without the chosen id, and they receive fresh positions
            // from Get_Card_Sort.
            int[] zhang_set = EntityService.singleton.Get_Card_Sort(c_other, c_other_cnt, t_player_id);
            for (i = 0; i < c_other_cnt; i++)
            {
                c_other[i].isCardSort = true;
                c_other[i].ReplaceID1(zhang_set[i]); //定张
            }
            return true;
        }

        /// <summary>
        /// Hand-only layout for a given card id. Four hand copies form a new group, and one copy
        /// joins the OWNER_P1_PENG_OUT entity with that id. Any other count returns false without
        /// changes.
        /// </summary>
        public bool do_hand_gang_sort(GameContext _context, int t_player_id,int card)
        {
            int hand_zhang = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int gang_card_cnt = 5;
            GameEntity[] c_other = new GameEntity[hand_zhang];
            int c_other_cnt = 0;
            GameEntity[] card_set = new GameEntity[gang_card_cnt];
            int card_set_cnt = 0;
            int[] t_ids = new int[hand_zhang];

            foreach (GameEntity y in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
            {
                if (y.iD.value == card)
                {
                    card_set[card_set_cnt++] = y;
                }
                else
                {
                    c_other[c_other_cnt++] = y;
                }
            }
            if (card_set_cnt == gang_card_cnt - 1)//暗杠
            {
                int o_pos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                card_set[0].ReplaceID1(o_pos);
                card_set[0].ReplaceScreenDir(ConstData.SCREEN_BOTTOM);
                card_set[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                for (i = 0; i < 2; i++)
                {
                    int p_pos = o_pos + i;
                    card_set[i + 1].ReplaceID1(p_pos);
                    card_set[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }
                card_set[3].ReplaceID1(o_pos - 1);
                card_set[3].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
            }
            else if(card_set_cnt == 1)
            {
                // Fails if no OWNER_P1_PENG_OUT entity has the id. Otherwise the hand copy goes to
                // that entity's iD1 minus 1.
                GameEntity l_entity = null;
                foreach (GameEntity e in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT + t_player_id))
                {
                    if (e.iD.value == card)
                    {
                        l_entity = e;
                        break;
                    }
                }
                if (l_entity != null)
                {
                    card_set[0].ReplaceID1(l_entity.iD1.value - 1);
                    card_set[0].ReplaceCardOwner(ConstData.OWNER_PENG_TO_GANG + ConstData.OWNER_P1_PENG + t_player_id);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            // Re-sorts the cards gathered as not matching card and flags them isCardSort.
            int[] zhang_set = EntityService.singleton.Get_Card_Sort(c_other, c_other_cnt, t_player_id);
            for (i = 0; i < c_other_cnt; i++)
            {
                c_other[i].isCardSort = true;
                c_other[i].ReplaceID1(zhang_set[i]); //定张
            }
            return true;
        }
    }
}
