using UnityEngine;

public class CanadairMain : MonoBehaviour
{
	// the water falling from the tank
	public GameObject Water;
	public float DropTime = 2f;

	// drops the tank's water
	public void SecondBT()
	{
		if (Water == null || Water.activeSelf)
			return;
		Water.SetActive(true);
		Invoke("StopWater", DropTime);
	}

	void StopWater()
	{
		Water.SetActive(false);
	}
}
