/*
 * Builds the card table once NetState reaches NET_GAME. It takes the queued card list from
 * NetCardServer and creates one card entity per card, split into the four screen directions by the
 * configured per-direction counts. It then hands their slots to CardPosService and creates the
 * select_zhuang entity plus one zhu marker per direction not excluded by the player queue. With no
 * queued cards it returns to NET_SEND, where the next valid packet handled by NetOpenSystem moves
 * it back to NET_GAME.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using DG.Tweening;

public class NetGameSystem : ReactiveSystem<GameEntity>
{
	private readonly GameContext _context;	
	private readonly Contexts _context1;
  	public NetGameSystem(Contexts contexts) : base(contexts.game)
  	{
    	_context = contexts.game;
		_context1 = contexts;
	}

  
  	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
  	{
    	return context.CreateCollector(GameMatcher.NetState);
  	}

  	protected override bool Filter(GameEntity entity)
  	{
		return (entity.netState.value == ConstData.GAME_STATE_NET_GAME);
  	}

  	protected override void Execute(List<GameEntity> entities)
  	{
		Debug.Log("NetGameSystem!!!!!");
		int i;
		int[] server_card = new int[200];
		// get_data fills server_card and returns the number of cards; zero means no data is
		// waiting yet.
		int cards=NetCardServer.Instance.get_data(server_card);
		if(cards==0)
		{
			_context.ReplaceNetState(ConstData.GAME_STATE_NET_SEND);
			return;
		}
		_context.ReplaceState(ConstData.GAME_STATE_EXERCISE);
		string str="";
		for(i=0;i<cards;i++)
		{
			str+=(i).ToString()+":"+(server_card[i]).ToString()+" ";
		}	
		Debug.Log("NetGameSystem card="+str);
		ParamService.Instance.Init_Every_Cai();
		// client_card is the identity order, so card entity i shows server_card[i].
		int[] client_card = new int[cards];
		for (i = 0; i < cards; i++)
		{
			client_card[i] = i;
		}
		CardPosService.Instance.Backup_Card(server_card,client_card,cards);
		ParamService.TDirCardCnt dir_cnt = ParamService.Instance.Get_Dir_cnt();
		int east_cnt,south_cnt,west_cnt,north_cnt;
		east_cnt = dir_cnt.EastCnt;
		south_cnt = dir_cnt.SouthCnt;
		west_cnt = dir_cnt.WestCnt;
		north_cnt = dir_cnt.NorthCnt;
		int cnt_num;
		int east_e, south_e, west_e, north_e;
		// These are cumulative end indices. For example, counts of 34 each give 34, 68, 102 and
		// 136, so card 70 falls in the west range as slot 70 - 68 = 2.
		east_e = east_cnt;
		south_e = east_cnt + south_cnt ;
		west_e = east_cnt + south_cnt + west_cnt ;
		north_e = east_cnt + south_cnt + west_cnt + north_cnt ;
		int scr_dir_e, scr_dir_s, scr_dir_w, scr_dir_n;
		scr_dir_e = CardPosService.Instance.Get_Dir_Screen(0);
		scr_dir_s = CardPosService.Instance.Get_Dir_Screen(1);
		scr_dir_w = CardPosService.Instance.Get_Dir_Screen(2);
		scr_dir_n = CardPosService.Instance.Get_Dir_Screen(3);
		int[] pos_dir = new int[cards];
		int[] pos_screen_id = new int[cards];
		for (i = 0; i < cards; i++)
		{
			GameEntity gameEntity_card;
			gameEntity_card = _context.CreateEntity();
			gameEntity_card.AddID(server_card[client_card[i]]);
			if (i < east_e)
			{
				gameEntity_card.AddScreenDir(scr_dir_e);
				gameEntity_card.AddID1(i);
				pos_dir[i] = scr_dir_e;
				pos_screen_id[i] = i;
			}
			else if (i < south_e)
			{
				gameEntity_card.AddScreenDir(scr_dir_s);
				cnt_num = i - east_e;
				gameEntity_card.AddID1(cnt_num);
				pos_dir[i] = scr_dir_s;
				pos_screen_id[i] = cnt_num;
			}
			else if (i < west_e)
			{
				gameEntity_card.AddScreenDir(scr_dir_w);
				cnt_num = i - south_e;
				gameEntity_card.AddID1(cnt_num);
				pos_dir[i] = scr_dir_w;
				pos_screen_id[i] = cnt_num;
			}
			else if (i < north_e)
			{
				gameEntity_card.AddScreenDir(scr_dir_n);
				cnt_num = i - west_e;
				gameEntity_card.AddID1(cnt_num);
				pos_dir[i] = scr_dir_n;
				pos_screen_id[i] = cnt_num;
			}
			// A card whose index is at or beyond north_e gets no ScreenDir or ID1, and its pos_dir
			// and pos_screen_id entries stay 0.
			gameEntity_card.AddCardOwner(ConstData.OWNER_GAME_DESK);
			gameEntity_card.AddID2(i);
			gameEntity_card.AddType(ConstData.TYPE_CARD);
			gameEntity_card.isInteractive = true;
			gameEntity_card.AddAsset("Card");
		}
		CardPosService.Instance.Back_Card_Pos(pos_dir, pos_screen_id,cards);
		int[] zhuang_group = new int[2];
		int zhuang_group_cnt = 0;
		int game_cnt = ParamService.Instance.Get_Player_Cnt();
		// Three players exclude one direction and two players exclude two; any other count
		// excludes none, so all four zhu markers are created.
		if (game_cnt == 3)
		{
			zhuang_group[0] = ParamService.Instance.Get_Player3_Que();
			zhuang_group_cnt = 1;
		}
		else if (game_cnt == 2)
		{
			int[] zhuang_grp2 = new int[2];

			zhuang_grp2 = ParamService.Instance.Get_Player2_Que();				
			zhuang_group_cnt = 2;
			zhuang_group[0] = zhuang_grp2[0];
			zhuang_group[1] = zhuang_grp2[1];
		
		}


		GameEntity gameEntity_state = _context.CreateEntity();
		gameEntity_state.AddType(ConstData.TYPE_SELECT_ZHU);
		gameEntity_state.AddAsset("select_zhuang");

		for (i = 0; i < 4; i++)
		{
			int scr_dir=CardPosService.Instance.Get_Screen_Dir(i);
			if (DataOperateService.Instance.check_grp_exist(zhuang_group, zhuang_group_cnt, scr_dir) == false)
			{
				gameEntity_state = _context.CreateEntity();
				gameEntity_state.AddID(i);
				gameEntity_state.AddPosition(Get_dir_pos(i));
				gameEntity_state.isInteractive = true;
				gameEntity_state.AddType(ConstData.TYPE_SELECT_ZHU);
				gameEntity_state.AddAsset("zhu");
			}
		}
	}
	/// <summary>
	/// Returns the fixed marker position for direction indices 0 to 3; any other value gets index
	/// 0's position.
	/// </summary>
	IntVector2 Get_dir_pos(int dir)
	{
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
