/*
 * Returns a constant integer and a fixed rules text for a 108-tile suits-only variant in which a
 * winning hand must be laid open before it can win.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayLongNanBaiJiao : DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 250;
        }

        public string get_tip()
        {
            return
                "  陇南摆叫\r\n\r\n【大众】108张\r\n打牌使用万条筒。\r\n【不能吃】\r\n可以碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【摆叫】\r\n玩家成牌时，需要将自己胡牌亮出，称为摆叫，必须摆叫才能" +
                "\r\n胡。\r\n";
        }
    }
}
