/*
 * Turns a card index for a screen direction into a distance from the start position, counting
 * forward or, when reverse drawing is set, with an odd/even step. Indexes before start wrap around
 * card_cnt.
 */
using UnityEngine;

public class TouchSortService
{
	private static TouchSortService _instance;

	public static TouchSortService Instance{
		get{
			if (_instance == null) {
				_instance = new TouchSortService ();
			}
			return _instance;
		}
	}

	public int get_start_id(int t_id,int t_screen_dir,int start,int card_cnt){
		int id = CardPosService.Instance.get_start_id_1 (t_screen_dir , t_id);
		if (ParamService.Instance.Get_Reverse_Zhua () == 0) {
			return get_foward_id (start , id , card_cnt);
		}else{
			return get_reverse_id (start, id, card_cnt);
		}
	}
	/// <summary>
	/// For example, start 10 and id 3 give 7; id 12 with card_cnt 108 gives 106.
	/// </summary>
	private int get_foward_id(int start,int id,int card_cnt){
		if (id <= start) {
			return (start - id);
		} else {
			return (card_cnt - id + start);
		}
	}
	/// <summary>
	/// For example, start 10 and id 13 (odd) give 3 and id 14 give 6, while id 4 with card_cnt 108
	/// gives 104.
	/// </summary>
	private int get_reverse_id(int start,int id,int card_cnt){
		if (id == (start - 1) || id >= start) {
			if (id % 2 == 1) {
				return (id - start);
			} else {
				return (id - start + 2);
			}
		} else {
			if (id % 2 == 1) {
				return (card_cnt - start + id);
			} else {
				return (card_cnt - start + id + 2);
			}
		}
	}

}
