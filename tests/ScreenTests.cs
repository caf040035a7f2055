/*
 * Tests for the HUD timers, the pause and game-over dialogs, the results screen driven by
 * GameOverScript, and GUI scaling. Each test builds its objects by hand under the names the
 * component works with. It sets GameConstants and PlayerPrefs for the case, then steps a frame so
 * the component can start. The checks read texts, active flags, prefs, drawn GUI rects and the
 * loaded level. BuildResults sets up the shared results scene with fixed totals, so the expected
 * numbers in several tests follow from it.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Host
{
	/// <summary>
	/// Text adds a TextMesh under the given name and TextOf reads that text back.
	/// </summary>
	static GameObject Text(string name, GameObject parent = null) { return Make(name, parent).AddComponent<TextMesh>().gameObject; }
	static string TextOf(GameObject go) { return go.GetComponent<TextMesh>().text; }

	[Fact]
	public void TimeBarShrinksOverItsDurationWithoutPausedTime()
	{
		// The screen height is set before the timer draws, and the bar's 40 px height is checked
		// against it. After 5 s of a 20 s duration, the second drawn rect, the bar, is 150 wide.
		// Two paused seconds barely change that (149.8) and leave the elapsed time at 5.
		// Increment(2) takes time off (5 → 3), while Decrement adds it (3 → 4, 4 → 14) up to the
		// duration: 14 + 10 is held at 20.
		Screen.height = 960;
		var timer = With<GameTimer>("timer");
		timer.SetTimeDuration(20);
		timer.StartTime();
		Engine.Run(5);
		Assert.Equal(150f, GUI.drawn[1].Key.width, 2);
		Assert.Equal(40f, GUI.drawn[1].Key.height);
		timer.Pause();
		Engine.Run(2);
		timer.Resume();
		Engine.Frame();
		Assert.Equal(149.8f, GUI.drawn[1].Key.width, 2);
		Assert.Equal(5, timer.GetElapsedTime());
		timer.Increment(2);
		Assert.Equal(3, timer.GetElapsedTime());
		timer.Decrement(1);
		Assert.Equal(4, timer.GetElapsedTime());
		timer.Decrement(10);
		Assert.Equal(14, timer.GetElapsedTime());
		timer.Decrement(10);
		Assert.Equal(20, timer.GetElapsedTime());
	}

	[Fact]
	public void TimeBarTogglesOncePerPeriodExceptWhilePaused()
	{
		// With a duration of 1, 175 frames give exactly three toggles. While paused, Toggle stays
		// false.
		var timer = With<GameTimer>("timer");
		timer.SetTimeDuration(1);
		timer.StartTime();
		int toggles = 0;
		for (int i = 0; i < 175; i++)
		{
			Engine.Frame();
			if (timer.Toggle()) toggles++;
		}
		Assert.Equal(3, toggles);
		timer.Pause();
		Engine.Run(2);
		Assert.False(timer.Toggle());
	}

	[Fact]
	public void TimerTogglesOncePerDurationAndStartTimerDoesNotRestartIt()
	{
		// Before StartTimer, Toggle stays false. A second StartTimer at 0.6 s does not restart the
		// count, so Toggle is true at 1.1 s. It is false right after, because a true result is
		// used up. After reset or Stop it stays false for the times shown.
		var timer = With<Timer>("timer");
		timer.SetTimeDuration(1);
		Engine.Run(2);
		Assert.False(timer.Toggle());
		timer.StartTimer();
		Engine.Run(0.6f);
		timer.StartTimer();
		Engine.Run(0.5f);
		Assert.True(timer.Toggle());
		Assert.False(timer.Toggle());
		timer.reset();
		Engine.Run(0.5f);
		Assert.False(timer.Toggle());
		timer.Stop();
		Engine.Run(2);
		Assert.False(timer.Toggle());
	}

	[Fact]
	public void PauseDialogStopsTimeAndSetsTheObjective()
	{
		// The frame after the children are built comes before Show is called. While the dialog is
		// shown, Time.time stays fixed for a whole second. Hide deactivates the dialog, and time
		// moves again on the next frame.
		var dialog = Make("pause").AddComponent<GamePauseDialog>();
		foreach (string name in new[] { "pause_resume_button", "pause_quit_button", "pause_restart_button" }) Program.Button(name, dialog.gameObject, 0, 0);
		Text("pause_objective_text", dialog.gameObject);
		Engine.Frame();
		dialog.Show();
		float time = Time.time;
		Engine.Run(1);
		Assert.Equal(time, Time.time);
		dialog.SetTargetObjectiveText("Find the jeep");
		Assert.Equal("Find the jeep", TextOf(GameObject.Find("pause_objective_text")));
		dialog.Hide();
		Assert.False(dialog.gameObject.activeSelf);
		Engine.Frame();
		Assert.True(Time.time > time);
	}

	[Fact]
	public void GameOverDialogShowsTheOutcomeAndItsTexts()
	{
		// The restart button is built inactive. Show(true) activates it, shows the complete
		// background and hides the failed one; Show(false) swaps the two backgrounds. Each setter
		// writes to its named TextMesh child.
		var dialog = Make("gameover").AddComponent<GameOverDialog>();
		GameObject failed = Make("gameover_failed_bg", dialog.gameObject), complete = Make("gameover_complete_bg", dialog.gameObject);
		Program.Button("gameover_button_next", dialog.gameObject, 0, 0);
		Program.Button("gameover_button_restart", dialog.gameObject, 0, 0).SetActive(false);
		foreach (string name in new[] { "text_headshot_value", "text_reward_value", "text_target_objective", "text_total_points_value" }) Text(name, dialog.gameObject);
		Engine.Frame();
		dialog.Show(true);
		Assert.True(complete.activeSelf && !failed.activeSelf);
		Assert.True(dialog.restartButton.gameObject.activeSelf);
		dialog.Show(false);
		Assert.True(failed.activeSelf && !complete.activeSelf);
		dialog.SetHeadshotText(7);
		dialog.SetRewardValue("105");
		dialog.SetTargetObjectiveText("Stop the convoy");
		dialog.SetTotalPoints("300");
		Assert.Equal("7", TextOf(GameObject.Find("text_headshot_value")));
		Assert.Equal("105", TextOf(GameObject.Find("text_reward_value")));
		Assert.Equal("Stop the convoy", TextOf(GameObject.Find("text_target_objective")));
		Assert.Equal("300", TextOf(GameObject.Find("text_total_points_value")));
	}

	/// <summary>
	/// Panels and the rating dialog start inactive, and the four result buttons sit in a row at y =
	/// −3. Starting totals are 50 cash and 4 headshots, with an objective price of 100, which the
	/// expected texts in the tests below depend on. The separate "LevelComplete" object is the one
	/// the overlay tests check.
	/// </summary>
	static GameOverScript BuildResults()
	{
		Program.MainCamera();
		var results = Make("Results").AddComponent<GameOverScript>();
		results.crash = Make("crash");
		results.timeUp = Make("timeUp");
		results.levelComplete = Make("levelComplete");
		foreach (var go in new[] { results.crash, results.timeUp, results.levelComplete }) go.SetActive(false);
		results.restartButton = Box("restartButton", null, -6, -3);
		results.restartButton2 = Box("restartButton2", null, -3, -3);
		results.mainMenuButton = Box("mainMenuButton", null, 0, -3);
		results.nextButton = Box("nextButton", null, 3, -3);
		results.loading = Make("loading");
		results.cash = Text("cash");
		results.objective = Text("objective");
		results.totalCash = Text("totalCash");
		results.perfectText = Text("perfectText");
		results.totalHeadShotsText = Text("totalHeadShotsText");
		results.levelTxt = Text("levelTxt");
		results.dialog = Make("dialog");
		results.dialogYesButton = Box("dialogYesButton", results.dialog, -2, 2);
		results.dialogNoButton = Box("dialogNoButton", results.dialog, 0, 2);
		results.cancelButton = Box("cancelButton", results.dialog, 2, 2);
		results.dialog.SetActive(false);
		results.effectAudioSource = results.gameObject.AddComponent<AudioSource>();
		results.levelCompleted = Make("levelCompleted");
		results.levelFailed = Make("levelFailed");
		results.levelTimeUp = Make("levelTimeUp");
		Make("LevelComplete");
		GameConstants.totalCash = 50;
		GameConstants.totalHeadshots = 4;
		GameConstants.currentObjectivePrice = 100;
		GameConstants.currentObjectiveText = "Clear the farm";
		return results;
	}

	[Theory]
	[InlineData(1, 0, false)]
	[InlineData(2, 0, true)]
	[InlineData(3, 0, false)]
	[InlineData(4, 0, true)]
	[InlineData(4, 1, false)]
	public void CompletedMissionPaysTheRewardAndAsksForARatingOnOddPlaysFromThree(int plays, int rated, bool asked)
	{
		// The reward of 100 is shown as cash and perfectText shows 60. The total of 110, the
		// starting 50 plus that 60, is also saved as totalcash. The completed flag is cleared and
		// GamePlayCount goes up by one. Stored counts of 2 and 4 (3 and 5 after the increment)
		// open the rating dialog, while 1 and 3 do not. A count of 4 does not open it either once
		// RateUs is 1.
		PlayerPrefs.SetInt("GamePlayCount", plays);
		PlayerPrefs.SetInt("RateUs", rated);
		GameConstants.isMissionCompleted = true;
		GameOverScript results = BuildResults();
		Engine.Frame();
		Assert.Equal("100", TextOf(results.cash));
		Assert.Equal("60", TextOf(results.perfectText));
		Assert.Equal("110", TextOf(results.totalCash));
		Assert.Equal(110, PlayerPrefs.GetInt("totalcash"));
		Assert.Equal("Clear the farm", TextOf(results.objective));
		Assert.True(results.levelCompleted.activeSelf && results.restartButton2.activeSelf);
		Assert.False(results.restartButton.activeSelf || results.levelFailed.activeSelf || results.levelTimeUp.activeSelf);
		Assert.False(GameConstants.isMissionCompleted);
		Assert.Equal(plays + 1, PlayerPrefs.GetInt("GamePlayCount"));
		Assert.Equal(asked, results.dialog.activeSelf);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WrongKillOrTimeUpShowsItsPanelWithTheHeadshotReward(bool wrongKill)
	{
		// A wrong kill sets both flags, which shows the failed panel; with neither flag the
		// time-up panel is shown. Either way the cash reward is 0 and the total still comes to
		// 110. The wrong-kill flag is cleared and GamePlayCount is left unchanged.
		GameConstants.isWrongKilled = wrongKill;
		GameConstants.isMissionCompleted = wrongKill;
		GameOverScript results = BuildResults();
		Engine.Frame();
		Assert.Equal(wrongKill, results.levelFailed.activeSelf);
		Assert.Equal(!wrongKill, results.levelTimeUp.activeSelf);
		Assert.False(results.levelCompleted.activeSelf || results.nextButton.activeSelf || results.restartButton2.activeSelf);
		Assert.Equal("0", TextOf(results.cash));
		Assert.Equal("110", TextOf(results.totalCash));
		Assert.False(GameConstants.isWrongKilled);
		Assert.Equal(0, PlayerPrefs.GetInt("GamePlayCount"));
	}

	[Theory]
	[InlineData("TimeUp", "timeUp")]
	[InlineData("Crash", "crash")]
	public void TimeUpAndCrashOverlaysHideTheLevelCompleteObject(string overlay, string shown)
	{
		// The GameOver pref picks the overlay to show. The separate LevelComplete object is no
		// longer found, and the restart button moves to the next button's original x.
		PlayerPrefs.SetString("GameOver", overlay);
		GameOverScript results = BuildResults();
		Vector3 next = results.nextButton.transform.position;
		Engine.Frame();
		Assert.NotNull(GameObject.Find(shown));
		Assert.Null(GameObject.Find("LevelComplete"));
		Assert.Equal(next.x, results.restartButton.transform.position.x);
	}

	[Theory]
	[InlineData(3, 3, 4, true)]
	[InlineData(2, 3, 3, true)]
	[InlineData(10, 10, 11, false)]
	public void LevelCompleteOverlayUnlocksTheNextLevelOnlyFromTheHighest(int level, int unlocked, int unlockedAfter, bool next)
	{
		// Level 3 with 3 unlocked raises unlocked to 4, and level 2 with 3 unlocked leaves it at
		// 3. Level 10 with 10 unlocked still becomes 11 but hides the next button. Earning 40 is
		// added to TotalEarning 100, giving 140, and levelTxt shows the level.
		PlayerPrefs.SetString("GameOver", "LevelComplete");
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("unlockedlevels", unlocked);
		PlayerPrefs.SetInt("Earning", 40);
		PlayerPrefs.SetInt("TotalEarning", 100);
		GameConstants.isMissionCompleted = true;
		GameOverScript results = BuildResults();
		Engine.Frame();
		Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("unlockedlevels"));
		Assert.True(results.levelComplete.activeSelf);
		Assert.NotNull(GameObject.Find("LevelComplete"));
		Assert.Equal(next, results.nextButton.activeSelf);
		Assert.Equal(140, PlayerPrefs.GetInt("TotalEarning"));
		Assert.Equal(level.ToString(), TextOf(results.levelTxt));
	}

	[Theory]
	[InlineData(false, "restartButton", "Level4")]
	[InlineData(true, "restartButton2", "Level4")]
	[InlineData(true, "mainMenuButton", "MainMenu")]
	[InlineData(true, "nextButton", "LevelSelection")]
	public void ResultButtonsLoadTheirScene(bool completed, string button, string level)
	{
		// The restart button is only active after a failure, so each case uses the outcome that
		// shows its button. With levelNo 4, both restart buttons load Level4. Every button resets
		// totalHeadshots to 0.
		GameConstants.levelNo = 4;
		GameConstants.isMissionCompleted = completed;
		BuildResults();
		Engine.Frame();
		Click(GameObject.Find(button));
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(0, GameConstants.totalHeadshots);
	}

	[Fact]
	public void RatingDialogYesRatesNoSlidesAwayToFeedbackCancelCloses()
	{
		// Yes hides the dialog, opens the rate URL and stores RateUs = 1. No opens the feedback
		// mail and slides the dialog down to y = −5 within 1.1 s. The position is set back before
		// Cancel, which hides the dialog.
		GameOverScript results = BuildResults();
		Engine.Frame();
		results.dialog.SetActive(true);
		Click(results.dialogYesButton);
		Assert.False(results.dialog.activeSelf);
		Assert.True(Logged("Application.OpenURL " + AGameUtils.rateUsURL));
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		results.dialog.SetActive(true);
		Click(results.dialogNoButton);
		Engine.Run(1.1f);
		Assert.Equal(-5f, results.dialog.transform.position.y, 3);
		Assert.True(Logged("Application.OpenURL mailto:" + AGameUtils.feedbackMail + "?subject=Feedback"));
		results.dialog.transform.position = Vector3.zero;
		Click(results.cancelButton);
		Assert.False(results.dialog.activeSelf);
	}

	[Fact]
	public void GuiTexturesAreScaledFromTheDesignScreen()
	{
		// At 1600×960 the inset (10, 20, 100, 50) doubles on both axes. Demo draws its background
		// as a 420×60 rect at the origin and its button as a 128×128 rect at x = 160.
		Screen.width = 1600;
		Screen.height = 960;
		var inset = With<GUITexture>("multires");
		inset.gameObject.AddComponent<MultiresolutionObject>();
		inset.pixelInset = new Rect(10, 20, 100, 50);
		var demo = With<Demo>("demo");
		demo.background = (Texture2D)Resources.Load("GamePlay/timebar_back", typeof(Texture2D));
		demo.button = (Texture2D)Resources.Load("GamePlay/timebar_clock", typeof(Texture2D));
		Engine.Frame();
		Assert.Equal(new Rect(20, 40, 200, 100), inset.pixelInset);
		Assert.Equal(new Rect(0, 0, 420, 60), GUI.drawn[0].Key);
		Assert.Equal(new Rect(160, 0, 128, 128), GUI.drawn[1].Key);
	}
}
