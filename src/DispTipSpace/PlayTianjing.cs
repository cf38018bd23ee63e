/*
 * Supplies the Tianjin mahjong tip at height 400: self-draw only, seven wild tiles from the
 * flipped tile and the one above it, optional dealer doubling, and two fan to win.
 */
namespace DispTipSpace
{
    public class PlayTianjing : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 400;
        }

        public string get_tip()
        {
            return "  天津麻将\r\n基本规则\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n 可以碰、杠。\r\n【仅自摸】\r\n玩家只可通过自摸胡牌。\r\n【混】\r\n共7张，可代替任何牌。发牌时开混，翻牌和翻牌+1都是混。\r\n【坐庄拉庄】\r\n1.庄家可选是否坐庄，庄家坐庄，输赢都加倍。\r\n闲家可选拉0-2庄,拉庄闲家与庄家之间的输赢结算加倍。\r\n拉几庄，都几倍。\r\n换玩法\r\n异备规则\r\n【2番起胡】\r\n2番及以上才能胡。\r\n";
        }
    }
}
