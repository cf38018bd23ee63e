/*
 * Returns a fixed rules tip for Nanchong mahjong with a height of 280; beyond the Chongqing rules,
 * it adds floating points and laying down a ready hand, which doubles the result.
 */
using System;

namespace DispTipSpace {
    public class PlayNanChong : DispTip, IDispTip {
        public int get_tip_height() {
            return 280;
        }

        public string get_tip() {
            String str = "  南充麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌使用万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌，允许一炮多响。" +
                "\r\n【飘】\r\n开局前，玩家可以选择飘分。选择几分，输赢加几分。" +
                "\r\n【摆】\r\n玩家听牌时，可以亮开自己的手牌。选择摆后输赢都加倍。" +
                "\r\n";
            return str;
        }
    }
}
