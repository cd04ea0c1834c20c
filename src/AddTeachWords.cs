/*
 * Opens a related app's store page when touched.
 */
using UnityEngine;

public class AddTeachWords : InputBase {

	public AddTeachWords()
	{
	}

	public override bool OnTouchDown(Vector2 point)
	{
		Application.OpenURL("market://details?id=com.ValnoVik.teachwords");
		return true;
	}
}
