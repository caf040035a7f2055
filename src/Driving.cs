/*
 * Reads HUD buttons by raycasting from HudCamera. A touch or mouse press on raceButton sets
 * vControl.hudSpeed to direction, and one on breakButton sets it to -1. A touch that ends over any
 * collider resets speed, nitro and brake. A mouse release over lightButton toggles the headlights,
 * and one over sirenButton sets DoorIsOpen once the crime scene is reached.
 */
using UnityEngine;

public class Driving : MonoBehaviour {

	RaycastHit hit;
	Ray myRay;
	Ray ray;
	Touch touch;
	jeepSwitchingMan jeepSman;

	public Camera HudCamera;
	public bool DoorIsOpen;
	public GameObject raceButton;
	public GameObject breakButton;
	public GameObject sirenButton;
	public GameObject lightButton;
	public GameObject rightHeadLights;
	public GameObject leftHeadLights;
	public GameObject firingSpot;

	bool raceIsOn;

	public VehicleControl vControl;

	public float direction = 20f;

	int isLightOn = 1;

	// Use this for initialization
	void Start () {
		if (GameObject.Find("CrimeScenePoint")) {
			// The jeepSwitchingMan is child 1 of CrimeScenePoint, and firingSpot is hidden only
			// when that object exists.
			jeepSman = GameObject.Find("CrimeScenePoint").transform.GetChild (1).GetComponent<jeepSwitchingMan> ();
			firingSpot.SetActive (false);
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		// Each touch is tested on its own, and its phase is handled only when its ray hits a
		// collider.
		for(int i=0; i<Input.touchCount; i++)
		{
			touch=Input.GetTouch(i);

			ray = HudCamera.ScreenPointToRay(touch.position);

			if (Physics.Raycast(ray, out hit))
			{            

				if(touch.phase==TouchPhase.Began)
				{              
					touchBegainFunctions(hit);                          
				}

				if(touch.phase==TouchPhase.Ended)
				{
					touchEndFunctions(hit);
				}
			}
		}

		// A mouse press uses the same begin logic as a touch. A mouse release goes only to
		// BtnFunctions, so the speed a click sets stays until a touch ends or the brake is
		// pressed.
		if (Input.GetMouseButtonDown(0))
		{
			ray = HudCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{            
				touchBegainFunctions(hit);            
			}
		}

		myRay = HudCamera.ScreenPointToRay(Input.mousePosition);
		// The ray from the current mouse position is cast every frame, but buttons react only on
		// the frame the button is released.
		if (Physics.Raycast(myRay, out hit))
		{
			if (Input.GetMouseButtonUp(0))
			{
				BtnFunctions(hit);
			}
		}
	}

	void touchBegainFunctions(RaycastHit mhit){		
		if (mhit.collider.gameObject == raceButton.gameObject)
		{
			Debug.Log("Race Button Clicked");
			raceIsOn = true;			
			// direction defaults to 20, so the race button drives forward at that hudSpeed.
			vControl.hudSpeed = direction;
		}

		if (mhit.collider.gameObject == breakButton.gameObject)
		{            
			raceIsOn = false;			
			vControl.hudSpeed = -1f;
		}
	}
	void touchEndFunctions(RaycastHit mhit){
		raceIsOn = false;
		vControl.hudSpeed = 0;
		vControl.hudNitro = false;
		vControl.hudBrake = false;
	}

	void BtnFunctions(RaycastHit mhit)
	{
		if (mhit.collider.gameObject == lightButton.gameObject)
		{
			lightFunction ();
		}
		// jeepSman is only set in Start when CrimeScenePoint exists; without it the siren does nothing.
		if (mhit.collider.gameObject == sirenButton.gameObject && jeepSman != null && jeepSman.reachedOnCrimeScene == true)
		{                    
			DoorIsOpen = true;
		}
	}
	/// <summary>
	/// isLightOn starts at 1, so the first press turns the lights off.
	/// </summary>
	public void lightFunction(){
		if (isLightOn == 0) {
			Debug.Log ("light is on");
			lightButton.GetComponent<SpriteRenderer>().sprite= (Sprite)Resources.Load("2D/PoliceJeep/light",typeof(Sprite));
			rightHeadLights.SetActive (true);
			leftHeadLights.SetActive (true);
			isLightOn = 1;
		} else {
			Debug.Log ("light is off");
			lightButton.GetComponent<SpriteRenderer>().sprite= (Sprite)Resources.Load("2D/PoliceJeep/light2",typeof(Sprite));
			rightHeadLights.SetActive (false);
			leftHeadLights.SetActive (false);
			isLightOn = 0;
		}
	}

}
