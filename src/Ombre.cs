using UnityEngine;

public class Ombre : MonoBehaviour
{
	// water spray: index 0 left, 1 right
	public ParticleSystem[] SlipWater;
	private bool[] slipActive = new bool[2];

	public void UpdateSlipWater(int side, bool isActive)
	{
		if (side < 0 || side >= slipActive.Length)
			return;
		slipActive[side] = isActive;
		if (SlipWater != null && side < SlipWater.Length && SlipWater[side] != null)
			SlipWater[side].EnableEmission(isActive);
	}
}
