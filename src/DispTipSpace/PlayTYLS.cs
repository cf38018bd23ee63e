/*
 * Supplies the tip at height 430 for a variant whose first four dealt tiles cannot be discarded
 * until one is played face down to declare ready, after which no swaps or kongs are allowed.
 */
namespace DispTipSpace
{
    public class PlayTYLS : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 430;
        }

        public string get_tip()
        {
            return "  太原立四\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。\r\n【立四】\r\n发牌时，第一次发的4张牌不能打。\r\n1.可以参与吃碰杠；\r\n2.听牌时必须打出其中1张（打出1张才能胡）。\r\n【必须听】\r\n1.必须听牌才能胡\r\n2.听牌时必须打出一张立牌（否则视为不可听)。\r\n3.一旦听后，就不允许再换牌，也不允许再杠。\r\n4.玩家只有听牌后才可以胡牌。\r\n5.听牌时打出的立牌以暗牌方式显示，其他三家不可碰杠胡该\r\n牌。";
        }
    }
}
