// Stand-in for the traffic system's spawner (TSTrafficSpawner): holds the spawned traffic cars.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
	public TSTrafficAI[] trafficCars = new TSTrafficAI[0];
}
