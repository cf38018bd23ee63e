/*
 * Returns a fixed rules tip for Mianyang mahjong with a literal height of 350.
 */
using System;

namespace DispTipSpace {
    public class PlayMianYang : DispTip, IDispTip {
        public int get_tip_height() {
            return 350;
        }

        public string get_tip() {
            // Adds floating points chosen before the deal, and laying down a ready hand, which
            // doubles both wins and losses.
            String str = "  绵阳麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【定缺】\r\n至少缺一门才能胡。" +
                "\r\n【飘】\r\n开局前，玩家可以选择飘分。选择几分，输赢加几分。" +
                "\r\n【躺】\r\n玩家听牌时，可以亮开自己的手牌。选择躺后输赢都加倍。\r\n";
            return str;
        }
    }
}
