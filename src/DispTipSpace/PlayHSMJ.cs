/*
 * Supplies the tip for a 144-tile variant with eight flower tiles, no chow and one winner per
 * discard; height 200.
 */
namespace DispTipSpace
{
    public class PlayHSMJ : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 200;
        }

        public string get_tip()
        {
            return "  呼市麻将\r\n\r\n【大众】144张\r\n打牌使用万条筒、东南西北、中发白和8张花牌。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响。\r\n";
        }
    }
}
