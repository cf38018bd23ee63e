/*
 * Supplies the tip at height 290 for a self-draw-only, no-chow variant that needs a ready
 * declaration and at least three fan to win.
 */
namespace DispTipSpace
{
    public class PlayLFYSZ : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 290;
        }

        public string get_tip()
        {
            return "  临汾硬三嘴\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【仅自摸】\r\n玩家只可通过自摸胡牌。\r\n【必须听】\r\n必须听牌后才能胡牌。\r\n【3番起胡】\r\n临汾硬三嘴不能吃，只能自摸胡。同时必须达到三番才可胡。\r\n";
        }
    }
}
