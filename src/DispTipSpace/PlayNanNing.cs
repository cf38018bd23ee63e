/*
 * Returns a fixed rules tip for Nanning mahjong with a literal height of 250.
 */
using System;

namespace DispTipSpace {
    public class PlayNanNing : DispTip, IDispTip {
        public int get_tip_height() {
            return 250;
        }

        public string get_tip() {
            // Two bird tiles are flipped after a win, and their values go by seat relative to the
            // dealer, from 1-5-9 to 4-8.
            String str = "  南宁麻将" +
                "\r\n" +
                "\r\n【大众】\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。" +
                "\r\n【扎鸟（2只）】\r\n胡牌后翻2张牌扎鸟。任何玩家中几鸟，输赢都加几倍。中鸟" +
                "\r\n牌为：庄家159，下家26，对家37，上家48。\r\n";
            return str;
        }
    }
}
