/*
 * Returns a fixed rules tip for Zuopai Tuidaohu with a height of 260; its horse section matches
 * the Guangdong Tuidaohu tip, with two horse tiles bought at the start.
 */
using System;

namespace DispTipSpace {
    public class PlayZuoPaiTuiDaoHu : DispTip, IDispTip {
        public int get_tip_height() {
            return 260;
        }

        public string get_tip() {
            String str = "  做牌推倒胡" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。" +
                "\r\n【买马（2只）】\r\n开局时所有人买2张马牌。结束时开马。中几马，输赢加几倍。" +
                "\r\n马牌：庄家159东，下家26南中，对家37西发，上家48北白。\r\n";
            return str;
        }
    }
}
