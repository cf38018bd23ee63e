/*
 * Returns a fixed rules tip for the Xueliu variant with two tile swaps; the height of 340 is a
 * literal.
 */
using System;

namespace DispTipSpace {
    public class PlayXueLiuHuanLiangCi : DispTip, IDispTip {
        public int get_tip_height() {
            return 340;
        }

        public string get_tip() {
            // The swap heading sits in its own literal and ends with \r\n, so its rendered layout
            // matches the other heading-then-rule sections.
            String str = "  血流换两次" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【换三张（两次）】" +
                "\r\n抓牌后，可与其他玩家两次换三张同色手牌。" +
                "\r\n【定缺】\r\n至少缺一门才能胡。" +
                "\r\n【血流】\r\n牌墙的牌全部摸完牌局才结束，对局时，所有玩家都可以多次" +
                "\r\n胡牌。" +
                "\r\n【呼叫转移】\r\n杠牌后打出的牌点炮，则杠牌所得全部转移给胡牌玩家。\r\n";
            return str;
        }
    }
}
