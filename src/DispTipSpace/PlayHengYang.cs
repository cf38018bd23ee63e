/*
 * Returns a fixed rules tip for Hengyang mahjong with a literal height of 430.
 */
using System;

namespace DispTipSpace {
    public class PlayHengYang : DispTip, IDispTip {
        public int get_tip_height() {
            return 430;
        }

        public string get_tip() {
            // Covers 112 tiles (the suits plus red dragons as wilds), chow, dice draws after a
            // kong, two bird tiles, and the 2-5-8 pair that plain wins need.
            String str = "  衡阳麻将" +
                "\r\n" +
                "\r\n【万条筒中】112张\r\n打牌使用万条筒和中。" +
                "\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。" +
                "\r\n【红中赖子】\r\n红中可代替任何牌。" +
                "\r\n【打色子】\r\n若杠后能听，可以打色子摸两张牌。这两张牌有胡牌，算杠上" +
                "\r\n花。若没胡牌，但有其他人的胡牌，算杠后炮。" +
                "\r\n【抓鸟（2只）】\r\n胡牌后翻2张牌抓鸟。159中是鸟，有几张鸟牌，输赢增加几番" +
                "\r\n。" +
                "\r\n【二五八将】\r\n平胡时必须二五八做将才能胡。全求人、杠上花、抢杠胡或海" +
                "\r\n底捞若为平胡牌型，也需要二五八做将。\r\n";
            return str;
        }
    }
}
