/*
 * Returns a fixed rules tip for the Xueliu variant with a four-tile swap, with a height of 320.
 */
using System;

namespace DispTipSpace {
    public class PlayXueLiuHuanSiZhang : DispTip, IDispTip {
        public int get_tip_height() {
            return 320;
        }

        public string get_tip() {
            // Matches the three-tile swap tip section for section, except that four same-suit
            // tiles change hands.
            String str = "  血流换四张" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【换四张】\r\n抓牌后，可以与其他玩家换四张同色手牌。" +
                "\r\n【定缺】\r\n至少缺一门才能胡。" +
                "\r\n【血流】\r\n牌墙的牌全部摸完牌局才结束。对局时，所有玩家都可以多次" +
                "\r\n胡牌。" +
                "\r\n【呼叫转移】\r\n杠牌后打出的牌点炮，则杠牌所得全部转移给胡牌玩家。\r\n";
            return str;
        }
    }
}
