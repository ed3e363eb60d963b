/*
 * Same touch tracking, status codes and half tests as the GUITexture-based button, but the zone is
 * myRect copied unchanged into touchZone by StartMe, so myRect must be set before StartMe runs.
 */
using UnityEngine;

public class GuiButtonRect : MonoBehaviour
{
	public Rect myRect;

	public Rect touchZone;

	public int status;

	public bool left;

	public bool up;

	private bool isActive = true;

	private int lastFingerId = -1;

	public void StartMe()
	{
		isActive = true;
		// Rect is a value type, so later edits to myRect have no effect until StartMe runs again.
		touchZone = myRect;
	}

	public void ResetButton()
	{
		lastFingerId = -1;
		status = 0;
	}

	public void UpdateMe(Touch touch)
	{
		if (!isActive)
		{
			return;
		}
		if (touch.phase == TouchPhase.Began && touchZone.Contains(touch.position))
		{
			status = 1;
			lastFingerId = touch.fingerId;
			left = (touch.position.x - touchZone.x < touchZone.width / 2f);
			up = (touch.position.y - touchZone.y < touchZone.height / 2f);
		}
		else
		{
			if (lastFingerId != touch.fingerId)
			{
				return;
			}
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				status = 2;
				return;
			}
			status = 5;
		}
	}

	public void setActive(bool b)
	{
		isActive = b;
		if (!b)
		{
			ResetButton();
		}
	}
}
