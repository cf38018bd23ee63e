/*
 * Returns a fixed rules tip for Hengyang Wangba with a literal height of 470, set independently of
 * the text.
 */
using System;

namespace DispTipSpace {
    public class PlayHengYangWangBa : DispTip, IDispTip {
        public int get_tip_height() {
            return 470;
        }

        public string get_tip() {
            // Like the Hengyang tip, but on 108 tiles with no chow, and with four wild tiles
            // chosen as the revealed tile plus one instead of red dragons.
            String str = "  衡阳王霸" +
                "\r\n" +
                "\r\n【万条同】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。" +
                "\r\n【王霸】\r\n共4张，在手牌中可代替任何牌。抓牌后，翻开最后面牌垛上面" +
                "\r\n的牌，该牌+1就是王霸牌。" +
                "\r\n【打色子】\r\n若杠后能听，可以打色子摸两张牌。这两张牌有胡牌，算杠。" +
                "\r\n若没胡牌，但有其他人的牌，算杠后炮。" +
                "\r\n【抓鸟（2只）】\r\n胡牌后翻2张牌抓鸟。159中是鸟，有几张鸟牌，输赢增加几番" +
                "\r\n。" +
                "\r\n【二五八将】\r\n平胡时必须二五八做将才能胡。全求人、杠上花、抢杠胡或海" +
                "\r\n底捞若为平胡牌型，也需要二五八做将。\r\n";
            return str;
        }
    }
}
