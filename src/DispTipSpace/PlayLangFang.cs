/*
 * Supplies the Langfang mahjong tip at height 230: 136 tiles, no chow, self-draw wins only, and a
 * wild tile one above the flipped tile.
 */
namespace DispTipSpace
{
    public class PlayLangFang : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 230;
        }

        public string get_tip()
        {
            return "  廊坊麻将\r\n\r\n【大众】136张\r\n打牌使用万条筒、东南西北、中发白。\r\n【不能吃】\r\n可以碰、杠。\r\n【仅自摸】\r\n玩家只可通过自摸胡牌。\r\n【混】\r\n共4张，可代替任何牌。发牌时开混。翻牌+1就是混。\r\n";
        }
    }
}
