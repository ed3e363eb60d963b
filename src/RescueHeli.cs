using UnityEngine;

public class RescueHeli : MonoBehaviour
{
	// the rescue rope under the helicopter
	public GameObject Rope;

	// lowers or raises the rope
	public void SecondBT()
	{
		if (Rope != null)
			Rope.SetActive(!Rope.activeSelf);
	}
}
