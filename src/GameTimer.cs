/*
 * Countdown bar drawn with immediate-mode GUI, whose width shrinks in proportion to level time
 * elapsed since start, minus time spent paused. SetTimeDuration must run before the bar is drawn
 * while started, because it sets both the shrink rate offsetx and the period timeDelay. StartTime
 * resets and begins counting, Pause and Resume add paused time into paused_seconds, and Increment
 * and Decrement shift start to give back or take away time. Toggle returns true once each time a
 * full timeDelay period has passed since its last true result.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour
{
	
	private double start = -1;
	private double startTime = -1;
	private double seconds = -1;
	
	private bool isStarted;
	
	private double start_paused_seconds = -1;
	/// <summary>
	/// Total seconds spent paused since the last reset, subtracted from every elapsed-time reading.
	/// </summary>
	private double paused_seconds = -1;
	
	public bool isPaused;
	
	private float timeDelay;
	
	/// <summary>
	/// Bar width in texture pixels lost per elapsed second; a 200-pixel bar with a 60-second
	/// duration loses about 3.33 pixels a second.
	/// </summary>
	private float offsetx;

	// textures
	public Texture2D texture_gameplay_timebar_clock;
	public Texture2D texture_gameplay_timebar;
	public Texture2D texture_gameplay_timerbar_back;

	// rects
	private Rect timebar_rect;
	
	// Use this for initialization
	void Awake ()
	{
		texture_gameplay_timebar_clock = (Texture2D)Resources.Load("GamePlay/timebar_clock", typeof(Texture2D));
		texture_gameplay_timebar = (Texture2D)Resources.Load("GamePlay/timebar", typeof(Texture2D));
		texture_gameplay_timerbar_back = (Texture2D)Resources.Load("GamePlay/timebar_back", typeof(Texture2D));

		// Runs in Awake, so the timebar texture must load or its width lookup fails.
		timebar_rect = new Rect(Utils.getX(525), Utils.getY(25), Utils.getX(texture_gameplay_timebar.width), Utils.getY(texture_gameplay_timebar.height));
	}
	
	public void ResetTime()
	{
		timebar_rect.width = Utils.getX(texture_gameplay_timebar.width);
		start = Time.timeSinceLevelLoad;
	
    }	
	
	void OnGUI()
	{
        GUI.depth = 2;
        DrawBackground(520.0f, 20.0f, texture_gameplay_timerbar_back, -5.0f, -5.0f);
        DrawTimeBarBackground(525.0f, 25.0f, texture_gameplay_timebar, -5.0f, -5.0f);
        DrawBackground(445, 0, texture_gameplay_timebar_clock, -10.0f, -10.0f);
	}

    private void DrawBackground(float x, float y, Texture2D texture_, float offsetX, float offsetY)
    {
        offsetX = texture_.width * (offsetX / 100.0f);
        offsetY = texture_.height * (offsetY / 100.0f);
        // Only offsetY is applied: a -5 percent offset draws the texture at 95 percent of its
        // height.
        GUI.DrawTexture(new Rect(Utils.getX(x), Utils.getY(y), Utils.getX(texture_.width), Utils.getY(texture_.height + offsetY)), texture_);
    }

    private void DrawTimeBarBackground(float x, float y, Texture2D texture_, float offsetX, float offsetY)
    {
        // calc offsets     
		offsetX = Utils.getX(texture_.width) * (offsetX / 100.0f);
		offsetY = Utils.getY(texture_.height) * (offsetY / 100.0f);
		
		// SHRINK THE WIDTH.
		if (!isPaused && isStarted) {
			// With a 200-pixel bar, a 60-second duration and 30 active seconds elapsed, 200 minus
			// 3.33 times 30 leaves about 100 texture pixels, half the bar, before Utils scaling.
			timebar_rect.width = Utils.getX(texture_gameplay_timebar.width) - Utils.getX(offsetx) * (float)(Time.timeSinceLevelLoad - start - paused_seconds);
		}
		// When paused or not started the rect keeps its last width, so the bar freezes in place.
		GUI.DrawTexture(timebar_rect, texture_);
    } 

    public void reset()
    {    
        ResetTime();
        isStarted = false;
        isPaused = false;
        start_paused_seconds = 0;
        paused_seconds = 0;
        start = Time.timeSinceLevelLoad;
        startTime = 0;
    }

    public void StartTime()
    {
		reset();
	
		startTime = 0;
		start = Time.timeSinceLevelLoad;
		isStarted = true;
	
    }         	

	public void Pause()
	{
		start_paused_seconds = Time.timeSinceLevelLoad;
		isPaused = true;
	}
	
	public void Resume()
	{		
		isPaused = false;
		paused_seconds += (Time.timeSinceLevelLoad - start_paused_seconds);
	}
	
	public void SetTimeDuration(float t)
	{
		timeDelay = t;
		offsetx = texture_gameplay_timebar.width / timeDelay;
	}
	
	public void Increment(float t)
	{
		start += t;
		// Pushing start past the current level time calls reset, which also clears isStarted, so
		// the bar stops shrinking until StartTime is called.
		if (start > Time.timeSinceLevelLoad) reset();
		
	}

	public void Decrement(float t)
	{
		start -= t;
		// Moving start earlier uses up time; a penalty beyond the time left empties the bar.
		if (Time.timeSinceLevelLoad - start - paused_seconds > timeDelay) start = Time.timeSinceLevelLoad - paused_seconds - timeDelay;
    }
		
	public int GetElapsedTime()
	{
		if (!isPaused)
		{
			// While paused, the branch below returns the value cached by the last unpaused call
			// here or in Toggle, so the reading stays frozen.
			seconds = (Time.timeSinceLevelLoad - start) - paused_seconds;
			return (int)seconds;
		}
		else
			return (int)seconds;
	}
	
	public bool Toggle()
	{
		if (!isPaused)
		{
			seconds = (Time.timeSinceLevelLoad - start) - paused_seconds;
			
			if (seconds - startTime >= timeDelay)
			{
				startTime = seconds;
				return true;
			}
			return false;
		}
		else
			return false;
	}
}
