/*
 * Supplies the Yangquan mahjong tip at height 280: 136 tiles, no chow, a wild tile one above the
 * flipped tile, and a ready declaration needed.
 */
namespace DispTipSpace
{
    public class PlayYQMJ : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 280;
        }

        public string get_tip()
        {
            return "  阳泉麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【混】\r\n共4张，可以代替任何牌。发牌时开混。翻牌+1就是混。\r\n【必须听】\r\n必须停牌后才能胡牌。\r\n";
        }
    }
}
