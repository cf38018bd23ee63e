/*
 * Returns a fixed rules tip for Wanzhou mahjong with a literal height of 480, the largest value in
 * this set.
 */
using System;

namespace DispTipSpace {
    public class PlayWanZhou : DispTip, IDispTip {
        public int get_tip_height() {
            return 480;
        }

        public string get_tip() {
            // Stacks seven rule sections, ending with doubling when a win comes within the first
            // four discards or when the wall is down to four tiles.
            String str = "  万州麻将" +
                "\r\n" +
                "\r\n【万条筒】108张\r\n打牌万条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【呼叫转移】\r\n杠牌后打出的牌点炮，则杠牌所得全部转移给胡牌玩家。" +
                "\r\n【定缺】\r\n至少缺一门才能胡。" +
                "\r\n【换三张】\r\n抓牌后，可与其他玩家换三张同色手牌。" +
                "\r\n【幺鸡听用】\r\n幺鸡是万能牌，可以参与吃碰杠，摸到原牌可以替换幺鸡。" +
                "\r\n【前四后四】\r\n牌局开始时，若出牌数量不超过4张时胡牌，胡牌加倍。牌堆牌" +
                "\r\n数不超过4张时，输赢加倍。游戏前四状态时，可以报叫，报" +
                "\r\n叫后，胡牌加倍。";
            return str;
        }
    }
}
