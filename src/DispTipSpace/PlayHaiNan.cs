/*
 * Returns a fixed rules tip for Hainan mahjong with a literal height of 260.
 */
using System;

namespace DispTipSpace {
    public class PlayHaiNan : DispTip, IDispTip {
        public int get_tip_height() {
            return 260;
        }

        public string get_tip() {
            // The text covers 144 tiles including eight flowers, allowed chow, a single winner per
            // discard, and an optional choice of 0 to 4 ga.
            String str = "  海南麻将" +
                "\r\n" +
                "\r\n【大众】144张\r\n打牌使用万条筒、东南西北、中发白和8张花" +
                "\r\n牌。" +
                "\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。" +
                "\r\n【上嘎】\r\n玩家可以选择上0-4嘎。选择几嘎，输赢就加几？\r\n";
            return str;
        }
    }
}
