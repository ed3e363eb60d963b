using UnityEngine;

public class NoEscapeRocket : MonoBehaviour
{
	public GameObject Rocket;

	// fires a rocket from the helicopter
	public void SecondBT()
	{
		GameObject heli = GameObject.Find("Player");
		if (Rocket == null || heli == null)
			return;
		Instantiate(Rocket, heli.transform.position, heli.transform.rotation);
	}
}
