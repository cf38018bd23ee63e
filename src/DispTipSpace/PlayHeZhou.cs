/*
 * Returns a fixed rules tip for Hezhou mahjong with a literal height of 300.
 */
using System;

namespace DispTipSpace {
    public class PlayHeZhou : DispTip, IDispTip {
        public int get_tip_height() {
            return 300;
        }

        public string get_tip() {
            // Apart from the title, the text equals the Laibin tip: 136 tiles, chow allowed,
            // several winners per discard, and horse buying on self-drawn wins.
            String str = "  贺州麻将" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。" +
                "\r\n【买马】\r\n只有自摸玩家才可以买马。根据庄家位置决定自己的马牌：" +
                "\r\n庄家为159东中，下家为26南发，对家为37西白，上家为48北。" +
                "\r\n玩家自摸胡牌后翻4张牌，翻开的牌有几张与自己对应的马牌" +
                "\r\n则中了几马。每中一码，增加一倍胡牌分数。\r\n";
            return str;
        }
    }
}
