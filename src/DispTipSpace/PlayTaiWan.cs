/*
 * Returns a constant integer and a fixed rules text for a 144-tile variant with 16-tile hands, one
 * winner per discard, white dragon as wild, and hands that cannot change once ready.
 */
using System.Windows;

namespace DispTipSpace
{
    public class PlayTaiWan :DispTip,IDispTip
    {
        public int get_tip_height()
        {
            return 260;
        }

        public string get_tip()
        {
            return
                "  台湾麻将\r\n\r\n【大众】144张\r\n打牌使用万条筒、东南西北、中发白和8张花牌。对局使用16" +
                "\r\n张牌。\r\n【吃碰杠】\r\n可以吃、碰、杠。\r\n【点炮】\r\n可以点炮或自摸胡牌。不能一炮多响，只能截胡。白板代替财" +
                "\r\n神。\r\n【可以听】\r\n可以听牌，听牌后牌型不能更改。\r\n";
        }
    }
}
