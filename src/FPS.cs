using UnityEngine;

/// <summary>
/// The player's weapon. Enemies damage it; when its health runs out the mission ends and the
/// results screen loads.
/// </summary>
public class FPS : MonoBehaviour
{
	public GameObject playerCamera;
	public bool isGameEnd;
	public bool playerisfiring;
	public float health = 100;
	public float damagePerHit = 10;
	private int totalKills;

	public void SetFireEnable(bool enable)
	{
		GameConstants.isFireEnabled = enable;
	}

	public void SetTotalKills(int kills)
	{
		totalKills = kills;
	}

	public void DoDamage()
	{
		health -= damagePerHit;
		// The results screen loads once, on the hit that empties the health.
		if (health <= 0 && !GameConstants.isGameOver)
		{
			GameConstants.isGameOver = true;
			GameConstants.isMissionCompleted = false;
			Application.LoadLevel("GameOver");
		}
	}

	public void MissionSuccessfull()
	{
		GameConstants.isGameOver = true;
		GameConstants.isMissionCompleted = true;
		Application.LoadLevel("GameOver");
	}
}
