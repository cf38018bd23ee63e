/*
 * Returns a constant integer and a fixed rules text for a 136-tile variant with chi, peng and
 * gang, where a player must be ready before winning.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayQingHaiLiangKou : DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 220;
        }

        public string get_tip()
        {
            return
                "  青海两扣\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【吃碰杠】\r\n可以吃、碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【必须听】\r\n必须停牌后才能胡牌。\r\n";
        }
    }
}
