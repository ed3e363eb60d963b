/*
 * Shows the message given to showToast near the bottom of the screen for Duration seconds. The
 * countdown uses unscaled time, so a time scale of zero does not freeze it.
 */
using UnityEngine;

public class Toast : MonoBehaviour
{
	public float Duration = 2f;
	private string message;
	private float timeLeft;

	void Awake()
	{
		Config.myToast = this;
	}

	public void showToast(string msg)
	{
		message = msg;
		timeLeft = Duration;
	}

	void Update()
	{
		if (timeLeft > 0f)
			timeLeft -= Time.unscaledDeltaTime;
	}

	void OnGUI()
	{
		if (timeLeft <= 0f)
			return;
		GUI.depth = 0;
		float w = Screen.width * 0.6f;
		float h = 40f * Config.HeightRatio;
		GUI.Label(new Rect((Screen.width - w) / 2f, Screen.height * 0.8f, w, h), message);
	}
}
