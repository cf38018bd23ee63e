/*
 * Returns a constant integer and a fixed rules text for a 136-tile variant with red-dragon wilds
 * and an optional 0–4 bet multiplier.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayHuaShui : DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 420;
        }

        public string get_tip()
        {
            // The literals join into one string, and the CRLFs inside the scoring formulas are
            // real line breaks in the displayed text.
            return
                "  滑水麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【红中赖子】\r\n红中可代替任何牌。\r\n【鱼子】" +
                "\r\n庄家出牌前，玩家可以选择下0-4个鱼子。\r\n选择下几个鱼子，输赢加几倍。\r\n1.点炮番数结算：" +
                "\r\n点炮时，结算番数=胡牌番数×(1+赢家鱼子数+输家鱼子数）\r\n2.自摸番数结算：" +
                "\r\n赢家结算番数=胡牌番数×(3×(赢家鱼子数+1)+输家1鱼子数+输" +
                "\r\n家2鱼子数+输家3鱼子数）\r\n输家结算番数=胡牌番数×(1+赢家鱼子数+输家鱼子数）\r\n";
        }
    }
}
