/*
 * Supplies the Chengde mahjong tip at height 400: no chow, a wild tile that stops being wild once
 * its holder opens, red-green-white runs, and a shown hand that doubles stakes.
 */
namespace DispTipSpace
{
    public class PlayChengDe : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 400;
        }

        public string get_tip()
        {
            return "  承德麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【混（新）】\r\n共4张，在手牌中可代替任何牌使用。\r\n发牌后，翻开最后面牌块上面的牌，该牌加1就是混。\r\n若玩家开口，则混不再当万能牌使用。\r\n【中发白成顺】\r\n中发白可成顺（不能吃）。\r\n【潇洒】\r\n听牌后，可以选择把手中的牌亮出来给所有人看着打。\r\n玩家亮倒后不能再更改牌型且输赢都加倍，其他玩家胡牌，\r\n自己也要输番。";
        }
    }
}
