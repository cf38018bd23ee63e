/*
 * Resolves a played card once it sits in the OWNER_GAME_OUT_MSG slot, and runs on
 * GAME_STATE_CHECK_OUT_MSG. If MsgService reports no claims, Do_Out moves the card to the played
 * pile, advances to the next player and goes to GAME_STATE_TOUCH_WAIT. Otherwise it goes to
 * GAME_STATE_OUT_MSG and spawns "msg" entities: one per flagged direction, one per hu player for
 * direction 3, and one extra with ID 4 for the next player. It then plays a sound for the highest
 * flagged direction.
 */
using Entitas;
using System.Linq;
using UnityEngine;

public class OutMsgSystem : ReactiveSystem<GameEntity>
{
	readonly GameContext _context;
	readonly Contexts _context1;

	public OutMsgSystem(Contexts contexts) : base(contexts.game)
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
		return entity.state.value == ConstData.GAME_STATE_CHECK_OUT_MSG;
	}

	protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
	{
		bool is_find = false;
		GameEntity t_entity = null;

		// With no card in the OUT_MSG slot yet, the state is set again so this check repeats on
		// the next trigger.
		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_OUT_MSG select e)
		{
			t_entity = t;
			is_find = true;
			break;
		}

		if (!is_find)
		{
			_context.ReplaceState(ConstData.GAME_STATE_CHECK_OUT_MSG);
			return;
		}

		int t_state = MsgService.Instance.Check_Msg_Exist();

		// Check_Msg_Exist packs one decimal digit per direction 0 to 3. A zero result means no
		// direction is flagged.
		if (t_state == 0)
		{
			Do_Out(t_entity);
			return;
		}

		_context.ReplaceState(ConstData.GAME_STATE_OUT_MSG);

		int t_state1 = 1;
		int t_csh_dir = 0;

		// Finds the highest flagged direction. For t_state 1010, digit 0 is 0, digit 1 is 1, digit
		// 2 is 0 and digit 3 is 1, so t_csh_dir ends as 3. Only the message entity for that
		// direction gets isCardSort.
		for (int i_dir = 0; i_dir < 4; i_dir++)
		{
			if (t_state / t_state1 % 10 == 1)
			{
				t_csh_dir = i_dir;
			}
			t_state1 *= 10;
		}

		int t_out_dir = 0;
		int t_player = EntityService.singleton.Get_Player_Out();
		t_state1 = 1;

		for (int i_dir = 0; i_dir < 4; i_dir++)
		{
			if (t_state / t_state1 % 10 == 1)
			{
				t_out_dir = i_dir;
				// Direction 3 creates one message per id from Get_Hu_Player_Id, positioned by that
				// player's id. Only the first one can carry isCardSort.
				if (i_dir == 3)
				{
					int[] tempid = CardPosService.Instance.Get_Hu_Player_Id();
					int i_cnt = CardPosService.Instance.Get_Hu_Player_Cnt();

					for (int i = 0; i < i_cnt; i++)
					{
						t_entity = _context.CreateEntity();
						if (i_dir == t_csh_dir && i == 0)
						{
							t_entity.isCardSort = true;
						}
						else
						{
							t_entity.isCardSort = false;
						}
						t_entity.AddID(i_dir);
						t_entity.AddID1(tempid[i]);
						t_entity.AddPosition(CardPosService.Instance.Get_Msg_Hu_Pos(tempid[i]));
						t_entity.isInteractive = true;
						t_entity.AddType(ConstData.TYPE_MSG);
						t_entity.AddAsset("msg");
					}
				}
				else
				{
					t_entity = _context.CreateEntity();
					if (i_dir == t_csh_dir)
					{
						t_entity.isCardSort = true;
					}
					else
					{
						t_entity.isCardSort = false;
					}
					t_entity.AddID(i_dir);
					t_entity.AddID1(CardPosService.Instance.Get_Player_Id(i_dir));
					t_entity.AddPosition(CardPosService.Instance.Get_Msg_Pos(i_dir));
					t_entity.isInteractive = true;
					t_entity.AddType(ConstData.TYPE_MSG);
					t_entity.AddAsset("msg");
					// Only directions 1 and 2 highlight matching cards in the claiming player's
					// hand.
					if (i_dir == 1 || i_dir == 2)
					{
						disp_peng_gang_rect(CardPosService.Instance.Get_Player_Id(i_dir), t_player);
					}
				}
			}
			t_state1 *= 10;
		}

		int c_player = _context.curPlayer.player_id;

		c_player = EntityService.singleton.Get_Next_Player(c_player);

		// ID 4 marks an extra message placed at the MO_X/MO_Y coordinates of the player after the
		// current one.
		t_entity = _context.CreateEntity();
		t_entity.AddID(4);
		t_entity.AddID1(c_player);
		t_entity.AddPosition(new IntVector2(ConstData.MO_X[c_player], ConstData.MO_Y[c_player]));
		t_entity.isInteractive = true;
		t_entity.AddType(ConstData.TYPE_MSG);
		t_entity.AddAsset("msg");

		// t_out_dir is the last flagged direction, which is the same as t_csh_dir. It is compared
		// against the MSG_* sound constants.
		player_sound(t_out_dir);
	}

	private void Do_Out(GameEntity t_entity)
	{
		t_entity.isCardSort = true;

		// The played card's ID1 becomes the current out count from EntityService, which gives its
		// place in the OWNER_GAME_OUT pile.
		int t_out = EntityService.singleton.Get_Out_Cnt();
		t_entity.ReplaceID1(t_out);
		t_entity.ReplaceCardOwner(ConstData.OWNER_GAME_OUT);

		int c_player = _context.curPlayer.player_id;
		c_player = EntityService.singleton.Get_Next_Player(c_player);
		_context.ReplaceCurPlayer(c_player);
		_context.ReplaceState(ConstData.GAME_STATE_TOUCH_WAIT);
	}

	private void disp_peng_gang_rect(int player, int t_out)
    {
		// With flower-peng or cai-hua-replace enabled and t_out of 34 or more, a range of card ids
		// is highlighted instead of an exact match. t_out from 34 to 37 marks ids 34 to 37. The
		// early return skips the exact-match pass.
		if (ParamService.Instance.check_hua_peng() == 1 || ParamService.Instance.Get_Cai_Hua_Replace() == 1)
        {
			if (t_out >= 34)
            {
				int icnt = 34;
				int ecnt = 37;
				if (t_out >= 38)
                {
					icnt = 38;
					ecnt = 37;
				}

				// Owner 3 + player selects that player's hand, the same offset the other systems
				// use for hand cards.
				foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + player) select e)
				{
					if (t.iD.value >= icnt && t.iD.value <= ecnt)
					{
						t.ReplaceOpenCardDisp(2);
					}
				}

				return;
			}
		}

		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + player) select e)
		{
			if (t.iD.value == t_out)
			{
				t.ReplaceOpenCardDisp(2);
			}
		}
	}

	private void player_sound(int sound_id)
    {
		// The "Sound" GameObject is looked up on every call. Direction values with no matching
		// MSG_* constant play nothing.
		audio_ctr snd = GameObject.Find("Sound").GetComponent<audio_ctr>();

		switch (sound_id)
        {
			case ConstData.MSG_CHI:
				snd.play_chi();
				break;

			case ConstData.MSG_PENG:
				snd.play_peng();
				break;

			case ConstData.MSG_GANG:
				snd.play_gang();
				break;

			case ConstData.MSG_HU:
				snd.play_hu();
				break;

			default:
				break;
        }
    }
}
