/*
 * Supplies the tip at height 280 for a variant with wild gold tiles, no chow, and a ready
 * declaration needed to win.
 */
namespace DispTipSpace
{
    public class PlayYCTQ : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 280;
        }

        public string get_tip()
        {
            return "  运城贴金\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡\r\n【金（4)】\r\n【必须听】\r\n必须听牌后才能胡牌。\r\n运城贴金中有金，可以代替所有牌，同时必须听才能胡。\r\n";
        }
    }
}
