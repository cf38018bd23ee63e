/*
 * Supplies the Baoding mahjong tip at height 270: 136 tiles, no chow, one winner per discard, and
 * a hold of four tiles that then decreases.
 */
namespace DispTipSpace
{
    public class PlayBaoDing : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 270;
        }

        public string get_tip()
        {
            return "  保定麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【扣牌】\r\n在摸牌之前可以扣，第一把必须扣4张，后面依次递减，比如第\r\n一把扣4张，第二把可扣4321张，第三把，只能比第二把少，\r\n在第把中，如果有风，可以明风，明了风可以加分。\r\n";
        }
    }
}
