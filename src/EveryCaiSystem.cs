/*
 * Handles the two EVERY_CAI states. On SET it creates an entity carrying the asset name EveryCai
 * for the GUI to show. On FINISH it sets every desk card's owner to its own value, so replace
 * listeners fire for each desk card, and then moves to CHECK_TOUCH_MSG.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;

public class EveryCaiSystem : ReactiveSystem<GameEntity> {

    GameContext _context;
    Contexts _context1;

    public EveryCaiSystem(Contexts contexts) : base(contexts.game) {
        _context = contexts.game;
        _context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity) {
        return entity.state.value == ConstData.GAME_STATE_EVERY_CAI_SET || entity.state.value == ConstData.GAME_STATE_EVERY_CAI_FINISH;
    }

    protected override void Execute (List<GameEntity> entities)
    {
        if(_context.state.value == ConstData.GAME_STATE_EVERY_CAI_FINISH)
        {
            foreach (var card in _context.GetEntities().Where(e=> e.hasType
            && e.type.value == ConstData.TYPE_CARD
            && e.cardOwner.value == ConstData.OWNER_GAME_DESK)) {
                card.ReplaceCardOwner(ConstData.OWNER_GAME_DESK);
            }
            _context.ReplaceState(ConstData.GAME_STATE_CHECK_TOUCH_MSG);
        }else
        {
            _context.CreateEntity().AddAsset("EveryCai");
        }
    }
}
