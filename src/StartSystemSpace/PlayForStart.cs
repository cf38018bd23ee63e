/*
 * Drives the start-of-round step for several start variants over Entitas card entities. StartHand
 * reads the first selected desk card's screenDir and iD1 and passes them to StartHandService. It
 * then hands the resulting card array to CaiService and ForeCastService, and sets the current
 * player and the game state. NormalStart and Zhu14Xian13 do all of this in do_start_wait.
 * Head2Start, AnyStart and EveryJump call the service with a null array in earlier stages, and
 * only build the array, forecast and change state in do_start_finish. Every path calls set_context
 * before do_start_hand.
 */
using UnityEngine;
using System.Linq;
using System.Windows.Forms;
using Entitas;
using System.Xml.Serialization;

namespace StartSystemSpace
{
    /// <summary>
    /// Subclasses supply the four abstract stages. do_start, get_screen_id and the two-argument
    /// do_start_finish are shared helpers that those stages call.
    /// </summary>
    public abstract class StartHand
    {
        public abstract void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id);
        public abstract void set_context(GameContext _context);
        public abstract void do_start_wait(GameContext _context);
        public abstract void do_start_1(GameContext _context);
        public abstract void do_start_finish(GameContext _context);

        /// <summary>
        /// Runs the whole start in one call. It picks up the selected desk card's position, lets
        /// the service work on a fresh array, then forecasts and moves the game to
        /// GAME_STATE_START_SORT. With no selected desk card, the screen direction and id both stay
        /// 0.
        /// </summary>
        public void do_start(GameContext _context)
        {
            int t_screen_dir = 0;
            int t_dir_id = 0;
            // Only the first matching entity is used. Its isSel is cleared, so a later query that
            // filters on isSel no longer matches it.
            foreach (GameEntity t_entity in _context.GetEntities().Where(e => e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                t_screen_dir = t_entity.screenDir.value;
                t_dir_id = t_entity.iD1.value;
                t_entity.isSel = false;
                break;
            }
            // Allocated empty with Get_Card_cnt slots. The same array goes to do_start_hand,
            // set_cai and Create_Forecast, in that order.
            GameEntity[] t_entity_set = new GameEntity[ParamService.Instance.Get_Card_cnt()];

            set_context(_context);
            do_start_hand(t_entity_set, t_screen_dir, t_dir_id);
            CaiService.Instance.set_cai(t_entity_set);

            // The zhu screen position is read after do_start_hand and set_cai have run. It becomes
            // both a forecast input and the new current player.
            int t_zhu_pos = EntityService.singleton.get_zhu_screen_pos();
            int t_player = _context.touchPos.cur_pos;
            int[] best_que = new int[2];
            // best_que is a two-slot array given to get_que_dir. It and the returned que_dir are
            // both forwarded to Create_Forecast.
            int que_dir = Person23Service.Instance.get_que_dir(best_que);
            ForeCastService.Instance.Create_Forecast(_context, t_entity_set, t_zhu_pos, t_player, best_que, que_dir);

            _context.ReplaceCurPlayer(t_zhu_pos);
            _context.ReplaceState(ConstData.GAME_STATE_START_SORT);
        }

        /// <summary>
        /// Uses the same selection lookup as do_start and returns {screenDir, iD1}, or {0, 0} when
        /// no selected desk card exists. It clears isSel on the entity it reads, so two calls in a
        /// row do not return that entity again.
        /// </summary>
        public int[] get_screen_id(GameContext _context)
        {
            int[] ret = new int[2];
            int t_screen_dir = 0;
            int t_dir_id = 0;
            foreach (GameEntity t_entity in _context.GetEntities().Where(e => e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                t_screen_dir = t_entity.screenDir.value;
                t_dir_id = t_entity.iD1.value;
                t_entity.isSel = false;
                break;
            }
            ret[0] = t_screen_dir;
            ret[1] = t_dir_id;
            return ret;
        }

        /// <summary>
        /// Tail of do_start for callers that built the card array themselves. AnyStart declares a
        /// method with this signature, which hides this one inside AnyStart.
        /// </summary>
        public void do_start_finish(GameContext _context,GameEntity[] t_entity_set)
        {
            CaiService.Instance.set_cai(t_entity_set);

            int t_zhu_pos = EntityService.singleton.get_zhu_screen_pos();
            int t_player = _context.touchPos.cur_pos;
            int[] best_que = new int[2];
            int que_dir = Person23Service.Instance.get_que_dir(best_que);
            ForeCastService.Instance.Create_Forecast(_context, t_entity_set, t_zhu_pos, t_player, best_que, que_dir);

            _context.ReplaceCurPlayer(t_zhu_pos);
            _context.ReplaceState(ConstData.GAME_STATE_START_SORT);
        }
    }

    public class NormalStart : StartHand
    {
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            StartHandService.Instance.do_start_hand(t_entity_set, t_screen_dir, t_dir_id);
        }
        public override void set_context(GameContext _context)
        {
            StartHandService.Instance.set_context(_context);
        }

        /// <summary>
        /// All work happens here; do_start_1 and do_start_finish do nothing for this variant.
        /// </summary>
        public override void do_start_wait(GameContext _context)
        {
            do_start(_context);
        }

        public override void do_start_1(GameContext _context)
        {
            
        }

        public override void do_start_finish(GameContext _context)
        {
            
        }
    }

    public class Head2Start : StartHand
    {
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            StartHandService.Instance.do_start_hand(t_entity_set, t_screen_dir, t_dir_id);
        }
        public override void set_context(GameContext _context)
        {
            StartHandService.Instance.set_context(_context);
        }

        /// <summary>
        /// Passes a null array and a zero position. No forecast or state change happens in this
        /// stage.
        /// </summary>
        public override void do_start_wait(GameContext _context)
        {
            set_context(_context);
            do_start_hand(null,0,0);
        }

        /// <summary>
        /// When Get_Jump returns 3, the selection is left as is and zeros are passed. Otherwise
        /// get_screen_id consumes the selected desk card.
        /// </summary>
        public override void do_start_1(GameContext _context)
        {
            int[] copy_head = new int[2];
            copy_head[0] = 0;
            copy_head[1] = 0;
            if (ParamService.Instance.Get_Jump() != 3)
            {
                copy_head = get_screen_id(_context);
            }
            set_context(_context);
            do_start_hand(null, copy_head[0], copy_head[1]);
        }

        /// <summary>
        /// Builds the card array from the current selection and finishes with the shared tail,
        /// which ends in GAME_STATE_START_SORT.
        /// </summary>
        public override void do_start_finish(GameContext _context)
        {
            GameEntity[] t_entity_set = new GameEntity[ParamService.Instance.Get_Card_cnt()];
            set_context(_context);
            int[] t_screen_id = get_screen_id(_context);
            do_start_hand(t_entity_set, t_screen_id[0], t_screen_id[1]);
            
            do_start_finish(_context, t_entity_set);
        }
    }

    /// <summary>
    /// Same stages as Head2Start, except that do_start_1 always reads the selection and the finish
    /// ends in GAME_STATE_ANY_ZHUA_FINISH_FRESH.
    /// </summary>
    public class AnyStart : StartHand
    {
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            StartHandService.Instance.do_start_hand(t_entity_set, t_screen_dir, t_dir_id);
        }
        public override void set_context(GameContext _context)
        {
            StartHandService.Instance.set_context(_context);
        }

        public override void do_start_wait(GameContext _context)
        {
            set_context(_context);
            do_start_hand(null,0,0);
        }

        /// <summary>
        /// Hides StartHand.do_start_finish(GameContext, GameEntity[]), so the single-argument
        /// do_start_finish below resolves to this version. A call made through a StartHand
        /// reference still reaches the base method and its GAME_STATE_START_SORT.
        /// </summary>
        public void do_start_finish(GameContext _context, GameEntity[] t_entity_set)
        {
            CaiService.Instance.set_cai(t_entity_set);

            int t_zhu_pos = EntityService.singleton.get_zhu_screen_pos();
            int t_player = _context.touchPos.cur_pos;
            int[] best_que = new int[2];
            int que_dir = Person23Service.Instance.get_que_dir(best_que);
            ForeCastService.Instance.Create_Forecast(_context, t_entity_set, t_zhu_pos, t_player, best_que, que_dir);

            _context.ReplaceCurPlayer(t_zhu_pos);
            _context.ReplaceState(ConstData.GAME_STATE_ANY_ZHUA_FINISH_FRESH);
        }

        public override void do_start_1(GameContext _context)
        {
            int[] copy_head = get_screen_id(_context);
            set_context(_context);
            do_start_hand(null, copy_head[0], copy_head[1]);
        }

        public override void do_start_finish(GameContext _context)
        {
            GameEntity[] t_entity_set = new GameEntity[ParamService.Instance.Get_Card_cnt()];
            set_context(_context);
            int[] t_screen_id = get_screen_id(_context);
            do_start_hand(t_entity_set, t_screen_id[0], t_screen_id[1]);

            do_start_finish(_context, t_entity_set);
        }

        /// <summary>
        /// Another null-array, zero-position service call with the current context, made outside
        /// the three staged methods.
        /// </summary>
        public void do_any_end(GameContext _context)
        {
            set_context(_context);
            do_start_hand(null, 0, 0);
        }
    }

    public class Zhu14Xian13 : StartHand
    {
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            StartHandService.Instance.do_start_hand(t_entity_set, t_screen_dir, t_dir_id);
        }
        public override void set_context(GameContext _context)
        {
            StartHandService.Instance.set_context(_context);
        }

        /// <summary>
        /// Same as NormalStart: everything runs in do_start_wait, and the other stages are empty.
        /// </summary>
        public override void do_start_wait(GameContext _context)
        {
            do_start( _context);
        }

        public override void do_start_1(GameContext _context)
        {
        }

        public override void do_start_finish(GameContext _context)
        {
            
        }
    }

    public class EveryJump : StartHand
    {
        public override void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir, int t_dir_id)
        {
            StartHandService.Instance.do_start_hand(t_entity_set, t_screen_dir, t_dir_id);
        }
        public override void set_context(GameContext _context)
        {
            StartHandService.Instance.set_context(_context);
        }

        /// <summary>
        /// Makes a null-array call with a zero position. Because do_start_1 is empty, the selection
        /// is read only in do_start_finish.
        /// </summary>
        public override void do_start_wait(GameContext _context)
        {
            set_context(_context);
            do_start_hand(null, 0, 0);
        }

        public override void do_start_1(GameContext _context)
        {
        }

        /// <summary>
        /// Same finish as Head2Start, ending in GAME_STATE_START_SORT.
        /// </summary>
        public override void do_start_finish(GameContext _context)
        {
            GameEntity[] t_entity_set = new GameEntity[ParamService.Instance.Get_Card_cnt()];
            set_context(_context);
            int[] t_screen_id = get_screen_id(_context);
            do_start_hand(t_entity_set, t_screen_id[0], t_screen_id[1]);

            do_start_finish(_context, t_entity_set);
        }
    }
}
