/*
 * Supplies a 136-tile tip at height 240 with no chow, one winner per discard, and a ready
 * declaration needed before winning.
 */
namespace DispTipSpace
{
    public class PlaySXTDH : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 240;
        }

        public string get_tip()
        {
            return "  山西推到胡\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【必须听】\r\n必须听牌后才能胡牌。\r\n";
        }
    }
}
