/*
 * Returns a constant integer and a fixed rules text for a 120-tile variant without chi.
 */
using System.Windows;

namespace DispTipSpace {
	public class PlayXinJiangXueLiu : DispTip, IDispTip {
		public int get_tip_height() {
			return 180;
		}

		public string get_tip() {
			return
				"  新疆血流（财神起飞）\r\n\r\n【大众】120张\r\n打牌万筒条+中发白；\r\n【不能吃】\r\n可以碰、杠。\r\n【胡牌】\r\n抢杠胡，一炮单响，七小对，血流成河；\r\n";
		}
	}
}
