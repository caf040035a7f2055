using UnityEngine;
using System.Collections;

public class DeerMovementScript : MonoBehaviour {

	public Transform[] deers;
	public Vector3[] movePos;
	public Transform[] fleePoint;
	public bool doAlert;
	
	void Start () {

		StartCoroutine(startMoving(0));
	}


	IEnumerator startMoving (float delay) {

		yield return new WaitForSeconds (delay);

		for (int i = 0; i < deers.Length; i++) {

			Transform deer=deers[i];
			deer.GetChild(0).animation.Stop();
			// movePos must have at least as many entries as deers, or this index throws.
			Vector3 pos=movePos[i];
            
			// Travel time comes from the distance between the deer and its goal, at 2 units per
			// second: 10 units takes 5 seconds.
			float distance = Vector3.Distance(deer.position, pos);
			float moveSpeed=2;
        	float time=distance/moveSpeed;
		    iTween.MoveTo(deer.gameObject, iTween.Hash("position", pos, "time",  time, "easetype", iTween.EaseType.linear));


		}
	}

	void startDeerRunning(){
		doAlert=false;
	}

	void gameOver(){
	}


}
