/*
 * Pause overlay whose buttons and objective text are found by child name in Start; Show displays
 * it and stops scaled game time by setting Time.timeScale to 0, and Hide sets it back to 1 before
 * hiding.
 */
using UnityEngine;

public class GamePauseDialog : MonoBehaviour 
{
	public DialogButton pause_resume_button;
	public DialogButton pause_quit_button;
	public DialogButton pause_restart_button;
	
	TextMesh text_target_objective;

	// Use this for initialization
	void Start () 
	{
		pause_resume_button = transform.FindChild("pause_resume_button").GetComponent<DialogButton>();
		pause_quit_button = transform.FindChild("pause_quit_button").GetComponent<DialogButton>();
		pause_restart_button = transform.FindChild("pause_restart_button").GetComponent<DialogButton>();
		text_target_objective = transform.FindChild("pause_objective_text").GetComponent<TextMesh>();
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		Time.timeScale = 0.0f;
	}
	
	public void Hide()
	{
		// Time is restored before the overlay is hidden, so the game runs at normal speed again.
		Time.timeScale = 1.0f;
		gameObject.SetActive(false);
	}
	
	public void SetTargetObjectiveText(string value)
	{
		text_target_objective.text = value;
	}
}
