/*
 * Maintains forecast entities: card-typed entities whose owner lies in the
 * OWNER_FORECAST_PLAYER_1..4 range. Each copies the iD of a desk card found ahead of a position,
 * and its iD1 is its place in that seat's queue. Create_Forecast deals them by walking the desk
 * and rotating through seats, skipping seats in a filter list. Update_Forecast shifts one seat's
 * queue forward and appends the next card, and Update_Forecast_Pos with Get_Forecast_Owner moves
 * queues between seats. All state lives in the GameContext entities.
 */
using System.Linq;
using UnityEngine;

public class ForeCastService {

    private static ForeCastService _instance;

    public static ForeCastService Instance {
        get {
            if (_instance == null) {
                _instance = new ForeCastService();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Marks every existing forecast entity with iD1 -1, then deals a new set from the context's
    /// touchPos; existing entities are not removed here. player_add chooses whether dealing starts
    /// one seat past the current player.
    /// </summary>
    public void Update_all_Forecast(GameContext _context,bool player_add = true) {
        //retrieve all entities by type
        var entities = _context.GetEntities()
                .Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
                e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 &&
                e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4);

        //reset all id1
        foreach (var e in entities) {
            e.ReplaceID1(-1);
        }

        Create_Forecast(_context, player_add);
    }

    /// <summary>
    /// Lowers every iD1 in seat player_id's queue by one, then appends a new forecast. Its card is
    /// the (forecast_cnt × player count)-th non-null desk card from touchPos.cur_pos. Example: with
    /// four players the 40th card found is used, entries 0..9 become -1..8, and the new entry gets
    /// iD1 9. Nothing is appended if the desk runs out first.
    /// </summary>
    public void Update_Forecast(GameContext _context,
         int player_id) {
        int c;

        int forecast_cnt = 10;
        int player_cnt = Person23Service.Instance.Get_Player_Cnt();

        int forecast_pos = 0;
        int player_id_cnt = 0;
        // Owner values for seat n are 11 + n here, the same offset that Get_Forecast_Owner uses.
        int t_player_id = 11 + player_id;

        //change id1
        var entities = _context.GetEntities()
                .Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
                e.cardOwner.value == t_player_id);

        foreach (var e in entities) {
            forecast_pos = e.iD1.value;
            e.ReplaceID1(forecast_pos - 1);
            player_id_cnt++;
        }


        int start_pos = _context.touchPos.start_pos;
        int t_cnt = forecast_cnt * player_cnt;
        int cur_pos = _context.touchPos.cur_pos;
        int card_cnt = ParamService.Instance.Get_Card_cnt();

        GameEntity t_entity = null;
        int jump_cnt = 0;

        bool finish_flag = false;
        // c only bounds the loop; cur_pos advances with it and is the position queried, so at most
        // card_cnt - cur_pos positions are checked.
        for (c = cur_pos; c < card_cnt; c++) {
            t_entity = EntityService.singleton.Get_Desk_Card(start_pos, cur_pos);

            //if find the entity,count++,or exit.
            if (t_entity != null) {
                jump_cnt++;
                if (jump_cnt >= t_cnt) {
                    finish_flag = true;
                    break;
                }
            }

            cur_pos++;
        }

        if (finish_flag == false) {
            return;
        }

        if (t_entity == null) {
            return;
        }

        var forecast = _context.CreateEntity();
        forecast.AddID(t_entity.iD.value);
        forecast.AddID1(player_id_cnt - 1);
        forecast.AddCardOwner(t_player_id);
        forecast.AddType(ConstData.TYPE_CARD);
        forecast.AddAsset("ForeCast");
    }

    /// <summary>
    /// When ParamService.Get_Gang_Sort() returns 0, the queue meant for the seat after cur_player
    /// goes to target_player itself; otherwise it goes to the seat after target_player.
    /// </summary>
    public void Update_Forecast_owner(GameContext _context,
        int cur_player, int target_player) {

        if (ParamService.Instance.Get_Gang_Sort() == 0) {
            Update_Forecast_Pos(_context, cur_player, target_player, true);
        }
        else {
            Update_Forecast_Pos(_context, cur_player, target_player,false);
        }
    }

    /// <summary>
    /// Sets CloseCardDisp to 1 on every forecast entity; owners and positions are left unchanged.
    /// </summary>
    public void Close_ForeCast_TingHu(GameContext _context) {
        var entities = _context.GetEntities()
                .Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
                e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 &&
                e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4);

        foreach (var e in entities) {
            e.ReplaceCloseCardDisp(1);
        }
    }

    /// <summary>
    /// Builds next_player so that the seat after cur_player maps to target: peng_player when
    /// is_front_gang, else the seat after it. Each following seat maps to the seat after the
    /// previous target, for four steps. Every forecast entity then moves to its mapped owner, and
    /// isUFPlayer is set only where the owner actually changes.
    /// </summary>
    public void Update_Forecast_Pos(GameContext _context,
        int cur_player,int peng_player,bool is_front_gang = false) {
        int c;

        int player_cnt = 4;
        int[] next_player = new int[player_cnt];

        int peng = EntityService.singleton.Get_Next_Player(cur_player);
        int target;

        if (is_front_gang) {
            target = peng_player;
        }
        else {
            target = EntityService.singleton.Get_Next_Player(peng_player);
        }

        for (c = 0; c < player_cnt; c++) {
            next_player[peng] = target;
            peng = EntityService.singleton.Get_Next_Player(peng);
            target = EntityService.singleton.Get_Next_Player(target);
        }

        //change id1
        var entities = _context.GetEntities()
                .Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD &&
                e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 &&
                e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4);
        
        int next_owner;
        foreach (var e in entities) {
            next_owner =  Get_Forecast_Owner(e.cardOwner.value, next_player, player_cnt);
            if(next_owner != e.cardOwner.value) {
                e.isUFPlayer = true;
                e.ReplaceCardOwner(next_owner);
            }
        }
    }

    /// <summary>
    /// Runs up to forecast_cnt rounds of four seat steps. Each step either skips a seat listed by
    /// Person23Service.get_que_dir or creates one entity holding the next non-null desk card, with
    /// iD1 equal to the round number. A skipped seat still uses up one of the round's four steps,
    /// so with one skipped seat each round makes three entries. Seats rotate backward when
    /// Get_Reverse_Out() is 1 and forward otherwise, wrapping within 0..3.
    /// </summary>
    private void Create_Forecast(GameContext _context,bool player_add = true) {
        int c, e;

        int forecast_cnt = 10;
        int start_pos = _context.touchPos.start_pos;
        int cur_pos = _context.touchPos.cur_pos;

        GameEntity entity;
        int card_cnt = ParamService.Instance.Get_Card_cnt();
        int current_owner = _context.curPlayer.player_id;

        // With player_add, the first entry goes to the seat after the current player in play
        // direction instead of to the current player.
        if (player_add) {
            if (ParamService.Instance.Get_Reverse_Out() == 1) {
                current_owner--;
                if (current_owner < 0) {
                    current_owner = 3;
                }
            }
            else {
                current_owner++;
                if (current_owner >= 4) {
                    current_owner = 0;
                }
            }
        }

        int[] jump_cnt = new int[2];
        int[] fil_owner = new int[2];

        //for hua pai
        int fil_cnt = Person23Service.Instance.get_que_dir(fil_owner);
        int dir_owner = CardPosService.Instance.Get_Screen_Dir(current_owner);

        for (c = 0; c < forecast_cnt; c++) {
            for (e = 0; e < 4; e++) {
                // The skip test compares the seat's screen direction, not its seat number, against
                // the list.
                if (DataOperateService.Instance.check_grp_exist(fil_owner, fil_cnt, dir_owner) == true)
                {
                    if (ParamService.Instance.Get_Reverse_Out() == 1)
                    {
                        current_owner--;
                        if (current_owner < 0)
                        {
                            current_owner = 3;
                        }
                    }
                    else
                    {
                        current_owner++;
                        if (current_owner >= 4)
                        {
                            current_owner = 0;
                        }
                    }
                    dir_owner = CardPosService.Instance.Get_Screen_Dir(current_owner);
                    continue;
                }



                entity = _context.CreateEntity();

                // Get_Hand only reports how many empty positions it skipped; cur_pos is advanced
                // here by that count plus one, so the next search starts after the card just used.
                // Example: cur_pos 12 with position 12 empty and 13 filled gives jump 1, so
                // cur_pos becomes 14.
                var hand = Get_Hand(start_pos, cur_pos, card_cnt, jump_cnt);
                if (hand == null) {
                    return;
                }
                entity.AddID(hand.iD.value);
                entity.AddID1(c);
                entity.AddCardOwner(ConstData.OWNER_FORECAST_PLAYER_1 + current_owner);
                entity.AddType(ConstData.TYPE_CARD);
                entity.AddAsset("ForeCast");
                cur_pos += jump_cnt[0] + 1;

                if (ParamService.Instance.Get_Reverse_Out() == 1) {
                    current_owner--;
                    if (current_owner < 0) {
                        current_owner = 3;
                    }
                }
                else {
                    current_owner++;
                    if (current_owner >= 4) {
                        current_owner = 0;
                    }
                }

                dir_owner = CardPosService.Instance.Get_Screen_Dir(current_owner);

                // Stops once the desk position reaches card_cnt, even in the middle of a round.
                if (cur_pos >= card_cnt) {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Deals like the private overload, but reads cards from t_entity_set starting at slot pos.
    /// Seats are visited in the fixed get_out_sort order for t_zhu_screen_dir, so no reverse
    /// direction applies. Seats whose screen direction is in t_que_dir are skipped.
    /// </summary>
    public void Create_Forecast(GameContext _context, GameEntity[] t_entity_set,
        int t_zhu_screen_dir, int pos, int[] t_que_dir, int t_que_dir_cnt) {
        int c, e;
        int forecast_cnt = 10;
        int out_pos;

        int card_cnt = ParamService.Instance.Get_Card_cnt();

        GameEntity entity;
        GameEntity item;

        int[] jump_cnt = new int[2];


        //we cant reverse
        for (c = 0; c < forecast_cnt; c++) {
            for (e = 0; e < 4; e++) {
                out_pos = CardPosService.Instance.get_out_sort(t_zhu_screen_dir)[e];
                int dir_owner = CardPosService.Instance.Get_Screen_Dir(out_pos);
                if (DataOperateService.Instance.check_grp_exist(t_que_dir, t_que_dir_cnt, dir_owner) == true)
                    continue;


                entity = _context.CreateEntity();
                item = Get_Hand(t_entity_set, pos, card_cnt, jump_cnt);
                if (item == null) {
                    return;
                }

                entity.AddID(item.iD.value);
                entity.AddID1(c);
                entity.AddCardOwner(ConstData.OWNER_FORECAST_PLAYER_1 + out_pos);
                entity.AddType(ConstData.TYPE_CARD);
                entity.AddAsset("ForeCast");
                // pos moves past the null slots skipped plus the slot just used.
                pos += jump_cnt[0] + 1;

                if (pos >= card_cnt) {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Maps owner 11 + c, for c below owner_cnt, to update_owner[c] + 11; any other value comes
    /// back unchanged. Example: owner 12 with update_owner[1] = 3 becomes 14.
    /// </summary>
    private int Get_Forecast_Owner(int cur_owner,int[] update_owner,int owner_cnt) {
        for (int c = 0;c < owner_cnt;c++) {
            if (cur_owner == c + 11)
                return update_owner[c] + 11;
        }

        return cur_owner;
    }

    /// <summary>
    /// Returns the first non-null entity at or after slot id and below card_cnt, or null;
    /// jump_cnt[0] counts the null slots passed.
    /// </summary>
    private GameEntity Get_Hand(GameEntity[] t_entity_set, int id,
        int card_cnt, int[] jump_cnt) {
        int c;
        GameEntity entity = null;

        jump_cnt[0] = 0;

        for (c = id; c < card_cnt; c++) {
            if (t_entity_set[c] != null) {
                entity = t_entity_set[c];
                break;
            }
            jump_cnt[0]++;
        }

        return entity;
    }

    /// <summary>
    /// Asks EntityService.Get_Desk_Card for cur_pos, then cur_pos + 1 and so on, until an entity
    /// comes back or card_cnt is reached; jump[0] counts the misses. cur_pos is a copy, so the
    /// caller must advance its own position from jump[0].
    /// </summary>
    private GameEntity Get_Hand(int start_pos, int cur_pos, int card_cnt, int[] jump) {
        int c;
        GameEntity entity = null;

        jump[0] = 0;
        for (c = cur_pos; c < card_cnt; c++) {
            entity = EntityService.singleton.Get_Desk_Card(start_pos, cur_pos);
            if (entity != null) {
                break;
            }

            cur_pos++;
            jump[0]++;
        }

        return entity;
    }
}
