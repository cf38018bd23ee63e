/*
 * Returns a constant integer and a fixed rules text for a 112-tile variant with red dragon as
 * wild, where six tiles are flipped after a win to add points.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayZhuaNiao: DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 280;
        }

        public string get_tip()
        {
            return
                "  抓鸟麻将\r\n\r\n【万条筒中】112张\r\n打牌使用万条筒和中。\r\n【不能吃】\r\n可以碰、杠。\r\n【一炮多响】\r\n可以点炮或自摸胡牌。允许一炮多响。\r\n【红中赖子】\r\n红中可代替任何牌。\r\n【抓鸟（6只）】" +
                "\r\n胡牌后翻6张牌抓鸟，159中是鸟，有几张鸟牌，输赢增加几" +
                "\r\n番。";
        }
    }
}
