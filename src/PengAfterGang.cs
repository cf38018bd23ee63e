/*
 * Runs the gang step that can follow a peng, on three states. PENG_AFTER_OUT clears messages and
 * hands over to GAME_STATE_PENG_OUT. PENG_AFTER_GANG_WAIT shows a gang message and plays its
 * sound. PENG_AFTER_GANG acts on the player's choice. A selected message counts the possible hand
 * gangs: exactly one is done at once, and several are highlighted for
 * GAME_STATE_PENG_AFTER_GANG_SEL. A selected card performs the gang on that card id. Each
 * completed gang sorts the hand, refreshes forecasts, closes the ting-hu view and goes to
 * GAME_STATE_PLAYER_ARROW.
 */
using Entitas;
using System.Linq;
using UnityEngine;

public class PengAfterGang : ReactiveSystem<GameEntity>
{
	readonly GameContext _context;
	readonly Contexts _context1;

	public PengAfterGang(Contexts contexts) : base(contexts.game)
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
		if (entity.state.value == ConstData.GAME_STATE_PENG_AFTER_GANG_WAIT || entity.state.value == ConstData.GAME_STATE_PENG_AFTER_OUT)
		{
			return true;
		}
		if (entity.state.value == ConstData.GAME_STATE_PENG_AFTER_GANG)
		{
			return true;
		}
		return false;
	}

	protected override void Execute(System.Collections.Generic.List<GameEntity> entities)
	{
		int t_player = _context.curPlayer.player_id;

		if (_context.state.value == ConstData.GAME_STATE_PENG_AFTER_OUT)
		{
			Clear_Msg();
			_context.ReplaceState(ConstData.GAME_STATE_PENG_OUT);
			return;
		}

		if (_context.state.value == ConstData.GAME_STATE_PENG_AFTER_GANG_WAIT)
		{
			// The state is left unchanged, so this waits until another system or input changes it.
			show_gang(t_player);
			player_sound(ConstData.MSG_GANG);
			return;
		}

		bool is_find = false;

		// Only the first selected message entity is consumed and destroyed.
		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.isSel && e.type.value == ConstData.TYPE_MSG select e)
		{
			t.isSel = false;
			t.isDestroyed = true;
			is_find = true;
			break;
		}

		if (!is_find)
		{
			int card = -1;
			foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.isSel == true select e)
			{
				card = t.iD.value;
				t.isSel = false;
				break;
			}

			if (card >= 0)
			{
				Do_Gang(card);
				Clear_Msg();
				ForeCastService.Instance.Close_ForeCast_TingHu(_context);
				Show_Any_Gang();
			}
			else
			{
				// Neither a message nor a card is selected, so the same state is set again to keep
				// waiting.
				_context.ReplaceState(ConstData.GAME_STATE_PENG_AFTER_GANG);
			}
		}
		else
		{
			// MsgService fills temp_gang with candidate entities and gang_cnt[0] with how many to
			// highlight. Capacity is 20 entries. A count of 0 changes nothing.
			GameEntity[] temp_gang = new GameEntity[20];
			int[] gang_cnt = new int[2];
			int i_cnt = get_gang_cnt(_context, temp_gang, gang_cnt);

			if (i_cnt == 1)
			{
				Do_Gang();
				Clear_Msg();
				ForeCastService.Instance.Close_ForeCast_TingHu(_context);
				Show_Any_Gang();
			}
			else if (i_cnt > 1)
			{
				for (int i = 0; i < gang_cnt[0]; i++)
				{
					temp_gang[i].ReplaceOpenCardDisp(5);
				}
				_context.ReplaceState(ConstData.GAME_STATE_PENG_AFTER_GANG_SEL);
			}
		}
	}

	private int get_gang_cnt(GameContext _context, GameEntity[] t_gang, int[] t_gang_cnt)
    {
		int t_card_cnt = ParamService.Instance.Get_Hand_Zhang();
		GameEntity[] temp_pai = new GameEntity[t_card_cnt];
		int i_cnt_pai = 0;
		int[] t_peng = new int[t_card_cnt];
		int i_peng = 0;

		int t_player = _context.curPlayer.player_id;

		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (3 + t_player) select e)
		{
			// Cards for which Check_Card_Cai is true are left out of the gang search.
			if (ParamService.Instance.Check_Card_Cai(t.iD.value) == false)
			{
				temp_pai[i_cnt_pai++] = t;
			}
		}

		i_peng = 0;
		// Owner 16 + player holds the player's peng cards. Only their ids are passed on.
		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == (16 + t_player) select e)
		{
			t_peng[i_peng++] = t.iD.value;
		}

		return MsgService.Instance.get_hand_gang_cnt(temp_pai, i_cnt_pai, t_peng, i_peng, t_gang, t_gang_cnt);
	}

	private void Do_Gang(int card = -1)
	{
		int player = _context.curPlayer.player_id;
		// A negative card id, the default, uses the overload that picks the gang itself. A chosen
		// card id is passed through.
		if (card < 0)
        {
			PengGangService.Instance.Do_Hand_Gang_Sort(_context, player);
		}
		else
        {
			PengGangService.Instance.Do_Hand_Gang_Sort(_context, player, card);
		}

		if (ParamService.Instance.Get_Gang_Sort() == 0)
		{
			ForeCastService.Instance.Update_all_Forecast(_context, false);
		}
		else
        {
			ForeCastService.Instance.Update_Forecast(_context, player);
		}

		EntityService.singleton.Clear_Arrow();

		// The resume state stored in state1 is 10 when Get_Gang_Sort is 0, 51 when it is 2, and 20
		// otherwise. It is picked up after PLAYER_ARROW.
		int t_state = 20;
		if (ParamService.Instance.Get_Gang_Sort() == 0)
		{
			t_state = 10;
		}
		else if (ParamService.Instance.Get_Gang_Sort() == 2)
		{
			t_state = 51;
		}
		foreach (GameEntity t in from e in _context.GetEntities() where e.hasState1 select e)
		{
			t.state1.value = t_state;
			break;
		}

		_context.ReplaceState(ConstData.GAME_STATE_PLAYER_ARROW);
	}

	private void Clear_Msg(bool is_all = false)
	{
		int[] hand_grp = new int[4];
		int i_grp = ParamService.Instance.Get_Hu_Dir(hand_grp);

		foreach (GameEntity t in from e in _context.GetEntities() where e.hasType && e.type.value == ConstData.TYPE_MSG select e)
		{
			// By default it keeps only messages with ID 3 whose ID1 is in the hu directions from
			// Get_Hu_Dir. is_all destroys every message.
			if (is_all == true)
			{
				t.isDestroyed = true;
			}
			else
			{
				if (t.iD.value != 3)
				{
					t.isDestroyed = true;
				}
				else if (!DataOperateService.Instance.check_grp_exist(hand_grp, i_grp, t.iD1.value))
				{
					t.isDestroyed = true;
				}
			}
		}
	}

	private void Show_Any_Gang()
    {
		if (ParamService.Instance.Get_Gang_Sort() == 2)
		{
			// This message gets ID 7 and ID1 0 but no Position component, and it is only created
			// in gang-sort mode 2.
			GameEntity t_entity = _context.CreateEntity();
			t_entity.AddID(7);
			t_entity.AddID1(0);

			t_entity.isInteractive = true;
			t_entity.AddType(ConstData.TYPE_MSG);
			t_entity.AddAsset("msg");
		}
	}

	private void show_gang(int curPlayer)
    {
		GameEntity t_entity = _context.CreateEntity();
		t_entity.AddID(2);
		t_entity.AddID1(curPlayer);
		t_entity.AddPosition(CardPosService.Instance.Get_Msg_Pos(2, curPlayer));
		t_entity.isInteractive = true;
		t_entity.AddType(ConstData.TYPE_MSG);
		t_entity.AddAsset("msg");
	}

	private void player_sound(int sound_id)
    {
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
