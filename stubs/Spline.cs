// Stand-in for the Spline path helper: own code written from CustomPath's call.
using UnityEngine;

public enum EasingType { Linear }

public static class Spline
{
	/// <summary>
	/// Steps pathPosition (0..1) by 1/smoothnessFactor and moves toward that point of the curve
	/// through the points, at most maxSpeed units a second.
	/// </summary>
	public static Vector3 MoveOnPath(Vector3[] points, Vector3 currentPosition, ref float pathPosition, float maxSpeed, float smoothnessFactor, EasingType ease, bool easeIn, bool easeOut)
	{
		pathPosition = Mathf.Clamp01(pathPosition + 1f / smoothnessFactor);
		return Vector3.MoveTowards(currentPosition, iTween.PointOnPath(points, pathPosition), maxSpeed * Time.deltaTime);
	}
}
