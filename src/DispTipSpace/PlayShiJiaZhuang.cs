/*
 * Supplies the Shijiazhuang mahjong tip at height 180: 136 tiles, no chow, and several winners on
 * one discard allowed.
 */
namespace DispTipSpace
{
    public class PlayShiJiaZhuang : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 180;
        }

        public string get_tip()
        {
            return "  石家庄麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【一炮多响】可以点炮或自摸胡牌。允许一炮多响。\r\n";
        }
    }
}
