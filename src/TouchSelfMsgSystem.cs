/*
 * Clears response buttons and pong highlights when the state becomes touch-self-msg, then moves to
 * out-wait. Its helpers repeat the message and highlight cleanup that TouchMsgSystem uses, with a
 * narrower highlight rule.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;

/// <summary>
/// 触发自己的消息系统（如吃牌）
/// </summary>
public class TouchSelfMsgSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _contexts;
    private EntityService entityService = EntityService.singleton;

    public TouchSelfMsgSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_TOUCH_SELF_MSG;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // Cleanup runs before the state change, so the out-wait step starts without leftover
        // buttons or highlights.
        Clear_Msg();
        close_peng_gang_rect();
        _context.ReplaceState(ConstData.GAME_STATE_OUT_WAIT);
    }

    //清除消息
    private void Clear_Msg()
    {
        // Message entities with an ID1 survive only when that ID1 is one of the hu directions that
        // Get_Hu_Dir reports; the rest are destroyed, and entities without ID1 are untouched.
        int[] t_btn = new int[4];
        int btn_cnt = ParamService.Instance.Get_Hu_Dir(t_btn);
        foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_MSG && e.hasID1))
        {
            if (DataOperateService.Instance.check_grp_exist(t_btn, btn_cnt, card.iD1.value) == false)
            {
                card.isDestroyed = true;
            }
        }
    }

    /// <summary>
    /// 关闭碰杠矩阵
    /// </summary>
    private void close_peng_gang_rect()
    {
        //先闭合
        foreach (var card in _context.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD
            && ((e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4)
            || ((e.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1) && e.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4))))
        {
            // Only pong-rect highlights are closed here; a gang-select display stays open, unlike
            // the shared version in TouchMsgSystem.
            if (card.hasOpenCardDisp)
            {
                if (card.openCardDisp.state == ConstData.CLOSE_DISP_PENG_RECT)
                {
                    card.ReplaceCloseCardDisp( ConstData.CLOSE_DISP_PENG_RECT);
                    card.ReplaceOpenCardDisp( ConstData.GAME_KEY_NULL);
                }
            }
        }
    }
}
