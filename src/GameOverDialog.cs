/*
 * Controls the end-of-level dialog: Start finds its backgrounds, buttons and text meshes by child
 * name, Show activates the dialog with either the success or the failure background, and the
 * setters write caller-supplied values into the text meshes. Show and the setters use fields
 * filled in Start, so Start must have run before they are called.
 */
using UnityEngine;

public class GameOverDialog : MonoBehaviour 
{
	public DialogButton nextButton;
	public DialogButton restartButton;
	
	GameObject bg_fail;
	GameObject bg_complete;
	
	// completed info text
	TextMesh text_headshot_value;
	TextMesh text_reward_value;
	TextMesh text_target_objective;
	TextMesh text_total_points_value;
	
	int headshots = 0;
	
	// Use this for initialization
	void Start () 
	{
		bg_fail = transform.FindChild("gameover_failed_bg").gameObject;
		bg_complete = transform.FindChild("gameover_complete_bg").gameObject;
		
		nextButton = transform.FindChild("gameover_button_next").GetComponent<DialogButton>();
		restartButton = transform.FindChild("gameover_button_restart").GetComponent<DialogButton>();
		
		text_headshot_value = transform.FindChild("text_headshot_value").GetComponent<TextMesh>();
		text_reward_value = transform.FindChild("text_reward_value").GetComponent<TextMesh>();
		text_target_objective = transform.FindChild("text_target_objective").GetComponent<TextMesh>();
		text_total_points_value = transform.FindChild("text_total_points_value").GetComponent<TextMesh>();
	}
	
	public void Show(bool success)
	{
		gameObject.SetActive(true);
		
		// Both backgrounds are cleared first so only the one chosen below stays visible, even when
		// Show is called again with the other outcome.
		bg_fail.SetActive(false);
		bg_complete.SetActive(false);
		
		if (success)
		{
			bg_complete.SetActive(true);
		}
		else
		{
			bg_fail.SetActive(true);
		}
		
		restartButton.gameObject.SetActive(true);
		
	    gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void SetHeadshotText(int value)
	{
		// Appending an empty string turns the int into text, so 3 shows as "3".
		text_headshot_value.text = value + string.Empty;
	}

	public int GetHeadshots()
	{
		return headshots;
	}
	
	public void SetRewardValue(string value)
	{
		text_reward_value.text = value;
	}
	
	public void SetTargetObjectiveText(string value)
	{
		text_target_objective.text = value;
	}
	
	public void SetTotalPoints(string value)
	{
		text_total_points_value.text = value;
	}
	
}
