/*
 * Spawns four vehicles at four spawn points when the scene starts and drives each forward every
 * frame, so both arrays need at least four entries, matched by index.
 */
using UnityEngine;

public class MainMenuVehicles : MonoBehaviour {

	public GameObject[] spawnPoints;
	public GameObject[] vehicles;
	private GameObject newVehicle;
	private GameObject newVehicle1;
	private GameObject newVehicle2;
	private GameObject newVehicle3;
	// Use this for initialization
	void Start () {
		Vector3 pos = spawnPoints[0].transform.position;
		Vector3 pos1 = spawnPoints[1].transform.position;
		Vector3 pos2 = spawnPoints[2].transform.position;
		Vector3 pos3 = spawnPoints[3].transform.position;
        // Vehicles 0 and 3 face +90 degrees about Y and vehicles 1 and 2 face -90, so they drive
        // in opposite directions.
        newVehicle = (GameObject)Instantiate(vehicles[0], pos, Quaternion.Euler(0f, 90f, 0f));
        newVehicle1 = (GameObject)Instantiate(vehicles[1], pos1, Quaternion.Euler(0f, -90f, 0f));
        newVehicle2 = (GameObject)Instantiate(vehicles[2], pos2, Quaternion.Euler(0f, -90f, 0f));
        newVehicle3 = (GameObject)Instantiate(vehicles[3], pos3, Quaternion.Euler(0f, 90f, 0f));
	}
	
	// Update is called once per frame
	void Update () {
            newVehicle.SetActive(true);
            // Translate moves along local z by 0.08 per frame, so speed depends on frame rate.
            newVehicle.transform.Translate(0, 0, 0.08f);
            newVehicle1.SetActive(true);
            newVehicle1.transform.Translate(0, 0, 0.08f);
            newVehicle2.SetActive(true);
            newVehicle2.transform.Translate(0, 0, 0.08f);
            newVehicle3.SetActive(true);
            newVehicle3.transform.Translate(0, 0, 0.08f);
    }
}
