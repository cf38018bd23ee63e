/*
 * Returns a fixed rules tip for Chongqing mahjong; the height of 200 is a literal and does not
 * follow edits to the text.
 */
using System;

namespace DispTipSpace {
    public class PlayChongQing : DispTip, IDispTip {
        public int get_tip_height() {
            return 200;
        }

        public string get_tip() {
            String str = "  重庆麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n";
            return str;
        }
    }
}
