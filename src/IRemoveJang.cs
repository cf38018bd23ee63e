/// <summary>
/// Declares remove_jang over counted cards, jagged group arrays, per-group counts and an IFilter,
/// plus get_jang.
/// </summary>
public interface IRemoveJang {
	int remove_jang (int[] card, int card_cnt, int[][] t_remain_group, int[] t_remain_a_group_cnt, IFilter t_filter);

	int get_jang (int[] jang);
}
