/*
 * Rebuilds the table on GAME_STATE_RESET from the backed-up deck. If the backup size differs from
 * the configured card count, or no handler is subscribed to D_reset, it returns to the state saved
 * in state1. Otherwise it invokes D_reset, sets GAME_STATE_EXERCISE and recreates every card on
 * the desk. It then spawns the dealer-selection panel and one "zhu" button per screen position
 * whose direction is not excluded.
 */
using Entitas;
using System.Linq;

public class ResetSystem : ReactiveSystem<GameEntity>
{
	public delegate void D_Reset();
	/// <summary>
	/// Being static, the event's subscribers are shared by every ResetSystem instance.
	/// </summary>
	public static event D_Reset D_reset;

	EntityService entityService = EntityService.singleton;
	readonly GameContext _context;
	readonly Contexts _context1;

	public ResetSystem(Contexts contexts) : base(contexts.game)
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
		return entity.state.value == ConstData.GAME_STATE_RESET;
	}

	protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
	{
		// Stays 0 when no entity holds state1, so the fallback path then sets state 0.
		int before_state = 0;

		foreach (GameEntity t in from e in _context.GetEntities() where e.hasState1 select e)
		{
			before_state = t.state1.value;
			break;
		}
		
		int i_zhang = ParamService.Instance.Get_Card_cnt();
		int i_restore = CardPosService.Instance.Get_Backup_Card_Cnt();

		if (i_zhang != i_restore || D_reset == null)
        {
			_context.ReplaceState(before_state);
			return;
		}

		D_reset();

		int[] temp_code = CardPosService.Instance.Get_Backup_Card_Code();
		int[] temp_dir = CardPosService.Instance.Get_Backup_Card_Data();
		_context.ReplaceState(ConstData.GAME_STATE_EXERCISE);

		ParamService.Instance.Get_Dir_cnt();

		for (int i = 0; i < i_zhang; i++)
		{
			GameEntity t_entity = _context.CreateEntity();
			// Card i takes its face from temp_code indexed through temp_dir[i]. ID2 keeps the deal
			// index, and screen direction and ID1 come from CardPosService for the same index.
			t_entity.AddID(temp_code[temp_dir[i]]);
			t_entity.AddScreenDir(CardPosService.Instance.get_card_screen(i));
			t_entity.AddID1(CardPosService.Instance.get_card_id1(i));
			t_entity.AddCardOwner(ConstData.OWNER_GAME_DESK);
			t_entity.AddID2(i);
			t_entity.AddType(ConstData.TYPE_CARD);
			t_entity.isInteractive = true;
			t_entity.AddAsset("Card");
		}

		int[] hand_grp = new int[2];
		int i_grp = 0;

		// Excluded directions: one from Get_Player3_Que with three players, two from
		// Get_Player2_Que with two players, and none otherwise, since i_grp stays 0.
		int card_cnt = ParamService.Instance.Get_Player_Cnt();
		if (card_cnt == 3)
		{
			hand_grp[0] = ParamService.Instance.Get_Player3_Que();
			i_grp = 1;
		}
		else if (card_cnt == 2)
		{
			hand_grp = ParamService.Instance.Get_Player2_Que();
			i_grp = 2;
		}

		GameEntity tt_entity = _context.CreateEntity();
		tt_entity.AddType(ConstData.TYPE_SELECT_ZHU);
		tt_entity.AddAsset("select_zhuang");

		for (int i = 0; i < 4; i++)
		{
			int dir = CardPosService.Instance.Get_Screen_Dir(i);

			if (!DataOperateService.Instance.check_grp_exist(hand_grp, i_grp, dir))
			{
				GameEntity m_entity = _context.CreateEntity();
				m_entity.AddID(i);

				m_entity.AddPosition(Get_dir_pos(i));
				m_entity.isInteractive = true;
				m_entity.AddType(ConstData.TYPE_SELECT_ZHU);
				m_entity.AddAsset("zhu");
			}
		}
	}

	private IntVector2 Get_dir_pos(int dir)
	{
		// Fixed button positions for the four screen slots. Any other value falls back to slot 0's
		// position.
		switch (dir)
		{
			case 0:
				return new IntVector2(0.38f, -1.34f);
			case 1:
				return new IntVector2(1.86f, -0.22f);
			case 2:
				return new IntVector2(0.38f, 0.9f);
			case 3:
				return new IntVector2(-1.1f, -0.22f);
			default:
				return new IntVector2(0.38f, -1.34f);
		}
	}
}
