/*
 * Turns each input entity (a board click carrying x, y or a keyed shortcut carrying an ID) into
 * selections and game-state changes. As an Entitas reactive system it collects entities that gain
 * Input, takes the single one from the batch, and either handles it as a shortcut or dispatches on
 * the game context's current state to one handler. Most handlers look for the card or message
 * entity whose grid position equals (input.x, input.y), set its isSel flag, often call an
 * EntityService backup method, and replace the game state so other systems act on the selection.
 * Several handlers first copy the current state into the first entity holding a state1 component.
 * Input entities are destroyed after dispatch, and Cleanup destroys any that are left.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Reacts to Input being added on game entities and runs at most one handler per batch; as an
/// ICleanupSystem it also clears leftover input entities each cycle.
/// </summary>
public class InputSystem : ReactiveSystem<GameEntity>, ICleanupSystem
{
    /// <summary>
    /// Holds the game context, whose unique state, curPlayer and speciaKey components steer every
    /// handler below.
    /// </summary>
    private readonly Contexts _contexts;
    /// <summary>
    /// Group of every entity that currently has Input; Cleanup reads it.
    /// </summary>
    private readonly IGroup<GameEntity> _input;

    public InputSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
        _input = contexts.game.GetGroup(GameMatcher.Input);
    }

    /// <summary>
    /// Fires when Input is added to an entity, which is the collector's default event.
    /// </summary>
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Input);
    }

    /// <summary>
    /// Drops entities that lost Input between being collected and this Execute.
    /// </summary>
    protected override bool Filter(GameEntity entity)
    {
        return entity.hasInput;
    }

    /// <summary>
    /// Dispatches one input: entities with an ID are shortcut keys and skip the state switch; all
    /// others are routed by the current game state. States with no case ignore the click, but the
    /// entity is still destroyed at the end.
    /// </summary>
    protected override void Execute(List<GameEntity> entities)
    {
        GameEntity inputEntity = entities.SingleEntity();
        InputComponent input = inputEntity.input;

        // Shortcut path: ID 5 goes to the middle-button handler, any other ID to the shortcut
        // table. Both branches return before the Destroy at the end, so Cleanup is what removes
        // these entities.
        if (inputEntity.hasID)
        {
            if (inputEntity.iD.value == 5)
            {
                Do_Mouse_Middle(input);
                return;
            }
            Do_Shortcut_Msg(inputEntity);
            return;
        }

        switch (_contexts.game.state.value)
        {
            case ConstData.GAME_STATE_SELECT_ZHU:
                {
                    Do_select_zhu(input);
                }
                break;
            case ConstData.GAME_STATE_ZHU:
                {
                    do_start_hand(input);
                }
                break;
            case ConstData.GAME_STATE_ANY_ZHUA:
                {
                    do_any_zhua(input);
                }
                break;
            case ConstData.GAME_STATE_HEAD2_POS:
                {
                    do_start_head2_hand(input);
                }
                break;
            case ConstData.GAME_STATE_TOUCH:
            // GANG_OUT clicks share the normal play handler with TOUCH.
            case ConstData.GAME_STATE_GANG_OUT:
                {
                    do_out(input);
                }
                break;
            case ConstData.GAME_STATE_OUT_MSG:
                {
                    Do_Msg(input);
                }
                break;
            case ConstData.GAME_STATE_TOUCH_MSG:
                {
                    Do_Touch_Msg(input);
                }
                break;
            case ConstData.GAME_STATE_PENG_AFTER_GANG_WAIT:
                {
                    Do_Peng_Ater_Gang(input);
                }
                break;
            case ConstData.GAME_STATE_TOUCH_GANG_SEL:
            // Both gang-selection states use one handler, which reads the state again to pick
            // where to go next.
            case ConstData.GAME_STATE_PENG_AFTER_GANG_SEL:
                {
                    Do_Touch_Gang_Sel(input);
                }
                break;
            case ConstData.GAME_STATE_PENG_OUT_WAIT:
                {
                    Do_Peng_Out(input);
                }
                break;
            case ConstData.GAME_STATE_EAT_SEL_WAIT:
                {
                    Do_Chi_Sel(input);
                }
                break;
            case ConstData.GAME_STATE_ANY_TOUCH_WAIT:
                {
                    Do_Any_Gang(input);
                }
                break;
            case ConstData.GAME_STATE_DESK_CHANGE:
                {
                    Do_Desk_Change_Finish(input);
                }
                break;
        }
        // Removes the handled input so it cannot be collected again.
        inputEntity.Destroy();
    }

    /// <summary>
    /// Destroys every entity still holding Input, including shortcut inputs that returned early
    /// from Execute. It fills the shared buffer rather than allocating a new array each cycle.
    /// </summary>
    public void Cleanup()
    {
        foreach (var e in _input.GetEntities(_inputBuffer))
        {
            e.Destroy();
        }
    }


    /// <summary>
    /// Reused list that IGroup.GetEntities fills in Cleanup.
    /// </summary>
    private readonly List<GameEntity> _inputBuffer = new List<GameEntity>();


    /// <summary>
    /// Selection step for SELECT_ZHU entities: clicking one keeps it, marks the rest isDestroyed
    /// and moves to GAME_STATE_ZHU. A click that hits none of them keeps the state and is passed to
    /// the desk-card Do_Ma overload. Example: with three such entities where the second sits at the
    /// click, index 1 is kept with isSel, and indexes 0 and 2 lose isSel and get isDestroyed.
    /// </summary>
    private void Do_select_zhu(InputComponent input)
    {
        // The fixed array holds up to ten matching entities.
        GameEntity[] zhu_card = new GameEntity[10];
        int zhu_card_num = 0;
        // Stays -1 unless one entity lies at the clicked cell.
        int sel_card_idx = -1;

        foreach (GameEntity e in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_SELECT_ZHU))
        {           // card_type == 1 is zhuang
            if (e.hasPosition && e.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                sel_card_idx = zhu_card_num;
            }
            zhu_card[zhu_card_num++] = e;
        }
        if (sel_card_idx >= 0)
        {
            for (int i1 = 0; i1 < zhu_card_num; i1++)
            {
                if (i1 == sel_card_idx)
                {
                    zhu_card[i1].isSel = true;
                }
                else
                {
                    zhu_card[i1].isSel = false;
                    zhu_card[i1].isDestroyed = true;
                }
            }
            _contexts.game.ReplaceState(ConstData.GAME_STATE_ZHU);
        }
        else
        {
            _contexts.game.ReplaceState(ConstData.GAME_STATE_SELECT_ZHU);
            Do_Ma(input);
        }
    }
    /// <summary>
    /// Sets START_WAIT before scanning, so the state moves on even if no desk card lies at the
    /// click. Every desk card at that cell is marked selected.
    /// </summary>
    private void do_start_hand(InputComponent input)
    {
        _contexts.game.ReplaceState(ConstData.GAME_STATE_START_WAIT);
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {        // FA player
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                t_entity.isSel = true;
            }
        }
    }

    /// <summary>
    /// Marks the desk card or cards at the click, then replaces the state with the value it already
    /// has, which still counts as a replacement for any reactive system watching state.
    /// </summary>
    private void do_any_zhua(InputComponent input)
    {
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {        // FA player
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                t_entity.isSel = true;
            }
        }
        _contexts.game.ReplaceState(ConstData.GAME_STATE_ANY_ZHUA);
    }
    /// <summary>
    /// Same as do_start_hand but moves to HEAD2_START; the state changes even when nothing is hit.
    /// </summary>
    private void do_start_head2_hand(InputComponent input)
    {
        _contexts.game.ReplaceState(ConstData.GAME_STATE_HEAD2_START);
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {        // FA player
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                t_entity.isSel = true;
            }
        }
    }
    /// <summary>
    /// Main play click. Cards are scanned in order and the first one that handles the click ends
    /// the scan. A card owned by 3 + current player id or 7 + current player id at the click is
    /// selected, Out_Backup is taken and the state becomes OUT_WAIT. A desk card goes to Do_Change
    /// when speciaKey is 1 and to Do_Ma otherwise, and a card owned by OWNER_GAME_MA goes to
    /// Do_Clear_Ma.
    /// </summary>
    private void do_out(InputComponent input)
    {
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && (e.type.value == ConstData.TYPE_CARD)))
        {        // FA player
            if (t_entity.hasPosition)
            {
                if (t_entity.cardOwner.value == (3 + _contexts.game.curPlayer.player_id))
                {
                    // Cards of the player's groups that are not under the click are skipped so the
                    // scan can go on to later cards.
                    if (!t_entity.position.value.Equals(new IntVector2(input.x, input.y))) continue;
                    t_entity.isSel = true;
                    EntityService.singleton.Out_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_OUT_WAIT);
                    break;
                }
                else if (t_entity.cardOwner.value == (7 + _contexts.game.curPlayer.player_id))
                {     // BA_Sing
                    if (!t_entity.position.value.Equals(new IntVector2(input.x, input.y))) continue;
                    t_entity.isSel = true;
                    EntityService.singleton.Out_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_OUT_WAIT);
                    break;
                }
                else if (t_entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
                {     // FA player
                    if (_contexts.game.speciaKey.value == 1)
                    {
                        if (Do_Change(t_entity, input)) break;
                    }
                    else
                        if (Do_Ma(t_entity, input)) break;
                }
                else if (t_entity.cardOwner.value == ConstData.OWNER_GAME_MA)
                {
                    if (Do_Clear_Ma(t_entity, input)) break;
                }
            }
        }
    }
    /// <summary>
    /// Handles a click while messages are offered after a discard. A click on a message entity
    /// selects it, unless Get_Blood_Hu is 0 and Check_Hu_Msg accepts that message's iD and iD1, in
    /// which case nothing is selected. A click that misses every message can still select a message
    /// through check_gang_pon, if it lands on one of the matching cards in that message player's
    /// hand.
    /// </summary>
    private void Do_Msg(InputComponent input)
    {
        // Takes the iD of the first card owned by OWNER_GAME_OUT_MSG and stays 0 if there is none.
        int out_card = 0;
        foreach (GameEntity e1 in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_OUT_MSG))
        {
            out_card = e1.iD.value;
            break;
        }

        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_MSG))
        {        // CARD_MSG card
            if (t_entity.hasPosition)
            {
                if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                {
                    if (ParamService.Instance.Get_Blood_Hu() == 0 && EntityService.singleton.Check_Hu_Msg(t_entity.iD.value, t_entity.iD1.value)) return;     // 血流才能没人点
                    t_entity.isSel = true;
                    EntityService.singleton.Msg_Backup();
                    break;
                }
                else if (check_gang_pon(input, t_entity.iD.value, t_entity.iD1.value, out_card))
                {
                    t_entity.isSel = true;
                    EntityService.singleton.Msg_Backup();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Decides whether clicking a hand card chooses message 1 or 2 for the discarded card. It needs
    /// at least two cards with out_card's iD in the group owned by 3 + player, and the click must
    /// be on one of them. With exactly two, both ids are accepted; with three or more, only msg_id
    /// 2 is. Example: out_card 5 and three 5s in hand, clicking one of them gives true for 2 and
    /// false for 1.
    /// </summary>
    private bool check_gang_pon(InputComponent input, int msg_id, int player, int out_card)
    {
        if (msg_id != 2 && msg_id != 1) return false;
        // When either option returns 1, out_card values of 34 and above are matched by range
        // instead of exact iD.
        if (ParamService.Instance.check_hua_peng() == 1 || ParamService.Instance.Get_Cai_Hua_Replace() == 1)
        {
            if (out_card >= 34)
                return check_hua_gang_pon(input, msg_id, player, out_card);
        }
        GameEntity[] same_card = new GameEntity[10];
        int same_cnt = 0;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + player)))
        {        // p player
            if (t_entity.iD.value == out_card)
                same_card[same_cnt++] = t_entity;
        }
        if (same_cnt < 2) return false;
        bool is_find = false;
        for (int i = 0; i < same_cnt; i++)
        {
            if (same_card[i].position.value.Equals(new IntVector2(input.x, input.y)))
            {
                is_find = true;
                break;
            }
        }
        if (!is_find) return false;
        if (same_cnt > 2)
        {       // 巩
            if (msg_id == 2) return true;
            return false;
        }
        return true;                        // 碰
    }
    /// <summary>
    /// Range version of check_gang_pon: any card with iD in 34..37 counts as matching, or in 38..41
    /// when out_card is 38 or more. Example: out_card 39 gives the range 38..41, so holding 38 and
    /// 41 counts as two matches. The count, click and msg_id rules then run as in check_gang_pon.
    /// </summary>
    private bool check_hua_gang_pon(InputComponent input, int msg_id, int player, int out_card)
    {
        GameEntity[] same_card = new GameEntity[10];
        int same_cnt = 0;
        int same_begin = 34;
        int same_end = 37;
        if (out_card >= 38)
        {
            same_begin = 38;
            same_end = 41;
        }
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + player)))
        {        // p player
            if ((t_entity.iD.value >= same_begin) && (t_entity.iD.value <= same_end))
                same_card[same_cnt++] = t_entity;
        }
        if (same_cnt < 2) return false;
        bool is_find = false;
        for (int i = 0; i < same_cnt; i++)
        {
            if (same_card[i].position.value.Equals(new IntVector2(input.x, input.y)))
            {
                is_find = true;
                break;
            }
        }
        if (!is_find) return false;
        if (same_cnt > 2)
        {       // 巩
            if (msg_id == 2) return true;
            return false;
        }
        return true;                        // 碰
    }
    /// <summary>
    /// Handles a click after the current player draws. A hit on a message entity takes priority: it
    /// is selected, Msg_Backup is taken and the state becomes TOUCH_MSG. Otherwise cards are
    /// checked like do_out, except that own cards take Msg_Out_Backup and lead to TOUCH_SELF_MSG,
    /// and desk cards always go to Do_Ma whatever speciaKey holds.
    /// </summary>
    private void Do_Touch_Msg(InputComponent input)
    {
        bool touch_msg = false;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_MSG))
        {        // FAs player
            if (t_entity.hasPosition)
            {
                if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                {
                    t_entity.isSel = true;
                    touch_msg = true;
                    EntityService.singleton.Msg_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_TOUCH_MSG);
                    break;
                }
            }
        }
        // Stops here so a message click is never also read as a card click.
        if (touch_msg) return;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD))
        {        // FA player
            if (t_entity.hasPosition)
            {
                if (t_entity.cardOwner.value == (3 + _contexts.game.curPlayer.player_id))
                {
                    if (!t_entity.position.value.Equals(new IntVector2(input.x, input.y))) continue;
                    t_entity.isSel = true;
                    EntityService.singleton.Msg_Out_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_TOUCH_SELF_MSG);
                    break;
                }
                else if (t_entity.cardOwner.value == (7 + _contexts.game.curPlayer.player_id))
                {     // BA_Sing
                    if (!t_entity.position.value.Equals(new IntVector2(input.x, input.y))) continue;
                    t_entity.isSel = true;
                    EntityService.singleton.Msg_Out_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_TOUCH_SELF_MSG);
                    break;
                }
                else if (t_entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
                {     // FA player
                    if (Do_Ma(t_entity, input)) break;
                }
                else if (t_entity.cardOwner.value == ConstData.OWNER_GAME_MA)
                {
                    if (Do_Clear_Ma(t_entity, input)) break;
                }
            }
        }
    }
    /// <summary>
    /// A message hit selects it and leads to PENG_AFTER_GANG. Otherwise a card owned by 3 + current
    /// player id at the click is selected with Msg_Out_Backup and leads to PENG_AFTER_OUT.
    /// </summary>
    private void Do_Peng_Ater_Gang(InputComponent input)
    {   // 碰后马上报杠、抢杠胡、自风碰直接杠
        bool touch_msg = false;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_MSG))
        {        // FA s player
            if (t_entity.hasPosition)
            {
                if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                {
                    t_entity.isSel = true;
                    touch_msg = true;
                    EntityService.singleton.Msg_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_PENG_AFTER_GANG);
                    break;
                }
            }
        }
        if (touch_msg) return;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD)) {      // FA player
            if (t_entity.hasPosition && t_entity.cardOwner.value == (3 + _contexts.game.curPlayer.player_id))            {
                if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                {
                    t_entity.isSel = true;
                    EntityService.singleton.Msg_Out_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_PENG_AFTER_OUT);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Only cards of the current player's 3 + id and 7 + id groups that have OpenCardDisp count,
    /// and only when its state is 5. A click on any other card does nothing. The next state depends
    /// on which of the two selection states was active: TOUCH_GANG_SEL returns to TOUCH_MSG, and
    /// the other goes to PENG_AFTER_GANG.
    /// </summary>
    private void Do_Touch_Gang_Sel(InputComponent input)
    {   // 碰出现杠时选择杠
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD &&  (e.cardOwner.value == (3 + _contexts.game.curPlayer.player_id) || e.cardOwner.value == (7 + _contexts.game.curPlayer.player_id))))
        {      // FA player
            if (t_entity.hasPosition && t_entity.hasOpenCardDisp)
            {
                if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                {
                    if (t_entity.openCardDisp.state == 5)
                    {    // 只能杠
                        t_entity.isSel = true;
                        EntityService.singleton.Msg_Backup();
                        if (_contexts.game.state.value == ConstData.GAME_STATE_TOUCH_GANG_SEL)
                        {
                            _contexts.game.ReplaceState(ConstData.GAME_STATE_TOUCH_MSG);
                        } else
                            _contexts.game.ReplaceState(ConstData.GAME_STATE_PENG_AFTER_GANG);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Maps shortcut IDs to message ids and selects the first message entity with that id, taking
    /// Msg_Backup without changing the state. In OUT_MSG, IDs 0, 1 and 2 map to themselves and 3
    /// maps to 4. In TOUCH_MSG, 2 maps to 2 and 3 maps to 5. Other IDs, other states, or no message
    /// with the mapped id do nothing.
    /// </summary>
    private void Do_Shortcut_Msg(GameEntity inputEntity)
    {
        int msg_id;
        if (_contexts.game.state.value == ConstData.GAME_STATE_OUT_MSG)
        {
            if (inputEntity.iD.value == 0)
            {
                msg_id = 0;
            }
            else if (inputEntity.iD.value == 1)
            {
                msg_id = 1;
            }
            else if (inputEntity.iD.value == 2)
            {
                msg_id = 2;
            }
            else if (inputEntity.iD.value == 3)
            {
                msg_id = 4;
            }
            else return;
            // The loop is used only to reach the first match, hence the return inside it.
            foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_MSG && e.iD.value == msg_id))
            {        // CARD_MSG card
                t_entity.isSel = true;
                EntityService.singleton.Msg_Backup();
                return;
            }
        }
        else if (_contexts.game.state.value == ConstData.GAME_STATE_TOUCH_MSG)
        {
            if (inputEntity.iD.value == 2)
            {
                msg_id = 2;
            }
            else if (inputEntity.iD.value == 3)
            {
                msg_id = 5;
            }
            else return;
            foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_MSG && e.iD.value == msg_id))
            {        // CARD_MSG card
                t_entity.isSel = true;
                EntityService.singleton.Msg_Backup();
                return;
            }
        }
    }
    /// <summary>
    /// Works only in the TOUCH state, on a card owned between OWNER_GAME_PLAYER_1 and
    /// OWNER_GAME_PLAYER_4 at the click. If check_valid_id accepts the card's iD, it is replaced by
    /// update_id's result and isUID is set. The first such card ends the search.
    /// </summary>
    private void Do_Mouse_Middle(InputComponent input)
    {
        if (_contexts.game.state.value == ConstData.GAME_STATE_TOUCH)
        {
            foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && (e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4)))
            {
                if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                {
                    if (check_valid_id(t_entity.iD.value))
                    {
                        int new_id  = update_id(t_entity.iD.value);
                        t_entity.ReplaceID(new_id);
                        t_entity.isUID = true;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Selects the current player's 3 + id card under the click, takes Out_Backup and moves to
    /// PENG_OUT.
    /// </summary>
    private void Do_Peng_Out(InputComponent input)
    {
        int player_id = _contexts.game.curPlayer.player_id;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + player_id)))
        {
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                t_entity.isSel = true;
                EntityService.singleton.Out_Backup();
                _contexts.game.ReplaceState(ConstData.GAME_STATE_PENG_OUT);
                break;
            }
        }
    }
    /// <summary>
    /// Runs two scans in sequence, and the break in the first one does not skip the second. A card
    /// in the 24 + player id group at the click is selected and leads to EAT_SEL. A hand card at
    /// the click leads to EAT_SEL when check_eat_card_sel accepts its iD, but this path does not
    /// set isSel itself.
    /// </summary>
    private void Do_Chi_Sel(InputComponent input)
    {
        int player_id = _contexts.game.curPlayer.player_id;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (24 + player_id)))
        {     // container is sel
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                t_entity.isSel = true;
                EntityService.singleton.Eat_Sel_Backup();
                _contexts.game.ReplaceState(ConstData.GAME_STATE_EAT_SEL);
                break;
            }
        }
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + player_id)))
        {        // FA player
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                if (EntityService.singleton.check_eat_card_sel(t_entity.iD.value, player_id))
                {
                    EntityService.singleton.Eat_Sel_Backup();
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_EAT_SEL);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Click fallback when no card was chosen in the select step, and does nothing when Get_Head2,
    /// Get_Any_Zhua or Get_Zhu14X13_Zhua return 1. Desk cards at the click are checked first and
    /// lead to MA. Only if none matched are OWNER_GAME_MA cards checked, leading to CLEAR_MA_WAIT.
    /// Either way, the current state is first copied into state1.
    /// </summary>
    private void Do_Ma(InputComponent input)
    {
        bool is_send = false;
        if (ParamService.Instance.Get_Head2() == 1) return;
        if (ParamService.Instance.Get_Any_Zhua() == 1) return;
        if (ParamService.Instance.Get_Zhu14X13_Zhua() == 1) return;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {        // FA player
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                t_entity.isSel = true;
                is_send = true;
            }
        }
        if (is_send)
        {
            // Writes into the first entity that has state1 and stops there; if none has one,
            // nothing is stored.
            foreach (GameEntity e in _contexts.game.GetEntities().Where(e => e.hasState1))
            {
                e.state1.value = _contexts.game.state.value;
                break;
            }
            _contexts.game.ReplaceState(ConstData.GAME_STATE_MA);
            return;
        }
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_MA))
        {        // FA player
            if (t_entity.hasPosition && t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
            {
                t_entity.isSel = true;
                is_send = true;
            }
        }
        if (is_send)
        {
            foreach (GameEntity e in _contexts.game.GetEntities().Where(e => e.hasState1))
            {
                e.state1.value = _contexts.game.state.value;
                break;
            }
            _contexts.game.ReplaceState(ConstData.GAME_STATE_CLEAR_MA_WAIT);
            return;
        }
    }
    /// <summary>
    /// Single-card check used inside the do_out and Do_Touch_Msg scans. It returns true only when
    /// this desk card is under the click, after selecting it, saving the state into state1 and
    /// moving to OUT_MA. A false result lets the caller keep scanning.
    /// </summary>
    private bool Do_Ma(GameEntity t_entity, InputComponent input)
    {
        if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
        {
            t_entity.isSel = true;
            foreach (GameEntity e in _contexts.game.GetEntities().Where(e => e.hasState1))
            {
                e.state1.value = _contexts.game.state.value;
                break;
            }
            _contexts.game.ReplaceState(ConstData.GAME_STATE_OUT_MA);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Used when speciaKey is 1. The clicked desk card is selected, the state is saved and
    /// DESK_CHANGE is entered, which makes the next click go to Do_Desk_Change_Finish. iD1 is
    /// replaced with its own value, which Entitas still reports as a replacement to any system
    /// watching ID1.
    /// </summary>
    private bool Do_Change(GameEntity t_entity, InputComponent input)
    {
        if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
        {
            t_entity.isSel = true;
            t_entity.ReplaceID1(t_entity.iD1.value);
            foreach (GameEntity e in _contexts.game.GetEntities().Where(e => e.hasState1))
            {
                e.state1.value = _contexts.game.state.value;
                break;
            }
            _contexts.game.ReplaceState(ConstData.GAME_STATE_DESK_CHANGE);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Finishes a desk swap. It finds the desk card at the click, then swaps screenDir and iD1
    /// between that card and each other desk card still marked isSel. Each swapped card loses
    /// isSel, both are flagged isCardSort, and the state becomes DESK_CHANGE_FINISH. Example:
    /// selected card A (dir 1, iD1 7) and clicked card B (dir 3, iD1 9) end with A at 3/9 and B at
    /// 1/7. Clicking empty space or the selected card itself leaves the state at DESK_CHANGE.
    /// </summary>
    private void Do_Desk_Change_Finish(InputComponent input)
    {
        GameEntity one=null;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD))
        {        // FA player
            if (t_entity.hasPosition)
            {
                if (t_entity.cardOwner.value == ConstData.OWNER_GAME_DESK )
                {
                    if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                    {
                        one = t_entity;
                        break;
                    }
                }
            }
        }
        if (one == null) return;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD))
        {        // FA player
            if (t_entity.hasPosition)
            {
                if ( t_entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
                {
                    if (t_entity.isSel && t_entity!=one)
                    {
                        // The values are saved first because the first two Replace calls overwrite
                        // t_entity before they are given to one.
                        int dir = t_entity.screenDir.value;
                        int id = t_entity.iD1.value;
                        t_entity.ReplaceScreenDir(one.screenDir.value);
                        t_entity.ReplaceID1(one.iD1.value);
                        one.ReplaceScreenDir( dir );
                        one.ReplaceID1( id );
                        t_entity.isSel = false;
                        t_entity.isCardSort = true;
                        one.isCardSort = true;
                        _contexts.game.ReplaceState(ConstData.GAME_STATE_DESK_CHANGE_FINISH);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Like the single-card Do_Ma, but for OWNER_GAME_MA cards, and it moves to CLEAR_OUT_MA_WAIT.
    /// </summary>
    private bool Do_Clear_Ma(GameEntity t_entity, InputComponent input)
    {
        if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
        {
            t_entity.isSel = true;
            foreach (GameEntity e in _contexts.game.GetEntities().Where(e => e.hasState1))
            {
                e.state1.value = _contexts.game.state.value;
                break;
            }
            _contexts.game.ReplaceState(ConstData.GAME_STATE_CLEAR_OUT_MA_WAIT);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Takes Out_Backup before marking the clicked desk card selected, then enters ANY_TOUCH; only
    /// the first desk card at the cell is taken.
    /// </summary>
    private void Do_Any_Gang(InputComponent input)
    {
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {        // FA player
            if (t_entity.hasPosition)
            {
                if (t_entity.position.value.Equals(new IntVector2(input.x, input.y)))
                {
                    EntityService.singleton.Out_Backup();
                    t_entity.isSel = true;
                    _contexts.game.ReplaceState(ConstData.GAME_STATE_ANY_TOUCH);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Accepts exactly the iDs that update_id changes: 0 to 2, 12, 13, 21, 22, 23 and 26.
    /// </summary>
    private bool check_valid_id( int id )
    {
        if((id >= 0) && (id <= 2)  )
            return true;

        if ((id == 12) || (id == 13))
            return true;
        if ((id == 21) || (id == 22))
            return true;
        if ((id == 23) || (id == 26))
            return true;

        return false;
    }
    /// <summary>
    /// Cycles 0 to 1 to 2 and back to 0, and swaps the pairs 12 and 13, 21 and 22, and 23 and 26.
    /// Example: 2 becomes 0 and 26 becomes 23. Any other id comes back unchanged.
    /// </summary>
    private int update_id(int id)
    {
        int card_id = id;
        // The id < 2 branch also covers negative ids, but check_valid_id keeps those from reaching
        // this method.
        if (id == 2) card_id = 0;
        else if (id < 2) card_id = id + 1;

        if (id == 23) card_id = 26;
        else if (id == 26) card_id = 23;

        if (id == 21) card_id = 22;
        else if (id == 22) card_id = 21;

        if (id == 12) card_id = 13;
        else if (id == 13) card_id = 12;

        return card_id;
    }
    /// <summary>
    /// Counts the current player's 3 + id cards whose iD equals the argument; returns 0 if there
    /// are none.
    /// </summary>
    private int get_hand_cnt(int id)
    {
        int idx = 0;
        foreach (GameEntity t_entity in _contexts.game.GetEntities().Where(e => (e.hasType) && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + _contexts.game.curPlayer.player_id)))
        {        // FA player
            if( t_entity.iD.value == id)
            {
                idx++;
            }
        }
        return idx;
    }
}
