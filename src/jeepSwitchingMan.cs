using UnityEngine;

/// <summary>
/// The man in the police jeep; set once the jeep stands at the crime scene.
/// </summary>
public class jeepSwitchingMan : MonoBehaviour
{
	public bool reachedOnCrimeScene;
}
