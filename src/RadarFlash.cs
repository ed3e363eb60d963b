/*
 * Plays the attached sound and shows Flash for FlashTime seconds each time activeFlash is called.
 */
using UnityEngine;

public class RadarFlash : MonoBehaviour
{
	public GameObject Flash;
	public float FlashTime = 0.2f;

	public void activeFlash()
	{
		AudioSource a = GetComponent<AudioSource>();
		if (a != null)
			a.Play();
		if (Flash != null)
		{
			Flash.SetActive(true);
			Invoke("StopFlash", FlashTime);
		}
	}

	void StopFlash()
	{
		if (Flash != null)
			Flash.SetActive(false);
	}
}
