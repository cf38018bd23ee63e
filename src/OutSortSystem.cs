/*
 * Re-sorts the current player's hand after a draw and moves on, on GAME_STATE_OUT_SORT. It waits
 * until some hand card has ID1 -1, then asks EntityService for a new order, writes it into ID1 and
 * sets isCardSort. It records GAME_STATE_CHECK_OUT_MSG in state1 as the state to resume after
 * GAME_STATE_PLAYER_ARROW.
 */
using Entitas;
using System.Linq;

public class OutSortSystem : ReactiveSystem<GameEntity>
{
	EntityService entityService = EntityService.singleton;
	readonly GameContext _context;
	readonly Contexts _context1;

	public OutSortSystem(Contexts contexts) : base(contexts.game)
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
		return entity.state.value == ConstData.GAME_STATE_OUT_SORT;
	}

	protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
	{
		int i;
		int i_player = 0;
		int t_card_cnt = ParamService.Instance.Get_Hand_Zhang();
		int[] card_sort = new int[t_card_cnt];
		// The hand is assumed to hold at most Get_Hand_Zhang cards, since temp_card is indexed by
		// i_player without a bound check.
		GameEntity[] temp_card = new GameEntity[t_card_cnt];

		bool is_find = false;
		int t_id = 3 + _context.curPlayer.player_id;

		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == t_id select e)
		{
			if (t.iD1.value == -1)
			{
				is_find = true;
			}

			temp_card[i_player++] = t;
		}

		// No card with ID1 -1 means the hand has not changed yet, so the same state is set again
		// to repeat the check.
		if (!is_find)
		{
			_context.ReplaceState(ConstData.GAME_STATE_OUT_SORT);
			return;
		}

		card_sort = entityService.Get_Card_Sort(temp_card, i_player, _context.curPlayer.player_id);
		for (i = 0; i < i_player; i++)
		{
			temp_card[i].isCardSort = true;
			temp_card[i].ReplaceID1(card_sort[i]);
		}

		EntityService.singleton.Clear_Arrow();

		// Only the first entity with state1 is updated. The value is written in place rather than
		// replaced.
		foreach (GameEntity t in from e in _context.GetEntities() where e.hasState1 select e)
		{
			t.state1.value = ConstData.GAME_STATE_CHECK_OUT_MSG;
			break;
		}

		_context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
	}
}
