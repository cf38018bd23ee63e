/*
 * Returns a fixed rules tip for Guangdong Tuidaohu; the height of 330 is a literal and is not
 * computed from the text.
 */
using System;

namespace DispTipSpace {
    public class PlayGuangDongTuiDaoHu : DispTip, IDispTip {
        public int get_tip_height() {
            return 330;
        }

        public string get_tip() {
            // Wins must be self-drawn, though robbing a kong or a discard after a kong also count;
            // the text adds four wild ghost tiles and two horse tiles that everyone buys at the
            // start.
            String str = "  广东推倒胡" +
                "\r\n" +
                "\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。" +
                "\r\n【不能吃】\r\n可以碰、杠。" +
                "\r\n【仅自摸】\r\n只能自摸胡牌。抢杠胡或杠后炮也能胡。" +
                "\r\n【鬼】\r\n共4张，在手牌中可代替任何牌使用。抓牌后，翻开最后面牌" +
                "\r\n堤上面的牌，该牌加就是鬼。" +
                "\r\n【买马（2只）】\r\n开局时所有人买2张马牌。结束时开马。中几马，输赢加几倍。" +
                "\r\n马牌：庄家159东，下家26南中，对家37西发，上家48北白。\r\n";
            return str;
        }
    }
}
