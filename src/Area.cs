
/// <summary>
/// The kind of post an enemy gunner holds; RotatingMachine is the turret gunner.
/// </summary>
public class Area
{
	public enum AreaType { RotatingMachine, EnemyWithBazzuka }
}
