/*
 * Moves one selected card between the desk and the ma area, driven by State. MA takes the first
 * selected desk card, deselects it, gives it to OWNER_GAME_MA and switches to the first State1
 * value. CLEAR_MA_WAIT hands the first selected ma card back to the desk and enters CLEAR_MA.
 * CLEAR_MA waits until no selected desk card remains, then switches to the State1 value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Entitas;
using DG.Tweening;


public class MaSystem : ReactiveSystem<GameEntity> 
{
    private readonly GameContext _context;
    private readonly Contexts _context1;

    public MaSystem(Contexts contexts) : base(contexts.game)
    {
        this._context = contexts.game;
        this._context1 = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.State);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.state.value == ConstData.GAME_STATE_MA
                || entity.state.value == ConstData.GAME_STATE_CLEAR_MA
                || entity.state.value == ConstData.GAME_STATE_CLEAR_MA_WAIT;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        GameEntity card = null;
        int next_state = -1;
		
		if(this._context.state.value == ConstData.GAME_STATE_CLEAR_MA)
		{
		    // This return leaves State as it is, so the branch only runs again when State is
		    // replaced. The card moved back in CLEAR_MA_WAIT keeps isSel, so it holds this step
		    // until its selection is cleared.
		    if(this._context.GetEntities().Where(e=>e.hasType && e.isSel && e.type.value == ConstData.TYPE_CARD
				                && e.cardOwner.value == ConstData.OWNER_GAME_DESK).Any())
			{
				return;
			}
		
		    next_state = -1;
		    foreach(var e in this._context.GetEntities().Where(e=>e.hasState1))
			{
		        next_state = e.state1.value;
				break;
		    }
		
		    // With no State1 entity the state stays unchanged.
		    if(next_state < 0) return;
		
		    _context.ReplaceState(next_state);
		}
		else if(this._context.state.value == ConstData.GAME_STATE_CLEAR_MA_WAIT)
		{
		    foreach(var e in this._context.GetEntities().Where(e=>e.hasType && e.isSel 
					              && e.type.value == ConstData.TYPE_CARD 
		                          && e.cardOwner.value == ConstData.OWNER_GAME_MA))
			{
				card = e;
				break;
			}
		
		    if(card == null)
			{
				return;
			}

		    card.ReplaceCardOwner(ConstData.OWNER_GAME_DESK);
		
		    _context.ReplaceState(ConstData.GAME_STATE_CLEAR_MA);
		}
		else
		{
		    // Only the first match is moved, and it is deselected first.
		    foreach(var e in this._context.GetEntities().Where(e=>e.hasType && e.isSel 
					              && e.type.value == ConstData.TYPE_CARD
		                          && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
			{
				e.isSel = false;
				card = e;
				break;
			}
		
		    if(card == null) return;
		
		    card.ReplaceCardOwner(ConstData.OWNER_GAME_MA);
		
		    next_state = -1;
		    foreach(var e in this._context.GetEntities().Where(e=>e.hasState1))
			{
		        next_state = e.state1.value;
				break;
		    }
		
		    if(next_state < 0) return;
		
		    _context.ReplaceState(next_state);
		}
    }

}
