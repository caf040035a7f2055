using UnityEngine;

/// <summary>
/// The bazooka's rocket: flies straight at its target and damages the player on reaching it.
/// </summary>
public class Missile : MonoBehaviour
{
	public float speed = 10;
	private GameObject target;

	public void setTargetObject(GameObject obj)
	{
		target = obj;
	}

	void Update()
	{
		if (!target)
			return;

		transform.LookAt(target.transform);
		float step = speed * Time.deltaTime;
		if (Vector3.Distance(transform.position, target.transform.position) <= step)
		{
			target.GetComponent<FPS>().DoDamage();
			target = null;
			Destroy(gameObject);
		}
		else
		{
			transform.Translate(0, 0, step);
		}
	}
}
