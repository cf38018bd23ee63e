/*
 * Returns a fixed rules tip for Yueyang Tuidaohu with a literal height of 320.
 */
using System;

namespace DispTipSpace {
    public class PlayYueYangTuDaoHu : DispTip, IDispTip {
        public int get_tip_height() {
            return 320;
        }

        public string get_tip() {
            // Adds dice draws after a kong and two bird tiles, whose values go by seat relative to
            // the dealer.
            String str = "  岳阳推倒胡" +
                "\r\n" +
                "\r\n【万条同】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。" +
                "\r\n【打色子】\r\n若杠后能听，可以打色子摸两张牌。这两张牌有胡牌，算杠上" +
                "\r\n花。若没胡牌，但有其他人的胡牌，算杠后炮。" +
                "\r\n【扎鸟（2只）】\r\n胡牌后翻2张牌扎鸟。任何玩家中几鸟，输赢都加几倍。中鸟牌" +
                "\r\n为：庄家159，下家26，对家37，上家48。\r\n";
            return str;
        }
    }
}
