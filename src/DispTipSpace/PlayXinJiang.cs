/*
 * Returns a constant integer and a fixed rules text for a 136-tile self-draw-only variant, where a
 * player may pass on a win for doubled points and must be ready before winning.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayXinJiang : DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 270;
        }

        public string get_tip()
        {
            return
                "  新疆麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【仅自摸】\r\n只能自摸胡牌。抢杠胡或杠后炮也能胡。\r\n【压胡】\r\n自摸后可以选择不胡，再次胡牌时番数加倍。\r\n【必须听】" +
                "\r\n必须听牌后才能胡牌。\r\n";
        }
    }
}
