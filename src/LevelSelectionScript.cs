/*
 * Runs the level picker: a strip of level tiles the player drags sideways, a preview image, an
 * objective text and a drive button. Start reads the unlocked-level count, resets every tile
 * sprite, hides the first child of each unlocked tile, and subscribes handlers to the drive, back
 * and lock-dialog buttons. On mouse release over a tile, Update highlights it, stores the choice
 * as "Level" in PlayerPrefs (the results screen reads it), and shows either the level's preview
 * and objective or a locked image. Each frame it also drags the strip with the first touch and
 * tweens it back if it passes set x limits.
 */
using UnityEngine;

public class LevelSelectionScript : MonoBehaviour
{
	public GameObject imagesObj;

	public GameObject levelBtnObj;

	public GameObject[] LevelImages;

	public GameObject[] Buttons;

	public GameObject leftBtn;

	public GameObject rightBtn;

	public GameObject backBtn;

	public GameObject driveBtn;

	public GameObject objective;

	public GameObject lockDialog;

	public GameObject lockDialogOkButton;

	public GameObject loadingImage;

	public AudioClip clickSound;

	private AudioSource clickSource;

	private string currentText = string.Empty;

	/// <summary>
	/// The selected level is 1-based and starts at 1, so drive works before any tile is tapped.
	/// </summary>
	private int levelNum = 1;

	private Rect touchRect;

	public Texture aTexture;

	/// <summary>
	/// Levels 1 through this count are playable.
	/// </summary>
	private int unlockLevelNum;

	private RaycastHit hit;

	private Ray myRay;

	private bool isMove;

	private void Start()
	{
		Debug.Log(name);
		if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
		{
			MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
		}
		objective.transform.GetComponent<TextMesh>().text = LevelSelection.missionObjectives[0];
		// Writes 10 into the stored unlock count on each visit, before it is read back below.
		PlayerPrefs.SetInt("unlockedlevels", 10);
		// 0 is GetInt's result for a missing key, so at least level 1 is unlocked.
		if (PlayerPrefs.GetInt("unlockedlevels") == 0)
		{
			PlayerPrefs.SetInt("unlockedlevels", 1);
			unlockLevelNum = PlayerPrefs.GetInt("unlockedlevels");
		}
		else
		{
			unlockLevelNum = PlayerPrefs.GetInt("unlockedlevels");
		}
		Debug.Log(unlockLevelNum);
		clickSource = gameObject.AddComponent<AudioSource>();
		// The rectangle covers the whole screen, so isInBounds accepts any on-screen touch.
		touchRect = new Rect(0f, 0f, Screen.width, Screen.height);
		setLevelDefault();
		// Requires the unlock count to be no larger than LevelImages.Length, or indexing in
		// unlockLevels goes out of range.
		unlockLevels(unlockLevelNum);
		GameObject.Find("LevelImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/images/level-" + levelNum, typeof(Sprite));
		driveBtn.GetComponent<DialogButton>().TouchDown_Click_Event += driveButtonClickedCalled;
		backBtn.GetComponent<DialogButton>().TouchDown_Click_Event += bckButtonClickedCalled;
		lockDialogOkButton.GetComponent<DialogButton>().TouchDown_Click_Event += okClickedCalled;
	}

	private void OnApplicationQuit()
	{
		Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
	}

	private void OnApplicationPause(bool pauseStatus)
	{
	}

	private void OnGUI()
	{
	}

	private void driveButtonClickedCalled(GameObject sender)
	{
		clickSource.PlayOneShot(clickSound);
		// Example: with 3 unlocked, selecting level 4 opens the lock dialog instead of loading.
		if (unlockLevelNum >= levelNum)
		{
			// The results screen rebuilds "Level" + levelNo from this value to restart.
			GameConstants.levelNo = levelNum;
			loadingImage.SetActive(true);
			Application.LoadLevel("Level" + GameConstants.levelNo);
		}
		else
		{
			lockDialog.SetActive(true);
		}
	}

	private void bckButtonClickedCalled(GameObject sender)
	{
		clickSource.PlayOneShot(clickSound);
		Application.LoadLevel("MainMenu");
	}

	private void okClickedCalled(GameObject sender)
	{
		Debug.Log("this is ok");
		lockDialog.SetActive(false);
	}

	private void Update()
	{
		myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(myRay, out hit))
		{
			if (Input.GetMouseButtonUp(0))
			{
				myBtnUpFunctions(hit);
			}
			if (Input.GetMouseButtonDown(0))
			{
				myBtnDownFunctions(hit);
			}
		}
		onScreenTouchObjectTranslateFunction(imagesObj);
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("MainMenu");
		}
		// Checked every frame: past x = 8 the strip springs back to 0, and below x = -84 it
		// springs to -76.
		if (imagesObj.transform.position.x > 8f)
		{
			iTween.MoveTo(imagesObj, iTween.Hash("x", 0f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1f));
		}
		if (imagesObj.transform.position.x < -84f)
		{
			iTween.MoveTo(imagesObj, iTween.Hash("x", -76, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1f));
		}
	}

	/// <summary>
	/// Takes a 0-based tile index; for example, 2 selects level 3 and loads the highlighted sprite
	/// "Levels/03".
	/// </summary>
	private void levelSelect(int level)
	{
		clickSource.PlayOneShot(clickSound);
		setLevelDefault();
		levelNum = level + 1;
		Debug.Log("Level Number " + levelNum + " is Clicked ");
		LevelImages[level].GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/Levels/0" + levelNum, typeof(Sprite));
		PlayerPrefs.SetInt("Level", levelNum);
	}

	private void myBtnDownFunctions(RaycastHit mhit)
	{
	}

	private void myBtnUpFunctions(RaycastHit mhit)
	{
		// Reads the field hit, which holds the same value passed in as mhit.
		Debug.Log("mhit collider name: " + hit.collider.name);
		for (int i = 0; i < LevelImages.Length; i++)
		{
			if (hit.collider.gameObject != LevelImages[i].gameObject)
			{
				continue;
			}
			clickSource.PlayOneShot(clickSound);
			setLevelDefault();
			levelNum = i + 1;
			Debug.Log("Level Number " + levelNum + " is Clicked  N Path is 2D/LevelSelection/Levels/" + levelNum);
			LevelImages[i].GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/Levels/0" + levelNum, typeof(Sprite));
			PlayerPrefs.SetInt("Level", levelNum);
			// For a locked level the loop continues before the objective is set, so the previous
			// objective text stays while the locked image shows.
			if (levelNum > unlockLevelNum)
			{
				GameObject.Find("LevelImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/images/level-imge-LOCKED", typeof(Sprite));
				continue;
			}
			GameObject.Find("LevelImage").GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/images/level-" + levelNum, typeof(Sprite));
			// missionObjectives is 0-based, so level n reads entry n - 1.
			objective.transform.GetComponent<TextMesh>().text = LevelSelection.missionObjectives[levelNum - 1];
		}
	}

	private void onScreenTouchObjectTranslateFunction(GameObject targetObj)
	{
		// Only the first touch moves the strip, and only in frames where it is in the Moved phase.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			Vector2 position = Input.GetTouch(0).position;
			if (isInBounds(position))
			{
				Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;
				// Moves 0.01 world units per pixel of drag, so a 30 px move shifts 0.3; a move
				// over 20 px in one frame also tweens a further 10 units that way.
				targetObj.transform.Translate(deltaPosition.x * 0.01f, 0f, 0f);
				if (deltaPosition.x > 20f)
				{
					iTween.MoveTo(targetObj, iTween.Hash("x", targetObj.transform.position.x + 10f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1f));
				}
				if (deltaPosition.x < -20f)
				{
					iTween.MoveTo(targetObj, iTween.Hash("x", targetObj.transform.position.x - 10f, "easeType", iTween.EaseType.easeOutBack, "loopType", iTween.LoopType.none, "time", 1f));
				}
			}
		}
		isMove = false;
	}

	private void setLevelDefault()
	{
		for (int i = 0; i < LevelImages.Length; i++)
		{
			int num = i + 1;
			// Unhighlighted sprites use the plain number, for example "Levels/3", while a
			// selection loads the "0"-prefixed name.
			LevelImages[i].GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/Levels/" + num, typeof(Sprite));
		}
	}

	private void unlockLevels(int num)
	{
		for (int i = 0; i < num; i++)
		{
			LevelImages[i].transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	private bool isInBounds(Vector2 position)
	{
		// Touch y counts from the bottom of the screen, so it is flipped to top-down before the
		// test; with a height of 800, y 100 becomes 700.
		Vector2 flippedPosition = new Vector2(position.x, Screen.height - position.y);
		return touchRect.Contains(flippedPosition);
	}
}
