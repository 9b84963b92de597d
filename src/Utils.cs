using UnityEngine;

/// <summary>
/// Scales lengths given for the 1280 x 720 design screen to the screen in use.
/// </summary>
public class Utils {

	public static float getX (float x) {
		return x * Screen.width / 1280f;
	}

	public static float getY (float y) {
		return y * Screen.height / 720f;
	}
}
