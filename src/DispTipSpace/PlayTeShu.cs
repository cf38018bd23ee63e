/*
 * Returns a constant integer and a fixed notice saying that local rules vary and that more
 * detailed variants can be arranged.
 */
using System.Windows;

namespace DispTipSpace {
	public class PlayTeShu : DispTip, IDispTip {
		public int get_tip_height() {
			return 180;
		}

		public string get_tip() {
			return
				" 特殊规则申明\r\n\r\n麻将源于中国，历时数千年，长盛不衰流传至今，是祖国传统" +
				"\r\n文化宝库中的奇葩，堪称国之瑰宝。" +
				"\r\n麻将具有集益智性、趣味性、博弈性于一体的运动特征，内涵" +
				"\r\n丰富，文化底蕴深厚，因各地方玩法不尽相同，规则变化" +
				"\r\n万千，如需更详细地方玩法规则，可预约开通、定制。\r\n";
		}
	}
}
