using UnityEngine;

public class DeerAnimator : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		// Kinematic so physics does not push the deer while it is moved by script.
		gameObject.GetComponent<Rigidbody>().isKinematic=true;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
