/*
 * Returns a fixed rules tip for Yibin mahjong with a literal height of 330.
 */
using System;

namespace DispTipSpace {
    public class PlayYiBin : DispTip, IDispTip {
        public int get_tip_height() {
            return 330;
        }

        public string get_tip() {
            // The wild tiles are the four copies of the tile one above the revealed tile, chosen
            // after the deal; floating points are picked before play.
            String str = "  宜宾麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【飘】\r\n开局前，玩家可以选择飘分。选择几分，输赢加几分。" +
                "\r\n【听用】\r\n共4张，在手牌中可代替任何牌使用。发牌后，翻开最后面牌块" +
                "\r\n上面的牌，该牌加1就是听用牌。可以参与吃碰杠，摸到原牌" +
                "\r\n可以替换幺鸡。";
            return str;
        }
    }
}
