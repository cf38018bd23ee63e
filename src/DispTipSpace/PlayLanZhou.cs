/*
 * Returns a constant integer and a fixed rules text for a 136-tile variant without chi, with
 * multiple winners per discard, thrown-out sets and dragon runs with a wild.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayLanZhou : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 320;
        }

        public string get_tip()
        {
            return
                "  兰州麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【甩牌】\r\n任意的3张幺、九和风可成一副甩牌，抓牌后，玩家将其在手" +
                "\r\n牌中甩出。\r\n玩家最多可以甩9张牌（3副甩牌），也可以不甩。\r\n【小鸡满天飞】\r\n中发白（幺鸡可代替任意1张）可成顺（不能吃）。\r\n";
        }
    }
}
