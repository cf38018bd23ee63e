/*
 * Reacts when State enters MA_COLOR_WAIT, MA_CLEAR_COLOR or MA_COLOR. MA_COLOR_WAIT flags every
 * desk card with isCardSort and moves to MA_CLEAR_COLOR. MA_CLEAR_COLOR waits until no desk card
 * is flagged, then flags only the cards Check_Ma_Color accepts for the first data value of the
 * GameBtnSet entity and moves to MA_COLOR. MA_COLOR waits for the flags to clear again, then hands
 * over to the first State1 value. This system only sets the flags; each wait ends once no desk
 * card carries one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Entitas;
using DG.Tweening;


public class MaColorSystem : ReactiveSystem<GameEntity>
{
    private readonly GameContext _context;
    private readonly Contexts _context1;

    public MaColorSystem(Contexts contexts) : base(contexts.game)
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
        return entity.state.value == ConstData.GAME_STATE_MA_COLOR_WAIT
                || entity.state.value == ConstData.GAME_STATE_MA_COLOR
                || entity.state.value == ConstData.GAME_STATE_MA_CLEAR_COLOR;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        if (this._context.state.value == ConstData.GAME_STATE_MA_CLEAR_COLOR)
        {
            // While any desk card still has isCardSort, the same state is written back, which
            // fires the State collector again so this check repeats instead of moving on.
            if(this._context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_CARD
                                    && e.cardOwner.value == ConstData.OWNER_GAME_DESK).Any(e=>e.isCardSort))
            {
                _context.ReplaceState(ConstData.GAME_STATE_MA_CLEAR_COLOR);

                return;
            }

            GameEntity pai_btn = null;
            foreach(var e in this._context.GetEntities().Where(e=>e.hasAsset
                                                        && e.asset.value == "GameBtnSet")) 
            {
                pai_btn = e;
                break;
            }

            // Here, and for a non-positive ID, the branch returns without touching State, so it
            // stays in MA_CLEAR_COLOR until State is replaced again.
            if(pai_btn == null)
            {
               return;
            }

            if(pai_btn.iD.value <= 0) { return; }

           foreach(var e in this._context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_CARD
                                  && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
           {
                if(Check_Ma_Color(pai_btn.data.value[0],e.iD.value))
                {
                    e.isCardSort = true;
                    // Replacing ID1 with its own value raises a replace event, so anything
                    // watching ID1 sees the card again.
                    e.ReplaceID1(e.iD1.value);
                }
           }

            _context.ReplaceState(ConstData.GAME_STATE_MA_COLOR);
        }
        else if(this._context.state.value == ConstData.GAME_STATE_MA_COLOR)
        {
            if(this._context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_CARD
                                  && e.cardOwner.value == ConstData.OWNER_GAME_DESK).Any(e=>e.isCardSort))
            {
                _context.ReplaceState(ConstData.GAME_STATE_MA_COLOR);

                return;
            }

            // Without a State1 entity this writes MA_COLOR back and the branch repeats.
            int nextstate = ConstData.GAME_STATE_MA_COLOR;
            foreach(var e in this._context.GetEntities().Where(e=>e.hasState1)) 
            {
                nextstate = e.state1.value;
                break;
            }

            _context.ReplaceState(nextstate);
        }
        else
        {
            foreach(var e in this._context.GetEntities().Where(e=>e.hasType && e.type.value == ConstData.TYPE_CARD
                                    && e.cardOwner.value == ConstData.OWNER_GAME_DESK))
            {
                e.isCardSort = true;
                e.ReplaceID1(e.iD1.value);
            }
            _context.ReplaceState(ConstData.GAME_STATE_MA_CLEAR_COLOR);
        }
    }


    /// <summary>
    /// Tells whether a card's face value lies in the group picked by ma. Groups depend on the
    /// player count, and index counts the seats passed, starting at the zhu direction and skipping
    /// que seats, before the direction get_ma_dir gives for ma. With four players, ma 3 and a start
    /// direction of 0: ma becomes 2, get_ma_dir returns 2, directions 0 and 1 raise index to 2, and
    /// group {3,7} is tested.
    /// </summary>
    private bool Check_Ma_Color(int ma, int card)
	{
	    int i;
	    int player = ParamService.Instance.Get_Player_Cnt();
	    int[][] ma_grp = new int[player][];
		int[] ma_grp_cnt = new int[player];
	
	    int max = 0;
	
		// Any player count other than 3 or 2 gets the four-group layout.
		if(player == 3)
		{
			ma_grp_cnt[max] = 3;
    		ma_grp[max++] = new int[]{1,4,7};
    		ma_grp_cnt[max] = 3;
    		ma_grp[max++] = new int[]{2,5,8};
    		ma_grp_cnt[max] = 3;
    		ma_grp[max++] = new int[]{3,6,9};
		}
		else if(player == 2)
		{
    		ma_grp_cnt[max] = 5;
    		ma_grp[max++] = new int[]{1,3,5,7,9};
    		ma_grp_cnt[max] = 4;
    		ma_grp[max++] = new int[]{2,4,6,8};
		}
		else
		{
    		ma_grp_cnt[max] = 3;
    		ma_grp[max++] = new int[]{1,5,9};
    		ma_grp_cnt[max] = 2;
    		ma_grp[max++] = new int[]{2,6};
    		ma_grp_cnt[max] = 2;
    		ma_grp[max++] = new int[]{3,7};
    		ma_grp_cnt[max] = 2;
    		ma_grp[max++] = new int[]{4,8};
		}
	
		int zhu = Get_Zhu();
	
		int index = 0;
	    // ma arrives 1-based and is a 0-based position from here on.
	    ma -= 1;
	
	
		// Three players list one que direction, two players list two; other counts leave the list
		// empty.
		int[] player_que_dir = new int[2];
		int  player_que_dir_cnt = 0;
	    if(player == 3)
		{
	        player_que_dir[0] = ParamService.Instance.Get_Player3_Que();
	        player_que_dir_cnt = 1;
	    }
		else if(player == 2)
		{
	        int[] que = ParamService.Instance.Get_Player2_Que();
	        player_que_dir_cnt = 2;
	        player_que_dir[0] = que[0];
	        player_que_dir[1] = que[1];
	    }
		
	    int screen_dir = CardPosService.Instance.Get_Screen_Dir(zhu);
	    // Directions wrap from 3 back to 0 and at most four are checked.
	    for(i = 0; i < 4; i++)
		{
	        if(DataOperateService.Instance.check_grp_exist(player_que_dir,player_que_dir_cnt, screen_dir))
	        {
	            screen_dir++;
	            if(screen_dir >= 4)
	                screen_dir = 0;
	        }
			else
			{
				if(screen_dir == get_ma_dir(ma,player_que_dir,player_que_dir_cnt))
				{
					break;
				}
				index++;

	            screen_dir++;
	            if(screen_dir >= 4)
	                screen_dir = 0;
	        }
	    }

		int pai_ma = Get_Card_Ma(card);

	    if(DataOperateService.Instance.check_grp_exist(ma_grp[index], ma_grp_cnt[index], pai_ma))
		{
	        return true;
	    }

		return false;
	}

	private int get_ma_dir(int ma, int[] t_que_dir, int t_que_dir_cnt)
	{
	    // With no que directions ma is already a direction; otherwise ma indexes the non-que
	    // screen directions after sort_up orders them.
	    if(t_que_dir_cnt == 0)
		{
	        return ma;
	    }
	    else
		{
	        int i, dir;
	        int[] no_que = new int[3];
	        int no_que_cnt = 0;
	        for(i = 0; i < 4; i++)
			{
	            dir = CardPosService.Instance.Get_Screen_Dir(i);
				if(!DataOperateService.Instance.check_grp_exist(t_que_dir, t_que_dir_cnt, dir))
				{
					no_que[no_que_cnt++] = dir;
				}
	        }
	
	        DataOperateService.Instance.sort_up(no_que, no_que_cnt);
	        return no_que[ma];
	    }
	}
	
	private int Get_Zhu()
	{
	    int dir = 0;
	
	    // Without a selected TYPE_SELECT_ZHU entity holding Position and ID, the seat defaults to
	    // 0.
	    foreach(var e in this._context.GetEntities().Where(e=>e.isSel && e.hasType && e.type.value == ConstData.TYPE_SELECT_ZHU))
	    {
	        if(e.hasPosition && e.hasID)
			{ 
	            dir = e.iD.value;
				break;
			}
	    }
	
	    return CardPosService.Instance.Get_Dir_Screen(dir);   
	}

	private int Get_Card_Ma(int card)
	{
	    // Cards 0-8, 9-17 and 18-26 map to 1-9, 27-30 to 1-4 and 31-33 to 1-3; e.g. 13 gives 5 and
	    // 29 gives 3.
	    int cardvalue = 1;
	    if(card <= 8)
	        cardvalue = (card + 1);
	    else if(card <= 17)
	        cardvalue = (card - 9 + 1);
	    else if(card <= 26)
	        cardvalue = (card - 18 + 1);
	    else if(card <= 30)
	        cardvalue = (card - 27 + 1);
	    else if(card <= 33)
	        cardvalue = (card - 31 + 1);

	    return cardvalue; 
	}

}
