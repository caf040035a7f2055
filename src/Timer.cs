using UnityEngine;

/// <summary>
/// The timing of GameTimer without its bar: counts level time from StartTimer, and Toggle is true
/// once per full duration while it runs.
/// </summary>
public class Timer : MonoBehaviour
{
	private double start = -1;
	private double startTime = -1;
	private double seconds = -1;

	private bool isStarted;

	private float timeDelay;

	public void SetTimeDuration(float t)
	{
		timeDelay = t;
	}

	public void StartTimer()
	{
		// A running timer keeps counting, so calling this every frame does not restart it.
		if (isStarted)
			return;
		reset();
		isStarted = true;
	}

	public void Stop()
	{
		isStarted = false;
	}

	public void reset()
	{
		start = Time.timeSinceLevelLoad;
		startTime = 0;
		seconds = 0;
	}

	public int GetElapsedSeconds()
	{
		if (isStarted)
			seconds = Time.timeSinceLevelLoad - start;
		return (int)seconds;
	}

	public bool Toggle()
	{
		if (!isStarted)
			return false;

		seconds = Time.timeSinceLevelLoad - start;
		if (seconds - startTime >= timeDelay)
		{
			startTime = seconds;
			return true;
		}
		return false;
	}
}
