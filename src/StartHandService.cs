/*
 * Chooses a start-hand strategy from ParamService settings, creates it by reflection from the
 * StartHandSpace namespace and runs it on the given entities. set_context must be called first,
 * because the stored context is handed to each strategy.
 */
using System;
using UnityEngine;
using StartHandSpace;

public class StartHandService
{
	private static StartHandService _instance;
	private GameContext _context;
	public static StartHandService Instance {
		get {
			if (_instance == null) {
				_instance = new StartHandService ();
			}
			return _instance;
		}
	}

	public void set_context(GameContext context){
		_context = context;
	}
		
	public void do_start_hand(GameEntity[] t_entity_set, int t_screen_dir,int t_dir_id) {
		int class_id = get_class_id ();
		var class_name = "StartHandSpace." + g_class_name [class_id];
		Type type = Type.GetType( class_name );
		StartHand start_hand = (StartHand)Activator.CreateInstance (type);
		start_hand.set_context (_context);
		start_hand.do_start_hand (t_entity_set, t_screen_dir,t_dir_id);
	}
	/// <summary>
	/// Each index matches a value returned by get_class_id.
	/// </summary>
	string[] g_class_name = new string[] {
		"NormalStart",
		"Head2Start",
		"AnyStart",
		"Zhu14Xian13Start",
		"EveryJumpStart"
	};
	/// <summary>
	/// The checks run in order and the first match wins. For example, Head2 of 1 with 13 hand cards
	/// gives 1 even when Any_Zhua is also 1. With no match the result is 0, which selects
	/// NormalStart.
	/// </summary>
	int get_class_id(){
		if (ParamService.Instance.Get_Head2 () == 1 && ParamService.Instance.Get_Hand_Zhang () == 13) {
			return 1;
		}
		if (ParamService.Instance.Get_Any_Zhua () == 1) {
			return 2;
		}
		if (ParamService.Instance.Get_Zhu14X13_Zhua () == 1) {
			return 3;
		}
		if (ParamService.Instance.Get_Jump () == 3) {
			return 4;
		}
		return 0; 
	}
}
