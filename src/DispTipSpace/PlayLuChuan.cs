/*
 * Returns a fixed rules tip for Luchuan mahjong with a literal height of 300.
 */
using System;

namespace DispTipSpace {
    public class PlayLuChuan : DispTip, IDispTip {
        public int get_tip_height() {
            return 300;
        }

        public string get_tip() {
            // Wins are limited to self-draws, robbing a kong, or a discard after a kong, and horse
            // bonuses are paid from four flipped tiles.
            String str = "  陆川麻将" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【仅自摸】\r\n只能自摸胡牌。抢杠胡或杠后炮也能胡" +
                "\r\n【买马】\r\n只有自摸玩家才可以买马。根据庄家位置决定自己的马牌：" +
                "\r\n庄家为159东中，下家为26南发，对家为37西白，上家为48北。" +
                "\r\n玩家自摸胡牌后翻4张牌，翻开的牌有几张与自己对应的马牌" +
                "\r\n则中了几马。每中一码，增加一倍胡牌分数。\r\n";
            return str;
        }
    }
}
