using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	public float X;
	public float Y;
	
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
		
	public void SetTarget(Transform target_) 
	{
        target = target_;
		
		// Jumps straight to the target so the first LateUpdate does not ease in from an old
		// position.
		this.transform.position=target.position;
    }
	
	void LateUpdate () {
		// Early out if we don't have a target
		if (!target)
		{
			return;
		}
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y + X;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Follows the target on X and Z, distance behind it along the camera's own heading; the
		// camera keeps its own height, so height and the damping fields have no effect here.
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		// Always look at the target
		transform.LookAt (target);
	}
}
