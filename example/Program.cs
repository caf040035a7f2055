// The start: Unity cannot run here, so this does the host's part for the game's first scenes. It
// builds the objects that the "Loading" and "MainMenu" scenes hold, loads "Loading", waits for the
// main menu and clicks its Play button as a user would.
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.scenes["Loading"] = BuildLoading;
		Engine.scenes["MainMenu"] = BuildMainMenu;
		// LoadLevel only marks the level, and Engine.Frame builds it at the end of a frame. The
		// next loop therefore runs frames until loadedLevelName reads MainMenu, and it never ends
		// if nothing loads that scene.
		Application.LoadLevel("Loading");
		while (Application.loadedLevelName != "MainMenu") Engine.Frame();
		// Run(0.5f) plays round(0.5 × 50) = 25 frames of 0.02 s, so the menu gets its Start calls
		// and some updates before the click.
		Engine.Run(0.5f);

		// Mouse input is in screen coordinates, so the button's world position goes through the
		// camera that MainCamera() builds and tags.
		Vector3 play = Camera.main.WorldToScreenPoint(GameObject.Find("playButton").transform.position);
		// At the start of the next frame, Input.NextFrame sees held without wasHeld and reports
		// GetMouseButtonDown for that one frame. The release then gives GetMouseButtonUp in the
		// first frame of the loop below.
		Input.SetMouse(play, true);
		Engine.Frame();
		Input.SetMouse(play, false);
		while (Application.loadedLevelName != "LevelSelection") Engine.Frame();
		Debug.Log("Loaded level " + Application.loadedLevelName);
	}

	public static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static void BuildLoading()
	{
		var loading = Make("Loading", null, 0, 0);
		// Three children at x = i - 1, that is -1, 0 and 1.
		for (int i = 0; i < 3; i++) Make("Block" + i, loading, i - 1, 0);
		loading.AddComponent<LoadingScript>();
	}

	public static GameObject MainCamera()
	{
		var camera = Make("Main Camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	public static GameObject Button(string name, GameObject parent, float x, float y)
	{
		var go = Make(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/Levels/1", typeof(Sprite));
		go.AddComponent<DialogButton>();
		return go;
	}

	public static void BuildMainMenu()
	{
		var camera = MainCamera();

		var menu = new GameObject("MainMenu");
		// The object stays inactive while its fields are filled, so MainMenuScript's Awake and
		// OnEnable wait until SetActive(true), when every reference is set.
		menu.SetActive(false);
		var script = menu.AddComponent<MainMenuScript>();
		script.HudCamera = camera.GetComponent<Camera>();
		script.playButton = Button("playButton", null, 0, 0);
		script.moreappsButton = Button("moreappsButton", null, -6, -3);
		script.feedbackButton = Button("feedbackButton", null, -3, -3);
		script.removeAds = Button("removeAds", null, 3, -3);
		script.restore = Button("restore", null, 6, -3);
		script.exitDialog = Make("exitDialog", null, 0, 3);
		script.exitDialogYesButton = Button("exitDialogYesButton", script.exitDialog, -2, 3);
		script.exitDialogNoButton = Button("exitDialogNoButton", script.exitDialog, 2, 3);
		// The Yes and No buttons are its children, so they are hidden with it.
		script.exitDialog.SetActive(false);
		script.audioSource = menu.AddComponent<AudioSource>();
		script.clip = (AudioClip)Resources.Load("Sound/head hit", typeof(AudioClip));
		script.purchaseHandler = menu.AddComponent<PurchaseHandler>();
		menu.SetActive(true);

		var traffic = new GameObject("MainMenuVehicles").AddComponent<MainMenuVehicles>();
		traffic.spawnPoints = new GameObject[4];
		traffic.vehicles = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Two spawn points on each side: i = 0 and 1 at x = -20 with y = -2 and -1; i = 2 and
			// 3 at x = 20 with y = 0 and 1.
			traffic.spawnPoints[i] = Make("SpawnPoint" + i, null, i < 2 ? -20 : 20, i - 2);
			traffic.vehicles[i] = Make("Vehicle" + i, null, 0, 0);
			traffic.vehicles[i].SetActive(false);
		}
	}
}
