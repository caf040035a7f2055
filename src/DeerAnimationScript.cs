/*
 * Caches the parent's Enemy component; DeerAnimationEvent takes an index and has an empty body.
 */
using UnityEngine;

public class DeerAnimationScript : MonoBehaviour {
	
	private Enemy deer;
	
	// Use this for initialization
	void Start () 
	{
		deer=this.transform.parent.GetComponent<Enemy>();
	}

	public void DeerAnimationEvent(int animIndex) {
	}
}
