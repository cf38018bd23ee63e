/*
 * Returns a constant integer and a fixed rules text, with CRLF line breaks, for a 144-tile variant
 * with chi, peng and gang and only one winner per discard.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayGuoBiao :DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 180;
        }

        public string get_tip()
        {
            return
                "  【国际麻将】144张牌\r\n\r\n打牌使用万条筒，东南西北，中发白和8张花牌。\r\n【吃碰杠】\r\n可以吃、碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n";
        }
    }
}
