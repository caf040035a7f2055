using UnityEngine;

/// <summary>
/// The game state that the scenes share: flags of the running mission, the player's weapon and
/// the totals shown on the results screen.
/// </summary>
public class GameConstants
{
	// Preference key of the remove-ads purchase; the scripts also read it as "RemoveAds".
	public static string remove_Ads_Preference_Tag = "RemoveAds";

	// Name of the player's weapon object, which holds the FPS component.
	public static string SelectedWeaponName = "Weapon";
	public static float SelectedWeaponKillPower = 2;

	public static bool isGamePaused;
	public static bool isGameOver;
	public static bool isFireEnabled;
	public static bool isShowingObjective;
	public static bool isSlowMotionBullet;
	public static bool wasHeadShot;
	public static bool isWrongKilled;
	public static bool isMissionCompleted;

	public static int levelNo = 1;
	public static int totalKills;
	public static int totalHeadshots;
	public static int totalCash;
	public static int currentObjectivePrice;
	public static string currentObjectiveText = string.Empty;
}
