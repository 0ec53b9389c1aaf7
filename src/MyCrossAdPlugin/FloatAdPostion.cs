/*
 * Reparents the float icon to one of four corner anchors and zeroes its local position. Any value
 * besides bottom-left, bottom-right and top-left lands at top-right.
 */
using UnityEngine;

namespace MyCrossAdPlugin{
	public class FloatAdPostion : MonoBehaviour {
		public Transform topLeft;
		public Transform topRight;
		public Transform bottomLeft;
		public Transform bottomRight;
		public Transform floatIcon;

		public void SetFloadAdPos(FloatAdPos pos) {
			if (pos == FloatAdPos.BOTTOM_LEFT) {
				floatIcon.parent= bottomLeft;
			} else if (pos == FloatAdPos.BOTTOM_RIGHT) {
				floatIcon.parent= bottomRight;
			} else if (pos == FloatAdPos.TOP_LEFT) {
				floatIcon.parent= topLeft;
			} else {
				floatIcon.parent= topRight;
			}
			floatIcon.localPosition= Vector3.zero;
		}
	}
}
