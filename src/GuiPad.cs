/*
 * Acts as a joystick pad: a touch beginning inside the GUITexture's pixel inset is tracked by
 * finger id, and each event for that finger sets status and a position. With Normalize, position
 * is the offset from the inset centre divided by half the inset size and clamped to -1..1;
 * otherwise it is raw touch pixels. isActive stays false until StartMe runs.
 */
using UnityEngine;

public class GuiPad : MonoBehaviour
{
	private GUITexture myGui;

	private Vector2 guiCenter;

	public Vector2 position;

	public Rect touchZone;

	public int status;

	public bool Normalize;

	private bool isActive;

	private float touchZoneHDiv2;

	private float touchZoneWDiv2;

	private int lastFingerId = -1;

	public void StartMe()
	{
		isActive = true;
		myGui = (GUITexture)GetComponent(typeof(GUITexture));
		touchZone = myGui.pixelInset;
		touchZoneWDiv2 = touchZone.width * 0.5f;
		touchZoneHDiv2 = touchZone.height * 0.5f;
		guiCenter = new Vector2(touchZone.x + touchZoneWDiv2, touchZone.y + touchZoneHDiv2);
	}

	public void ResetPad()
	{
		lastFingerId = -1;
		status = 0;
		position = Vector2.zero;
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
			}
			else
			{
				status = 5;
			}
		}
		// This also runs for the final event that sets status 5, so position keeps the release
		// point until ResetPad zeroes it.
		if (Normalize)
		{
			// With inset x 0 and width 200, the centre is 100 and half the width is 100; a touch
			// at x 150 gives 0.5, and one at x 300 gives 2, which is clamped to 1.
			position.x = Mathf.Clamp((touch.position.x - guiCenter.x) / touchZoneWDiv2, -1f, 1f);
			position.y = Mathf.Clamp((touch.position.y - guiCenter.y) / touchZoneHDiv2, -1f, 1f);
		}
		else
		{
			position.x = touch.position.x;
			position.y = touch.position.y;
		}
	}

	public void setActive(bool b)
	{
		isActive = b;
		if (!b)
		{
			ResetPad();
		}
	}
}
