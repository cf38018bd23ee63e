/*
 * Handles the discard after a peng, on GAME_STATE_PENG_OUT. The first selected hand card moves to
 * OWNER_GAME_OUT_MSG. The remaining hand cards of the current player are re-sorted by
 * EntityService, and each gets its new order in ID1. Then the state becomes
 * GAME_STATE_CHECK_OUT_MSG, where the played card is resolved. If no hand card is selected, the
 * same state is set again to keep waiting.
 */
using Entitas;
using System.Linq;

public class PengOutSystem : ReactiveSystem<GameEntity>
{
	EntityService entityService = EntityService.singleton;
	readonly GameContext _context;
	readonly Contexts _context1;

	public PengOutSystem(Contexts contexts) : base(contexts.game)
	{
		_context = contexts.game;
		_context1 = contexts;
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
	{
		return context.CreateCollector(GameMatcher.State);
	}

	protected override bool Filter(GameEntity entity)
	{
		return entity.state.value == ConstData.GAME_STATE_PENG_OUT;
	}

	protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
	{
		int i;
		bool is_find = false;
		int t_card_cnt = ParamService.Instance.Get_Hand_Zhang();
		// Both arrays hold Get_Hand_Zhang entries, so the hand must not hold more cards than that.
		GameEntity[] temp_pai = new GameEntity[t_card_cnt];
		int i_pai_cnt = 0;
		int[] cardsort = new int[t_card_cnt];
		GameEntity t_entity = null;

		foreach (GameEntity t in from e in _context.GetEntities() where e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4 select e)
		{
			t_entity = t;
			t_entity.isSel = false;
			is_find = true;
			break;
		}

		if (is_find == false)
		{
			_context.ReplaceState(ConstData.GAME_STATE_PENG_OUT);
			return;
		}

		t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_OUT_MSG);

		int t_id = 3 + _context.curPlayer.player_id;
		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == t_id select e)
		{
			temp_pai[i_pai_cnt++] = t;
		}

		// An empty hand after the discard skips sorting and goes straight to the message check.
		if (i_pai_cnt <= 0)
		{
			_context.ReplaceState(ConstData.GAME_STATE_CHECK_OUT_MSG);
			return;
		}

		cardsort = entityService.Get_Card_Sort(temp_pai, i_pai_cnt, _context.curPlayer.player_id);
		for (i = 0; i < i_pai_cnt; i++)
		{
			// Only ID1 is rewritten here. Unlike OutSortSystem, isCardSort is not set.
			temp_pai[i].ReplaceID1(cardsort[i]);
		}

		_context.ReplaceState(ConstData.GAME_STATE_CHECK_OUT_MSG);
	}
}
