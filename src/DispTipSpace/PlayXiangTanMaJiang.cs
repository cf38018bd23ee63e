/*
 * Returns a fixed rules tip for Xiangtan mahjong with a literal height of 430, the same as the
 * Hengyang tip.
 */
using System;

namespace DispTipSpace {
    public class PlayXiangTanMaJiang : DispTip, IDispTip {
        public int get_tip_height() {
            return 430;
        }

        public string get_tip() {
            // Chow is allowed, but after any chow, pung or exposed kong only self-drawn wins
            // count; wild wang tiles, dice draws, birds and a 2-5-8 pair follow.
            String str = "  湘潭麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【开门需自摸】\r\n吃碰明杠后只能自摸胡牌。" +
                "\r\n【王】\r\n共4张，在手牌中可代替任何牌使用。抓牌后，翻开最后面牌垛" +
                "\r\n上面的牌，该牌加1就是王。" +
                "\r\n【选美】\r\n若杠后能听，可以打色子摸两张牌。这两张牌有胡牌，算杠上" +
                "\r\n花。若没胡牌，但有其他人的胡牌，算杠后炮。" +
                "\r\n【抓鸟（2只）】\r\n胡牌后翻2张牌抓鸟。159中是鸟，有几张鸟牌，输赢增加几番" +
                "\r\n。" +
                "\r\n【二五八将】\r\n平胡时必须二五八做将才能胡。\r\n";
            return str;
        }
    }
}
