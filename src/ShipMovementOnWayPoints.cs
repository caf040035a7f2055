using UnityEngine;

/// <summary>
/// Holds the enemies of one path as children; the ones still inactive wait for their turn.
/// </summary>
public class ShipMovementOnWayPoints : MonoBehaviour
{
	/// <summary>
	/// Activates the first waiting enemy and hands it the path that the dead one walked.
	/// </summary>
	public void EnabledNextEnemy(GameObject pathContainer)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject enemy = transform.GetChild(i).gameObject;
			if (!enemy.activeSelf)
			{
				enemy.GetComponent<hoMove>().pathContainer = pathContainer.transform;
				enemy.SetActive(true);
				return;
			}
		}
	}
}
