/*
 * Starts the attached AudioSource unless it is already playing, so repeated Play calls do not
 * restart it.
 */
using UnityEngine;

public class Siren : MonoBehaviour
{
	public void Play()
	{
		AudioSource a = GetComponent<AudioSource>();
		if (a != null && !a.isPlaying)
			a.Play();
	}

	public void Stop()
	{
		AudioSource a = GetComponent<AudioSource>();
		if (a != null)
			a.Stop();
	}
}
