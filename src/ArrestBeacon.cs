/*
 * Keeps this object on the position of the target given to InitSetTarget, snapping there at once
 * and then again in LateUpdate, after the frame's updates.
 */
using UnityEngine;

public class ArrestBeacon : MonoBehaviour
{
	private Transform target;

	public void InitSetTarget(Transform t)
	{
		target = t;
		if (target != null)
			transform.position = target.position;
	}

	void LateUpdate()
	{
		if (target != null)
			transform.position = target.position;
	}
}
