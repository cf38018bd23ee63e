/*
 * Runs an interactive rearrangement of the desk cards as an Entitas reactive system driven by the
 * game state. On GAME_STATE_GUO_WAIT it creates one "GuoSet" command entity and one TYPE_GUO
 * entity per desk card; each of these keeps its starting slot in iD2 and its current slot in iD1.
 * On GAME_STATE_GUO it reads the command entity's iD, iD2 and data and runs one Do_ operation.
 * Each move operation that passes its count check first stores a Memento of every slot, indexed by
 * iD2, under the current step, then rewrites iD1 values; Do_Back and Do_Reset replay those
 * snapshots. Do_Guo_OK copies the final slots onto the desk cards and switches to
 * GAME_STATE_GUO_FINISH. There the system waits until no desk card has isCardSort set, then
 * destroys its own entities and restores the state held by a State1 entity.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

public class GuoSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext _context;
    readonly Contexts _context1;
    /// <summary>
    /// Snapshot history keyed by step number; each key holds the slot layout from before the
    /// operation recorded under it.
    /// </summary>
    Manager g_manger;
    /// <summary>
    /// Count of recorded operations and the key for the next snapshot; Do_Back lowers it by one,
    /// while Do_Reset and a new GUO_WAIT session set it back to 0.
    /// </summary>
    int step;
    public GuoSystem(Contexts contexts) : base(contexts.game)
    {
        _context = contexts.game;
        _context1 = contexts;
        g_manger = new Manager();
        step = 0;
    }

    /// <summary>
    /// Collects an entity whenever its State component is added or replaced, including a
    /// replacement with the same value.
    /// </summary>
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity)
    {
        // Only these four states pass; Execute then branches on the context's unique state, not on
        // the collected entities.
        if(entity.state.value == ConstData.GAME_STATE_GUO||entity.state.value == ConstData.GAME_STATE_GUO_FINISH || entity.state.value == ConstData.GAME_STATE_SET_GUO_CANCEL)
        {
            return true;
        }
        if(entity.state.value == ConstData.GAME_STATE_GUO_WAIT)
        {
            return true;
        }
        return false;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        if (_context.state.value == ConstData.GAME_STATE_GUO_FINISH)
        {
            // While any desk card still has isCardSort set, the state is replaced with the same
            // value so the State collector picks it up again and this branch reruns on a later
            // execute; teardown happens only once no desk card is flagged.
            foreach (GameEntity entity1 in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                if (entity1.isCardSort)
                {
                    _context.ReplaceState(ConstData.GAME_STATE_GUO_FINISH);
                    return;
                }
            }
            // Teardown: every TYPE_GUO entity is destroyed, but only the first "GuoSet" entity,
            // because of the break.
            foreach (GameEntity entity2 in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
            {
                entity2.isDestroyed = true;
            }
            foreach (GameEntity entity3 in _context.GetEntities().Where(e => e.hasAsset && e.asset.value == "GuoSet"))
            {
                entity3.isDestroyed = true;
                break;
            }
            // The first entity with State1 supplies the state to return to; if there is none, the
            // context stays in GUO_FINISH.
            foreach (GameEntity entity4 in _context.GetEntities().Where(e => e.hasState1))
            {
                _context.ReplaceState(entity4.state1.value);
                break;
            }
            return;
        }
        else if (_context.state.value == ConstData.GAME_STATE_SET_GUO_CANCEL)
        {
            // Cancel runs the GUO_FINISH teardown on the next execute without Do_Guo_OK, so the
            // desk cards keep the positions they had before the session.
            _context.ReplaceState(ConstData.GAME_STATE_GUO_FINISH);
            return;
        }else if(_context.state.value == ConstData.GAME_STATE_GUO)
        {
            // Only the first "GuoSet" entity is read. Its iD picks the operation; the ALL_
            // operations take iD2 as a count, and the others read iD2 as the number of used
            // entries in data.
            foreach (GameEntity entity in _context.GetEntities().Where(e=>e.hasAsset && e.asset.value == "GuoSet"))
            {
                switch (entity.iD.value)
                {
                    case ConstData.ALL_GUO_DONG:
                        Do_All_Dong(entity.iD2.value);
                        break;
                    case ConstData.ALL_GUO_ZHANG:
                        Do_All_Zhang(entity.iD2.value);
                        break;
                    case ConstData.ALL_GUO_DONGHALF:
                        Do_All_DongHalf(entity.iD2.value);
                        break;
                    case ConstData.DIR_TIAO_ZHANG:
                        Do_Tiao_Zhang(entity);
                        break;
                    case ConstData.DIR_TIAO_DONG:
                        Do_Tiao_Dong(entity);
                        break;
                    case ConstData.DIR_GUO_ZHANG:
                        Do_Guo_Zhang(entity);
                        break;
                    case ConstData.DIR_GUO_DONG:
                        Do_Guo_Dong(entity);
                        break;
                    case ConstData.DIR_2_GUO:
                        Do_2_Guo(entity);
                        break;
                    case ConstData.DIR_UP_DOWN:
                        Do_Up_Down(entity);
                        break;
                    case ConstData.DIR_UP_DOWN_ALL:
                        Do_Up_Down_All(entity);
                        break;
                    case ConstData.DIR_RECLY_ZHANG:
                        Do_Recly_Zhang(entity);
                        break;
                    case ConstData.GUO_BACK:
                        Do_Back();
                        break;
                    case ConstData.GUO_RESET:
                        Do_Reset();
                        break;
                    case ConstData.GUO_OK:
                        Do_Guo_OK();
                        break;
                    default:
                        break;
                }
                break;
            }
        }else if(_context.state.value == ConstData.GAME_STATE_GUO_WAIT)
        {
            // A new session drops any history left from an earlier one so step keys start again at
            // 0.
            if(step != 0)
            {
                g_manger.Clear();
                step = 0;
            }
            // The command entity starts with ID and ID2 of 0 and a 200-entry Data array; the GUO
            // branch reads exactly these three fields.
            int[] param_info = new int[200];
            GameEntity infoEntity = _context.CreateEntity();
            infoEntity.AddID(0);
            infoEntity.AddID2(0);
            infoEntity.AddData(param_info);
            infoEntity.AddAsset("GuoSet");
            foreach (GameEntity cardEntity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                // ID1 and ID2 start equal. ID2 stays fixed as the index used by mementos and by
                // Do_Guo_OK's lookup; ID1 is the slot that the operations move.
                var id1 = CardPosService.Instance.Get_GUO_id1(cardEntity.screenDir.value, cardEntity.iD1.value);
                GameEntity guoEntity = _context.CreateEntity();
                guoEntity.AddID(cardEntity.iD.value);
                guoEntity.AddID1(id1);
                guoEntity.AddID2(id1);
                guoEntity.AddType(ConstData.TYPE_GUO);
                guoEntity.AddAsset("GuoCard");
            }
        }
    }

    /// <summary>
    /// Moves every guo entity forward by 2*cnt slots, wrapping at the card count. Only one cardCnt
    /// is subtracted, so the wrap is right while 2*cnt is at most cardCnt.
    /// </summary>
    void Do_All_Dong(int cnt)
    {
        int cardCnt = ParamService.Instance.Get_Card_cnt();
        int[] poss = new int[cardCnt];
        foreach (GameEntity entity in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            int id1 = entity.iD1.value;
            poss[entity.iD2.value] = id1;
            // Example: cardCnt 20, cnt 3, iD1 17 gives 17 + 6 = 23, which wraps to 3.
            int dis = cnt * 2;
            id1 += dis;
            if(id1 >= cardCnt)
            {
                id1 -= cardCnt;
            }
            entity.ReplaceID1(id1);
        }
        Memento memento = new Memento
        {
            pos = poss
        };
        g_manger.AddUpdate(step++, memento);
    }
    /// <summary>
    /// Same forward shift by 2*cnt as Do_All_Dong, but only entities on odd slots move; even slots
    /// stay put.
    /// </summary>
    void Do_All_Zhang(int cnt)
    {
        int cardCnt = ParamService.Instance.Get_Card_cnt();
        int[] poss = new int[cardCnt];
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            int id1 = entity.iD1.value;
            poss[entity.iD2.value] = id1;
            if (entity.iD1.value % 2 == 1)
            {
                int dis = 2 * cnt;
                id1 += dis;
                if (id1 >= cardCnt)
                {
                    id1 -= cardCnt;
                }
                entity.ReplaceID1(id1);
            }
        }
        Memento memento = new Memento
        {
            pos = poss
        };
        g_manger.AddUpdate(step++, memento);
    }
    /// <summary>
    /// Builds a full slot map change_pos and then moves each guo entity from its current slot to
    /// change_pos of that slot.
    /// </summary>
    void Do_All_DongHalf(int cnt)
    {
        int cardCnt = ParamService.Instance.Get_Card_cnt();
        int[] poss = new int[cardCnt];
        int[] change_pos = new int[cardCnt];
        // dis[i1] = (2*i1 + 1) * 2 gives 2, 6, 10, ... for i1 = 0..6; entries 7 to 9 stay 0.
        int[] dis = new int[10];
        for(int i = 0; i < 7;i++)
        {
            dis[i] = (2 * i + 1) * 2;
        }
        // Four zones end at Get_start_id(1), Get_start_id(2), Get_start_id(3) and cardCnt; the
        // last set_cnt = 2*cnt + 1 slots of each zone are handled separately from the rest.
        int set_cnt = 2 * cnt + 1;
        int ka_1_2_start = CardPosService.Instance.Get_start_id(1) - set_cnt;
        int ka_1_2_end = CardPosService.Instance.Get_start_id(1);
        int ka_3_start = CardPosService.Instance.Get_start_id(2) - set_cnt;
        int ka_3_end = CardPosService.Instance.Get_start_id(2);
        int ka_4_start = CardPosService.Instance.Get_start_id(3) - set_cnt;
        int ka_4_end = CardPosService.Instance.Get_start_id(3);
        int ka_5_start = cardCnt - set_cnt;
        int ka_5_end = cardCnt;
        int dis_tj_zh = 2 * cnt;
        int dis_tj_dz = 2 * (cnt +1);
        int i1;
        for (int i = 0; i < cardCnt; i++)
        {
            // Outside the zone tails, even slots move by 2*cnt and odd slots by 2*(cnt + 1), with
            // no wrap. Example with cnt 1: slot 4 goes to 6, and slot 5 goes to 9.
            if((i >= 0 && i < ka_1_2_start)||(i >= ka_1_2_end && i < ka_3_start) ||(i >= ka_3_end && i <ka_4_start) ||(i >= ka_4_end && i<ka_5_start))
            {
                if (i % 2 == 0)
                {
                    change_pos[i] = i + dis_tj_zh;
                }
                else
                {
                    change_pos[i] = i + dis_tj_dz;
                }
            }
            else
            {
                // In a tail, i1 counts slot pairs back from the zone end, and the slot then moves
                // by dis[i1]. Example with cnt 1 and a zone ending at 10 (tail 7..9): 9 and 8 get
                // i1 = 0 and move by 2 to 11 and 10, while 7 gets i1 = 1 and moves by 6 to 13.
                if (i < ka_1_2_end)
                {
                    i1 = (ka_1_2_end - i - 1) / 2;
                }
                else if (i < ka_3_end)
                {
                    i1 = (ka_3_end - i - 1) / 2;
                }else if(i < ka_4_end)
                {
                    i1 = (ka_4_end - i - 1) / 2;
                }
                else
                {
                    i1 = (ka_5_end - i - 1) / 2;
                }
                change_pos[i] = i + dis[i1];
                if (change_pos[i] >= cardCnt)
                {
                    change_pos[i] -= cardCnt;
                }
            }
        }
        // The memento records each entity's iD1 before change_pos is applied.
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            int id1 = entity.iD1.value;
            poss[entity.iD2.value] = id1;
            entity.ReplaceID1(change_pos[id1]);
        }
        Memento memento = new Memento
        {
            pos = poss
        };
        g_manger.AddUpdate(step++, memento);
    }
    /// <summary>
    /// Swaps the slots of the two guo entities whose iD2 equals data[0] and data[1]. It needs an
    /// iD2 count of at least 2, and both ids must match an entity.
    /// </summary>
    void Do_Tiao_Zhang(GameEntity t_entity)
    {
        int screenCnt = t_entity.iD2.value;
        int[] ids = t_entity.data.value;
        if(screenCnt < 2)
        {
            return;
        }
        int[] poss = new int[ParamService.Instance.Get_Card_cnt()];
        GameEntity[] entities = new GameEntity[2];
        int[] id1s = new int[2];
        int id1;
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            poss[entity.iD2.value] = id1;
            if (entity.iD2.value == ids[0])
            {
                entities[0] = entity;
                id1s[0] = entity.iD1.value;
            }else if(entity.iD2.value == ids[1])
            {
                entities[1] = entity;
                id1s[1] = entity.iD1.value;
            }
        }
        Memento memento = new Memento
        {
            pos = poss
        };
        g_manger.AddUpdate(step++, memento);
        // The snapshot is taken before the swap, so Do_Back restores both entities.
        entities[0].ReplaceID1(id1s[1]);
        entities[1].ReplaceID1(id1s[0]);
    }
    /// <summary>
    /// data[0] names one entity, whose pair partner (slot iD1 XOR 1) is found after the snapshot;
    /// data[1] and data[2] name two more entities. The two pairs then exchange slots. It needs an
    /// iD2 count of at least 3.
    /// </summary>
    void Do_Tiao_Dong(GameEntity t_entity)
    {
        int screenCnt = t_entity.iD2.value;
        int[] ids = t_entity.data.value;
        if (screenCnt < 3)
        {
            return;
        }
        int[] poss = new int[ParamService.Instance.Get_Card_cnt()];
        GameEntity[] entities = new GameEntity[2];
        int[] id1s = new int[2];
        GameEntity[] entities1 = new GameEntity[2];
        int[] id1s1 = new int[2];
        int id1;
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            poss[entity.iD2.value] = id1;
            if (entity.iD2.value == ids[0])
            {
                entities[0] = entity;
                id1s[0] = entity.iD1.value;
            }
            else if(entity.iD2.value == ids[1])
            {
                entities1[0] = entity;
                id1s1[0] = entity.iD1.value;
            }
            else if(entity.iD2.value == ids[2])
            {
                entities1[1] = entity;
                id1s1[1] = entity.iD1.value;
            }
        }
        Memento memento = new Memento
        {
            pos = poss
        };
        g_manger.AddUpdate(step++, memento);
        // The partner slot is the other member of an even/odd pair: 4 pairs with 5, and 5 pairs
        // with 4.
        if(id1s[0] % 2 == 0)
        {
            id1s[1] = id1s[0] + 1;
        }
        else
        {
            id1s[1] = id1s[0] - 1;
        }
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            if(entity.iD1.value == id1s[1])
            {
                entities[1] = entity;
            }
        }
        // The mapping is chosen so each of the first pair lands on a slot of its own parity.
        // Example: the data[0] entity at 4 (partner 5), data[1] at 11 and data[2] at 10 differ in
        // parity, so 4 goes to 10, 5 to 11, 11 to 5 and 10 to 4.
        if((id1s[0] % 2 == 0 && id1s1[0] % 2 ==0)||(id1s[0] % 2 == 1 && id1s1[0] % 2 == 1))
        {
            entities[0].ReplaceID1(id1s1[0]);
            entities[1].ReplaceID1(id1s1[1]);
            entities1[0].ReplaceID1(id1s[0]);
            entities1[1].ReplaceID1(id1s[1]);
        }
        else
        {
            entities[0].ReplaceID1(id1s1[1]);
            entities[1].ReplaceID1(id1s1[0]);
            entities1[0].ReplaceID1(id1s[1]);
            entities1[1].ReplaceID1(id1s[0]);
        }
       
    }

    /// <summary>
    /// data[0] is a signed offset and data[1..cnt] are the iD2 values of the selected group. Every
    /// selected entity moves by the offset, and odd-slot entities in the range it passes over move
    /// by 2*cnt the other way. At most 20 such entities are collected.
    /// </summary>
    void Do_Guo_Zhang(GameEntity t_entity)
    {
        int i;
        int screenCnt = t_entity.iD2.value;
        int[] id_set = t_entity.data.value;
        if(screenCnt < 2)
        {
            return;
        }
        int cnt = screenCnt - 1;
        int j = 0;
        int j1 = 0;
        int[] screenPos = new int[ParamService.Instance.Get_Card_cnt()];
        GameEntity[] entities = new GameEntity[cnt];
        int[] origin_id1s = new int[cnt];
        GameEntity[] entities1 = new GameEntity[20];
        int[] ids1 = new int[20];
        int id1;
        int[] g_id_set = new int[cnt];
        // Strips the offset so g_id_set holds only the selected iD2 values.
        for (i = 0; i < cnt; i++)
        {
            g_id_set[i] = id_set[i + 1];
        }
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            screenPos[entity.iD2.value] = id1;
            // The entities array and origin_id1s are filled in the order the context yields
            // entities, and j counts the matches.
            if (DataOperateService.Instance.check_grp_exist(g_id_set, cnt, entity.iD2.value))
            {
                entities[j] = entity;
                origin_id1s[j] = entity.iD1.value;
                j++;
            }
        }
        Memento memento = new Memento
        {
            pos = screenPos
        };
        g_manger.AddUpdate(step++, memento);
        // The range of displaced slots is bounded using g_id1_max and g_id1_min from
        // DataOperateService.
        int g_id1_max = DataOperateService.Instance.Get_Grp_Max(origin_id1s, cnt);
        int g_id1_min = DataOperateService.Instance.Get_Grp_Min(origin_id1s, cnt);
        // Negative offset: slots offset+min through min-1 are passed over. Example: offset -4, min
        // 10, cnt 2 gives range 6..9, so odd slots 7 and 9 move to 11 and 13, and the group moves
        // down by 4.
        if(id_set[0] < 0)
        {
            int need_min_id = id_set[0] + g_id1_min;
            int need_max_id = g_id1_min - 1;
            j = 0;
            foreach (GameEntity entity in _context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_GUO))
            {
                if(entity.iD1.value >= need_min_id && entity.iD1.value <= need_max_id)
                {
                    if(entity.iD1.value % 2 == 1)
                    {
                        entities1[j] = entity;
                        ids1[j] = entity.iD1.value;
                        j++;
                    }
                }
            }
            // The displaced slots move by twice the group size because only odd slots shift here.
            j1 = 2 * cnt;
            for(i = 0;i < j; i++)
            {
                entities1[i].ReplaceID1(ids1[i] + j1);
            }
            for (i = 0; i < cnt; i++)
            {
                entities[i].ReplaceID1(origin_id1s[i] + id_set[0]);
            }
        }
        else
        {
            // Non-negative offset: slots max+1 through max+offset are passed over, and their odd
            // members move down by 2*cnt.
            int need_max_id = id_set[0] + g_id1_max;
            int need_min_id = g_id1_max + 1;
            j = 0;
            foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
            {
                if (entity.iD1.value >= need_min_id && entity.iD1.value <= need_max_id)
                {
                    if (entity.iD1.value % 2 == 1)
                    {
                        entities1[j] = entity;
                        ids1[j] = entity.iD1.value;
                        j++;
                    }
                }
            }
            j1 = 2 * cnt;
            for (i = 0; i < j; i++)
            {
                entities1[i].ReplaceID1(ids1[i] - j1);
            }
            for (i = 0; i < cnt; i++)
            {
                entities[i].ReplaceID1(origin_id1s[i] + id_set[0]);
            }
        }
    }
    /// <summary>
    /// Same steps as Do_Guo_Zhang, except every slot in the passed-over range is displaced, not
    /// just odd ones, and by cnt rather than 2*cnt; up to 100 are collected.
    /// </summary>
    void Do_Guo_Dong(GameEntity t_entity)
    {
        int i;
        int screenCnt = t_entity.iD2.value;
        int[] id_set = t_entity.data.value;
        if (screenCnt < 2)
        {
            return;
        }
        int cnt = screenCnt - 1;
        int j = 0;
        int[] screenPos = new int[ParamService.Instance.Get_Card_cnt()];
        GameEntity[] entities = new GameEntity[cnt];
        int[] origin_id1s = new int[cnt];
        GameEntity[] entities1 = new GameEntity[100];
        int[] ids1 = new int[100];
        int id1;
        int[] g_id_set = new int[cnt];
        for (i = 0; i < cnt; i++)
        {
            g_id_set[i] = id_set[i + 1];
        }
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            screenPos[entity.iD2.value] = id1;
            if (DataOperateService.Instance.check_grp_exist(g_id_set, cnt, entity.iD2.value))
            {
                entities[j] = entity;
                origin_id1s[j] = entity.iD1.value;
                j++;
            }
        }
        Memento memento = new Memento
        {
            pos = screenPos
        };
        g_manger.AddUpdate(step++, memento);
        int g_id1_max = DataOperateService.Instance.Get_Grp_Max(origin_id1s, cnt);
        int g_id1_min = DataOperateService.Instance.Get_Grp_Min(origin_id1s, cnt);
        // Example: offset -3, min 10, cnt 2 gives range 7..9, which moves to 9..11, while the
        // group moves down by 3.
        if (id_set[0] < 0)//东
        {
            int need_min_id = id_set[0] + g_id1_min;
            int need_max_id = g_id1_min - 1;
            j = 0;
            foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
            {
                if (entity.iD1.value >= need_min_id && entity.iD1.value <= need_max_id)
                {
                    entities1[j] = entity;
                    ids1[j] = entity.iD1.value;
                    j++;
                }
            }
            for (i = 0; i < j; i++)
            {
                entities1[i].ReplaceID1(ids1[i] + cnt);
            }
            for (i = 0; i < cnt; i++)
            {
                entities[i].ReplaceID1(origin_id1s[i] + id_set[0]);
            }
        }
        else//西
        {
            int need_max_id = id_set[0] + g_id1_max;
            int need_min_id = g_id1_max + 1;
            j = 0;
            foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
            {
                if (entity.iD1.value >= need_min_id && entity.iD1.value <= need_max_id)
                {
                    entities1[j] = entity;
                    ids1[j] = entity.iD1.value;
                    j++;
                }
            }
            for (i = 0; i < j; i++)
            {
                entities1[i].ReplaceID1(ids1[i] - cnt);
            }
            for (i = 0; i < cnt; i++)
            {
                entities[i].ReplaceID1(origin_id1s[i] + id_set[0]);
            }
        }
    }
    /// <summary>
    /// Same steps as Do_Guo_Dong, collecting up to 200 displaced entities.
    /// </summary>
    void Do_2_Guo(GameEntity t_entity)
    {
        int i;
        int screenCnt = t_entity.iD2.value;
        int[] id_set = t_entity.data.value;
        if (screenCnt < 2)
        {
            return;
        }
        int cnt = screenCnt - 1;
        int j = 0;
        int[] screenPos = new int[ParamService.Instance.Get_Card_cnt()];
        GameEntity[] entities = new GameEntity[cnt];
        int[] origin_id1s = new int[cnt];
        GameEntity[] entities1 = new GameEntity[200];
        int[] ids1 = new int[200];
        int id1;
        int[] g_id_set = new int[cnt];
        for (i = 0; i < cnt; i++)
        {
            g_id_set[i] = id_set[i + 1];
        }
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            screenPos[entity.iD2.value] = id1;
            if (DataOperateService.Instance.check_grp_exist(g_id_set, cnt, entity.iD2.value))
            {
                entities[j] = entity;
                origin_id1s[j] = entity.iD1.value;
                j++;
            }
        }
        Memento memento = new Memento
        {
            pos = screenPos
        };
        g_manger.AddUpdate(step++, memento);
        int g_id1_max = DataOperateService.Instance.Get_Grp_Max(origin_id1s, cnt);
        int g_id1_min = DataOperateService.Instance.Get_Grp_Min(origin_id1s, cnt);
        if (id_set[0] < 0)//东
        {
            int need_min_id = id_set[0] + g_id1_min;
            int need_max_id = g_id1_min - 1;
            j = 0;
            foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
            {
                if (entity.iD1.value >= need_min_id && entity.iD1.value <= need_max_id)
                {
                    entities1[j] = entity;
                    ids1[j] = entity.iD1.value;
                    j++;
                }
            }
            for (i = 0; i < j; i++)
            {
                entities1[i].ReplaceID1(ids1[i] + cnt);
            }
            for (i = 0; i < cnt; i++)
            {
                entities[i].ReplaceID1(origin_id1s[i] + id_set[0]);
            }
        }
        else//西
        {
            int need_max_id = id_set[0] + g_id1_max;
            int need_min_id = g_id1_max + 1;
            j = 0;
            foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
            {
                if (entity.iD1.value >= need_min_id && entity.iD1.value <= need_max_id)
                {
                    entities1[j] = entity;
                    ids1[j] = entity.iD1.value;
                    j++;
                }
            }
            for (i = 0; i < j; i++)
            {
                entities1[i].ReplaceID1(ids1[i] - cnt);
            }
            for (i = 0; i < cnt; i++)
            {
                entities[i].ReplaceID1(origin_id1s[i] + id_set[0]);
            }
        }
    }
    /// <summary>
    /// Moves every guo entity to the other slot of its even/odd pair. The count of guo entities
    /// must equal Get_Card_cnt, because the loop reads cnt entries of the entities array.
    /// </summary>
    void Do_Up_Down_All(GameEntity t_entity)
    {
        int i;
        int cnt = ParamService.Instance.Get_Card_cnt();
        int[] screenPos = new int[cnt];
        GameEntity[] entities = new GameEntity[cnt];
        int[] id1s = new int[cnt];
        int id1;
        int j = 0;
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            screenPos[entity.iD2.value] = id1;
            entities[j] = entity;
            id1s[j] = entity.iD1.value;
            j++;
        }
        Memento memento = new Memento
        {
            pos = screenPos
        };
        g_manger.AddUpdate(step++, memento);
        // Example: slot 6 becomes 7 and slot 7 becomes 6, so applying the operation twice restores
        // the layout.
        for (i = 0; i < cnt; i++)
        {
            if(id1s[i] % 2 == 0)
            {
                entities[i].ReplaceID1(id1s[i] + 1);
            }
            else
            {
                entities[i].ReplaceID1(id1s[i] - 1);
            }
        }
    }
    /// <summary>
    /// Applies the same pair swap as Do_Up_Down_All, but only to slots in the block chosen by
    /// data[0]. It needs an iD2 count of at least 1.
    /// </summary>
    void Do_Up_Down(GameEntity t_entity)
    {
        int screenCnt = t_entity.iD2.value;
        int[] ids = t_entity.data.value;
        if(screenCnt < 1)
        {
            return;
        }
        int i;
        // The block spans Get_Dir_Cnt(data[0]) slots starting at Get_start_id(data[0]); the loop
        // below expects exactly that many entities inside it.
        int ka_start_id = CardPosService.Instance.Get_start_id(ids[0]);
        int ka_screenCnt = CardPosService.Instance.Get_Dir_Cnt(ids[0]);
        int ka_end_id = ka_start_id + ka_screenCnt - 1;
        int[] screenPos = new int[ParamService.Instance.Get_Card_cnt()];
        GameEntity[] entities = new GameEntity[ka_screenCnt];
        int[] id1s = new int[ka_screenCnt];
        int id1;
        int j = 0;
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            screenPos[entity.iD2.value] = id1;
            if (entity.iD1.value >= ka_start_id && entity.iD1.value <= ka_end_id)
            {
                entities[j] = entity;
                id1s[j] = entity.iD1.value;
                j++;
            }
        }
        Memento memento = new Memento
        {
            pos = screenPos
        };
        g_manger.AddUpdate(step++, memento);
        // Snapshot is recorded before any slot changes.
        for (i = 0; i < ka_screenCnt; i++)
        {
            if (id1s[i] % 2 == 0)
            {
                entities[i].ReplaceID1(id1s[i] + 1);
            }
            else
            {
                entities[i].ReplaceID1(id1s[i] - 1);
            }
        }
    }
    /// <summary>
    /// Reorders one band of slots: data[0] / 2 picks the band and data[0]'s parity picks the
    /// direction. data[1..] name the selected entities, whose odd offsets within the band are
    /// gathered and reinserted as a block. It needs an iD2 count of at least 2.
    /// </summary>
    void Do_Recly_Zhang(GameEntity t_entity)
    {
        int screenCnt = t_entity.iD2.value;
        int[] ids = t_entity.data.value;
        if (screenCnt < 2)
        {
            return;
        }
        int i;
        int[] screenPos = new int[ParamService.Instance.Get_Card_cnt()];
        // Example: data[0] of 5 picks band 2 with the odd-parity (right to left) branch.
        int need_band = ids[0] / 2;
        int need_start_id = CardPosService.Instance.Get_start_id(need_band);
        int need_end_id = CardPosService.Instance.Get_end_id(need_band);
        GameEntity[] entities = new GameEntity[100];
        int[] ids1 = new int[100];
        int[] need_band_ids = new int[100];
        int j = 0;
        int need_cnt = screenCnt - 1;
        int j1 = 0;
        int[] g_id_set = new int[need_cnt];
        for (i = 0; i < need_cnt; i++)
        {
            g_id_set[i] = ids[i + 1];
        }
        int id1;
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            id1 = entity.iD1.value;
            screenPos[entity.iD2.value] = id1;
            if (id1 >= need_start_id && id1 <= need_end_id)
            {
                entities[j] = entity;
                ids1[j] = id1;
                if (DataOperateService.Instance.check_grp_exist(g_id_set, need_cnt, entity.iD2.value))
                {
                    need_band_ids[j1] = entity.iD1.value;
                    j1++;
                }
                j++;
            }
        }
        Memento memento = new Memento
        {
            pos = screenPos
        };
        g_manger.AddUpdate(step++, memento);
        // j is the number of even/odd pairs in the band. ma1 lists the odd offsets 1, 3, 5, ...
        // and ma2 the even offsets 0, 2, 4, ... within the band.
        j = CardPosService.Instance.Get_Screen_Cnt(need_band) / 2;
        int[] ma1 = new int[j];
        int[] ma2 = new int[j];
        int[] ma3 = new int[j];
        int[] new_poss = new int[CardPosService.Instance.Get_Screen_Cnt(need_band)];
        int k = 0;
        int[] ma4 = new int[j];
        int k1 = 0;
        for (i = 0; i < j; i++)
        {
            ma1[i] = 2 * i + 1;
            ma2[i] = 2 * i;
        }
        // l1 is the pair index of the lowest selected slot, counted from the band start.
        int g1 = DataOperateService.Instance.Get_Grp_Max(need_band_ids, need_cnt);
        int g= DataOperateService.Instance.Get_Grp_Min(need_band_ids, need_cnt);
        int l1 = (g- need_start_id) / 2;
        // ma4 fills the even positions of new_poss and ma3 the odd ones. Each entry names the old
        // offset that moves to that position, and each list ends with j entries.
        if (ids[0] % 2 == 0)//从左到右
        {
            j1 = 0;
            if (l1 > 0)
            {
                j1 = l1;
            }
            for (i = 0; i < j1; i++)
            {
                ma3[k++] = ma1[i];
            }
            for (i = l1 + need_cnt; i < j; i++)
            {
                ma3[k++] = ma1[i];
            }
            for (i = j - need_cnt; i < j; i++)
            {
                ma3[k++] = ma2[i];
            }
            for(i = 0; i < need_cnt;i++)
            {
                ma4[k1++] = ma1[l1 + i];
            }
            int t_1_2_cnt = j - need_cnt;
            for (i = 0; i < t_1_2_cnt; i++)
            {
                ma4[k1++] = ma2[i];
            }
        }
        else//从右到左
        {
            // Here the selected odd offsets go to the end of ma4, and the first need_cnt even
            // offsets go to the front of ma3.
            for (i = 0; i < need_cnt; i++)
            {
                ma3[k++] = ma2[i];
            }
            for (i = 0; i < l1; i++)
            {
                ma3[k++] = ma1[i];
            }
            for (i = l1 + need_cnt; i < j; i++)
            {
                ma3[k++] = ma1[i];
            }
            int t_1_2_cnt = j - need_cnt;
            for (i = 0; i < t_1_2_cnt; i++)
            {
                ma4[k1++] = ma2[need_cnt + i];
            }
            for (i = 0; i < need_cnt; i++)
            {
                ma4[k1++] = ma1[l1 + i];
            }
        }
        // Example for the even branch: band of 8, one selected at offset 3 (l1 = 1) gives ma4 =
        // [3,0,2,4], ma3 = [1,5,7,6] and new_poss = [3,1,0,5,2,7,4,6], so old offset 3 moves to 0
        // and old 0 moves to 2.
        int k2 = 0;
        for(i = 0;i < j; i++)
        {
            new_poss[k2++] = ma4[i];
            new_poss[k2++] = ma3[i];
        }
        // Each band entity's new offset is the index of its old offset in new_poss. The band must
        // hold Get_Screen_Cnt(need_band) entities, because that many entries of entities are read.
        for(i = 0; i < CardPosService.Instance.Get_Screen_Cnt(need_band); i++)
        {
            int pos1 = entities[i].iD1.value - need_start_id;
            entities[i].ReplaceID1(Get_new_id(new_poss, k2, pos1) + need_start_id);
        }
    }

    /// <summary>
    /// Undoes the most recent operation. The snapshot for key step - 1 holds the layout from before
    /// that operation, and Back removes it so the key can be reused.
    /// </summary>
    void Do_Back()
    {
        if(step <= 0)
        {
            return;
        }
        step--;
        // Slots are restored by iD2, the fixed index that every memento uses.
        Memento memento = g_manger.Back(step);
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            entity.ReplaceID1(memento.pos[entity.iD2.value]);
        }
    }
    /// <summary>
    /// Restores the snapshot under key 0, the layout from before the first recorded operation, then
    /// drops all remaining history.
    /// </summary>
    void Do_Reset()
    {
        if(step <= 0)
        {
            return;
        }
        step = 0;
        Memento memento = g_manger.Back(step);
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            entity.ReplaceID1(memento.pos[entity.iD2.value]);
        }
        g_manger.Clear();
    }
    /// <summary>
    /// Commits the session. For each desk card it finds the guo entity's final slot, converts it to
    /// a screen direction and index, flags the card with isCardSort and reports the new positions
    /// to CardPosService.
    /// </summary>
    void Do_Guo_OK()
    {
        int all_cnt = ParamService.Instance.Get_Card_cnt();
        int[] screenPos = new int[all_cnt];
        int id1;
        int deg,id1_1;
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_GUO))
        {
            // screenPos maps each guo entity's fixed iD2 to its current iD1.
            screenPos[entity.iD2.value] = entity.iD1.value;
        }
        int[] new_deg = new int[ParamService.Instance.Get_Card_cnt()];
        int[] new_id1 = new int[ParamService.Instance.Get_Card_cnt()];
        foreach (GameEntity entity in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {
            // Get_GUO_id1 is called with the same card fields used in GUO_WAIT, so it yields the
            // iD2 of this card's guo entity.
            id1 = CardPosService.Instance.Get_GUO_id1(entity.screenDir.value, entity.iD1.value);
            deg = CardPosService.Instance.Get_Guo_Dir(screenPos[id1]);
            id1_1 = CardPosService.Instance.Get_Guo_ADir_idx(screenPos[id1]);
            entity.isCardSort = true;
            entity.ReplaceScreenDir(deg);
            entity.ReplaceID1(id1_1);
            new_deg[entity.iD2.value] = deg;
            new_id1[entity.iD2.value] = id1_1;
        }
        // new_deg and new_id1 are indexed by the card's own iD2, not by the guo slot.
        CardPosService.Instance.Back_Card_Pos(new_deg, new_id1, all_cnt);
        // Switching to GUO_FINISH starts the teardown, which waits for the isCardSort flags to
        // clear.
        _context.ReplaceState(ConstData.GAME_STATE_GUO_FINISH);
    }

    /// <summary>
    /// Returns the index of the first entry in id_set[0..cnt-1] that equals id1; when there is no
    /// match it returns 0.
    /// </summary>
    int Get_new_id(int[] id_set,int cnt,int id1)
    {
        for(int i = 0;i < cnt; i++)
        {
            if(id_set[i] == id1)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// One snapshot: pos[iD2] is the guo entity's iD1 at the moment of recording.
    /// </summary>
    private class Memento
    {
        public int[] pos;
    }

    /// <summary>
    /// Undo history keyed by step number.
    /// </summary>
    private class Manager
    {
        readonly Dictionary<int, Memento> historyMap = new Dictionary<int, Memento>();

        
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each step key must be free; Back and Clear
        /// remove keys before they are reused.
        /// </summary>
        public void AddUpdate(int step, Memento t_memento)
        {
            historyMap.Add(step, t_memento);
        }

        /// <summary>
        /// Returns and removes the snapshot for the given step, or returns null when none is
        /// stored.
        /// </summary>
        public Memento Back(int step)
        {
            Memento ret;
            if (historyMap.TryGetValue(step, out ret))
            {
                historyMap.Remove(step);
                return ret;
            }
            return null;
        }
        public int Get_Step_Cnt()
        {
            return historyMap.Count;
        }
        public void Clear()
        {
            historyMap.Clear();
        }
    }
}
