using UnityEngine;

public class WreckMain : MonoBehaviour
{
	public Transform Wreck;
	public float GrabDistance = 10f;
	private bool holding;

	// hooks the wreck under the helicopter when close, or drops it
	public void SecondBT()
	{
		GameObject heli = GameObject.Find("Player");
		if (Wreck == null || heli == null)
			return;
		if (holding)
		{
			Wreck.SetParent(null);
			holding = false;
		}
		else if (Vector3.Distance(heli.transform.position, Wreck.position) < GrabDistance)
		{
			Wreck.SetParent(heli.transform);
			holding = true;
		}
		// hooked, it rides with the helicopter; let go, it falls
		if (Wreck.GetComponent<Rigidbody>())
			Wreck.GetComponent<Rigidbody>().isKinematic = holding;
	}
}
