/*
 * Rotates every desk card's screen direction one step each time the state becomes rotate-wait,
 * then polls while the state is rotate. A wait run turns each desk card, passes the new directions
 * and ID1 values to CardPosService, and shifts the four-slot screen-direction table by one. It
 * then rebuilds the select-zhu markers, leaving out directions held by the queue positions in
 * three- or two-player games. Later rotate runs re-replace the state until no desk card is flagged
 * for sorting, then switch to the select-zhu state.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using DG.Tweening;
using UnityEngine;

public class RotateSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _contexts;

    public RotateSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_ROTATE_WAIT
            || entity.state.value == ConstData.GAME_STATE_ROTATE;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // Re-replacing the state with the same value fires the State collector again, so this
        // branch repeats on later cycles until every desk card has cleared isCardSort.
        if(_context.state.value == ConstData.GAME_STATE_ROTATE)
        {
            foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                if (card.isCardSort)
                {
                    _context.ReplaceState( ConstData.GAME_STATE_ROTATE);
                    return;
                }
            }
            _context.ReplaceState( ConstData.GAME_STATE_SELECT_ZHU);

            return;
        }

        int i, j;
        int n = ParamService.Instance.Get_Card_cnt();
        int[] screen = new int[n];
        int[] des_id = new int[n];
        foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
        {
            // Direction wraps within 0..3: a card at 3 goes to 0, and a card at 1 goes to 2. Both
            // arrays are indexed by iD2, so each desk card's iD2 must be below the card count.
            i = card.screenDir.value;
            i = i + 1;
            if (i > 3)
            {
                i = 0;
            }
            card.ReplaceScreenDir( i);
            card.isCardSort = true;
            j = card.iD1.value;
            card.ReplaceID1( j);

            screen[card.iD2.value] = i;
            des_id[card.iD2.value] = j;
        }
        CardPosService.Instance.Back_Card_Pos(screen, des_id, n);

        int[] t_screen = CardPosService.Instance.Get_Screen_Dir();
        int[] screen_dir = new int[4];
        int n2 = 0;
        // Shifts the table right by one with wrap-around, because slot 0 reads slot 3: {a, b, c,
        // d} becomes {d, a, b, c}.
        for (int k = 0; k < 4; k++)
        {
            n2 = k - 1;
            if (n2 < 0)
            {
                n2 = 3;
            }
            screen_dir[k] = t_screen[n2];
        }
        CardPosService.Instance.Update_Screen_Dir(screen_dir);

        _context.ReplaceState( ConstData.GAME_STATE_ROTATE);

        foreach (var zhu in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_SELECT_ZHU))
        {
            zhu.isDestroyed = true;
        }

        // For any player count other than 3 or 2, pos_cnt stays 0, so no direction is excluded and
        // all four markers are created.
        int[] qu_pos = new int[2];
        int pos_cnt = 0;
        int cur_player = ParamService.Instance.Get_Player_Cnt();
        if (cur_player == 3)
        {
            qu_pos[0] = ParamService.Instance.Get_Player3_Que();
            pos_cnt = 1;
        }
        else if (cur_player == 2)
        {
            int[] t = ParamService.Instance.Get_Player2_Que();
            pos_cnt = 2;
            qu_pos[0] = t[0];
            qu_pos[1] = t[1];
        }

        var state1_card = _context.CreateEntity();
        state1_card.AddType(ConstData.TYPE_SELECT_ZHU);
        state1_card.AddAsset("select_zhuang");

        for (i = 0; i < 4; i++)
        {
            int nscreen = CardPosService.Instance.Get_Screen_Dir(i);
            if (!DataOperateService.Instance.check_grp_exist(qu_pos, pos_cnt, nscreen))
            {
                var zhu_id = _context.CreateEntity();
                zhu_id.AddID( i);
                zhu_id.AddPosition( Get_dir_pos(i));
                zhu_id.isInteractive = true;
                zhu_id.AddType(ConstData.TYPE_SELECT_ZHU);
                zhu_id.AddAsset("zhu");          
            }
        }
    }

    /// <summary>
    /// Maps directions 0 to 3 to fixed marker positions; any out-of-range direction falls back to
    /// the direction 0 position.
    /// </summary>
    private IntVector2 Get_dir_pos(int dir)
    {
        switch (dir)
            {
            case 0:
                return new IntVector2(0.38f, -1.34f);
            case 1:
                return new IntVector2(1.86f, -0.22f);
            case 2:
                return new IntVector2(0.38f, 0.9f);
            case 3:
                return new IntVector2(-1.1f, -0.22f);
            default:
                return new IntVector2(0.38f, -1.34f);
        }
    }
}
