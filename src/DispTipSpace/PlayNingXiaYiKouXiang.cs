/*
 * Returns a constant integer and a fixed rules text for a 144-tile variant with flowers, chi, peng
 * and gang, and multiple winners on one discard.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayNingXiaYiKouXiang : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 200;
        }

        public string get_tip()
        {
            return
                "  宁夏一口香\r\n\r\n【大众】144张\r\n打牌使用万条筒、东南西北、中发白和8张花" +
                "\r\n牌。\r\n【吃碰杠】\r\n可以吃、碰、杠。" +
                "\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n";
        }
    }
}
