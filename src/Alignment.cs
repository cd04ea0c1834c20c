/*
 * Puts its object against the screen's edges. SetAlignment reads the edges from GetScreen, picks
 * the anchored edge (or the centre) on each axis, adds offset, and keeps z. For example, Left and
 * Top with offset (1, -1) put the object 1 unit right of the left edge and 1 unit below the top.
 */
using UnityEngine;

public class Alignment : MonoBehaviour {
	public enum Horizontal { Left, Center, Right }
	public enum Vertical { Top, Center, Bottom }

	public Horizontal horizontal = Horizontal.Center;
	public Vertical vertical = Vertical.Center;
	public Vector2 offset;

	public void SetAlignment() {
		float x;
		float y;

		switch (horizontal) {
			case Horizontal.Left:
				x = GetScreen.left;
				break;
			case Horizontal.Right:
				x = GetScreen.right;
				break;
			default:
				x = (GetScreen.left + GetScreen.right) / 2f;
				break;
		}

		switch (vertical) {
			case Vertical.Top:
				y = GetScreen.top;
				break;
			case Vertical.Bottom:
				y = GetScreen.bottom;
				break;
			default:
				y = (GetScreen.top + GetScreen.bottom) / 2f;
				break;
		}

		Vector3 position = transform.position;
		transform.position = new Vector3(x + offset.x, y + offset.y, position.z);
	}
}
