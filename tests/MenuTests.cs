/*
 * Tests for the loading screen, main menu, sprite buttons and level selection. Each test builds
 * its scene in code, through the Program builders or the local BuildLevelSelection, and loads it
 * through Host. It then drives it with clicks, keys, touches or elapsed time. Results are read
 * from the engine log, PlayerPrefs, the loaded level name, the static GameConstants and the state
 * of named objects. Every test starts from the reset done in Host's constructor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Host
{
	/// <summary>
	/// GameObject.Find only returns active objects, so the tests use a null result to check that an
	/// object was hidden or destroyed.
	/// </summary>
	static GameObject Find(string name) { return GameObject.Find(name); }

	void LoadMenu()
	{
		Engine.scenes["Loading"] = Program.BuildLoading;
		Load("MainMenu", Program.BuildMainMenu);
	}

	/// <summary>
	/// The first block grows within 0.5 s while the second stays at scale 1, then the second grows
	/// in the next 0.5 s. The scene is still Loading at 4.9 s but has been replaced by the main
	/// menu at 5.1 s.
	/// </summary>
	[Fact]
	public void LoadingPulsesTheBlocksInTurnThenLoadsTheMainMenu()
	{
		Load("Loading", Program.BuildLoading);
		Transform blocks = Find("Loading").transform;
		Engine.Run(0.5f);
		Assert.True(blocks.GetChild(0).localScale.x > 1.1f);
		Assert.Equal(1f, blocks.GetChild(1).localScale.x);
		Engine.Run(0.5f);
		Assert.True(blocks.GetChild(1).localScale.x > 1.1f);
		Assert.Equal(new[] { "Block Num = 0", "Block Num = 1", "Block Num = 2" }, Engine.log.Take(3));
		Engine.Run(3.9f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Contains("Replace Scene", Engine.log);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// The stored totalcash pref of 250 is copied into GameConstants.totalCash when the menu loads,
	/// alongside the banner and interstitial ad calls.
	/// </summary>
	[Fact]
	public void MainMenuSetsUpAdsLoadsCashAndPlayLoadsLevelSelection()
	{
		PlayerPrefs.SetInt("totalcash", 250);
		LoadMenu();
		Assert.True(Logged("MoPubAds.initBanner banner-ad-unit TopLeft"));
		Assert.True(Logged("MoPubAds.loadAd interstitial-on-gameplay-end"));
		Assert.Equal(250, GameConstants.totalCash);
		Click(Find("playButton"));
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void MoreAppsAndFeedbackOpenTheStoreAndTheMail()
	{
		LoadMenu();
		AudioSource audio = Find("MainMenu").GetComponent<AudioSource>();
		Click(Find("moreappsButton"));
		Assert.True(Logged("Application.OpenURL " + AGameUtils.moreAppsURL));
		Click(Find("feedbackButton"));
		Assert.True(Logged("Application.OpenURL mailto:" + AGameUtils.feedbackMail + "?subject=Feedback"));
		// Each of the two button clicks plays one sound on the menu's AudioSource, which gives the
		// count of 2.
		Assert.Equal(2, audio.played.Count);
	}

	/// <summary>
	/// With no paidSku set, the purchase handler logs "not paid". Neither button then changes
	/// RemoveAds or hides the button.
	/// </summary>
	[Fact]
	public void UnpaidPurchaseOrRestoreChangesNothing()
	{
		LoadMenu();
		Click(Find("removeAds"));
		Click(Find("restore"));
		Assert.True(Logged("PurchaseHandler.Purchase inapp_removeads: not paid"));
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.NotNull(Find("removeAds"));
	}

	[Theory]
	[InlineData("removeAds")]
	[InlineData("restore")]
	public void PaidRemoveAdsIsStoredHidesTheButtonAndStopsAds(string button)
	{
		// Setting paidSku makes either button count as paid. The log is cleared before the second
		// menu load, so the check covers only that load, which must make no MoPubAds calls once
		// RemoveAds is 1.
		LoadMenu();
		Find("MainMenu").GetComponent<PurchaseHandler>().paidSku = "inapp_removeads";
		Click(Find(button));
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Null(Find("removeAds"));
		Engine.log.Clear();
		LoadMenu();
		Assert.DoesNotContain(Engine.log, line => line.StartsWith("MoPubAds"));
	}

	[Fact]
	public void EscapeShowsTheAdAndExitDialogNoHidesItYesQuits()
	{
		// Escape is held for one frame and released on the next. The first dialog is closed with
		// No, which must not quit. The second time Yes quits, and the quit callback logs its line.
		LoadMenu();
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Engine.Frame();
		Assert.True(Logged("MoPubAds.showAd interstitial-on-selection"));
		Assert.NotNull(Find("exitDialog"));
		Click(Find("exitDialogNoButton"));
		Assert.Null(Find("exitDialog"));
		Assert.False(Logged("Application.Quit"));
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Engine.Frame();
		Click(Find("exitDialogYesButton"));
		Assert.True(Logged("Application.Quit"));
		Assert.True(Logged("   *****   Unity3D :     OnApplicationQuit()    called"));
	}

	[Fact]
	public void MenuTrafficDrivesInPairsOppositeWays()
	{
		// After 1 s, each vehicle clone has moved 4.08 units along x from its spawn point.
		// Vehicles 0 and 3 move toward +x and 1 and 2 toward −x, while z stays put.
		LoadMenu();
		Engine.Run(1);
		for (int i = 0; i < 4; i++)
		{
			Vector3 start = Find("SpawnPoint" + i).transform.position;
			Vector3 now = Find("Vehicle" + i + "(Clone)").transform.position;
			Assert.Equal(i == 0 || i == 3 ? 4.08f : -4.08f, now.x - start.x, 2);
			Assert.Equal(start.z, now.z, 3);
		}
	}

	[Fact]
	public void SpriteButtonGrowsSwapsAndClicksOnlyWhenReleasedInside()
	{
		// While the button is held it grows to 1.05 and shows texture2 ("01"). Releasing over it
		// fires TouchDown_Click_Event with the button and brings back texture1 ("1"). In the
		// second half the pointer is dragged to screen point (700, 400), off the button: the scale
		// falls back to 1 and releasing there fires nothing.
		var camera = Program.MainCamera();
		GameObject button = Program.Button("button", null, 0, 0);
		DialogButton script = button.GetComponent<DialogButton>();
		script.hasTexture = true;
		script.texture1 = button.GetComponent<SpriteRenderer>().sprite;
		script.texture2 = (Sprite)Resources.Load("2D/LevelSelection/Levels/01", typeof(Sprite));
		GameObject clicked = null;
		script.TouchDown_Click_Event += sender => clicked = sender;
		Engine.Frame();
		Press(button, true);
		Engine.Run(0.5f);
		Assert.Equal(1.05f, button.transform.localScale.x, 3);
		Assert.Equal("01", button.GetComponent<SpriteRenderer>().sprite.name);
		Press(button, false);
		Assert.Same(button, clicked);
		Assert.Equal("1", button.GetComponent<SpriteRenderer>().sprite.name);

		clicked = null;
		Press(button, true);
		Input.SetMouse(new Vector3(700, 400, 0), true);
		Engine.Run(0.5f);
		Assert.Equal(1f, button.transform.localScale.x, 3);
		Input.SetMouse(new Vector3(700, 400, 0), false);
		Engine.Frame();
		Assert.Null(clicked);
	}

	/// <summary>
	/// Builds ten level tiles 1.5 units apart at y = 2, from x = −6.75 for level1 to −6.75 + 1.5 ×
	/// 9 = 6.75 for level10. Each tile has a box collider, a sprite and a "lock" child. The loading
	/// image starts inactive, and "LevelImage" is the preview sprite.
	/// </summary>
	static void BuildLevelSelection()
	{
		Program.MainCamera();
		var script = Make("LevelSelection").AddComponent<LevelSelectionScript>();
		script.imagesObj = Make("images");
		script.LevelImages = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			script.LevelImages[i] = Box("level" + (i + 1), null, -6.75f + 1.5f * i, 2);
			script.LevelImages[i].AddComponent<SpriteRenderer>();
			Make("lock", script.LevelImages[i]);
		}
		script.backBtn = Program.Button("backBtn", null, -6, -3);
		script.driveBtn = Program.Button("driveBtn", null, 6, -3);
		script.objective = With<TextMesh>("objective").gameObject;
		script.lockDialog = Make("lockDialog");
		script.lockDialogOkButton = Program.Button("okButton", script.lockDialog, 0, -1);
		script.loadingImage = Make("loading");
		script.loadingImage.SetActive(false);
		With<SpriteRenderer>("LevelImage");
	}

	static string Sprite(string name) { return Find(name).GetComponent<SpriteRenderer>().sprite.name; }

	[Fact]
	public void ClickedLevelIsHighlightedShownAndStoredAndDriveLoadsIt()
	{
		// No lock child is active after the load. Clicking level3 gives it the highlighted sprite
		// "03" and puts level1 back to "1". It also shows the preview "level-3" and objective 2,
		// and stores Level = 3. Drive then loads Level3 and sets levelNo to 3.
		Load("LevelSelection", BuildLevelSelection);
		TextMesh objective = Find("objective").GetComponent<TextMesh>();
		Assert.Equal(LevelSelection.missionObjectives[0], objective.text);
		Assert.Null(Find("lock"));
		Click(Find("level3"));
		Assert.Equal("03", Sprite("level3"));
		Assert.Equal("1", Sprite("level1"));
		Assert.Equal("level-3", Sprite("LevelImage"));
		Assert.Equal(LevelSelection.missionObjectives[2], objective.text);
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
		Click(Find("driveBtn"));
		Assert.Equal("Level3", Application.loadedLevelName);
		Assert.Equal(3, GameConstants.levelNo);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BackOrEscapeLoadsTheMainMenu(bool escape)
	{
		Load("LevelSelection", BuildLevelSelection);
		// Holding Escape for a single frame is enough to go back, with no release needed.
		if (escape)
		{
			Input.SetKey(KeyCode.Escape, true);
			Engine.Frame();
		}
		else Click(Find("backBtn"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LockDialogOkClosesItAndTheStripDragsAndSpringsBackPastItsEnds()
	{
		// Ok removes the lock dialog. A touch moving 10 px per frame for 0.2 s leaves the strip at
		// x = 1. Placed past either end, the strip springs back within 1.5 s: from 10 to 0, and
		// from −90 to −76.
		Load("LevelSelection", BuildLevelSelection);
		Click(Find("okButton"));
		Assert.Null(Find("lockDialog"));
		Transform strip = Find("images").transform;
		Input.SetTouches(new Touch { position = new Vector2(400, 240), deltaPosition = new Vector2(10, 0), phase = TouchPhase.Moved });
		Engine.Run(0.2f);
		Input.SetTouches();
		Assert.Equal(1f, strip.position.x, 3);
		strip.position = new Vector3(10, 0, 0);
		Engine.Run(1.5f);
		Assert.Equal(0f, strip.position.x, 3);
		strip.position = new Vector3(-90, 0, 0);
		Engine.Run(1.5f);
		Assert.Equal(-76f, strip.position.x, 3);
	}
}
