/*
 * Turns the left or right water spray emission on or off; an out-of-range side or a missing system
 * is ignored.
 */
using UnityEngine;

public class Ombre : MonoBehaviour
{
	// water spray: index 0 left, 1 right
	public ParticleSystem[] SlipWater;

	public void UpdateSlipWater(int side, bool isActive)
	{
		if (SlipWater != null && side >= 0 && side < SlipWater.Length && SlipWater[side] != null)
			SlipWater[side].EnableEmission(isActive);
	}
}
