/*
 * Returns a fixed rules tip for Ya'an mahjong with a literal height of 280.
 */
using System;

namespace DispTipSpace {
    public class PlayYaAn : DispTip, IDispTip    {
        public int get_tip_height() {
            return 280;
        }

        public string get_tip() {
            // The text covers 84 tiles of two suits plus the dragons, and laying down a ready
            // hand, which doubles results and changes who pays.
            String str = "  雅安麻将" +
                "\r\n" +
                "\r\n【条筒字】84张\r\n打牌条筒和中发白。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【亮倒】\r\n听牌后可亮牌。亮倒后胡牌算自摸，输赢加倍。未亮倒玩家点" +
                "\r\n炮包赔。流局时，首个亮倒玩家赔给听牌玩家听牌番数。\r\n";
            return str;
        }
    }
}
