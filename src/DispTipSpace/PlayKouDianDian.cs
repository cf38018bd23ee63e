/*
 * Supplies the Koudiandian tip at height 280: no chow, a ready declaration required, and at least
 * 6 points to declare it.
 */
namespace DispTipSpace
{
    public class PlayKouDianDian : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 280;
        }

        public string get_tip()
        {
            return "  扣点点\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【必须听】\r\n必须听牌后才能胡牌。\r\n【6点起胡】\r\n需要至少达到6点才能听牌。\r\n";
        }
    }
}
