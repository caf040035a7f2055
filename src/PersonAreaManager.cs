/*
 * Spawns one copy of each prefab in Persons at the matching child of personPoints when the scene
 * starts and activates it. In Level5, Level8, Level9 and Level10 the first two copies are turned
 * to fixed yaw angles; other levels and later persons keep the identity rotation.
 */
using UnityEngine;

public class PersonAreaManager : MonoBehaviour {

    public GameObject personAreas;
    public GameObject personPoints;

    private GameObject spawnPoint;

	public GameObject[] Persons;

	// Use this for initialization
	void Start () {

		// Child i of personPoints is the spawn point for Persons[i], so personPoints needs at
		// least as many children as Persons has entries, or GetChild fails.
		for (int counter = Persons.Length, i = 0; i < counter; i++) {
            spawnPoint = personPoints.transform.GetChild(i).gameObject;

            //Instantiates it for every person
			Vector3 relativePoint = spawnPoint.transform.position;
			GameObject instantiatedPerson = (GameObject)Instantiate(Persons[i], relativePoint, Quaternion.identity);
			instantiatedPerson.SetActive(true);

            //Look at the 'general' of the level
			if (Application.loadedLevelName == "Level5") {
				if (i == 0) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0, -80, 0);
				}
				
				if (i == 1) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0,-115, 0);
				}
			}
			
			if (Application.loadedLevelName == "Level8") {
				if (i == 0) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0, 95, 0);
				}
				
				if (i == 1) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0, 95, 0);
				}
			}
			
			if (Application.loadedLevelName == "Level9") {
				if (i == 0) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0, 200, 0);
				}
				
				if (i == 1) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0, 250, 0);
				}
			}
			
			if (Application.loadedLevelName == "Level10") {
				if (i == 0) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0, 200, 0);
				}
				
				if (i == 1) {
					instantiatedPerson.transform.rotation = Quaternion.Euler (0, 250, 0);
				}
			}
		}
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
