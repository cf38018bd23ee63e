/*
 * Turns card-button clicks and menu actions into requests for the game. Each request is written
 * into the linked entity's ID, ID2 and data components and then signalled by replacing the context
 * state with GAME_STATE_GUO. Menu buttons pick a selection mode from 3 to 9, and Start routes each
 * active Canvas button that carries a GuoCardView to OnGuoCardClick, which dispatches to that
 * mode's handler. The handlers share one selection: card_pos with g_guo_set and card_pos_cnt,
 * filled from the digits after '_' in each button name. Switching modes clears it, and in mode 6 a
 * mouse press beside the selected row submits it.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas.Unity;

public class GuoView : MonoBehaviour,IView,IDestroyedListener {
	/// <summary>
	/// Entity whose ID, ID2 and data components carry each request; it is set in Link, so every
	/// handler assumes Link has already run.
	/// </summary>
	GameEntity g_entity;
	GameContext _gameContext;



	/// <summary>
	/// Each dropdown's value is sent as the ID2 payload; index 0 means nothing is chosen, and the
	/// matching All*Guo method then ignores the call.
	/// </summary>
	public Dropdown g_dongdrop;
	public Dropdown g_zhangdrop;
	public Dropdown g_donghalfdrop;

	public virtual void Link(Entitas.IEntity entity, Entitas.IContext context) {
		gameObject.Link(entity, context);
		GameEntity g_e = (GameEntity)entity;
		g_entity = g_e;
		g_e.AddDestroyedListener(this);

		_gameContext = (GameContext)context;

		// Starts in mode 3, the two-card selection handled by Do_Tiao_Zhang.
		dir_guo_type = 3;
	}


	public void OnDestroyed(GameEntity entity) {
		Destroy();
	}


	public void Exit_Click() {
		g_entity.ReplaceID (12);
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
	}

	/// <summary>
	/// Bulk actions are ignored while a card selection is in progress. This one sends ID 0 with the
	/// chosen index as ID2, then resets the dropdown so the choice must be picked again.
	/// AllZhangGuo and AllDongHalfGuo do the same with IDs 1 and 2.
	/// </summary>
	public void AllDongGuo() {
		if (card_pos_cnt > 0) {
			return;
		}
		if (g_dongdrop.value <= 0) {
			return;
		}
		g_entity.ReplaceID (0);
		g_entity.ReplaceID2 (g_dongdrop.value);
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
		g_dongdrop.value = 0;
	}

	public void AllZhangGuo() {
		if (card_pos_cnt > 0) {
			return;
		}
		if (g_zhangdrop.value <= 0) {
			return;
		}
		g_entity.ReplaceID (1);
		g_entity.ReplaceID2 (g_zhangdrop.value);
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
		g_zhangdrop.value = 0;
	}

	public void AllDongHalfGuo() {
		if (card_pos_cnt > 0) {
			return;
		}
		if (g_donghalfdrop.value <= 0) {
			return;
		}
		g_entity.ReplaceID (2);
		g_entity.ReplaceID2 (g_donghalfdrop.value);
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
		g_donghalfdrop.value = 0;
	}

	/// <summary>
	/// Sends ID 13 with no ID2; like the other bulk actions, it is refused while cards are
	/// selected.
	/// </summary>
	public void AllUpDownGuo() {
		if (card_pos_cnt > 0) {
			return;
		}
		g_entity.ReplaceID (13);
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
	}



	// 选牌修改
	private int dir_guo_type = 3;
	/// <summary>
	/// Card indices parsed from button names, kept parallel to g_guo_set so that entry i of each
	/// describes the same selected card; both hold 200 entries.
	/// </summary>
	private int[] card_pos = new int[200];
	private delegate void argument(string name,GuoCardView t_guo);
	private GuoCardView[] g_guo_set = new GuoCardView[200];
	/// <summary>
	/// Every card click lands here, and dir_guo_type picks the handler; values without a case
	/// ignore the click. Mode 7 runs Do_Guo_Dong and mode 8 runs Do_Guo_Zhang.
	/// </summary>
	public void OnGuoCardClick(string name,GuoCardView t_guo) {
		if (t_guo == null) {
			return;
		}
		bool is_enable = t_guo.Enable;

		switch (dir_guo_type) {
		case 3:
			Do_Tiao_Zhang (name,t_guo);
			break;
		case 4:
			Do_Tiao_Dong (name,t_guo);
			break;
		case 5:
			Do_Up_Down (name,t_guo);
			break;
		case 6:
			Do_Recly_Zhang (name,t_guo);
			break;
		case 8:
			Do_Guo_Zhang (name,t_guo);
			break;
		case 7:
			Do_Guo_Dong (name,t_guo);
			break;
		case 9:
			Do_2_Guo (name,t_guo);
			break;
		}
	}



	/// <summary>
	/// Each mode button first drops the current selection and turns off its cards, so a handler
	/// never sees cards that were picked under another mode.
	/// </summary>
	public void OnTiaoZhangClick() {
		Clear_guo_card ();
		dir_guo_type = 3;
	}
	public void OnTiaoDongClick() {
		Clear_guo_card ();
		dir_guo_type = 4;
	}
	public void OnUpDownClick() {
		Clear_guo_card ();
		dir_guo_type = 5;
	}
	public void OnReclyZhangClick() {
		Clear_guo_card ();
		dir_guo_type = 6;
	}
	public void OnGuoZhangClick() {
		Clear_guo_card ();
		dir_guo_type = 8;
	}
	public void OnGuoDongClick() {
		Clear_guo_card ();
		dir_guo_type = 7;
	}
	public void OnDir2GuoClick() {
		Clear_guo_card ();
		dir_guo_type = 9;
	}

	/// <summary>
	/// Writes ID in place rather than through ReplaceID, as OnResetClick does with 11; the
	/// following state replacement is the signal that every request path uses.
	/// </summary>
	public void OnBackClick() {
		g_entity.iD.value = 10;
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
	}

	public void OnResetClick() {
		g_entity.iD.value = 11;
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
	}

	/// <summary>
	/// Wires the card buttons to OnGuoCardClick, passing each button's own name.
	/// GetComponentsInChildren skips inactive objects, so cards that are inactive at Start get no
	/// listener.
	/// </summary>
	void Start() {
		argument arg = OnGuoCardClick;
		GameObject ObjParent = GameObject.Find ("Canvas").gameObject;
		for (int i = 0; i < ObjParent.GetComponentsInChildren<Button> ().Length; ++i) {
			Button button = ObjParent.GetComponentsInChildren<Button> () [i];
			GuoCardView t_guo_card = button.transform.GetComponent<GuoCardView> ();
			if (t_guo_card != null) {
				// Removes only listeners added from script; ones set in the Inspector stay. button
				// and t_guo_card are declared inside the loop, so each lambda captures its own
				// card.
				button.onClick.RemoveAllListeners ();
				button.onClick.AddListener (delegate {
				if( arg !=null  ) {
						arg.Invoke (button.name,t_guo_card);
				}
				});
			}
		}
	}

	/// <summary>
	/// In mode 6, a left press outside the selected row submits it. The press is seen here before a
	/// card's onClick, which fires on release.
	/// </summary>
	void Update() {
		if (Input.GetMouseButtonDown (0)) {
			Recly_Click (Input.mousePosition.x, Input.mousePosition.y);
		}
	}

	/// <summary>
	/// Unlinks first, then destroys the entity and finally this GameObject.
	/// </summary>
	protected virtual void Destroy() {
		gameObject.Unlink();
		g_entity.Destroy();
		Destroy(gameObject);
	}


	/// <summary>
	/// Number of valid entries in card_pos and g_guo_set, where 0 means no selection; handlers
	/// reset it after sending or cancelling.
	/// </summary>
	private int card_pos_cnt = 0;
	/// <summary>
	/// Direction, from CardPosService.Get_Guo_Dir, shared by the current selection in modes 6 to 9.
	/// A click in another direction restarts the selection or, in mode 9, submits it.
	/// </summary>
	private int recly_dir = 0;

	// 调整
	private void Do_Tiao_Zhang(string name,GuoCardView t_guo) {
		// The first click stores the card; a second click on another card sends ID 3 with ID2 2,
		// the second card in data[0] and the first in data[1]. Clicking the first card again
		// cancels without sending. Either way both cards are turned off and the selection is
		// emptied.
		if (card_pos_cnt <= 0) {
			card_pos_cnt = 0;
			// 下标位
			int idx2 = name.IndexOf ('_');
			// If the name has no '_', IndexOf gives -1 and the whole name is parsed; for example,
			// "card_17" yields 17.
			string id1_str = name.Substring (idx2+1);
			card_pos[card_pos_cnt] = int.Parse(id1_str);
			g_guo_set[card_pos_cnt] = t_guo;
			card_pos_cnt++;
		} else {
			if (t_guo != g_guo_set [0]) {
				int idx3 = name.IndexOf ('_');
				int id2 = int.Parse(name.Substring (idx3+1));
				g_entity.iD.value = 3;
				g_entity.iD2.value = 2;
				g_entity.data.value[0] = id2;
				g_entity.data.value[1] = card_pos[0];
				_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
			}
			t_guo.SetEnable (false);
			for (int i = 0; i < card_pos_cnt; ++i) {
				g_guo_set[i].SetEnable (false);
			}
			card_pos_cnt = 0;
		}
	}

	private void Do_Tiao_Dong(string name,GuoCardView t_guo) {
		if (card_pos_cnt <= 0) {
			card_pos_cnt = 0;

			// 下标位
			int idx2 = name.IndexOf ('_');
			string id1_str = name.Substring (idx2+1);
			int id1 = int.Parse(id1_str);
			card_pos[card_pos_cnt] = id1;
			g_guo_set[card_pos_cnt] = t_guo;
			card_pos_cnt++;

			// The partner is the other member of the ID1 pair 2k, 2k+1, so 6 pairs with 7 and 7
			// with 6. The partner is highlighted and stored as the second entry. If no button has
			// that ID1, only one card is kept, and the next click just clears it because two are
			// needed to send.
			int real_id1 = t_guo.ID1;
			int s_id;
			if (real_id1 % 2 == 0) {
				s_id = real_id1 + 1;
			} else {
				s_id = real_id1 - 1;
			}

			GameObject g_obj = Get_Obj (s_id);
			if (g_obj == null) {
				return;
			}
			string s_name = g_obj.transform.name;
			idx2 = s_name.IndexOf ('_');
			string s_id1_str = s_name.Substring (idx2+1);
			int s_id1 = int.Parse(s_id1_str);
			card_pos[card_pos_cnt] = s_id1;
			g_guo_set[card_pos_cnt] = g_obj.GetComponent<GuoCardView> ();
			g_guo_set [card_pos_cnt].SetEnable (true);
			card_pos_cnt++;

		} else  {
			// Clicking a card already in the pair cancels without sending. With a full pair, any
			// other card is sent as the target in data[0], with the pair in data[1] and data[2].
			bool is_find = false;
			for (int i = 0; i < card_pos_cnt; ++i) {
				
				if (g_guo_set [i] == t_guo) {
					// 存在的
					is_find = true;
					break;
				}
			}
			if (is_find == false && card_pos_cnt >= 2) {
				// 下标位
				int idx3 = name.IndexOf ('_');
				int id2 = int.Parse(name.Substring (idx3+1));
				g_entity.iD.value = 4;
				g_entity.iD2.value = 3;
				g_entity.data.value[0] = id2;
				g_entity.data.value[1] = card_pos[0];
				g_entity.data.value[2] = card_pos[1];
				_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
			}
			t_guo.SetEnable (false);
			for (int i = 0; i < card_pos_cnt; ++i) {
				g_guo_set[i].SetEnable (false);
			}
			card_pos_cnt = 0;
		}
	}


	/// <summary>
	/// Acts on a single click: it drops any leftover selection, then sends ID 5 with the card's
	/// direction from CardPosService as the only data value.
	/// </summary>
	private void Do_Up_Down(string name,GuoCardView t_guo) {
		if (card_pos_cnt > 0) {
			for (int i = 0; i < card_pos_cnt; ++i) {
				g_guo_set[i].SetEnable (false);
			}
			card_pos_cnt = 0;
		}
		t_guo.SetEnable (false);
		g_entity.iD.value = 5;
		g_entity.iD2.value = 1;
		g_entity.data.value[0] = CardPosService.Instance.Get_Guo_Dir ( t_guo.ID1);
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
	}



	/// <summary>
	/// Mode 6 builds a set of odd-ID1 cards in one direction; even ones are turned off and ignored.
	/// A card in a different direction starts a new set. The card's Enable, read after the click,
	/// decides whether it is added or removed, and Recly_Click submits the set later.
	/// </summary>
	private void Do_Recly_Zhang(string name,GuoCardView t_guo) {
		if (t_guo.ID1 % 2 == 0) {
			t_guo.SetEnable (false);
			return;
		}
		int dd = CardPosService.Instance.Get_Guo_Dir(t_guo.ID1);
		if (card_pos_cnt == 0) {
			recly_dir = dd;
		} else {
			if (recly_dir != dd) {
				for (int i = 0; i < card_pos_cnt; ++i) {
					g_guo_set[i].SetEnable (false);
				}
				card_pos_cnt = 0;
			}
			recly_dir = dd;
		}

		if (t_guo.Enable) {
			int idx2 = name.IndexOf ('_');
			int id1 = int.Parse(name.Substring (idx2+1));
			card_pos[card_pos_cnt] = id1;
			g_guo_set[card_pos_cnt] = t_guo;
			card_pos_cnt++;
		} else {
			// Removal copies every other entry into scratch arrays and writes them back only if
			// the card was present, keeping the order; for example, 4,9,2 minus 9 becomes 4,2 with
			// a count of 2.
			int[] card_pos1 = new int[200];
			GuoCardView[] card_pos1_card = new GuoCardView[200];

			int new_pos = 0;
			for (int i = 0; i < card_pos_cnt; ++i) {
				if(g_guo_set [i] != t_guo) {
					card_pos1 [new_pos] = card_pos [i];
					card_pos1_card [new_pos] = g_guo_set [i];
					new_pos++;
				}
			}
			if (card_pos_cnt != new_pos) {
				for (int i = 0; i < new_pos; ++i) {
					card_pos[i] = card_pos1[i];
					g_guo_set [i] = card_pos1_card [i];
				}
				card_pos_cnt = new_pos;
			}
		}
	}

	/// <summary>
	/// Submits the mode 6 set when the press falls beyond either end of its direction's row; the
	/// start and end buttons come from CardPosService via the first selected card. Each direction
	/// compares one axis with a 10-unit margin, giving op 0 to 7, and a press between the ends does
	/// nothing. Example: direction 0, three cards, x below the start button's x minus 10 gives data
	/// 0,a,b,c and ID2 4.
	/// </summary>
	private void Recly_Click(float x, float y) {
		if (dir_guo_type != 6) {
			return;
		}
		if (card_pos_cnt <= 0) {
			card_pos_cnt = 0;
			return;
		}

		
		int old_id1 = CardPosService.Instance.Get_Dir_Start_IDX (g_guo_set [0].ID1);
		int new_id1 = CardPosService.Instance.Get_Dir_End_IDX (g_guo_set [0].ID1);

		Button old_btn = null;
		Button new_btn = null;
		GameObject ObjParent = GameObject.Find ("Canvas").gameObject;
		for (int i = 0; i < ObjParent.GetComponentsInChildren<Button> ().Length; ++i) {
			Button button = ObjParent.GetComponentsInChildren<Button> () [i];
			GuoCardView t_guo_card = button.transform.GetComponent<GuoCardView> ();
			if (t_guo_card != null) {
				if (t_guo_card.ID1 == old_id1) {
					old_btn = button;
				} else if (t_guo_card.ID1 == new_id1) {
					new_btn = button;
				}
			}
		}
		// Without both end buttons the row cannot be measured, so the selection is kept.
		if (old_btn == null || new_btn == null ) {
			return;
		}

		Vector3 old_pos = old_btn.transform.position;
		Vector3 new_pos = new_btn.transform.position;
		int gg = CardPosService.Instance.Get_Guo_Dir(g_guo_set[0].ID1);
		int op = -1;
		switch (gg) {
		case 0:
			if (x < old_pos.x - 10) {
				op = 0;
			} else 	if (x > new_pos.x + 10) {
				op = 1;
			}
			break;
		case 1:
			if (y < old_pos.y - 10) {
				op = 2;
			} else 	if (y > new_pos.y + 10) {
				op = 3;
			}
			break;
		case 2:
			if (x > old_pos.x + 10) {
				op = 4;
			} else 	if (x < new_pos.x - 10) {
				op = 5;
			}
			break;
		case 3:
			if (y > old_pos.y + 10) {
				op = 6;
			} else 	if (y < new_pos.y - 10) {
				op = 7;
			}
			break;
		}
		if (op < 0) {
			return;
		}
		g_entity.iD.value = 6;
		int idx = 0;
		g_entity.data.value[idx++] = op;

		for (int j = 0; j < card_pos_cnt; ++j) {
			g_entity.data.value[idx++] = card_pos[j];
		}
		// ID2 counts the data entries: op plus one per card.
		g_entity.iD2.value = idx;
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);

		Clear_guo_card ();
	}

	private void Recly_Click1(float x, float y) {
		if (dir_guo_type != 6) {
			return;
		}
		if (card_pos_cnt <= 0) {
			card_pos_cnt = 0;
			return;
		}
		int op = 0;
		float[] up_old = new float[] { 333, 408 };
		float[] up_old1 = new float[] { 99, 226 };

		float[] up_new = new float[] { 1164, 1226 };
		float[] up_new1 = new float[] { 89, 245 };

		float[] down_old = new float[] { 1224, 1407 };
		float[] down_old1 = new float[] { 842, 934 };

		float[] down_new = new float[] { 1232, 1412 };
		float[] down_new1 = new float[] { 13, 76 };


		float[] left_old = new float[] { 323, 407 };
		float[] left_old1 = new float[] { 701, 840 };

		float[] left_new = new float[] { 1167, 1226 };
		float[] left_new1 = new float[] { 702, 840 };


		float[] right_old = new float[] { 161, 296 };
		float[] right_old1 = new float[] { 844, 894 };

		float[] right_new = new float[] { 171, 305 };
		float[] right_new1 = new float[] { 34, 86 };

		if (x > up_old[0] && x < up_old  [1] && y > up_old1  [0] && y < up_old1[1]) {
			if (recly_dir != 0) {
				return;
			}
			op = 0;
		} else if (x > up_new[0] && x < up_new[1] && y > up_new1[0] && y < up_new1[1]) {
			if (recly_dir != 0) {
				return;
			}
			op = 1;
		} else if (x > down_old[0] && x < down_old[1] && y > down_old1[0] && y < down_old1[1]) {
			if (recly_dir != 1) {
				return;
			}
			op = 3;
		} else if (x > down_new[0] && x < down_new[1] && y > down_new1[0] && y < down_new1[1]) {
			if (recly_dir != 1) {
				return;
			}
			op = 2;
		} else if (x > left_old[0] && x < left_old[1] && y > left_old1[0] && y < left_old1[1]) {
			if (recly_dir != 2) {
				return;
			}
			op = 5;
		} else if (x > left_new[0] && x < left_new[1] && y > left_new1[0] && y < left_new1[1]) {
			if (recly_dir != 2) {
				return;
			}
			op = 4;
		} else if (x > right_old[0] && x < right_old[1] && y > right_old1[0] && y < right_old1[1]) {
			if (recly_dir != 3) {
				return;
			}
			op = 6;
		} else if (x > right_new[0] && x < right_new[1] && y > right_new1[0] && y < right_new1[1]) {
			if (recly_dir != 3) {
				return;
			}
			op = 7;
		} else {
			return;
		}
		g_entity.iD.value = 6;
		int idx = 0;
		g_entity.data.value[idx++] = op;

		for (int i = 0; i < card_pos_cnt; ++i) {
			g_entity.data.value[idx++] = card_pos[i];
		}
		g_entity.iD2.value = idx;
		_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);

		Clear_guo_card ();
	}



	// 过
	private void Do_Guo_Zhang(string name,GuoCardView t_guo) {
		// Mode 8 grows a run of odd-ID1 cards one step of 2 at a time from either end. A later
		// click outside the run but not next to it sends ID 8, with op as the signed distance from
		// the nearer end. Example: with run 5,7, clicking 9 extends it, 13 sends op 6 and 1 sends
		// op -4. A click inside the run sends nothing; after a send or an inside click, every card
		// is turned off.
		if (t_guo.ID1 % 2 == 0) {
			t_guo.SetEnable (false);
			return;
		}
			
		int dd = CardPosService.Instance.Get_Guo_Dir(t_guo.ID1);
		if (card_pos_cnt == 0) {
			recly_dir = dd;
		} else if (recly_dir != dd) {
			for (int i = 0; i < card_pos_cnt; ++i) {
				g_guo_set [i].SetEnable (false);
			}
			card_pos_cnt = 0;
			recly_dir = dd;
		}

		if (card_pos_cnt == 0) {
			Add_guo_card (name, t_guo);
			return;
		}

		// A selected card whose Enable is now false is turned back on and the selection is left
		// unchanged.
		for (int i = 0; i < card_pos_cnt; ++i) {
			if (t_guo == g_guo_set [i] && t_guo.Enable == false) {
				// 被取消了
				t_guo.SetEnable (true);
				return;
			}
		}

		int max_guo_id1 = Get_max_guo_id1 ();
		int min_guo_id1 = Get_min_guo_id1 ();

		if (t_guo.ID1 == max_guo_id1 + 2 || t_guo.ID1 == min_guo_id1 - 2) {
			Add_guo_card (name, t_guo);
			return;
		}

		if (t_guo.ID1 < min_guo_id1 || t_guo.ID1 > max_guo_id1) {
			
			int op;
			if (t_guo.ID1 < min_guo_id1) {
				op = t_guo.ID1 - min_guo_id1;
			} else {
				op = t_guo.ID1 - max_guo_id1;
			}
			g_entity.iD.value = 8;
			int idx = 0;
			g_entity.data.value[idx++] = op;

			for (int i = 0; i < card_pos_cnt; ++i) {
				g_entity.data.value[idx++] = card_pos[i];
			}
			g_entity.iD2.value = idx;
			_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
		}
		t_guo.SetEnable (false);
		for (int i = 0; i < card_pos_cnt; ++i) {
			g_guo_set[i].SetEnable (false);
		}
		card_pos_cnt = 0;

	}

	/// <summary>
	/// Mode 7 works on whole pairs: each accepted click adds a card and its partner through
	/// Add_guo_dong_card, and a card one or two beyond either end of the run extends it.
	/// </summary>
	private void Do_Guo_Dong(string name,GuoCardView t_guo) {
		int dd = CardPosService.Instance.Get_Guo_Dir(t_guo.ID1);
		if (card_pos_cnt == 0) {
			recly_dir = dd;
		} else if (recly_dir != dd) {
			for (int i = 0; i < card_pos_cnt; ++i) {
				g_guo_set [i].SetEnable (false);
			}
			card_pos_cnt = 0;
			recly_dir = dd;
		}

		if (card_pos_cnt == 0) {
			Add_guo_dong_card (name, t_guo);
			return;
		}

		for (int i = 0; i < card_pos_cnt; ++i) {
			if (t_guo == g_guo_set [i] && t_guo.Enable == false) {
				// 被取消了
				t_guo.SetEnable (true);
				return;
			}
		}


		int max_guo_id1 = Get_max_guo_id1 ();
		int min_guo_id1 = Get_min_guo_id1 ();

		if (t_guo.ID1 == max_guo_id1 + 2 || t_guo.ID1 == max_guo_id1 + 1 ||t_guo.ID1 == min_guo_id1 - 2 ||t_guo.ID1 == min_guo_id1 - 1) {
			Add_guo_dong_card (name, t_guo);
			return;
		}

		if (t_guo.ID1 < min_guo_id1 || t_guo.ID1 > max_guo_id1) {

			// op is measured from the run's end card of the same parity, so both cards of a pair
			// give the same value. Example: with run 6,7, clicking 2 or 3 gives -4, and clicking
			// 12 or 13 gives 6.
			int op;
			if (t_guo.ID1 < min_guo_id1) {
				if (t_guo.ID1 % 2 == 0 ) {
					op = t_guo.ID1 - min_guo_id1;
				} else {
					op = t_guo.ID1 - (min_guo_id1 + 1);
				}

			} else {
				if (t_guo.ID1 % 2 == 0 ) {
					op = t_guo.ID1 - (max_guo_id1 -1);
				} else {
					op = t_guo.ID1 - (max_guo_id1);
				}
			}
			g_entity.iD.value = 7;
			int idx = 0;
			g_entity.data.value[idx++] = op;

			for (int i = 0; i < card_pos_cnt; ++i) {
				g_entity.data.value[idx++] = card_pos[i];
			}
			g_entity.iD2.value = idx;
			_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
		}


		t_guo.SetEnable (false);
		for (int i = 0; i < card_pos_cnt; ++i) {
			g_guo_set[i].SetEnable (false);
		}
		card_pos_cnt = 0;

	}

	/// <summary>
	/// Mode 9 builds a run of pairs as mode 7 does within one direction, but submission comes from
	/// clicking a card in another direction. That card's ID1 is checked against the run's range
	/// and, if outside it, sent as ID 9 with mode 7's op rule; the run is cleared either way. A
	/// non-adjacent click in the same direction only turns that card off.
	/// </summary>
	private void Do_2_Guo(string name,GuoCardView t_guo) {
		int dd = CardPosService.Instance.Get_Guo_Dir(t_guo.ID1);
		if (card_pos_cnt == 0) {
			recly_dir = dd;
		} else if (recly_dir != dd) {
			


			int max_guo_id1 = Get_max_guo_id1 ();
			int min_guo_id1 = Get_min_guo_id1 ();

			if (t_guo.ID1 < min_guo_id1 || t_guo.ID1 > max_guo_id1) {
				
				int op;
				if (t_guo.ID1 < min_guo_id1) {
					if (t_guo.ID1 % 2 == 0 ) {
						op = t_guo.ID1 - min_guo_id1;
					} else {
						op = t_guo.ID1 - (min_guo_id1 + 1);
					}

				} else {
					if (t_guo.ID1 % 2 == 0 ) {
						op = t_guo.ID1 - (max_guo_id1 -1);
					} else {
						op = t_guo.ID1 - (max_guo_id1);
					}
				}
				g_entity.iD.value = 9;
				int idx = 0;
				g_entity.data.value[idx++] = op;

				for (int i = 0; i < card_pos_cnt; ++i) {
					g_entity.data.value[idx++] = card_pos[i];
				}
				g_entity.iD2.value = idx;
				_gameContext.ReplaceState (ConstData.GAME_STATE_GUO);
			}

			for (int i = 0; i < card_pos_cnt; ++i) {
				g_guo_set[i].SetEnable (false);
			}
			// recly_dir is left unchanged here; because the selection is now empty, the next click
			// sets it.
			card_pos_cnt = 0;

			t_guo.SetEnable (false);
			return;
		}

		if (card_pos_cnt == 0) {
			Add_guo_dong_card (name, t_guo);
			return;
		}

		for (int i = 0; i < card_pos_cnt; ++i) {
			if (t_guo == g_guo_set [i] && t_guo.Enable == false) {
				// 被取消了
				t_guo.SetEnable (true);
				return;
			}
		}
		int max_guo_id1_b = Get_max_guo_id1 ();
		int min_guo_id1_b = Get_min_guo_id1 ();

		if (t_guo.ID1 == max_guo_id1_b + 2 || t_guo.ID1 == max_guo_id1_b + 1 ||t_guo.ID1 == min_guo_id1_b - 2 ||t_guo.ID1 == min_guo_id1_b - 1) {
			Add_guo_dong_card (name, t_guo);
			return;
		}
		t_guo.SetEnable (false);
	}

	/// <summary>
	/// Linear search through the active Canvas buttons for the first GuoCardView with this ID1;
	/// returns null when none matches.
	/// </summary>
	private GameObject Get_Obj(int id1) {
		GameObject ObjParent = GameObject.Find ("Canvas").gameObject;
		for (int i = 0; i < ObjParent.GetComponentsInChildren<Button> ().Length; ++i) {
			Button button = ObjParent.GetComponentsInChildren<Button> () [i];
			GuoCardView t_guo_card = button.transform.GetComponent<GuoCardView> ();
			if (t_guo_card != null) {
				if (t_guo_card.ID1 == id1) {
					return button.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Appends one card without checking for duplicates.
	/// </summary>
	private void Add_guo_card(string name,GuoCardView t_guo) {
		// 下标位
		int idx2 = name.IndexOf ('_');
		string id1_str = name.Substring (idx2+1);
		int id1 = int.Parse(id1_str);
		card_pos[card_pos_cnt] = id1;
		g_guo_set[card_pos_cnt] = t_guo;
		card_pos_cnt++;
	}

	/// <summary>
	/// Adds the clicked card and then its partner (even ID1 plus one, odd minus one) and highlights
	/// the partner; if the partner button is missing, neither card is added.
	/// </summary>
	private void Add_guo_dong_card(string name,GuoCardView t_guo) {
		// 下标位
		int real_id1 = t_guo.ID1;
		if (real_id1 % 2 == 0) {
			real_id1++;
		} else {
			real_id1--;
		}

		GameObject g_obj = Get_Obj (real_id1);
		if (g_obj == null) {
			return;
		}

		int idx2 = name.IndexOf ('_');
		string id1_str = name.Substring (idx2+1);
		
		int id1 = int.Parse(id1_str);
		card_pos[card_pos_cnt] = id1;
		g_guo_set[card_pos_cnt] = t_guo;
		card_pos_cnt++;

		t_guo = g_obj.GetComponent<GuoCardView> ();
		t_guo.SetEnable (true);


		string s_name = g_obj.transform.name;
		idx2 = s_name.IndexOf ('_');
		string s_id1_str = s_name.Substring (idx2+1);
		int s_id1 = int.Parse(s_id1_str);
		card_pos[card_pos_cnt] = s_id1;
		g_guo_set[card_pos_cnt] = t_guo;
		card_pos_cnt++;
	}


	/// <summary>
	/// Largest ID1 in the selection, or 0 when it is empty; callers only reach it with a non-empty
	/// selection, and Get_min_guo_id1 mirrors it.
	/// </summary>
	private int Get_max_guo_id1() {
		if (card_pos_cnt <= 0) {
			return 0;
		}
		int max_gou_id1 = g_guo_set [0].ID1;
		for (int i = 0; i < card_pos_cnt; ++i) {
			if (g_guo_set [i].ID1 > max_gou_id1) {
				max_gou_id1 = g_guo_set [i].ID1;
			}
		}
		return max_gou_id1;
	}

	private int Get_min_guo_id1() {
		if (card_pos_cnt <= 0) {
			return 0;
		}
		int min_gou_id1 = g_guo_set [0].ID1;
		for (int i = 0; i < card_pos_cnt; ++i) {
			if (g_guo_set [i].ID1 < min_gou_id1) {
				min_gou_id1 = g_guo_set [i].ID1;
			}
		}
		return min_gou_id1;
	}

	/// <summary>
	/// Turns off every selected card and empties the selection by resetting only the count; the
	/// arrays keep their old values.
	/// </summary>
	private void Clear_guo_card() {
		if (card_pos_cnt <= 0) {
			card_pos_cnt = 0;
			return;
		}
		for (int i = 0; i < card_pos_cnt; ++i) {
			g_guo_set [i].SetEnable (false);
		}
		card_pos_cnt = 0;
	}
}
