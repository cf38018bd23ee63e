/*
 * Draws the next desk card for the current player when the state becomes touch-wait or
 * start-touch. Each run builds a fresh flow around the single-player touch rules, which decide
 * whether a hua in hand must be handled first, swap a drawn hua card, refresh forecasts and pick
 * the arrow entity's next state. Control runs init, the desk scan, check_touch, the ownership
 * move, update_forecast and get_next_state, ending in the touch-arrow state; an early exit leaves
 * the last state set.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 触牌功能
/// </summary>
public class TouchCardSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _contexts;

    public TouchCardSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_TOUCH_WAIT
            || entity.state.value == ConstData.GAME_STATE_START_TOUCH;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // A new Base_Touch each run means its hua flag always starts false for this draw.
        Touch_Flow touch_Flow = new Touch_Flow(new Base_Touch());
        touch_Flow.do_touch(_context);
    }

    /// <summary>
    /// 触牌流程（单机版本）
    /// </summary>
    private class Touch_Flow
    {
        private ITouch g_touch;

        public Touch_Flow(ITouch t_touch)
        {
            this.g_touch = t_touch;
        }

        public void do_touch(GameContext _context)
        {
            // Read before any state change, because get_next_state compares against the state that
            // triggered this run.
            int cur_state = _context.state.value;

            if(g_touch == null)
            {
                return;
            }

            if (g_touch.init(_context) == false)
            {
                return;
            }

            _context.ReplaceState(ConstData.GAME_STATE_TOUCH);

            int start_pos = _context.touchPos.start_pos;
            int cur_pos = _context.touchPos.cur_pos;

            int n = ParamService.Instance.Get_Card_cnt();
            GameEntity t_entity = null;
            // Advances cur_pos until Get_Desk_Card returns a card; if none turns up before the
            // card count, t_entity stays null and check_touch ends the draw with the state left at
            // touch.
            for (int i = cur_pos; i < n; i++)
            {
                t_entity = EntityService.singleton.Get_Desk_Card(start_pos, cur_pos);
                if (t_entity != null)
                {
                    break;
                }
                cur_pos = cur_pos + 1;
            }

            t_entity = g_touch.check_touch(_context, t_entity);

            if (t_entity == null)
            {
                return;
            }

            t_entity.isCardSort = true;
            // The card moves to the current player's touch slot, and cur_pos is stored one past it
            // so the next draw starts at the following desk position.
            t_entity.ReplaceCardOwner( ConstData.OWNER_TOUCH_PLAYER_1 + _context.curPlayer.player_id);
            cur_pos = cur_pos + 1;
            _context.ReplaceTouchPos( start_pos, cur_pos);

            g_touch.update_forecast(_context);

            var arrow_state = g_touch.get_next_state(cur_state);

            // Only the first entity with State1 receives the next state.
            foreach (var arrow in _context.GetEntities().Where(e => e.hasState1))
            {
                arrow.state1.value = arrow_state;
                break;
            }

            _context.ReplaceState( ConstData.GAME_STATE_TOUCH_ARROW);
        }


    }

    /// <summary>
    /// 单机的基础触牌
    /// </summary>
    private class Base_Touch : ITouch
    {
        /// <summary>
        /// Set by check_touch and read by update_forecast within the same run, so those calls must
        /// stay in that order.
        /// </summary>
        bool is_touch_hua = false;      //是否有触花

        public bool init(GameContext _context)
        {
            // With hua enabled, hua type 1 and a hua in hand, the run switches to the touch-hua
            // state and returns false, so do_touch stops before drawing.
            if(ParamService.Instance.check_hua_enable()
                && ParamService.Instance.get_hua_type() == 1
                && HuaService.Instance.check_hand_hua(_context))
            {
                _context.ReplaceState(ConstData.GAME_STATE_TOUCH_HUA);
                return false;
            }

            return true;
        }

        public GameEntity check_touch(GameContext _context, GameEntity t_entity)
        {
            is_touch_hua = false;

            if (t_entity == null)
            {
                return null;
            }

            if (ParamService.Instance.check_is_hua(t_entity.iD.value))
            {
                //触花
                is_touch_hua = true;
                // The hua card is replaced by whatever hua_touch returns; a null result ends the
                // draw.
                t_entity = HuaService.Instance.hua_touch(_context, t_entity);

                if(t_entity == null)
                {
                    return t_entity;
                }
            }

            return t_entity;
        }

        public void update_forecast(GameContext _context)
        {
            // A hua draw without bu hua refreshes every player's forecast; any other draw
            // refreshes only the current player's.
            if (is_touch_hua && ParamService.Instance.get_bu_hua() == 0)
            {
                //花牌不补花
                ForeCastService.Instance.Update_all_Forecast( _context, true);
            }
            else
            {
                ForeCastService.Instance.Update_Forecast( _context,  _context.curPlayer.player_id);
            }
        }

        /// <summary>
        /// Only a run triggered by start-touch with Check_Cai_Every set yields the special arrow
        /// state; every other run goes to check-touch-msg.
        /// </summary>
        public int get_next_state(int state)
        {
            int arrow_state = ConstData.GAME_STATE_CHECK_TOUCH_MSG;
            if (state == ConstData.GAME_STATE_START_TOUCH
                && ParamService.Instance.Check_Cai_Every())
            {
                //财神朝天 随时切换
                arrow_state = 57;
            }
            return arrow_state;
        }
    }

    /// <summary>
    /// do_touch calls these in order: init, check_touch, update_forecast, get_next_state.
    /// </summary>
    private interface ITouch
    {
        /// <summary>
        /// 初始化
        /// </summary>
        bool init(GameContext _context);

        /// <summary>
        /// 校正触牌
        /// </summary>
        GameEntity check_touch(GameContext _context, GameEntity t_entity);

        /// <summary>
        /// 更新听牌
        /// </summary>
        void update_forecast(GameContext _context);

        /// <summary>
        /// 获取下一个状态
        /// </summary>
        int get_next_state(int state);
    }
}
