/*
 * Reacts to layer 8 colliders entering this trigger: touching a TopWater collider fails the
 * player, while left and right SlipWater colliders switch the matching slip effect on the player's
 * Ombre. Nothing happens while the child WaterExcept reports a tunnel overlap, and entries only
 * count when Config.Step is 1 or 5.
 */
using UnityEngine;

public class WaterTop : MonoBehaviour
{
	private int nbColL;

	private int nbColR;

	private WaterExcept myTunnel;

	private void Awake()
	{
		// A WaterExcept child is required; myTunnel is read on every trigger event.
		myTunnel = GetComponentInChildren<WaterExcept>();
	}

	private void OnTriggerEnter(Collider check)
	{
		if (Config.Step != stepRun.missionRun && Config.Step != stepRun.missionStop)
		{
			return;
		}
		if (myTunnel.exceptWater)
		{
			return;
		}
		if (check.gameObject.layer == 8)
		{
			if (check.CompareTag("TopWater"))
			{
				Config.MyPlayer.GetComponent<CarPhysics>().FailedWater();
			}
			else if (check.CompareTag("SlipWaterL"))
			{
				// The effect is switched on only for the first overlapping collider, so several
				// overlapping zones on one side turn it on once.
				if (nbColL == 0)
				{
					Config.MyPlayer.GetComponent<Ombre>().UpdateSlipWater(0, isActive: true);
				}
				nbColL++;
			}
			else if (check.CompareTag("SlipWaterR"))
			{
				if (nbColR == 0)
				{
					Config.MyPlayer.GetComponent<Ombre>().UpdateSlipWater(1, isActive: true);
				}
				nbColR++;
			}
		}
	}

	private void OnTriggerExit(Collider check)
	{
		// Exits are not limited by Config.Step, so an exit can arrive with no counted entry.
		if (!myTunnel.exceptWater && check.gameObject.layer == 8)
		{
			if (check.CompareTag("SlipWaterL"))
			{
				nbColL--;
				// Clamping at zero absorbs those unmatched exits so the count cannot go negative
				// and block the next activation.
				if (nbColL <= 0)
				{
					nbColL = 0;
					Config.MyPlayer.GetComponent<Ombre>().UpdateSlipWater(0, isActive: false);
				}
			}
			else if (check.CompareTag("SlipWaterR"))
			{
				nbColR--;
				if (nbColR <= 0)
				{
					nbColR = 0;
					Config.MyPlayer.GetComponent<Ombre>().UpdateSlipWater(1, isActive: false);
				}
			}
		}
	}
}
