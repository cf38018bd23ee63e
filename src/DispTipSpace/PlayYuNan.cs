/*
 * Returns a fixed rules tip for Yunnan mahjong with a height of 190, the smallest value in this
 * set; chow is allowed and only one player wins per discard.
 */
using System;

namespace DispTipSpace {
    public class PlayYuNan : DispTip, IDispTip {
        public int get_tip_height() {
            return 190;
        }

        public string get_tip() {
            String str = "  云南麻将" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌万条筒，东南西北，中发白。" +
                "\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n";
            return str;
        }
    }
}
