/*
 * Returns a constant integer and a fixed rules text for a 136-tile variant with self-draw wins
 * only, a pre-game 1–3 multiplier and up to three thrown-out sets.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayJinChang : DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 310;
        }

        public string get_tip()
        {
            return
                "  金昌麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【吃碰杠】\r\n可以吃、碰、杠。\r\n【仅自摸】\r\n玩家只可通过自摸胡牌。\r\n【下跑】\r\n开局前，玩家可以选择下跑分数，分别为1-3倍。\r\n【甩牌】" +
                "\r\n任意的3张幺、九和风可成一副甩牌，抓牌后，玩家将其在手" +
                "\r\n牌中甩出。\r\n玩家最多可以甩9张牌（3副甩牌），也可以不甩。\r\n";
        }
    }
}
