// Stand-in for the traffic system's per-car entry (the type of TSTrafficSpawner.trafficCars[i]): points at its car.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public TSSimpleCar mySimpleCar;

	void Awake()
	{
		if (mySimpleCar == null)
			mySimpleCar = GetComponent<TSSimpleCar>();
	}
}
