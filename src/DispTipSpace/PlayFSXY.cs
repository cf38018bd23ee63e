/*
 * Supplies the tip for a 136-tile variant at height 260 that forbids chow and requires a ready
 * declaration before winning.
 */
namespace DispTipSpace
{
    public class PlayFSXY : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 260;
        }

        public string get_tip()
        {
            return "  繁峙下雨\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【必须听】\r\n必须听牌后才能胡牌。\r\n繁诗下雨打法简单不能吃，同时需要必须听和缺门。\r\n";
        }
    }
}
