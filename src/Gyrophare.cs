/*
 * Shows or hides the whole object this component sits on.
 */
using UnityEngine;

public class Gyrophare : MonoBehaviour
{
	public void SetActive(bool on)
	{
		gameObject.SetActive(on);
	}
}
