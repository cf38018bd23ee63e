/*
 * Returns a constant integer and a fixed rules text for a 136-tile variant with peng and gang
 * only, multiple winners per discard and red dragon as wild.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayNingXiaTuiDaoHu : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 230;
        }

        public string get_tip()
        {
            return
                "  宁夏推倒胡\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【红中赖子】\r\n红中可代替任何牌。\r\n";
        }
    }
}
