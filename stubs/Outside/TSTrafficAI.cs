// Stand-in for the traffic system's per-car AI (the type of TSTrafficSpawner.trafficCars[i]): while its car is traffic
// (not paused, crashed or running from the police) it drives it at its Speed from waypoint to waypoint of the
// "ArrestAllContainers" network.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public TSSimpleCar mySimpleCar;
	public float TurnSpeed = 90f;

	private AITargetAllContainer network;
	private Transform target;
	private Param2Point toTarget = new Param2Point();

	void Awake()
	{
		if (mySimpleCar == null)
			mySimpleCar = GetComponent<TSSimpleCar>();
		network = GameObject.Find("ArrestAllContainers").GetComponent<AITargetAllContainer>();
	}

	void FixedUpdate()
	{
		if (!mySimpleCar.IsTraffic)
		{
			target = null;
			return;
		}
		if (target == null)
			target = network.GetCloseCheckpoint(transform);
		toTarget.calculParam(transform.position, target.position, transform.eulerAngles.y);
		if (toTarget.distanceXZ < 8f)
			target = network.GetNextCheckpoint(target, transform);
		float dt = Time.fixedDeltaTime;
		transform.Rotate(0f, Mathf.Clamp(toTarget.angleXZ, -TurnSpeed * dt, TurnSpeed * dt), 0f);
		transform.position += transform.forward * (mySimpleCar.Speed * dt);
	}
}
