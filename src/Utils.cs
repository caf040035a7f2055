using UnityEngine;

/// <summary>
/// Scales sizes made for the 800 x 480 design screen to the real screen.
/// </summary>
public class Utils
{
	public static float getX(float x)
	{
		return x * Screen.width / 800.0f;
	}

	public static float getY(float y)
	{
		return y * Screen.height / 480.0f;
	}

	/// <summary>
	/// Widens or narrows a sprite object by the screen's aspect against the design aspect, since the
	/// orthographic camera's height stays fixed.
	/// </summary>
	public static void makeMultiresObject(Transform t)
	{
		float aspect = ((float)Screen.width / Screen.height) / (800.0f / 480.0f);
		t.localScale = new Vector3(t.localScale.x * aspect, t.localScale.y, t.localScale.z);
	}
}
