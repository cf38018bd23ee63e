/*
 * Returns a fixed rules tip for Leshan Yaoji with a height of 250; its text makes the one of
 * bamboo a wild tile that can be swapped out when the real tile is drawn.
 */
using System;

namespace DispTipSpace {
    public class PlayLeShanYaoJi : DispTip, IDispTip {
        public int get_tip_height() {
            return 250;
        }

        public string get_tip() {
            String str = "  乐山幺鸡" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【幺鸡听用】\r\n幺鸡是万能牌，可以参与吃碰杠，摸到原牌可以替换幺鸡。\r\n";
            return str;
        }
    }
}
