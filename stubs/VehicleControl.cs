// Replacement for the vehicle physics asset's VehicleControl: the HUD's speed drives the vehicle straight along its forward.
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
	/// <summary>Units a second along the vehicle's forward; negative backs it.</summary>
	public float hudSpeed;
	public bool hudBrake;
	public bool hudNitro;

	void Update()
	{
		if (!hudBrake) transform.position += transform.forward * hudSpeed * Time.deltaTime;
	}
}
