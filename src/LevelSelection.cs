
/// <summary>
/// The objective shown for each level, indexed by level number minus one.
/// </summary>
public class LevelSelection
{
	public static string[] missionObjectives = new string[] {
		"Take out the armed men at the farm.",
		"Stop the gunmen before they reach the road.",
		"Clear the warehouse of enemies.",
		"Hit the runners before they escape.",
		"Protect the general and remove the threats.",
		"Destroy the oil tank and its guards.",
		"Take down the rocket team on the hill.",
		"Guard the officers at the checkpoint.",
		"Stop the attack on the convoy.",
		"Defeat the last squad and end the war."
	};
}
