/*
 * Supplies the Zhangjiakou mahjong tip at height 320: flower tiles, chow, pong and kong, a
 * decreasing tile hold, and eight tiles of one suit needed to win.
 */
namespace DispTipSpace
{
    public class PlayZhangJiaKou : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 320;
        }

        public string get_tip()
        {
            return "  张家口麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白和8张花牌。\r\n【吃碰杠】\r\n可以吃、碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【扣牌】\r\n在摸牌之前可以扣，第一把必须扣4张，后面依次递减，比如第\r\n一把扣4张，第二把可扣4321张，第三把，只能比第二把少，\r\n在第一把中，如果有风，可以明风，明了风可以加分。\r\n【八枝】\r\n万条筒中任意一门牌数量达到8张（杠算4张）才能胡牌。\r\n";
        }
    }
}
