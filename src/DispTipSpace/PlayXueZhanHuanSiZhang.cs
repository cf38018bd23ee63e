/*
 * Returns a fixed rules tip for the Xuezhan variant with a four-tile swap, with a height of 350.
 */
using System;

namespace DispTipSpace {
    public class PlayXueZhanHuanSiZhang : DispTip, IDispTip {
        public int get_tip_height() {
            return 350;
        }

        public string get_tip() {
            // Uses the same section order as the other Xuezhan swap tips, with four same-suit
            // tiles in the swap section.
            String str = "  血站换四张" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【换四张】\r\n抓牌后，可与其他玩家两次换四张同色手牌。" +
                "\r\n【定缺】\r\n至少缺一门才能胡。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3n时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【呼叫转移】\r\n杠牌后打出的牌点炮，则杠牌所得全部转移给胡牌玩家。\r\n";
            return str;
        }
    }
}
