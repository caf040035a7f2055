using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Host
{
	static GameObject Find(string name) { return GameObject.Find(name); }

	void LoadMenu()
	{
		Engine.scenes["Loading"] = Program.BuildLoading;
		Load("MainMenu", Program.BuildMainMenu);
	}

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
		Assert.Equal(2, audio.played.Count);
	}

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
	}

	[Fact]
	public void MenuTrafficDrivesInPairsOppositeWays()
	{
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
}
