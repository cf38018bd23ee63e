/*
 * Supplies the tip for a 108-tile, suits-only variant at height 270: no chow, several winners
 * allowed, and eight tiles of one suit needed to win.
 */
namespace DispTipSpace
{
    public class PlayDTGSJ : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 270;
        }

        public string get_tip()
        {
            return "  大同拐三角\r\n\r\n【大众】108张\r\n打牌使用万条筒。\r\n【不能吃】\r\n可以碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【八枝】\r\n万条筒中任意一门牌数量达到8张（杠算4张）才能胡牌。\r\n大同拐三角不能吃，需要某门花色牌至少达到八张才能胡。\r\n";
        }
    }
}
