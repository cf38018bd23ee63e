/*
 * Supplies the tip at height 300 for a self-draw-only variant that needs a ready declaration, an
 * edge, closed or single wait, and a single suit.
 */
namespace DispTipSpace
{
    public class PlayLFYMP : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 300;
        }

        public string get_tip()
        {
            return "  临汾一门牌\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【仅自摸】\r\n玩家只可通过自摸胡牌。\r\n【必须听】\r\n必须听牌后才能胡牌。\r\n【边卡吊】\r\n平胡胡牌时必须是边张、卡张或吊单张才能胡。\r\n临汾一门牌只能自摸胡，且只能胡清一色。\r\n";
        }
    }
}
