/*
 * Acts as a left/right pad: position.x ramps toward -1 or 1 depending on which side of the inset
 * centre the tracked finger is on, and eases back to 0 in Update once the pad is reset. The ramp
 * advances only when UpdateMe receives an event for the tracked finger.
 */
using UnityEngine;

public class GuiPadHorizontale : MonoBehaviour
{
	private GUITexture myGui;

	private Vector2 guiCenter;

	public Vector2 position;

	private Vector2 targetPosition;

	public Rect touchZone;

	public int status;

	private bool isActive;

	private float touchZoneHDiv2;

	private float touchZoneWDiv2;

	private int lastFingerId = -1;

	public void StartMe()
	{
		isActive = true;
		position = Vector2.zero;
		targetPosition = Vector2.zero;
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
		targetPosition = Vector2.zero;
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
		// Mathf.Sign returns 1 for 0, so a touch exactly on the centre counts as the right side.
		targetPosition.x = Mathf.Sign(touch.position.x - guiCenter.x);
		// On a change of side the value jumps to 0 and then ramps, so a reversal starts from 0
		// instead of sweeping back through the old side.
		if (targetPosition.x != Mathf.Sign(position.x))
		{
			position.x = 0f;
		}
		if (position.x > targetPosition.x)
		{
			// The step is 2.2 per second of frame time and is clamped at the target, so going from
			// 0 to 1 takes about 0.45 s of events.
			position.x -= Time.deltaTime * 2.2f;
			if (position.x < targetPosition.x)
			{
				position.x = targetPosition.x;
			}
		}
		else if (position.x < targetPosition.x)
		{
			position.x += Time.deltaTime * 2.2f;
			if (position.x > targetPosition.x)
			{
				position.x = targetPosition.x;
			}
		}
	}

	private void Update()
	{
		// Status 0 comes only from the initial value and from ResetPad; a released finger leaves
		// status at 5, so the return to centre starts after ResetPad.
		if (status != 0 || Mathf.Approximately(0f, position.x))
		{
			return;
		}
		// At 8 per second, a value of 1 returns to 0 in 0.125 s; the last partial step snaps to
		// exactly 0.
		float returnStep = 8f * Time.deltaTime;
		if (Mathf.Abs(returnStep) > Mathf.Abs(position.x))
		{
			position.x = 0f;
		}
		else if (position.x > 0f)
		{
			position.x -= returnStep;
		}
		else
		{
			position.x += returnStep;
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
