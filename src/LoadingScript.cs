/*
 * Runs a loading screen: one coroutine pulses this object's first three children in turn, while
 * another loads the MainMenu scene after five seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {
    int blockNum;

		

	void Start () {
		animateLoadingBlocks();
		StartCoroutine("animateLoadingBlocks");
		StartCoroutine("replaceScene");

	}
	
	private IEnumerator replaceScene() {
		yield return new WaitForSeconds(5);
		print("Replace Scene");
		Application.LoadLevel("MainMenu");
	}

	private IEnumerator animateLoadingBlocks() {

		float time = 1f;
		Transform child = transform.GetChild(blockNum);
		Hashtable ht = new Hashtable();
		ht.Add("x", 1.4);
		ht.Add("y", 1.4);
		ht.Add("time", time);
		ht.Add("easetype", iTween.EaseType.easeInOutBack);
		iTween.ScaleTo(child.gameObject, ht);
		iTween.ScaleTo(child.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", time, "delay", time/2, "easetype", iTween.EaseType.easeInOutBack));

        print("Block Num = " + blockNum);
        // blockNum cycles 0, 1, 2, 0, so only the first three children are animated.
        if (blockNum == 2) {
            blockNum = 0;
        } else {
            blockNum += 1;
        }

        iTween.ScaleTo(child.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", time, "delay", time/2, "easetype", iTween.EaseType.easeInOutBack));

		yield return new WaitForSeconds(time/2);
		// Restarting itself after half a second keeps the pulse looping until the scene changes.
		StartCoroutine("animateLoadingBlocks");
	}
}
