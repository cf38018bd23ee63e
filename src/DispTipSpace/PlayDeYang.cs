/*
 * Returns a fixed rules tip for Deyang mahjong, with a height of 280 set as a literal rather than
 * measured from the text.
 */
using System;

namespace DispTipSpace {
    public class PlayDeYang : DispTip, IDispTip {
        public int get_tip_height() {
            return 280;
        }

        public string get_tip() {
            // Adds the swap-three-tiles rule to the blood-battle and void-suit rules.
            String str = "  德阳麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【定缺】\r\n至少缺一门才能胡。" +
                "\r\n【换三张】\r\n抓牌后，可与其他玩家换三张同色手牌。" +
                "\r\n";
            return str;
        }
    }
}
