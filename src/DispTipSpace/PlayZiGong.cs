/*
 * Returns a fixed rules tip for Zigong mahjong with a height of 250, on 72 tiles of two suits,
 * with blood battle and kong earnings moving to the winner.
 */
using System;

namespace DispTipSpace {
    public class PlayZiGong : DispTip, IDispTip {
        public int get_tip_height() {
            return 250;
        }

        public string get_tip() {
            String str = "  自贡麻将" +
                "\r\n" +
                "\r\n【条筒】72张\r\n打牌使用条筒。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【血战】\r\n3个玩家胡牌，牌局才能结束。胡牌玩家<3时，未胡牌玩家继" +
                "\r\n续对局。" +
                "\r\n【呼叫转移】\r\n杠牌后打出的牌点炮，则杠牌所得全部转移给胡牌玩家。\r\n";
            return str;
        }
    }
}
