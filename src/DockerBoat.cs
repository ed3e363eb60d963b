using UnityEngine;

public class DockerBoat : MonoBehaviour
{
	public Transform Container;
	public float GrabDistance = 10f;
	private bool holding;

	// picks up the container when close, or sets it down
	public void SecondBT()
	{
		GameObject heli = GameObject.Find("Player");
		if (Container == null || heli == null)
			return;
		if (holding)
		{
			Container.SetParent(transform);
			holding = false;
		}
		else if (Vector3.Distance(heli.transform.position, Container.position) < GrabDistance)
		{
			Container.SetParent(heli.transform);
			holding = true;
		}
		// carried, it rides with the helicopter; set down, it falls
		Rigidbody body = Container.GetComponent<Rigidbody>();
		if (body)
			body.isKinematic = holding;
	}
}
