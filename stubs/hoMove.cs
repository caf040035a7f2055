// Stand-in for the hoMove waypoint mover: own code written from the calls of Enemy and ShipMovementOnWayPoints.
using UnityEngine;

/// <summary>Walks its object through the children of pathContainer in order, waiting StopAtPoint[i] seconds at waypoint i.</summary>
public class hoMove : MonoBehaviour
{
	public Transform pathContainer;
	/// <summary>Units a second.</summary>
	public float speed = 5;
	public float[] StopAtPoint = new float[0];
	/// <summary>Played on child 0 while it walks.</summary>
	public AnimationClip walkAnim;
	/// <summary>True once the last waypoint is reached.</summary>
	public bool goNone;
	int next;
	float waiting;
	bool stopped;

	public void Stop() { stopped = true; }
	public void ChangeSpeed(float value) { speed = value; }

	void Update()
	{
		if (stopped || goNone || pathContainer == null) return;
		if (waiting > 0) { waiting -= Time.deltaTime; return; }
		Animation anim = transform.GetChild(0).animation;
		if (walkAnim != null && anim.clip != walkAnim) anim.Play(walkAnim.name);
		Vector3 goal = pathContainer.GetChild(next).position;
		transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, goal) > 1e-4f) return;
		if (next == pathContainer.childCount - 1) { goNone = true; return; }
		if (next < StopAtPoint.Length) waiting = StopAtPoint[next];
		next++;
	}
}
