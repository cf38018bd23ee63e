/*
 * Returns a fixed rules tip for Luzhou mahjong with a literal height of 350.
 */
using System;

namespace DispTipSpace {
    public class PlayLuZhou : DispTip, IDispTip {
        public int get_tip_height() {
            return 350;
        }

        public string get_tip() {
            // The text covers 112 tiles with red dragons as wilds, plus blood battle, a void suit,
            // and swapping three same-suit tiles.
            String str = "  泸州麻将" +
                "\r\n" +
                "\r\n【万条筒中】112张\r\n打牌使用万条筒中。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【定缺】\r\n至少缺一门才能胡。" +
                "\r\n【换三张】\r\n抓牌后，可与其他玩家换三张同色手牌。" +
                "\r\n【红中听用】\r\n红中是万能牌，可以参与吃碰杠，摸到原牌可以替换幺鸡。\r\n";
            return str;
        }
    }
}
