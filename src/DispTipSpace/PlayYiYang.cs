/*
 * Returns a fixed rules tip for Yiyang mahjong with a height of 240; plain-hand wins need a
 * self-draw, other hands may win on a discard, and two bird tiles follow.
 */
using System;

namespace DispTipSpace {
    public class PlayYiYang : DispTip, IDispTip {
        public int get_tip_height() {
            return 240;
        }

        public string get_tip() {
            String str = "  益阳麻将" +
                "\r\n" +
                "\r\n【万条同】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【平胡须自摸】\r\n平胡牌型只能自摸胡，非平胡可以点炮胡。" +
                "\r\n【扎鸟（2只）】\r\n胡牌后翻2张牌扎鸟。任何玩家中几鸟，输赢都加几倍。中鸟牌" +
                "\r\n为：庄家159，下家26，对家37，上家48。\r\n";
            return str;
        }
    }
}
