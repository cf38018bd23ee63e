/*
 * Supplies the Beijing mahjong tip at height 300: 136 tiles, chow, pong and kong, self-draw only
 * after an open meld, and a wild tile.
 */
namespace DispTipSpace
{
    public class PlayBeiJing : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 300;
        }

        public string get_tip()
        {
            return "  北京麻将\r\n\r\n【大众】136张\r\n  打牌使用万条筒、东南西北、中发白。\r\n\r\n【吃碰杠】\r\n  可以吃、碰、杠。\r\n\r\n【开门需自摸】\r\n  吃碰明杠后只能自摸胡牌。\r\n\r\n【混】\r\n  共4张，可代替任何牌。发牌时开混。翻牌+1就是混。\r\n";
        }
    }
}
