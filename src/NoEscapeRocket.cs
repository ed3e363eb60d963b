using UnityEngine;

public class NoEscapeRocket : MonoBehaviour
{
	// prefab with a Rigidbody
	public GameObject Rocket;
	public float RocketSpeed = 60f;

	// fires a rocket ahead of the helicopter
	public void SecondBT()
	{
		GameObject heli = GameObject.Find("Player");
		if (Rocket == null || heli == null)
			return;
		GameObject rocket = Instantiate(Rocket, heli.transform.position, heli.transform.rotation);
		rocket.GetComponent<Rigidbody>().velocity = heli.transform.forward * RocketSpeed;
	}
}
