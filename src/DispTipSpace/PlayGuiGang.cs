/*
 * Returns a fixed rules tip for Guigang mahjong with a height of 200; its text covers 136 tiles,
 * no chow, and several winners on one discard.
 */
using System;

namespace DispTipSpace {
    public class PlayGuiGang : DispTip, IDispTip {
        public int get_tip_height() {
            return 200;
        }

        public string get_tip() {
            String str = "  贵港麻将" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n";
            return str;
        }
    }
}
