/*
 * Detects and carries out four-tile sets for one player in two tile-ID ranges, 34–37 and 38–41.
 * The public check_gang overloads run the private check_hua_gang tests on each range and return
 * how many passed. The entity-based tests also mark matching tiles with ReplaceOpenCardDisp(2) and
 * append them to the shared g_gang array at g_gang_cnt; the int-array tests change nothing. The
 * do_gang_sort and do_hand_gang_sort overloads act on the GameContext directly: they move set
 * tiles to PENG_OUT, PENG and GANG owners with ID1 slots built from CardPosService.Get_Peng_Pos,
 * then re-sort the cards left in hand through EntityService.Get_Card_Sort. do_gang_sort also uses
 * the tile held under the TOUCH owner (the touch tile), while do_hand_gang_sort uses hand cards
 * only.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;

namespace TouchGangSpace
{
    /// <summary>
    /// Every query below picks a player's cards by owner code plus the player offset, so player 0
    /// selects OWNER_GAME_PLAYER_1 itself and higher values step through the following codes. The
    /// g_gang array and g_gang_cnt counter used by the checks are only appended to, never cleared,
    /// by these methods.
    /// </summary>
    class HuaGang : SaveGangEntity, TouchGangObserver
    {
        // 明 杠检测(自己摸停花，摸到牌后手牌中还有 同样的3张牌，
        private bool check_hua_gang(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int start, int end)
        {
            // Collects the hand entities whose ID lies in [start, end] into handd, then succeeds
            // on four of them, or on three plus an in-range touch tile. Example: hand IDs 34, 35,
            // 36 and touch 37 give handd_cnt 3 with touch in range, so all four are marked and
            // g_gang_cnt grows by 4.
            bool result = false;
            int i = 0;
            GameEntity[] handd = new GameEntity[10];
            int handd_cnt = 0;
            for (i = 0; i < e_hand_cnt; i++)
            {
                if (e_hand[i].iD.value >= start && e_hand[i].iD.value <= end)
                {
                    handd[handd_cnt] = e_hand[i];
                    handd_cnt++;
                }
            }
            //手牌中有四张
            if (handd_cnt == 4 || (handd_cnt == 3 && (touch.iD.value >= start && touch.iD.value <= end)))
            {
                result = true;
                // Each matching hand tile is marked and appended to g_gang at the current
                // g_gang_cnt, so entries from earlier calls are kept in front.
                for (i = 0; i < handd_cnt; i++)
                {
                    handd[i].ReplaceOpenCardDisp(2);
                    g_gang[g_gang_cnt] = handd[i];
                    g_gang_cnt++;
                }
                // The touch tile is added only in the three-in-hand case; with four already in
                // hand it is left untouched even when its ID is in range.
                if (handd_cnt == 3 && (touch.iD.value >= start && touch.iD.value <= end))
                {
                    touch.ReplaceOpenCardDisp(2);
                    g_gang[g_gang_cnt] = touch;
                    g_gang_cnt++;
                }
            }
            return result;
        }
        // 明杠检测(自己摸停花，摸到牌后手牌中还有3张同样的牌，或者摸到手牌中已经响了的牌)
        private bool check_hua_gang(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt, GameEntity touch, int start, int end)
        {
            // Needs exactly two in-range IDs among the meld IDs in t_peng; one, three or four give
            // false. The fourth tile is then taken from the touch tile if it is in range, else
            // from the first in-range hand tile, and exactly one entity is appended to g_gang on
            // success.
            bool result = false;
            int i = 0;
            int[] peng = new int[10];
            int peng_cnt = 0;
            // Only the count of in-range meld IDs decides the result; peng itself is not read
            // after this loop.
            for (i = 0; i < t_peng_cnt; i++)
            {
                if (t_peng[i] >= start && t_peng[i] <= end)
                {
                    peng[peng_cnt] = t_peng[i];
                    peng_cnt++;
                }
            }
            //碰牌中有两张
            if (peng_cnt == 2)
            {
                //摸得到刚好
                if ((touch.iD.value >= start && touch.iD.value <= end))
                {
                    // The touch tile is preferred: with meld IDs 38 and 40 and touch 39, touch is
                    // marked and appended and the hand is not searched at all.
                    touch.ReplaceOpenCardDisp(2);
                    g_gang[g_gang_cnt] = touch;
                    g_gang_cnt++;
                    result = true;
                }
                else
                {
                    // 手牌中有一个寻找
                    for (i = 0; i < e_hand_cnt; i++)
                    {
                        // break stops at the first in-range hand tile, so at most one hand tile is
                        // recorded even if several match.
                        if (e_hand[i].iD.value >= start && e_hand[i].iD.value <= end)
                        {
                            e_hand[i].ReplaceOpenCardDisp(2);
                            g_gang[g_gang_cnt] = e_hand[i];
                            g_gang_cnt++;
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        // 明 杠检测(别人出一张牌，手牌中有四张，)
        private bool check_hua_gang(GameEntity[] e_hand, int e_hand_cnt, int start, int end)
        {
            // Same test as the touch-tile version without a touch tile: only four in-range hand
            // tiles count, and all four are marked and appended to g_gang.
            bool result = false;
            int i = 0;
            GameEntity[] handd = new GameEntity[10];
            int handd_cnt = 0;
            for (i = 0; i < e_hand_cnt; i++)
            {
                if (e_hand[i].iD.value >= start && e_hand[i].iD.value <= end)
                {
                    handd[handd_cnt] = e_hand[i];
                    handd_cnt++;
                }
            }
            //手牌中有四张
            if (handd_cnt == 4)
            {
                result = true;
                for (i = 0; i < handd_cnt; i++)
                {
                    handd[i].ReplaceOpenCardDisp(2);
                    g_gang[g_gang_cnt] = handd[i];
                    g_gang_cnt++;
                }
            }
            return result;
        }
        // 明杠检测(别人出三张牌，手牌中有三张，摸到牌后手牌中还有３张同样的牌)
        private bool check_hua_gang(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt, int start, int end)
        {
            // Two in-range meld IDs plus any in-range hand tile succeed; the first such hand tile
            // is marked and appended, without any touch tile involved.
            bool result = false;
            int i = 0;
            int[] peng = new int[10];
            int peng_cnt = 0;
            for (i = 0; i < t_peng_cnt; i++)
            {
                if (t_peng[i] >= start && t_peng[i] <= end)
                {
                    peng[peng_cnt] = t_peng[i];
                    peng_cnt++;
                }
            }
            //碰牌中有两张
            if (peng_cnt == 2)
            {

                for (i = 0; i < e_hand_cnt; i++)
                {
                    if (e_hand[i].iD.value >= start && e_hand[i].iD.value <= end)
                    {
                        e_hand[i].ReplaceOpenCardDisp(2);
                        g_gang[g_gang_cnt] = e_hand[i];
                        g_gang_cnt++;
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        // 明 杠检测(自己摸停花，摸到牌后手牌中还有 同样的3张牌，(暗杠化牌情况不用判断，因为只要全部暗杠，则总牌数不会变，只需要手牌就行，
        //                                                       暗杠一张牌，其他最后一张牌摸到时，不能胡牌，化一张牌的情况不作为考虑))
        private bool check_hua_gang(int[] t_hand, int t_hand_cnt, int start, int end)
        {
            // Works on plain ID arrays and changes no state: true only when exactly four IDs of
            // t_hand fall in range, so five matches also give false.
            bool result = false;
            int i = 0;
            int[] hand = new int[10];
            int hand_cnt = 0;
            for (i = 0; i < t_hand_cnt; i++)
            {
                if (t_hand[i] >= start && t_hand[i] <= end)
                {
                    hand[hand_cnt] = t_hand[i];
                    hand_cnt++;
                }
            }
            //手牌中有四张
            if (hand_cnt == 4)
            {
                result = true;
            }
            return result;
        }
        // 明杠检测(自己摸不痛花，需要１碰牌碰牌，摸到牌后手牌中还有３张同样的牌)
        private bool check_hua_gang(int[] t_hand, int t_hand_cnt, int[] t_peng, int t_peng_cnt, int start, int end)
        {
            // Pure test on ID arrays: exactly two in-range meld IDs and at least one in-range hand
            // ID give true; nothing is marked or recorded.
            bool result = false;
            int i = 0;
            int[] peng = new int[10];
            int peng_cnt = 0;
            for (i = 0; i < t_peng_cnt; i++)
            {
                if (t_peng[i] >= start && t_peng[i] <= end)
                {
                    peng[peng_cnt] = t_peng[i];
                    peng_cnt++;
                }
            }
            //碰牌中有两张
            if (peng_cnt == 2)
            {
                for (i = 0; i < t_hand_cnt; i++)
                {
                    if (t_hand[i] >= start && t_hand[i] <= end)
                    {
                        //杠牌提示
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        // 明杠检测(自己摸停花，摸到牌后手牌中还有 同样的3张牌，或者摸到手牌中已经响了的牌)
        public int check_gang(GameEntity[] e_hand, int e_hand_cnt, GameEntity touch, int[] t_peng, int t_peng_cnt)
        {
            // Runs all four checks, range 34–37 before 38–41, and returns how many passed, from 0
            // to 4. No check short-circuits, and the passing entity checks append to g_gang, so
            // the order of g_gang entries follows this call order and a nonzero result means
            // g_gang_cnt has grown.
            int cnt = 0;
            if (check_hua_gang(e_hand, e_hand_cnt, touch, 34, 37))
            {
                cnt++;
            }
            if (check_hua_gang(e_hand, e_hand_cnt, t_peng, t_peng_cnt, touch, 34, 37))
            {
                cnt++;
            }
            if (check_hua_gang(e_hand, e_hand_cnt, touch, 38, 41))
            {
                cnt++;
            }
            if (check_hua_gang(e_hand, e_hand_cnt, t_peng, t_peng_cnt, touch, 38, 41))
            {
                cnt++;
            }
            return cnt;
        }
        // 明 杠检测(自己摸停花(花牌在摸到牌之间都判断一次?手牌中有没有4张花牌，并且有没有碰一次(任意)))
        public int check_gang(GameEntity[] e_hand, int e_hand_cnt, int[] t_peng, int t_peng_cnt)
        {
            // Same counting as the touch-tile overload but every check uses hand and meld IDs
            // only; passing checks still mark tiles and append to g_gang.
            int cnt = 0;
            if (check_hua_gang(e_hand, e_hand_cnt, 34, 37))
            {
                cnt++;
            }
            if (check_hua_gang(e_hand, e_hand_cnt, t_peng, t_peng_cnt, 34, 37))
            {
                cnt++;
            }
            if (check_hua_gang(e_hand, e_hand_cnt, 38, 41))
            {
                cnt++;
            }
            if (check_hua_gang(e_hand, e_hand_cnt, t_peng, t_peng_cnt, 38, 41))
            {
                cnt++;
            }
            return cnt;
        }
        // 明杠检测(自己摸不痛花，(花牌在摸到牌之间都判断一次?手牌中有没有4张花牌，并且有没有碰一次(任意)))
        public int check_gang(int[] t_hand, int t_hand_cnt, int[] t_peng, int t_peng_cnt)
        {
            // Counts passing checks on ID arrays alone, with no entity changes. Example: t_hand
            // holding 34, 35, 36, 37 and no in-range meld IDs passes only the first check, so the
            // result is 1.
            int cnt = 0;
            if (check_hua_gang(t_hand, t_hand_cnt, 34, 37))
            {
                cnt++;
            }
            if (check_hua_gang(t_hand, t_hand_cnt, t_peng, t_peng_cnt, 34, 37))
            {
                cnt++;
            }
            if (check_hua_gang(t_hand, t_hand_cnt, 38, 41))
            {
                cnt++;
            }
            if (check_hua_gang(t_hand, t_hand_cnt, t_peng, t_peng_cnt, 38, 41))
            {
                cnt++;
            }
            return cnt;
        }
        private bool do_gang_sort(GameContext _context, int player, int start, int end) // start,end同类花牌ID序列
        {
            // Splits the player's hand into in-range cards (e_hua) and the rest (e_hand), finds
            // the touch tile, then applies one of three layouts: four in hand, three in hand plus
            // an in-range touch tile, or an addition to a two-tile PENG meld. Only when a layout
            // applies are the remaining hand cards re-sorted; otherwise no entity is changed.
            int max_hand = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int max_hua = 5;
            GameEntity[] e_hand = new GameEntity[max_hand];
            int e_hand_cnt = 0;
            GameEntity[] e_hua = new GameEntity[max_hua];
            int e_hua_cnt = 0;
            int[] sort_pos = new int[max_hand];
            int startPos;
            int i_pos;
            bool check = false;
            GameEntity e_touch = null;
            // Entities without a type are filtered out by hasType before cardOwner is compared.
            foreach (GameEntity c1 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + player))
            {
                if (c1.iD.value >= start && c1.iD.value <= end)
                {
                    e_hua[e_hua_cnt++] = c1;
                }
                else
                {
                    e_hand[e_hand_cnt++] = c1;
                }
            }
            // Only the first entity under the player's TOUCH owner is used.
            foreach (GameEntity c2 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + player))
            {
                e_touch = c2;
                break;
            }
            // Without a touch tile the method returns false before any entity is changed, even if
            // four in-range cards sit in hand.
            if (e_touch == null)
            {
                return check;
            }
            if (e_hua_cnt == 4)
            {
                // 先转移碰牌
                check = true;
                startPos = CardPosService.Instance.Get_Peng_Pos(player);
                e_hua[0].ReplaceID1(startPos);
                e_hua[0].ReplaceScreenDir(0);
                e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + player);

                for (i = 0; i < 2; i++)
                {
                    i_pos = startPos + i;
                    e_hua[i + 1].ReplaceID1(i_pos);
                    e_hua[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + player);
                }

                e_hua[3].ReplaceID1(startPos - 1);
                e_hua[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + player);

                // The touch tile is not part of this set, so it is moved to the hand owner and
                // appended to e_hand to be sorted with the other hand cards.
                e_touch.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + player);
                e_hand[e_hand_cnt] = e_touch;
                e_hand_cnt++;
            }
            else if (e_hua_cnt == 3)
            {
                // 再转移碰牌
                if (e_touch.iD.value >= start && e_touch.iD.value <= end)
                {
                    // Three in hand and an in-range touch tile: the touch tile takes the PENG_OUT
                    // slot and is not added to e_hand because it leaves the hand. If the touch
                    // tile is out of range, check stays false and nothing moves.
                    check = true;
                    startPos = CardPosService.Instance.Get_Peng_Pos(player);
                    e_touch.ReplaceID1(startPos);
                    e_touch.ReplaceScreenDir(0);
                    e_touch.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + player);
                    for (i = 0; i < 2; i++)
                    {
                        i_pos = startPos + i;
                        e_hua[i].ReplaceID1(i_pos);
                        e_hua[i].ReplaceCardOwner(ConstData.OWNER_P1_PENG + player);
                    }

                    e_hua[2].ReplaceID1(startPos - 1);
                    e_hua[2].ReplaceCardOwner(ConstData.OWNER_P1_GANG + player);
                }
            }
            else
            {
                // Neither three nor four in hand: looks for an existing meld with exactly two
                // in-range tiles under the player's PENG owner; peng_pos starts at -1 to mean none
                // found.
                int peng_hua_cnt = 0;
                int peng_pos = -1;
                foreach (GameEntity c3 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + player))
                {
                    if (c3.iD.value >= start && c3.iD.value <= end)
                    {
                        peng_hua_cnt++;
                        if (peng_pos < 0 || c3.iD1.value < peng_pos)
                        {
                            // The lowest matching tile's ID1 is kept, and the added tile goes
                            // one slot before it. With meld tiles at 6 and 7, the tile lands at 5.
                            peng_pos = c3.iD1.value;
                        }
                    }
                }

                // With exactly one in-range hand tile, that tile joins the meld and the touch tile
                // goes to the hand; otherwise an in-range touch tile itself takes the slot before
                // the meld and stays out of e_hand. When neither holds, check stays false.
                if (peng_hua_cnt == 2 && peng_pos >= 0)
                {
                    // startPos不变
                    if (e_hua_cnt == 1)
                    {
                        check = true;
                        e_hua[0].ReplaceID1(peng_pos - 1);
                        e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_GANG + player);

                        e_touch.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + player);
                        e_hand[e_hand_cnt] = e_touch;
                        e_hand_cnt++;
                    }
                    else if (e_touch.iD.value >= start && e_touch.iD.value <= end)
                    {
                        check = true;

                        e_touch.ReplaceID1(peng_pos - 1);
                        e_touch.ReplaceCardOwner(ConstData.OWNER_P1_GANG + player);
                    }
                }
            }

            if (check)
            {
                // Get_Card_Sort returns one ID1 per e_hand entry, and each card still in hand is
                // flagged isCardSort and given its new slot; cards moved into the set were never
                // in e_hand, so they keep their set positions.
                sort_pos = EntityService.singleton.Get_Card_Sort(e_hand, e_hand_cnt, player);
                for (i = 0; i < e_hand_cnt; i++)
                {
                    e_hand[i].isCardSort = true;
                    e_hand[i].ReplaceID1(sort_pos[i]);
                }
            }

            return check;
        }
        public bool do_gang_sort(GameContext _context, int t_player_id) // 暗杠，自摸或者摸了就
        {
            // Tries range 34–37 first and returns at the first success, so at most one set is
            // formed per call.
            if (do_gang_sort(_context, t_player_id, 34, 37))
            {
                return true;
            }
            if (do_gang_sort(_context, t_player_id, 38, 41))
            {
                return true;
            }
            return false;
        }
        public bool do_gang_sort(GameContext _context, int t_player_id, int card) // 必须是手牌ID(34-41)
        {
            // A card outside 34–41 is rejected before any entity is read.
            if (card < 34 || card > 41)
            {
                return false;
            }
            int start = 34;
            int end = 37;
            // Picks the range that holds card: card 39 selects 38–41, card 36 keeps 34–37.
            if (card > 37 && card <= 41)
            {
                start = 38;
                end = 41;
            }
            int max_hand = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int max_hua = 5;
            GameEntity[] e_hand = new GameEntity[max_hand];
            int e_hand_cnt = 0;
            GameEntity[] e_hua = new GameEntity[max_hua];
            int e_hua_cnt = 0;
            int[] sort_pos = new int[max_hand];

            int startPos;
            int i_pos;
            GameEntity e_touch = null;
            // Only the first entity under the player's TOUCH owner is used; with none, the call
            // returns false unchanged.
            foreach (GameEntity c1 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_TOUCH_PLAYER_1 + t_player_id))
            {
                e_touch = c1;
                break;
            }
            if (e_touch == null)
            {
                return false;
            }
            // The cases split on whether the touch tile has exactly the requested ID.
            if (e_touch.iD.value == card)
            {
                // 全部手牌转移
                foreach (GameEntity c2 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                {
                    if (c2.iD.value >= start && c2.iD.value <= end)
                    {
                        e_hua[e_hua_cnt++] = c2;
                    }
                    else
                    {
                        e_hand[e_hand_cnt++] = c2;
                    }
                }
                // Touch tile is card and three in-range cards are in hand: the same
                // three-plus-touch layout as the range-based overload, with the touch tile taking
                // the PENG_OUT slot.
                if (e_hua_cnt == 3)
                {
                    // 转移碰牌
                    startPos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                    e_touch.ReplaceID1(startPos);
                    e_touch.ReplaceScreenDir(0);
                    e_touch.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                    for (i = 0; i < 2; i++)
                    {
                        i_pos = startPos + i;
                        e_hua[i].ReplaceID1(i_pos);
                        e_hua[i].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                    }

                    e_hua[2].ReplaceID1(startPos - 1);
                    e_hua[2].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                }
                else if (e_hua_cnt == 0)
                {
                    // Touch tile is card and no in-range card is in hand: the touch tile is
                    // attached to an existing meld found by its first in-range PENG_OUT tile
                    // rather than by the lowest PENG tile, and is placed at that tile's ID1 minus
                    // 1.
                    GameEntity pengtouch = null;
                    foreach (GameEntity c3 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT + t_player_id))
                    {
                        if (c3.iD.value >= start && c3.iD.value <= end)
                        {
                            pengtouch = c3;
                            break;
                        }
                    }
                    if (pengtouch != null)
                    {
                        // startPos不变
                        e_touch.ReplaceID1(pengtouch.iD1.value - 1);
                        e_touch.ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // One, two or four in-range hand cards with a matching touch tile form no set
                    // here; false is returned with no entity changed.
                    return false;
                }
            }
            else
            {
                // 全部手牌转移
                foreach (GameEntity c2 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
                {
                    if (c2.iD.value >= start && c2.iD.value <= end)
                    {
                        e_hua[e_hua_cnt++] = c2;
                    }
                    else
                    {
                        e_hand[e_hand_cnt++] = c2;
                    }
                }

                // Touch tile is not card, so the set must come mainly from hand cards. Four in
                // hand: the touch tile is first moved to the hand owner and queued for sorting,
                // then the four hand cards take the usual PENG_OUT, PENG and GANG slots.
                if (e_hua_cnt == 4)
                {
                    e_touch.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                    e_hand[e_hand_cnt++] = e_touch;
                    // 转移碰牌
                    startPos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                    e_hua[0].ReplaceID1(startPos);
                    e_hua[0].ReplaceScreenDir(0);
                    e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                    for (i = 0; i < 2; i++)
                    {
                        i_pos = startPos + i;
                        e_hua[i + 1].ReplaceID1(i_pos);
                        e_hua[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                    }

                    e_hua[3].ReplaceID1(startPos - 1);
                    e_hua[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                }
                else if (e_hua_cnt == 3)
                {
                    // Three in hand: the touch tile must lie in the same range, though its ID need
                    // not equal card; otherwise false with nothing changed.
                    if (e_touch.iD.value >= start && e_touch.iD.value <= end)
                    {
                        // 转移碰牌
                        startPos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                        e_touch.ReplaceID1(startPos);
                        e_touch.ReplaceScreenDir(0);
                        e_touch.ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                        for (i = 0; i < 2; i++)
                        {
                            i_pos = startPos + i;
                            e_hua[i].ReplaceID1(i_pos);
                            e_hua[i].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                        }
                        e_hua[2].ReplaceID1(startPos - 1);
                        e_hua[2].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (e_hua_cnt == 1)
                {
                    // One in hand: it is attached before the meld's first in-range PENG_OUT tile
                    // and the touch tile goes to the hand. Both changes happen only after the meld
                    // tile is found, so a missing meld returns false with nothing moved.
                    GameEntity pengtouch = null;
                    foreach (GameEntity c3 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT + t_player_id))
                    {
                        if (c3.iD.value >= start && c3.iD.value <= end)
                        {
                            pengtouch = c3;
                            break;
                        }
                    }
                    if (pengtouch != null)
                    {
                        e_touch.ReplaceCardOwner(ConstData.OWNER_GAME_PLAYER_1 + t_player_id);
                        e_hand[e_hand_cnt++] = e_touch;

                        e_hua[0].ReplaceID1(pengtouch.iD1.value - 1);
                        e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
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

            // 手牌排序
            sort_pos = EntityService.singleton.Get_Card_Sort(e_hand, e_hand_cnt, t_player_id);
            // Reached only after a case has moved tiles; every card left in hand, including a
            // touch tile moved there, is flagged isCardSort and given its sorted ID1.
            for (i = 0; i < e_hand_cnt; i++)
            {
                e_hand[i].isCardSort = true;
                e_hand[i].ReplaceID1(sort_pos[i]);
            }
            return true;
        }

        private bool do_hand_gang_sort(GameContext _context, int player, int start, int end) // start,end同类花牌ID序列
        {
            // Hand-only counterpart of do_gang_sort: the touch tile is never read, and a set forms
            // only from four in-range hand cards or from one in-range hand card added to a
            // two-tile PENG meld.
            int max_hand = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int max_hua = 5;
            GameEntity[] e_hand = new GameEntity[max_hand];
            int e_hand_cnt = 0;
            GameEntity[] e_hua = new GameEntity[max_hua];
            int e_hua_cnt = 0;
            int[] sort_pos = new int[max_hand];
            int startPos;
            int i_pos;
            bool check = false;
            foreach (GameEntity c1 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + player))
            {
                if (c1.iD.value >= start && c1.iD.value <= end)
                {
                    e_hua[e_hua_cnt++] = c1;
                }
                else
                {
                    e_hand[e_hand_cnt++] = c1;
                }
            }
            // Four in hand: the same PENG_OUT, PENG and GANG layout from Get_Peng_Pos as in
            // do_gang_sort, with nothing added to e_hand.
            if (e_hua_cnt == 4)
            {
                // 先转移碰牌
                check = true;
                startPos = CardPosService.Instance.Get_Peng_Pos(player);
                e_hua[0].ReplaceID1(startPos);
                e_hua[0].ReplaceScreenDir(0);
                e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + player);

                for (i = 0; i < 2; i++)
                {
                    i_pos = startPos + i;
                    e_hua[i + 1].ReplaceID1(i_pos);
                    e_hua[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + player);
                }

                e_hua[3].ReplaceID1(startPos - 1);
                e_hua[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + player);

            }
            else
            {
                // Counts in-range tiles under the PENG owner and keeps the lowest ID1 among them;
                // peng_pos stays -1 when none match.
                int peng_hua_cnt = 0;
                int peng_pos = -1;
                foreach (GameEntity c2 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG + player))
                {
                    if (c2.iD.value >= start && c2.iD.value <= end)
                    {
                        peng_hua_cnt++;
                        if (peng_pos < 0 || c2.iD1.value < peng_pos)
                        {
                            peng_pos = c2.iD1.value;
                        }
                    }
                }

                // The single hand tile goes one slot before the lowest meld tile found; the hand is
                // re-sorted without it.
                if (peng_hua_cnt == 2 && peng_pos >= 0 && e_hua_cnt == 1)
                {
                    // 再转移碰牌
                    check = true;
                    e_hua[0].ReplaceID1(peng_pos - 1);
                    e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_GANG + player);
                }
            }

            if (check)
            {
                // Runs only when a set was formed, so a failed attempt leaves every hand card's
                // ID1 and isCardSort unchanged.
                sort_pos = EntityService.singleton.Get_Card_Sort(e_hand, e_hand_cnt, player);
                for (i = 0; i < e_hand_cnt; i++)
                {
                    e_hand[i].isCardSort = true;
                    e_hand[i].ReplaceID1(sort_pos[i]);
                }
            }

            return check;
        }
        public bool do_hand_gang_sort(GameContext _context, int t_player_id) // 手牌中暗杠，自摸或者摸了
        {
            // Range 34–37 is tried first, and a success returns at once, so both ranges are never
            // laid out in one call.
            if (do_hand_gang_sort(_context, t_player_id, 34, 37))
            {
                return true;
            }
            if (do_hand_gang_sort(_context, t_player_id, 38, 41))
            {
                return true;
            }
            return false;
        }
        public bool do_hand_gang_sort(GameContext _context, int t_player_id, int card) // 必须是手牌ID(34-41)，手牌中暗杠，自摸或者摸了
        {
            // A card outside 34–41 is rejected before the context is queried.
            if (card < 34 || card > 41)
            {
                return false;
            }
            int start = 34;
            int end = 37;
            // Card 38 to 41 selects the upper range; 34 to 37 keeps the lower one.
            if (card > 37 && card <= 41)
            {
                start = 38;
                end = 41;
            }
            int max_hand = ParamService.Instance.Get_Hand_Zhang();
            int i;
            int max_hua = 5;
            GameEntity[] e_hand = new GameEntity[max_hand];
            int e_hand_cnt = 0;
            GameEntity[] e_hua = new GameEntity[max_hua];
            int e_hua_cnt = 0;
            int[] sort_pos = new int[max_hand];
            int i_pos;

            foreach (GameEntity c1 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_PLAYER_1 + t_player_id))
            {
                if (c1.iD.value >= start && c1.iD.value <= end)
                {
                    e_hua[e_hua_cnt++] = c1;
                }
                else
                {
                    e_hand[e_hand_cnt++] = c1;
                }
            }
            // Four in-range hand cards: laid out from Get_Peng_Pos exactly as in the range-based
            // overloads.
            if (e_hua_cnt == 4)
            {
                // 转移碰牌
                int startPos = CardPosService.Instance.Get_Peng_Pos(t_player_id);
                e_hua[0].ReplaceID1(startPos);
                e_hua[0].ReplaceScreenDir(0);
                e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_PENG_OUT + t_player_id);
                for (i = 0; i < 2; i++)
                {
                    i_pos = startPos + i;
                    e_hua[i + 1].ReplaceID1(i_pos);
                    e_hua[i + 1].ReplaceCardOwner(ConstData.OWNER_P1_PENG + t_player_id);
                }

                e_hua[3].ReplaceID1(startPos - 1);
                e_hua[3].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
            }
            else if (e_hua_cnt == 1)
            {
                // One in-range hand card: it is placed one slot before the first in-range tile
                // under the PENG_OUT owner; without such a tile the call returns false with
                // nothing changed.
                GameEntity pengtouch = null;
                foreach (GameEntity c2 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_P1_PENG_OUT + t_player_id))
                {
                    if (c2.iD.value >= start && c2.iD.value <= end)
                    {
                        pengtouch = c2;
                        break;
                    }
                }
                if (pengtouch != null)
                {
                    e_hua[0].ReplaceID1(pengtouch.iD1.value - 1);
                    e_hua[0].ReplaceCardOwner(ConstData.OWNER_P1_GANG + t_player_id);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Zero, two or three in-range hand cards form no set here; false is returned with
                // no entity changed.
                return false;
            }

            // 手牌排序
            sort_pos = EntityService.singleton.Get_Card_Sort(e_hand, e_hand_cnt, t_player_id);
            // Every path reaching this loop has formed a set, so the remaining hand cards are
            // always re-sorted before true is returned.
            for (i = 0; i < e_hand_cnt; i++)
            {
                e_hand[i].isCardSort = true;
                e_hand[i].ReplaceID1(sort_pos[i]);
            }

            return true;
        }
    }
}
