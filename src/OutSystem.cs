/*
 * Plays the selected card on GAME_STATE_OUT_WAIT. A selected card from the touch owners goes
 * straight to OWNER_GAME_OUT_MSG. The flow then goes through GAME_STATE_PLAYER_ARROW, with
 * GAME_STATE_CHECK_OUT_MSG stored in state1 for resumption. A selected hand card goes to
 * OWNER_GAME_OUT_MSG instead, and the first card owned by 7 + current player moves into the hand,
 * followed by GAME_STATE_OUT_SORT. If nothing is selected, the state stays unchanged.
 */
using Entitas;
using System.Linq;

public class OutSystem : ReactiveSystem<GameEntity>
{
	EntityService entityService = EntityService.singleton;
	readonly GameContext _context;
	readonly Contexts _context1;

	public OutSystem(Contexts contexts) : base(contexts.game)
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
		return entity.state.value == ConstData.GAME_STATE_OUT_WAIT;
	}

	protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
	{
		bool is_find = false;
		GameEntity t_entity = null;

		foreach (GameEntity t in from e in _context.GetEntities() where e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4 select e)
		{
			t_entity = t;
			t_entity.isSel = false;
			is_find = true;
			break;
		}

		if (is_find)
		{
			int player = EntityService.singleton.Get_Cur_Player();

			// Replacing each hand card's ID1 with its own value raises a replace event without
			// changing the number.
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + player) select e)
			{
				t.ReplaceID1(t.iD1.value);
			}

			t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_OUT_MSG);
			EntityService.singleton.Clear_Arrow();

			foreach (GameEntity t in from e in _context.GetEntities() where e.hasState1 select e)
			{
				t.state1.value = ConstData.GAME_STATE_CHECK_OUT_MSG;
				break;
			}

			_context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
			return;
		}

		is_find = false;
		foreach (GameEntity t in from e in _context.GetEntities() where e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4 select e)
		{
			t_entity = t;
			t_entity.isSel = false;
			is_find = true;
			break;
		}

		// With no selected hand card, Execute stops and waits for the next State change.
		if (!is_find)
		{
			return;
		}

		t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_OUT_MSG);
		int t_id = 7 + _context.curPlayer.player_id;
		is_find = false;

		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == t_id select e)
		{
			t_entity = t;
			is_find = true;
			break;
		}

		// If no card is owned by 7 + current player, the played card has already moved, but the
		// state stays at OUT_WAIT.
		if (!is_find)
		{
			return;
		}

		t_id = 3 + _context.curPlayer.player_id;
		t_entity.ReplaceCardOwner(t_id);

		_context.ReplaceState(ConstData.GAME_STATE_OUT_SORT);
	}
}
