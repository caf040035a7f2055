/*
 * Builds the end-of-round results screen from shared state the level leaves behind. Start reads
 * the static GameConstants flags to pick one of three result panels (wrong kill, mission complete,
 * otherwise time-up). It adds a headshot bonus to GameConstants.totalCash, then checks the stored
 * "GameOver" string for further panel changes, and writes the totals back to PlayerPrefs, where
 * the main menu reads "totalcash" on its next visit. Update casts a ray from the main camera each
 * frame, and on mouse release buttonFunctions matches the hit object against each button to reload
 * the level, leave, or answer the rating dialog.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour
{
	public GameObject crash;

	public GameObject timeUp;

	public GameObject levelComplete;

	public GameObject buttons;

	public GameObject restartButton;

	public GameObject restartButton2;

	public GameObject mainMenuButton;

	public GameObject nextButton;

	public GameObject loading;

	/// <summary>
	/// Headshot bonus at 15 per headshot, recomputed in each result branch of Start.
	/// </summary>
	private int rewardPrice;

	public GameObject cash;

	public GameObject objective;

	public GameObject totalCash;

	public GameObject perfectText;

	public GameObject totalHeadShotsText;

	public GameObject levelTxt;

	public GameObject loadingImage;

	public GameObject dialog;

	public GameObject dialogYesButton;

	public GameObject dialogNoButton;

	public GameObject cancelButton;

	public GameObject camera;

	public AudioClip levelCompleteClip;

	public AudioClip gameOverClip;

	public AudioClip click;

	private AudioSource mAudioSource1;

	private AudioSource mAudioSource2;

	public AudioSource effectAudioSource;

	public GameObject levelCompleted;

	public GameObject levelFailed;

	public GameObject levelTimeUp;

	/// <summary>
	/// Cash total after the bonus; it is copied back into GameConstants.totalCash so later screens
	/// see it.
	/// </summary>
	private int totalCashEarn;

	private int price;

	private string currentText;

	public int totalEarning;

	private RaycastHit hit;

	private Ray myRay;

	public GameObject LevelCompleteObject;

	private void Start()
	{
		// GetInt returns the default 0 when the key is missing, so ads show until "RemoveAds" is
		// stored as a nonzero value.
		if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
		{
			MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
			MoPubAds.showBanner();
		}
		GameConstants.isGameOver = false;
		currentText = GameConstants.currentObjectiveText;
		objective.transform.GetComponent<TextMesh>().text = currentText;
		// All three panels start hidden so that only the one chosen by the branches below is
		// shown.
		levelCompleted.SetActive(false);
		levelFailed.SetActive(false);
		levelTimeUp.SetActive(false);
		// The wrong-kill flag is tested first, so it wins if the mission-complete flag is also
		// set; it is cleared in its branch so the next results screen does not reuse it.
		if (GameConstants.isWrongKilled)
		{
			Debug.Log("Wrong Killed");
			cash.transform.GetComponent<TextMesh>().text = price.ToString();
			totalHeadShotsText.transform.GetComponent<TextMesh>().text = GameConstants.totalHeadshots.ToString();
			// Example: 3 headshots give 15 * 3 = 45, and a stored total of 200 becomes 245.
			rewardPrice = 15 * GameConstants.totalHeadshots;
			perfectText.transform.GetComponent<TextMesh>().text = rewardPrice.ToString();
			totalCashEarn = GameConstants.totalCash + rewardPrice;
			GameConstants.totalCash = totalCashEarn;
			totalCash.transform.GetComponent<TextMesh>().text = totalCashEarn.ToString();
			nextButton.SetActive(false);
			levelFailed.SetActive(true);
			restartButton2.SetActive(false);
			GameConstants.isWrongKilled = false;
			mAudioSource1 = gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play();
			PlayerPrefs.Save();
		}
		else if (GameConstants.isMissionCompleted)
		{
			// Only this branch loads price from the objective; the other branches display whatever
			// the field holds.
			price = GameConstants.currentObjectivePrice;
			cash.transform.GetComponent<TextMesh>().text = price.ToString();
			totalHeadShotsText.transform.GetComponent<TextMesh>().text = GameConstants.totalHeadshots.ToString();
			rewardPrice = 15 * GameConstants.totalHeadshots;
			perfectText.transform.GetComponent<TextMesh>().text = rewardPrice.ToString();
			totalCashEarn = GameConstants.totalCash + rewardPrice;
			GameConstants.totalCash = totalCashEarn;
			totalCash.transform.GetComponent<TextMesh>().text = totalCashEarn.ToString();
			levelCompleted.SetActive(true);
			restartButton.SetActive(false);
			restartButton2.SetActive(true);
			GameConstants.isMissionCompleted = false;
			// The play count rises only on a completed mission.
			int playCount = PlayerPrefs.GetInt("GamePlayCount");
			playCount++;
			PlayerPrefs.SetInt("GamePlayCount", playCount);
			// The rating dialog needs no stored rating, a count of at least 3 and an odd count, so
			// it appears on counts 3, 5, 7 and not on 4.
			if (PlayerPrefs.GetInt("RateUs") == 0 && playCount >= 3 && playCount % 2 == 1)
			{
				dialog.SetActive(true);
			}
			Debug.Log("Unlocked Levels are: " + PlayerPrefs.GetInt("unlockedlevels"));
			mAudioSource1 = gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = levelCompleteClip;
			mAudioSource1.Play();
			PlayerPrefs.Save();
		}
		else
		{
			cash.transform.GetComponent<TextMesh>().text = price.ToString();
			totalHeadShotsText.transform.GetComponent<TextMesh>().text = GameConstants.totalHeadshots.ToString();
			rewardPrice = 15 * GameConstants.totalHeadshots;
			perfectText.transform.GetComponent<TextMesh>().text = rewardPrice.ToString();
			totalCashEarn = GameConstants.totalCash + rewardPrice;
			GameConstants.totalCash = totalCashEarn;
			totalCash.transform.GetComponent<TextMesh>().text = totalCashEarn.ToString();
			levelTimeUp.SetActive(true);
			nextButton.SetActive(false);
			restartButton.SetActive(true);
			restartButton2.SetActive(false);
			mAudioSource1 = gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play();
			PlayerPrefs.Save();
		}
		// Find matches active objects only, so LevelComplete must be active when this runs for the
		// SetActive calls below to reach it.
		LevelCompleteObject = GameObject.Find("LevelComplete");
		// This second pass is driven by the stored "GameOver" string, independent of the flags
		// above, and each match adds another AudioSource, so two clips can play together.
		if (PlayerPrefs.GetString("GameOver") == "TimeUp")
		{
			mAudioSource1 = gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play();
			timeUp.SetActive(true);
			nextButton.SetActive(false);
			// The restart button takes the place of the hidden next button.
			restartButton.transform.position = nextButton.transform.position;
			LevelCompleteObject.SetActive(false);
		}
		if (PlayerPrefs.GetString("GameOver") == "Crash")
		{
			if (PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) != 1)
			{
				Debug.Log("Chartboost Call sent");
			}
			mAudioSource1 = gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play();
			nextButton.SetActive(false);
			restartButton.transform.position = nextButton.transform.position;
			LevelCompleteObject.SetActive(false);
			crash.SetActive(true);
		}
		if (PlayerPrefs.GetString("GameOver") == "LevelComplete")
		{
			// The next level unlocks only when the one just played is the highest unlocked; for
			// example, unlocked 3 and level 3 give 4, while replaying level 2 changes nothing.
			if (PlayerPrefs.GetInt("unlockedlevels") == PlayerPrefs.GetInt("Level"))
			{
				PlayerPrefs.SetInt("unlockedlevels", PlayerPrefs.GetInt("unlockedlevels") + 1);
			}
			mAudioSource2 = gameObject.AddComponent<AudioSource>();
			mAudioSource2.clip = levelCompleteClip;
			mAudioSource2.Play();
			if (PlayerPrefs.GetInt("Level") < 10)
			{
				levelComplete.SetActive(true);
			}
			// At level 10 the panel still shows but the next button is hidden.
			if (PlayerPrefs.GetInt("Level") == 10)
			{
				levelComplete.SetActive(true);
				nextButton.SetActive(false);
			}
			LevelCompleteObject.SetActive(true);
		}
		// "Earning" is added to "TotalEarning" every time this screen loads.
		totalEarning = PlayerPrefs.GetInt("TotalEarning") + PlayerPrefs.GetInt("Earning");
		PlayerPrefs.SetInt("TotalEarning", totalEarning);
		levelTxt.transform.GetComponent<TextMesh>().text = string.Empty + PlayerPrefs.GetInt("Level");
		// Saved so the main menu restores this total into GameConstants.totalCash.
		PlayerPrefs.SetInt("totalcash", GameConstants.totalCash);
		PlayerPrefs.Save();
	}

	private void OnApplicationQuit()
	{
		Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
	}

	private void OnApplicationPause(bool pauseStatus)
	{
	}

	public void SendFeedbackMail()
	{
		AGameUtils.SendFeedbackMail();
	}

	private void Update()
	{
		myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Both the raycast hit and the mouse release must occur in the same frame for a button to
		// act.
		if (Physics.Raycast(myRay, out hit) && Input.GetMouseButtonUp(0))
		{
			buttonFunctions(hit);
		}
	}

	private void buttonFunctions(RaycastHit mhit)
	{
		// The checks use the field hit, which holds the same value passed in as mhit; they are
		// separate ifs, so every matching button would run.
		if (hit.collider.gameObject == restartButton.gameObject)
		{
			effectAudioSource.PlayOneShot(click);
			// Headshots are reset before leaving so the next round's bonus starts at zero.
			GameConstants.totalHeadshots = 0;
			loading.SetActive(true);
			// The scene name is built from the level number, for example 4 gives "Level4".
			Application.LoadLevel("Level" + GameConstants.levelNo);
		}
		if (hit.collider.gameObject == restartButton2.gameObject)
		{
			effectAudioSource.PlayOneShot(click);
			loading.SetActive(true);
			GameConstants.totalHeadshots = 0;
			Application.LoadLevel("Level" + GameConstants.levelNo);
		}
		if (hit.collider.gameObject == mainMenuButton.gameObject)
		{
			effectAudioSource.PlayOneShot(click);
			GameConstants.totalHeadshots = 0;
			Application.LoadLevel("MainMenu");
		}
		if (hit.collider.gameObject == nextButton.gameObject)
		{
			effectAudioSource.PlayOneShot(click);
			GameConstants.totalHeadshots = 0;
			Application.LoadLevel("LevelSelection");
		}
		if (hit.collider.gameObject == dialogYesButton.gameObject)
		{
			effectAudioSource.PlayOneShot(click);
			dialog.SetActive(false);
			AGameUtils.rateUsLink();
			// Storing 1 here makes the rating condition in Start fail from then on.
			PlayerPrefs.SetInt("RateUs", 1);
			PlayerPrefs.Save();
		}
		if (hit.collider.gameObject == dialogNoButton.gameObject)
		{
			effectAudioSource.PlayOneShot(click);
			// The no button slides the dialog to y = -5 over one second rather than deactivating
			// it, then opens the feedback mail.
			iTween.MoveTo(dialog, iTween.Hash("y", -5f, "easeType", iTween.EaseType.easeInBack, "loopType", iTween.LoopType.none, "time", 1f));
			SendFeedbackMail();
		}
		if (hit.collider.gameObject == cancelButton.gameObject)
		{
			Debug.Log("cancel");
			effectAudioSource.PlayOneShot(click);
			dialog.SetActive(false);
		}
	}
}
