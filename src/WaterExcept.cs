/*
 * Tracks whether any collider on layer 8 overlaps this trigger.
 */
using UnityEngine;

public class WaterExcept : MonoBehaviour
{
	public bool exceptWater;

	private int nbCol;

	private void OnTriggerEnter(Collider check)
	{
		if (check.gameObject.layer == 8)
		{
			// Counting overlaps keeps the flag true until every collider has left; enter two,
			// leave one, and it stays true.
			nbCol++;
			exceptWater = true;
		}
	}

	private void OnTriggerExit(Collider check)
	{
		if (check.gameObject.layer == 8)
		{
			nbCol--;
			if (nbCol == 0)
			{
				exceptWater = false;
			}
		}
	}
}
