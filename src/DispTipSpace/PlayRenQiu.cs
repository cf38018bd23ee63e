/*
 * Supplies the Renqiu mahjong tip at height 320: a wild tile, plus twelve more tiles drawn after a
 * win to count bonus matches.
 */
namespace DispTipSpace
{
    public class PlayRenQiu : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 320;
        }

        public string get_tip()
        {
            return "  任丘麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌，不能一炮多响，只能截胡\r\n【混】\r\n共4张，可代替任何牌。发牌时开混。翻牌+1就是混。\r\n【掀梦】\r\n玩家胡牌后，继续抓12张牌，12牌中有与自己胡牌想的牌算1\r\n梦，如有玩家有东南西北风的套牌，牌里有风也算梦，有几张\r\n算几梦。";
        }
    }
}
