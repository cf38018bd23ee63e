/*
 * Returns a constant integer and a fixed rules text for a 136-tile variant with chi, peng and
 * gang, where a plain win needs a pair of 2, 5 or 8.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayQingHaiErWuBa : DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 230;
        }

        public string get_tip()
        {
            return
                "  青海二五八\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【吃碰杠】\r\n可以吃、碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【二五八将】\r\n平胡时必须二五八做将才能胡。\r\n";
        }
    }
}
