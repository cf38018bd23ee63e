/*
 * Returns a fixed rules tip for Yueyang Zhuaxiazi with a height of 230: 80 tiles, where the ones
 * and nines of characters are shrimps that count as kongs when discarded and block a win while
 * held.
 */
using System;

namespace DispTipSpace {
    public class PlayYueYangZhuaXiaZhi : DispTip, IDispTip {
        public int get_tip_height() {
            return 230;
        }

        public string get_tip() {
            String str = "  岳阳抓虾子" +
                "\r\n" +
                "\r\n【条筒幺九万】80张\r\n打牌使用条筒和幺九万。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。" +
                "\r\n【抓虾子】\r\n幺九万就是虾子，虾子打出为杠，手中有虾子不能胡牌。\r\n";
            return str;
        }
    }
}
