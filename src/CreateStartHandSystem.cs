/*
 * Runs the opening deal. Whenever the unique game State changes to a start-phase value, Execute
 * picks a StartHand strategy and calls the phase method that matches the state. The strategy class
 * is created by reflection from g_class_name. Its index is a START_HAND_* id taken from
 * ParamService settings in get_class_id, or from the state itself in get_start_class and
 * get_finish_class. For normal, Zhu14Xian13 and EveryJump starts, check_start_scale first flags
 * desk and ma cards for sorting and parks the game in START_WAIT_1, and do_start_wait runs only
 * once no such card still has isCardSort.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using StartSystemSpace;

public class CreateStartHandSystem : ReactiveSystem<GameEntity> {
    GameContext _context;
    Contexts _context1;
    /// <summary>
    /// Class names inside StartSystemSpace, indexed by START_HAND_* ids, so each id constant must
    /// equal its class's position here; each class needs a parameterless constructor for
    /// Activator.CreateInstance.
    /// </summary>
    System.String[] g_class_name = new string[]{ "NormalStart", 
                                            "Head2Start", 
                                            "AnyStart", 
                                            "Zhu14Xian13" ,
                                            "EveryJump"};
    public CreateStartHandSystem(Contexts contexts) : base(contexts.game) {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.State);
    }

    /// <summary>
    /// GAME_STATE_ANY_ZHUA_FINISH is not accepted here; Execute reaches it only by setting it
    /// itself in check_any_finish.
    /// </summary>
    protected override bool Filter(GameEntity entity) {
        if (entity.state.value == ConstData.GAME_STATE_START_WAIT) {
            return true;
        }
        if (entity.state.value == ConstData.GAME_STATE_HEAD2_START
            || entity.state.value == ConstData.GAME_STATE_HEAD2_WAIT
            || entity.state.value == ConstData.GAME_STATE_HEAD2_FINISH) {
            return true;
        }

        if (entity.state.value == ConstData.GAME_STATE_ANY_ZHUA
            || entity.state.value == ConstData.GAME_STATE_ANY_ZHUA_FINISH_FRESH) {
            return true;
        }

        if (entity.state.value == ConstData.GAME_STATE_EVERY_JUMP_FINISH) {
            return true;
        }

        if (entity.state.value == ConstData.GAME_STATE_START_WAIT_1) {
            return true;
        }

        return false;
    }

    protected override void Execute (List<GameEntity> entities)
    {
        // Services are reset on every entry into START_WAIT, before check_start_scale.
        // START_WAIT_1 does not reset them, so waiting for the sort does not clear them a second
        // time.
        if (_context.state.value == ConstData.GAME_STATE_START_WAIT) {
            BackManager.Instance.Clear();
            ParamService.Instance.Clear_Hu();
            Person23Service.Instance.init();
        }
        // While the sort step is pending, the rest of Execute is skipped for this run.
        if (check_start_scale())
        {
            return;
        }
        // The state may become ANY_ZHUA_FINISH here, and the switch below reads the new value, so
        // the finish step runs in this same call.
        if (_context.state.value == ConstData.GAME_STATE_ANY_ZHUA)
        {
            check_any_finish();
        }
        switch (_context.state.value) {
            case ConstData.GAME_STATE_START_WAIT:
            do_start_wait(_context);
            break;
            case ConstData.GAME_STATE_HEAD2_START:
            case ConstData.GAME_STATE_HEAD2_WAIT:
            case ConstData.GAME_STATE_ANY_ZHUA:
            do_start(_context);
            break;
            case ConstData.GAME_STATE_HEAD2_FINISH:
            case ConstData.GAME_STATE_ANY_ZHUA_FINISH:
            case ConstData.GAME_STATE_EVERY_JUMP_FINISH:
            do_finish(_context);
            break;
            case ConstData.GAME_STATE_ANY_ZHUA_FINISH_FRESH:
            do_any_end(_context);
            break;
            // For normal, Zhu14Xian13 and EveryJump starts, this is the only route to
            // do_start_wait, reached once check_start_scale finds no flagged card.
            case ConstData.GAME_STATE_START_WAIT_1:
            do_start_wait(_context);
            break;
            default:
            break;
        }
    }

    /// <summary>
    /// Returns true when Execute must stop. In START_WAIT with a NORMAL, ZHU14X13 or EVERY_JUMP
    /// start, it flags every desk and ma card for sorting, moves to START_WAIT_1 and returns true;
    /// HEAD2 and ANY starts get false. In START_WAIT_1 it returns true while any desk or ma card
    /// still has isCardSort set.
    /// </summary>
    bool check_start_scale()
    {
        int class_id = get_class_id();

        if (_context.state.value == ConstData.GAME_STATE_START_WAIT)
        {
            switch (class_id)
            {
                case ConstData.START_HAND_NORMAL:
                case ConstData.START_HAND_ZHU14X13:
                case ConstData.START_HAND_EVERY_JUMP:
                    foreach (var card in _context.GetEntities().Where(e=>e.hasType
                    && e.type.value == ConstData.TYPE_CARD
                    && (e.cardOwner.value == ConstData.OWNER_GAME_DESK || e.cardOwner.value == ConstData.OWNER_GAME_MA)))
                    {
                        // Replacing iD1 with its own value raises a component-replaced event, so
                        // listeners refresh the card.
                        card.ReplaceID1(card.iD1.value);
                        card.isCardSort = true;
                    }
                    _context.ReplaceState(ConstData.GAME_STATE_START_WAIT_1);
                    return true;
                default:
                    
                    break;
            }
        }

        if (_context.state.value == ConstData.GAME_STATE_START_WAIT_1)
        {
            foreach (var card in _context.GetEntities().Where(e=>e.hasType
                    && e.type.value == ConstData.TYPE_CARD
                    && (e.cardOwner.value == ConstData.OWNER_GAME_DESK || e.cardOwner.value == ConstData.OWNER_GAME_MA)))
            {
                if (card.isCardSort)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void do_start_wait (GameContext _context)
    {
        int class_id = get_class_id();
        // Type.GetType without an assembly name searches only the calling assembly and mscorlib,
        // so the StartSystemSpace classes must be found there.
        StartSystemSpace.StartHand _startHand = (StartHand)System.Activator.CreateInstance(System.Type.GetType("StartSystemSpace." + g_class_name[class_id]));
        _startHand.do_start_wait(_context);
    }

    /// <summary>
    /// The first match wins. HEAD2 needs both the Head2 flag and a 13-card hand; then come Any,
    /// Zhu14X13, and Jump equal to 3, with NORMAL as the fallback. For example, Head2 on with a
    /// 14-card hand and Any on gives START_HAND_ANY.
    /// </summary>
    int get_class_id()
    {
        if (ParamService.Instance.Get_Head2() == 1 && ParamService.Instance.Get_Hand_Zhang() == 13) {

            return ConstData.START_HAND_HEAD2;
        }

        if (ParamService.Instance.Get_Any_Zhua() == 1) {

            return ConstData.START_HAND_ANY;
        }

        if (ParamService.Instance.Get_Zhu14X13_Zhua() == 1) {

            return ConstData.START_HAND_ZHU14X13;
        }

        if (ParamService.Instance.Get_Jump() == 3) {

            return ConstData.START_HAND_EVERY_JUMP;
        }

        return ConstData.START_HAND_NORMAL;
    }

    void do_start (GameContext _context)
    {
        int class_id = get_start_class(_context);
        StartHand _startHand = (StartHand)System.Activator.CreateInstance(System.Type.GetType("StartSystemSpace." + g_class_name[class_id]));
        _startHand.do_start_1(_context);
    }

    /// <summary>
    /// Any state that is not listed falls back to HEAD2.
    /// </summary>
    int get_start_class(GameContext _context)
    {
        switch (_context.state.value) {
            case ConstData.GAME_STATE_HEAD2_START:
            case ConstData.GAME_STATE_HEAD2_WAIT:
            return ConstData.START_HAND_HEAD2;
            case ConstData.GAME_STATE_ANY_ZHUA:
            return ConstData.START_HAND_ANY;
            default:
            return ConstData.START_HAND_HEAD2;
            
        }

    }

    void do_finish (GameContext _context) {
        int class_id = get_finish_class(_context);
        StartHand _startHand = (StartHand)System.Activator.CreateInstance(System.Type.GetType("StartSystemSpace." + g_class_name[class_id]));
        _startHand.do_start_finish(_context);
    }

    int get_finish_class(GameContext _context)
    {
        switch (_context.state.value) {

            case ConstData.GAME_STATE_HEAD2_FINISH:
            return ConstData.START_HAND_HEAD2;

            case ConstData.GAME_STATE_ANY_ZHUA_FINISH:
            return ConstData.START_HAND_ANY;

            case ConstData.GAME_STATE_EVERY_JUMP_FINISH:
            return ConstData.START_HAND_EVERY_JUMP;

            default:
            return ConstData.START_HAND_HEAD2;
        }
    }

    void do_any_end (GameContext _context)
    {
        AnyStart startHand = new AnyStart();
        startHand.do_any_end(_context);
    }

    /// <summary>
    /// Switches to ANY_ZHUA_FINISH once the first any-zhua position reaches the count from
    /// Person23Service.
    /// </summary>
    void check_any_finish()
    {
        int total_zhua = Person23Service.Instance.Get_Any_Zhua_Cnt();
        if (CardPosService.Instance.Get_Any_Zhua_Pos()[0] >= total_zhua)
        {
            _context.ReplaceState(ConstData.GAME_STATE_ANY_ZHUA_FINISH);
        }
    }

}
