/*
 * Handles moves of cards between the desk and the MA area during the MA-setting states. It reacts
 * to every State change, but runs only for the five MA states accepted by Filter. Execute branches
 * on the context's current state, not on the collected entities. Each branch moves selected cards
 * between the OWNER_GAME_DESK and OWNER_GAME_MA owners. After a move, it resets the forecast
 * cards' ID1 to -1 and then either rebuilds the forecasts and goes to GAME_STATE_FORECAST_ARROW,
 * or, for SEL_ZHU_MA_SET, restores the state saved in state1.
 */
using Entitas;
using System.Linq;

public class OutMaSystem : ReactiveSystem<GameEntity>
{
	readonly GameContext _context;
	readonly Contexts _context1;

	public OutMaSystem(Contexts contexts) : base(contexts.game)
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
		if (entity.state.value == ConstData.GAME_STATE_OUT_MA_SET)
		{
			return true;
		}
		if (entity.state.value == ConstData.GAME_STATE_SEL_ZHU_MA_SET)
		{
			return true;
		}
		return entity.state.value == ConstData.GAME_STATE_OUT_MA ||
			entity.state.value == ConstData.GAME_STATE_CLEAR_OUT_MA_WAIT ||
			entity.state.value == ConstData.GAME_STATE_CLEAR_OUT_MA;
	}

	protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
	{
		GameEntity t_entity = null;

		if (_context.state.value == ConstData.GAME_STATE_CLEAR_OUT_MA)
		{
			// While any selected desk card remains, the same state is set again, so the collector
			// fires and this branch runs again on the next pass.
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK select e)
			{
				_context.ReplaceState(ConstData.GAME_STATE_CLEAR_OUT_MA);
				return;
			}

			// Setting ID1 to -1 on forecast-owned cards is done before Update_all_Forecast, here
			// and in the shared tail below.
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4 select e)
			{
				t.ReplaceID1(-1);
			}

			ForeCastService.Instance.Update_all_Forecast(_context, true);
			_context.ReplaceState(ConstData.GAME_STATE_FORECAST_ARROW);
			return;
		}

		if (_context.state.value == ConstData.GAME_STATE_CLEAR_OUT_MA_WAIT)
		{
			// Only the first selected MA card is returned to the desk. If none is selected, the
			// state is left unchanged and nothing happens until the next State change.
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_MA select e)
			{
				t_entity = t;
				break;
			}

			if (t_entity == null)
			{
				return;
			}
			t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_DESK);
			_context.ReplaceState(ConstData.GAME_STATE_CLEAR_OUT_MA);
			return;
		}

		if (_context.state.value == ConstData.GAME_STATE_OUT_MA_SET || _context.state.value == ConstData.GAME_STATE_SEL_ZHU_MA_SET)
		{
			bool is_find = false;
			// The set states move every selected desk card, while plain OUT_MA below moves only
			// the first one found.
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK select e)
			{
				t.isSel = false;
				t.ReplaceCardOwner(ConstData.OWNER_GAME_MA);
				is_find = true;
			}

			if (!is_find)
			{
				return;
			}
		}
		else
		{
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.isSel && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK select e)
			{
				t.isSel = false;
				t_entity = t;
				break;
			}

			if (t_entity == null)
			{
				return;
			}

			t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_MA);
		}

		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value >= ConstData.OWNER_FORECAST_PLAYER_1 && e.cardOwner.value <= ConstData.OWNER_FORECAST_PLAYER_4 select e)
		{
			t.ReplaceID1(-1);
		}

		if (_context.state.value == ConstData.GAME_STATE_SEL_ZHU_MA_SET)
		{
			int t_state = _context.state.value;

			// Resumes the state stored in the first entity that has state1. If no entity has one,
			// t_state keeps the current value and the same state is set again.
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasState1 select e)
			{
				t_state = t.state1.value;
				break;
			}

			_context.ReplaceState(t_state);
			return;
		}

		ForeCastService.Instance.Update_all_Forecast(_context, true);
		_context.ReplaceState(ConstData.GAME_STATE_FORECAST_ARROW);
	}
}
