
/// <summary>
/// The kind of post an enemy gunner holds; 0 is the turret gunner.
/// </summary>
public class Area
{
	public enum AreaType { RotatingMachine, EnemyWithBazzuka }
}
