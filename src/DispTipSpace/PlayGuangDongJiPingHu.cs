/*
 * Returns a fixed rules tip for Guangdong Jipinghu with a height of 200; its text allows chow,
 * pung and kong on 136 tiles and lets several players win on one discard.
 */
using System;

namespace DispTipSpace {
    public class PlayGuangDongJiPingHu : DispTip, IDispTip {
        public int get_tip_height() {
            return 200;
        }

        public string get_tip() {
            String str = "  广东鸡平胡" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n";
            return str;
        }
    }
}
