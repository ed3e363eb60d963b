using UnityEngine;

public class NoEscapeMagnet : MonoBehaviour
{
	public GameObject Magnet;

	// switches the magnet on or off
	public void SecondBT()
	{
		if (Magnet != null)
			Magnet.SetActive(!Magnet.activeSelf);
	}
}
