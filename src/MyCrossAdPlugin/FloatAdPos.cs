/*
 * Four corner choices: top-left, top-right, bottom-left and bottom-right.
 */
namespace MyCrossAdPlugin{
	public enum FloatAdPos {
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}
}
