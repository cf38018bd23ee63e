/*
 * Supplies the Bazhou mahjong tip at height 240: 136 tiles, no chow, and a wild tile one above the
 * flipped tile.
 */
namespace DispTipSpace
{
    public class PlayBaZhou : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 240;
        }

        public string get_tip()
        {
            return "  霸州麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌，不能一炮多响，只能截胡\r\n【混】\r\n共4张，可代替任何牌。发牌时开混。翻牌+1就是混。\r\n";
        }
    }
}
