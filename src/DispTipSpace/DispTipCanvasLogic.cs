/*
 * Supplies a rule description and a height number for each of several mahjong variants. Each class
 * derives from DispTip, implements IDispTip and exposes get_tip_height and get_tip, and both
 * methods only return constants. No class keeps state, so the calls can come in any order and any
 * number of times. Each height is typed by hand rather than computed from its text, so editing a
 * description leaves its height unchanged. Several classes repeat the same rule body under another
 * title, so changing one text does not change the others.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG;
namespace DispTipSpace
{
    /// <summary>
    /// The ten-winds variant uses 136 tiles including winds and dragons. It is the only text here
    /// whose win section allows a hand of ten consecutive honour-tile discards that no one has
    /// claimed.
    /// </summary>
    public class PlayYuNanShiFeng : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            // This text has 12 lines, counting the empty one after the final line break. See
            // PlayYuNanTuiDaoHu136 for how a height relates to a line count.
            return 250;
        }

        public string get_tip()
        {
            // This is a verbatim literal, so every line break and leading space inside it is
            // returned. That is why the continuation lines start at column zero: indenting them
            // would put spaces into the displayed rules. The two spaces before the title are
            // returned as well, as in every text here.
            return @"  云南十风麻将

【大众】136张
打牌使用万条筒、东南西北、中发白
【吃碰杠】
不能吃牌，只能碰和扛
【胡牌】
平胡必须自摸，大牌型可以点炮也可以自摸。
十老头/十风:
当玩家连续打出10张字牌(东南西北中发白可以重复)，且未被
碰或者杠的情况下，即可胡牌，这样的牌型叫十老头
";
        }
    }


    /// <summary>
    /// The rule body is the same as PlayYuNanLayer3XueZhan's, and both return 220. Only the title
    /// line differs.
    /// </summary>
    public class PlayYuNanXueZhan : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            // The text has 11 lines, including the empty one left by the line break before the
            // closing quote, which gives 20 per line.
            return 220;
        }

        public string get_tip()
        {
            return @"  云南血战

【大众】
血战（推倒胡）
打牌万条筒108张
【吃碰杠】
不能吃牌，只能碰和扛
【点炮】
可以点炮或自摸胡牌。抢杠胡，一炮单响，只能截胡。七小对
，血战到底；
";
        }
    }

    /// <summary>
    /// Only the three-layer title tells this text apart from PlayYuNanXueZhan.
    /// </summary>
    public class PlayYuNanLayer3XueZhan : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 220;
        }

        public string get_tip()
        {
            return @"  云南（3层）血战

【大众】
血战（推倒胡）
打牌万条筒108张
【吃碰杠】
不能吃牌，只能碰和扛
【点炮】
可以点炮或自摸胡牌。抢杠胡，一炮单响，只能截胡。七小对
，血战到底；
";
        }
    }

    public class PlayYuNanTuiDaoHu136 : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            // This value equals 20 per line. The title, the blank line, six rule lines and the
            // empty line after the final break make 9 lines, and 9 × 20 = 180.
            return 180;
        }

        public string get_tip()
        {
            return @"  云南麻将(推倒胡）

【大众】
打牌万条筒字136张
【吃碰杠】
不能吃牌，只能碰和扛
【点炮】
可以点炮或自摸胡牌。抢杠胡，一炮单响，只能截胡。七小对。
";
        }
    }

    /// <summary>
    /// The title is the same as PlayYuNanTuiDaoHu136's, so only the tile-count line (108 rather
    /// than 136) separates the two texts.
    /// </summary>
    public class PlayYuNanTuiDaoHu108 : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 180;
        }

        public string get_tip()
        {
            return @"  云南麻将(推倒胡）

【大众】
打牌万条筒字108张
【吃碰杠】
不能吃牌，只能碰和扛
【点炮】
可以点炮或自摸胡牌。抢杠胡，一炮单响，只能截胡。七小对。
";
        }
    }



    /// <summary>
    /// This literal ends without a trailing line break, so its last line is a rule line. Unlike
    /// PlayXingYi, it has no ready-declaration section.
    /// </summary>
    public class PlayGuiYangZhuoJi : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 450;
        }

        public string get_tip()
        {
            return @"  贵阳捉鸡

【大众】 108张
【捉鸡】
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【捉鸡】
幺鸡与八筒为常务鸡胡牌后翻开牌垛上第1张牌该牌+1为鸡。
若翻到9条，幺鸡为金鸡；八筒是金乌骨。金鸡和金乌骨结算
都加倍。所有打出的鸡和手中的鸡都参与结算。打出的第1张
幺鸡为冲锋鸡。结算时加倍。
若是金鸡，结算为4分。打出第1张幺鸡被碰走，为责任鸡。
结算时多输1分。
包鸡：若玩家没听牌，所有幺鸡进行包鸡。冲锋鸡和责任鸡
3分，其他幺鸡1分。
黄牌查叫包鸡不包杠；热炮和被抢杠，所有鸡、杠都不算，全
烧。过碰不碰；报听必胡；抢杠必胡。";
        }
    }

    public class PlaySanDingGuai : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            // This is one of the larger heights because the text covers seating for three or four
            // players, choosing a missing suit that must be discarded first, and the penalty for
            // leftover tiles of that suit.
            return 500;
        }

        public string get_tip()
        {
            return @"  三丁拐

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【定缺】
至少缺一门才能胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【3人局】
3名玩家就可开局。有4名玩家时，胡牌玩家下桌，其他3名玩
家开局。
【定缺】
在开始前，必须先“定缺”，就是选择一门牌后，胡牌不能有这
门牌。定缺后，必须先打完定缺的牌，才能打其他的牌；
【查缺】
结算时，如果手上还有缺牌（定缺后的那门牌）,需要给叫牌和
胡牌的玩家每张1分；
黄牌查叫包鸡不包杠；热炮和被抢杠，所有鸡、杠都不算，全
烧。过碰不碰；报听必胡；抢杠必胡。
";
        }
    }

    /// <summary>
    /// This text allows several winners on one discard and extra points for edge, closed and single
    /// waits. It mentions 包鸡 only in its closing line and has no separate 包鸡 scoring paragraph.
    /// </summary>
    public class PlayZunYi : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 480;
        }

        public string get_tip()
        {
            return @"  遵义麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【一炮多响】
可以点炮、平胡或自摸胡牌。允许一炮多响。
【定缺】
至少缺一门才能胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
幺鸡与八筒为常务鸡胡牌后翻开牌垛上第1张牌该牌+1为鸡。
若翻到9条，幺鸡为金鸡；八筒是金乌骨。金鸡和金乌骨结算
都加倍。所有打出的鸡和手中的鸡都参与结算。打出的第1张
幺鸡为冲锋鸡。结算时加倍。
若是金鸡，结算为4分。打出第1张幺鸡被碰走，为责任鸡。
结算时多输1分。
黄牌查叫包鸡不包杠；查缺，有未打完缺牌要包；热炮和被抢
杠，所有鸡、杠都不算，全烧；过碰不碰；报听必胡；抢杠必
胡；边卡吊、大宽张加分。
";
        }
    }

    /// <summary>
    /// Apart from the title and the missing trailing line break, the body matches PlayTongRen,
    /// PlayKaiLi and PlayDuJun. Their heights are 460, 470, 470 and 450, so identical text here
    /// does not mean identical height.
    /// </summary>
    public class PlayXingYi : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            return 460;
        }

        public string get_tip()
        {
            return @"  兴义麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
幺鸡与八筒为常务鸡胡牌后翻开牌垛上第1张牌该牌+1为鸡。
若翻到9条，幺鸡为金鸡；八筒是金乌骨。金鸡和金乌骨结算
都加倍。所有打出的鸡和手中的鸡都参与结算。打出的第1张
幺鸡为冲锋鸡。结算时加倍。
若是金鸡，结算为4分。打出第1张幺鸡被碰走，为责任鸡。
结算时多输1分。
包鸡：若玩家没听牌，所有幺鸡进行包鸡。冲锋鸡和责任鸡
3分，其他幺鸡1分。
黄牌查叫包鸡不包杠；热炮和被抢杠，所有鸡、杠都不算，全
烧。过碰不碰；报听必胡；抢杠必胡。";
        }
    }

    public class PlayAnShun : DispTip, IDispTip
    {
        public int get_tip_height()
        {
            // 560 is the largest height in this file. The text runs to 27 lines, including the
            // empty one after the trailing break, which is roughly 20.7 per line.
            return 560;
        }

        public string get_tip()
        {
            return @"  安顺麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【通行证】
安顺麻将中只有暗杠，转弯杠才可以作为通行证，点豆是不能
作为通行证。
【黄牌】
如果打到最后，都没有人胡牌，就是黄牌了；黄牌后只包鸡、
查叫，其他鸡和杠都不算；
【过碰不碰】
当用户可以碰牌时，选择不碰这张牌，则必须到他摸牌后，
才能重新碰同一张牌；如果没有过手摸牌，则不能再碰同一张
牌；
【报听必胡】
报听后，如果其他用户点炮或者自摸，必须胡牌；
【抢杠必胡】
用户遇到抢杠时，必须胡牌；
【一烧全烧】
热炮和被抢杠，没有任何收入，所有鸡、杠都不算；
";
        }
    }

    /// <summary>
    /// The body is shared with PlayKaiLi and PlayDuJun, with the same chicken-scoring and 包鸡
    /// paragraphs.
    /// </summary>
    public class PlayTongRen : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 470;
        }

        public string get_tip()
        {
            return @"  铜仁麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
幺鸡与八筒为常务鸡胡牌后翻开牌垛上第1张牌该牌+1为鸡。
若翻到9条，幺鸡为金鸡；八筒是金乌骨。金鸡和金乌骨结算
都加倍。所有打出的鸡和手中的鸡都参与结算。打出的第1张
幺鸡为冲锋鸡。结算时加倍。
若是金鸡，结算为4分。打出第1张幺鸡被碰走，为责任鸡。
结算时多输1分。
包鸡：若玩家没听牌，所有幺鸡进行包鸡。冲锋鸡和责任鸡
3分，其他幺鸡1分。
黄牌查叫包鸡不包杠；热炮和被抢杠，所有鸡、杠都不算，全
烧。过碰不碰；报听必胡；抢杠必胡。
";
        }
    }

    /// <summary>
    /// This matches PlayTongRen apart from the title, including the 470 height.
    /// </summary>
    public class PlayKaiLi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 470;
        }

        public string get_tip()
        {
            return @"  凯里麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
幺鸡与八筒为常务鸡胡牌后翻开牌垛上第1张牌该牌+1为鸡。
若翻到9条，幺鸡为金鸡；八筒是金乌骨。金鸡和金乌骨结算
都加倍。所有打出的鸡和手中的鸡都参与结算。打出的第1张
幺鸡为冲锋鸡。结算时加倍。
若是金鸡，结算为4分。打出第1张幺鸡被碰走，为责任鸡。
结算时多输1分。
包鸡：若玩家没听牌，所有幺鸡进行包鸡。冲锋鸡和责任鸡
3分，其他幺鸡1分。
黄牌查叫包鸡不包杠；热炮和被抢杠，所有鸡、杠都不算，全
烧。过碰不碰；报听必胡；抢杠必胡。
";
        }
    }

    /// <summary>
    /// This two-suit variant uses 72 bamboo and dot tiles. Its chicken section numbers both the two
    /// kinds of chicken and the two special chickens.
    /// </summary>
    public class PlaySanDingLiangFang : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 510;
        }

        public string get_tip()
        {
            return @"  三丁两房

【条筒】72张
打牌使用条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
鸡分为两种：
1、鸡和八筒都默认为鸡。
2、胡牌后翻开牌块上第1张牌，该牌加1也是鸡。
若翻到9条，则幺鸡就是金鸡。若翻到七筒，则八筒是金乌骨。
金鸡和金乌骨结算都加倍。
所有打出的鸡和手中的鸡都参与结算。
1、冲锋鸡：发牌后，玩家打出第1张乡鸡为冲锋鸡。此鸡结算
时加倍。若是金鸡，结算为4分。
2、责任鸡：玩法打出的第1张幺鸡被碰走，该鸡为责任鸡。结
算时打出幺鸡的玩家额外多输1分。
包鸡：若玩家没有听牌，则玩家亮出的所有幺鸡进行包鸡。
冲锋鸡和责任鸡3分，其他幺鸡1分。
";
        }
    }

    /// <summary>
    /// Chicken scoring here covers only 1-bamboo and 8-dots, and the text says 冲锋鸡 and 责任鸡 are
    /// counted alike.
    /// </summary>
    public class PlayBiJie : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 380;
        }

        public string get_tip()
        {
            return @"  毕节麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
仅幺鸡与八筒为常务鸡胡牌后翻开牌垛若翻到9条幺鸡为金鸡；
翻到七筒八筒是金乌骨。金鸡和金乌骨结算都加倍，冲锋鸡与
责任鸡同等计算。
黄牌查叫包鸡不包杠；查缺，有未打完缺牌要包；热炮和被抢
杠，所有鸡、杠都不算，全烧；过碰不碰；报听必胡；抢杠必
胡；
";
        }
    }

    /// <summary>
    /// The body is the same as PlayTongRen's, but the height is 450 rather than 470.
    /// </summary>
    public class PlayDuJun : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 450;
        }

        public string get_tip()
        {
            return @"  都匀麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
幺鸡与八筒为常务鸡胡牌后翻开牌垛上第1张牌该牌+1为鸡。
若翻到9条，幺鸡为金鸡；八筒是金乌骨。金鸡和金乌骨结算
都加倍。所有打出的鸡和手中的鸡都参与结算。打出的第1张
幺鸡为冲锋鸡。结算时加倍。
若是金鸡，结算为4分。打出第1张幺鸡被碰走，为责任鸡。
结算时多输1分。
包鸡：若玩家没听牌，所有幺鸡进行包鸡。冲锋鸡和责任鸡
3分，其他幺鸡1分。
黄牌查叫包鸡不包杠；热炮和被抢杠，所有鸡、杠都不算，全
烧。过碰不碰；报听必胡；抢杠必胡。
";
        }
    }

    /// <summary>
    /// This adds a full-chicken rule to the PlayDuJun body but keeps the same 450. The two extra
    /// lines therefore do not raise the number.
    /// </summary>
    public class PlayJinSha : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 450;
        }

        public string get_tip()
        {
            return @"  金沙麻将

【大众】 108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【捉鸡】
幺鸡与八筒为常务鸡胡牌后翻开牌垛上第1张牌该牌+1为鸡。
若翻到9条，幺鸡为金鸡；八筒是金乌骨。金鸡和金乌骨结算
都加倍。所有打出的鸡和手中的鸡都参与结算。打出的第1张
幺鸡为冲锋鸡。结算时加倍。
若是金鸡，结算为4分。打出第1张幺鸡被碰走，为责任鸡。
结算时多输1分。
包鸡：若玩家没听牌，所有幺鸡进行包鸡。冲锋鸡和责任鸡
3分，其他幺鸡1分。
黄牌查叫包鸡不包杠；热炮和被抢杠，所有鸡、杠都不算，全
烧。过碰不碰；报听必胡；抢杠必胡。
【满鸡算清一色】
胡牌的人如果获得满鸡，那么这个人胡的牌就算清一色；
";
        }
    }

    /// <summary>
    /// A missing suit is chosen before play and must be discarded first. Any tiles of it left in
    /// hand cost one point each at settlement.
    /// </summary>
    public class PlayRenHuai : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 470;
        }

        public string get_tip()
        {
            return @"  仁怀麻将

【大众】 108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【定缺】
仁怀麻将在开始前，必须先“定缺”，就是选择一门牌后，胡牌
不能有这门牌。定缺后，必须先打完定缺的牌，才能打其他的
牌；
【查缺】
结算时，如果手上还有缺牌（定缺后的那门牌），需要给叫牌
和胡牌的玩家每张1分；
【黄牌】
黄牌包鸡边卡吊大宽张加分
【过碰不碰】
【报听必胡】
【抢杠必胡】
";
        }
    }

    /// <summary>
    /// The 112 tiles are the three suits plus red dragons, which are replaced by a fresh draw. At
    /// 550, this height is second only to PlayAnShun's.
    /// </summary>
    public class PlayQinXi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 550;
        }

        public string get_tip()
        {
            return @"  黔西麻将

【大众】112张
打牌万条筒中。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【黄牌】
黄牌包鸡、查叫但不包杠；
【一烧全烧】
热炮和被抢杠，没有任何收入，所有鸡、杠都不算；
【红中玩法】
摸到到红中，像补花一样，在后面补一张，有几张补几张；
【过碰不碰】
当用户可以碰牌时，选择不碰这张牌，则必须到他摸牌后，才
能重新碰同一张牌；如果没有过手摸牌，则不能再碰同一张牌；
【报听必胡】
报听后，如果其他用户点炮或者自摸，必须胡牌；
【抢杠必胡】
用户遇到抢杠时，必须胡牌；
【扩展鸡支持】
支持银鸡，金鸡，钻石鸡；
";
        }
    }

    public class PlayLiuPanShui : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            // This text has no chicken or settlement-scoring section, only the pass, ready and
            // robbed-kong rules. It shares 380 with PlayBiJie.
            return 380;
        }

        public string get_tip()
        {
            return @"  六盘水麻将

【大众】108张
打牌万条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【过碰不碰】
当用户可以碰牌时，选择不碰这张牌，则必须到他摸牌后，才
能重新碰同一张牌；如果没有过手摸牌，则不能再碰同一张牌；
【报听必胡】
报听后，如果其他用户点炮或者自摸，必须胡牌；
【抢杠必胡】
用户遇到抢杠时，必须胡牌；
";
        }
    }

    /// <summary>
    /// The text is identical to PlayErDingGuai's except for the title, and both return 400.
    /// </summary>
    public class PlayLiangFang : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 400;
        }

        public string get_tip()
        {
            return @"  两房麻将

【大众】72张
打牌条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【黄牌】
黄牌包鸡、查叫但不包杠；
【报听必胡】
报听后，如果其他用户点炮或者自摸，必须胡牌；
【抢杠必胡】
用户遇到抢杠时，必须胡牌；
【一烧全烧】
热炮和被抢杠，没有任何收入，所有鸡、杠都不算；
";
        }
    }

    /// <summary>
    /// See PlayLiangFang for the shared body.
    /// </summary>
    public class PlayErDingGuai : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 400;
        }

        public string get_tip()
        {
            return @"  二丁拐

【大众】72张
打牌条筒。
【不能吃】
可以碰、杠。
【无豆须自摸】
没豆（杠）时，平胡牌型只能自摸胡，非平胡可以点炮胡。
【报听】
玩家在起手就能听牌时，可以选择报叫。报叫后胡牌番数加倍。
【黄牌】
黄牌包鸡、查叫但不包杠；
【报听必胡】
报听后，如果其他用户点炮或者自摸，必须胡牌；
【抢杠必胡】
用户遇到抢杠时，必须胡牌；
【一烧全烧】
热炮和被抢杠，没有任何收入，所有鸡、杠都不算；
";
        }
    }

    /// <summary>
    /// In this 136-tile text, players bet 0 to 4 炮子, which raises the stake by that many 番. Only
    /// one player may win on a discard.
    /// </summary>
    public class PlayShaXi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 250;
        }

        public string get_tip()
        {
            return @"  陕西麻将

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。
";
        }
    }

    /// <summary>
    /// This 112-tile set uses red dragons as wildcards, and a hand may be won only by self-draw.
    /// </summary>
    public class PlayAnKangYiWuJiu : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 300;
        }

        public string get_tip()
        {
            return @"  安康一五九

【万条筒中】112张
打牌使用万条筒和中。
【不能吃】
可以碰、杠。
【仅自摸】
玩家只可通过自摸胡牌。
【红中赖子】
红中可代替任何牌。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。
";
        }
    }

    /// <summary>
    /// Red dragons are wild, and a plain win needs a pair of 2, 5 or 8.
    /// </summary>
    public class PlayShanXiTuiDaoHu : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 260;
        }

        public string get_tip()
        {
            return @"  陕西推倒胡

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【红中赖子】
红中可代替任何牌。
【二五八将】
平胡是必须二五八做将才能胡。
";
        }
    }

    /// <summary>
    /// A player must declare ready before winning, and declaring ready needs at least 6 points.
    /// </summary>
    public class PlayYuLinDaGuoZi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 260;
        }

        public string get_tip()
        {
            return @"  榆林打锅子

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【必须听】
必须听牌后才能胡牌。
【6点起胡】
需要至少达到6点才能听牌。
";
        }
    }

    public class PlayXiAn : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 240;
        }

        public string get_tip()
        {
            return @"  西安麻将

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。
";
        }
    }

    /// <summary>
    /// This text uses 144 tiles, 136 plus 8 flowers, and allows several winners on one discard. It
    /// still has the same 12 lines as PlayXiAn, so both return 240.
    /// </summary>
    public class PlayXiAnLayer3 : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 240;
        }

        public string get_tip()
        {
            return @"  西安麻将（三层）

【大众】144张
打牌使用万条筒、东南西北、中发白加8花。
【不能吃】
可以碰、杠。
【点炮】
抢杠胡，一炮多响。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。
";
        }
    }

    /// <summary>
    /// This 108-tile text allows several winners on one discard and needs one missing suit. Its 11
    /// lines return 230.
    /// </summary>
    public class PlayWeiNan : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 230;
        }

        public string get_tip()
        {
            return @"  渭南麻将

【大众】108张
打牌使用万条筒
【不能吃】
可以碰、杠。
【一炮多响】
可以点炮或自摸胡牌。允许一炮多响。
【定缺】
至少缺一门才能胡。
";
        }
    }
    /// <summary>
    /// The first six tiles dealt are shown face up, and at most one of them may be discarded, at
    /// any time.
    /// </summary>
    public class PlayLiangLiuFeiYi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 280;
        }

        public string get_tip()
        {
            return @"  亮六飞一

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【亮六】
开局发牌时，将先抓到的6张牌亮出来，亮着的牌最多可打出
1张，打出的时间没有要求。
【必须听】
必须听牌后才能胡牌。
";
        }
    }


    /// <summary>
    /// The body matches PlayFengXiang's, and neither ends with a line break, but this returns 240
    /// against 250 there.
    /// </summary>
    public class PlayBaoJi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 240;
        }

        public string get_tip()
        {
            return @"  宝鸡麻将

【大众】108张
打牌使用万条筒
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。";
        }
    }


    /// <summary>
    /// This adds the missing-suit requirement to the 136-tile 炮子 rules. Like PlayBaoJi, it has no
    /// trailing line break.
    /// </summary>
    public class PlayTongChuanZhuanZuiZi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 280;
        }

        public string get_tip()
        {
            return @"  铜川转嘴子

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【定缺】
至少缺一门才能胡。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。";
        }
    }

    /// <summary>
    /// This is the only text in this file that permits chi (吃).
    /// </summary>
    public class PlayShangLuoXiaZuiZi : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 250;
        }

        public string get_tip()
        {
            return @"  商洛下嘴子

【大众】136张
打牌使用万条筒、东南西北、中发白。
【吃碰杠】
可以吃、碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。";
        }
    }

    /// <summary>
    /// See PlayBaoJi for the shared body and its different height.
    /// </summary>
    public class PlayFengXiang : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 250;
        }

        public string get_tip()
        {
            return @"  凤翔麻将

【大众】108张
打牌使用万条筒
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。不能一炮多响，只能截胡。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。";
        }
    }

    /// <summary>
    /// The text is like PlayXiAn's, but several winners are allowed on one discard.
    /// </summary>
    public class PlayQingYangHuaShui : DispTip, IDispTip
    {
            
        public int get_tip_height()
        {
            return 250;
        }

        public string get_tip()
        {
            return @"  庆阳滑水

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。允许一炮多响。
【炮子】
开局时，可以下0-4个炮子。下几个炮子，则本局输赢增加几
番。
";
        }
    }

    /// <summary>
    /// A player must declare ready before winning. Its 11 lines, counting the trailing empty one,
    /// return 230.
    /// </summary>
    public class PlayBaiYinShuangBaoZhang : DispTip, IDispTip
    {

        public int get_tip_height()
        {
            return 230;
        }

        public string get_tip()
        {
            return @"  白银双报章

【大众】136张
打牌使用万条筒、东南西北、中发白。
【不能吃】
可以碰、杠。
【点炮】
可以点炮或自摸胡牌。允许一炮多响。
【必须听】
必须停牌后才能胡牌。
";
        }
    }
}
