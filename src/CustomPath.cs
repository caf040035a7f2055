/*
 * Copies the world positions of pathObject's children into paths once at start, then moves this
 * object along them every frame with Spline.MoveOnPath, which advances t by reference.
 */
using UnityEngine;

public class CustomPath : MonoBehaviour {
	
	public Vector3[] paths;
	private float t = 0f;
	public GameObject pathObject;
	
	// Use this for initialization
	void Start () 
	{
		paths=new Vector3[pathObject.transform.childCount];		
		for(int i=0;i<pathObject.transform.childCount;i++)
		{
			Debug.Log(pathObject.transform.GetChild(i).position);
			paths[i]=pathObject.transform.GetChild(i).position;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
		this.transform.position=Spline.MoveOnPath(paths, this.transform.position, ref t, 40.0f, 100.0f, EasingType.Linear, false, false);
	}
}
