/*
 * Runs the main menu. Start shows a banner and preloads the interstitials used by the selection
 * and results screens when ads are not removed, restores saved cash into GameConstants, and
 * subscribes a handler to each DialogButton's TouchDown_Click_Event. The handlers play a click and
 * then switch scenes, open links or mail, pass purchase and restore requests to purchaseHandler,
 * or close the exit dialog. StoreSuccessfullEventListener stores the remove-ads flag after a
 * purchase, and Update hides the remove-ads button while "RemoveAds" is 1.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
	public Camera HudCamera;

	public GameObject playButton;

	public GameObject moreappsButton;

	public GameObject feedbackButton;

	public GameObject removeAds;

	public GameObject restore;

	public GameObject exitDialog;

	public GameObject exitDialogYesButton;

	public GameObject exitDialogNoButton;

	public AudioClip clip;

	public AudioSource audioSource;

	/// <summary>
	/// In the shown code this flag is only set, to false, by dialogDown.
	/// </summary>
	public bool isAdShownOnEscape;

	private RaycastHit hit;

	private Ray myRay;

	public bool startArea;

	public PurchaseHandler purchaseHandler;

	private void Awake()
	{
		startArea = true;
	}

	private void Start()
	{
		if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
		{
			MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
			// Interstitials are loaded here so the selection and results screens can show them
			// later.
			MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
			MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
			MoPubAds.showBanner();
		}
		// Loads the saved cash once per visit to the menu; the results screen saves it as
		// "totalcash".
		GameConstants.totalCash = PlayerPrefs.GetInt("totalcash", 0);
		playButton.GetComponent<DialogButton>().TouchDown_Click_Event += PlayButton_OnClickListener;
		feedbackButton.GetComponent<DialogButton>().TouchDown_Click_Event += FeedbackButton_OnClickListener;
		moreappsButton.GetComponent<DialogButton>().TouchDown_Click_Event += MoreButton_OnClickListener;
		removeAds.GetComponent<DialogButton>().TouchDown_Click_Event += removeAds_OnClickListener;
		restore.GetComponent<DialogButton>().TouchDown_Click_Event += restore_OnClickListener;
		exitDialogYesButton.GetComponent<DialogButton>().TouchDown_Click_Event += Exit_YesButton_OnClickListener;
		exitDialogNoButton.GetComponent<DialogButton>().TouchDown_Click_Event += Exit_NoButton_OnClickListener;
	}

	private void OnApplicationQuit()
	{
		Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
	}

	private void OnApplicationPause(bool pauseStatus)
	{
	}

	private void Update()
	{
		// Pressing Escape shows an interstitial (when ads are on) and then the exit prompt, once
		// per press.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
			{
				MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
			}
			exitDialog.SetActive(true);
		}
		// Find returns active objects only, so once the button is hidden the lookup finds nothing
		// and the check stops acting.
		if (PlayerPrefs.GetInt("RemoveAds", 0) == 1 && GameObject.Find("removeAds"))
		{
			GameObject.Find("removeAds").SetActive(false);
		}
	}

	public void PlayButton_OnClickListener(GameObject sender)
	{
		audioSource.PlayOneShot(clip);
		Application.LoadLevel("LevelSelection");
	}

	public void MoreButton_OnClickListener(GameObject sender)
	{
		audioSource.PlayOneShot(clip);
		AGameUtils.moreAppsLink();
	}

	public void FeedbackButton_OnClickListener(GameObject sender)
	{
		audioSource.PlayOneShot(clip);
		AGameUtils.SendFeedbackMail();
	}

	public void removeAds_OnClickListener(GameObject sender)
	{
		audioSource.PlayOneShot(clip);
		// The purchase uses the product id "inapp_removeads"; completion is handled by
		// StoreSuccessfullEventListener.
		purchaseHandler.Purchase("inapp_removeads");
	}

	public void restore_OnClickListener(GameObject sender)
	{
		audioSource.PlayOneShot(clip);
		purchaseHandler.Restore();
	}

	public void StoreSuccessfullEventListener(string sku_Id)
	{
		Debug.Log("StoreSuccessfullEventListener" + PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag));
		// Stores 1 under the remove-ads preference tag and hides the button at once, without
		// waiting for the next Update.
		PlayerPrefs.SetInt(GameConstants.remove_Ads_Preference_Tag, 1);
		PlayerPrefs.Save();
		removeAds.SetActive(false);
	}

	public void Exit_YesButton_OnClickListener(GameObject sender)
	{
		Debug.Log("h");
		// Application.Quit has no effect in the editor, so the prompt only closes a built player.
		Application.Quit();
	}

	public void Exit_NoButton_OnClickListener(GameObject sender)
	{
		exitDialog.SetActive(false);
	}

	public void dialogDown()
	{
		isAdShownOnEscape = false;
	}
}
