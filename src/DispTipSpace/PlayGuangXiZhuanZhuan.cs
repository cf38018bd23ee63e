/*
 * Returns a fixed rules tip for Zhuanzhuan mahjong with a height of 250; beyond the Chongqing
 * rules, its text adds that winners leave the table and spectators may take a seat.
 */
using System;

namespace DispTipSpace {
    public class PlayGuangXiZhuanZhuan : DispTip, IDispTip {
        public int get_tip_height() {
            return 250;
        }

        public string get_tip() {
            String str = "  转转麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。" +
                "\r\n【转转】\r\n胡牌玩家下桌，旁观玩家可选择上桌。\r\n";
            return str;
        }
    }
}
