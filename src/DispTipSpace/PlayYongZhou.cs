/*
 * Returns a fixed rules tip for Yongzhou mahjong with a literal height of 260.
 */
using System;

namespace DispTipSpace {
    public class PlayYongZhou : DispTip, IDispTip {
        public int get_tip_height() {
            return 260;
        }

        public string get_tip() {
            // The wangba wilds are the revealed tile plus one, and red dragons stand in for them.
            String str = "  永州麻将" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。" +
                "\r\n【王霸】\r\n共4张，在手牌中可代替任何牌。发牌时，翻开最后面牌块上面" +
                "\r\n的牌，该牌+1就是王霸牌。红中代替王霸牌使用。\r\n";
            return str;
        }
    }
}
