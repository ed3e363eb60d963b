/*
 * Acts as a vertical throttle lever. A touch beginning in a zone that extends below the GUITexture
 * sets a target from 0 to 1 above a zero line; position.y follows that target smoothly, and a
 * child GUITexture named MobilePad is moved as the knob. ThrottleCmdSet and ThrottleCmdSwitch let
 * other code set the value and swap the background texture.
 */
using UnityEngine;

public class GuiPadThrotle : MonoBehaviour
{
	private GUITexture myGui;

	public Vector2 position;

	private Vector2 targetPosition;

	public int status;

	private bool isActive;

	private GUITexture guiMobilePad;

	public Texture2D PadGround;

	public Texture2D PadFly;

	private float mobilePadHeight;

	private float mobilePadHeightDIV2;

	private float mobilePadYcenter;

	private Rect MobilePadRect;

	private float PositionY0;

	private float SizeYTop;

	private float SizeYBot;

	private Rect VirtualTouchRect;

	private int lastFingerId = -1;

	public void StartMe()
	{
		myGui = (GUITexture)GetComponent(typeof(GUITexture));
		// This extends the inset downward by 20% of its height; with inset y 100 and height 500,
		// the zone spans y 0 to 600.
		VirtualTouchRect = new Rect(myGui.pixelInset.x, myGui.pixelInset.y - myGui.pixelInset.height * 0.2f, myGui.pixelInset.width, myGui.pixelInset.height + myGui.pixelInset.height * 0.2f);
		SizeYTop = myGui.pixelInset.height * 0.8f;
		SizeYBot = myGui.pixelInset.height - SizeYTop;
		// The zero line sits 20% up the inset: the example gives SizeYTop 400, SizeYBot 100 and
		// PositionY0 200.
		PositionY0 = myGui.pixelInset.y + SizeYBot;
		isActive = true;
		position = Vector2.zero;
		targetPosition = Vector2.zero;
		guiMobilePad = (GUITexture)transform.Find("MobilePad").GetComponent(typeof(GUITexture));
		// The knob is 8.6% of the inset height (43 in the example) and is offset by half so it is
		// centred on its line.
		mobilePadHeight = myGui.pixelInset.height * 0.086f;
		mobilePadHeightDIV2 = mobilePadHeight / 2f;
		mobilePadYcenter = PositionY0 - mobilePadHeightDIV2;
		MobilePadRect = new Rect(myGui.pixelInset.x, mobilePadYcenter, myGui.pixelInset.width, mobilePadHeight);
		guiMobilePad.pixelInset = MobilePadRect;
	}

	public void ResetPad()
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
		if (touch.phase == TouchPhase.Began && VirtualTouchRect.Contains(touch.position))
		{
			status = 1;
			lastFingerId = touch.fingerId;
			// The knob is placed from position.y before this event's smoothing, so it shows the
			// previous value.
			MobilePadUpdate(position.y);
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
				MobilePadUpdate(position.y);
			}
			else
			{
				status = 5;
			}
		}
		// Touches below the zero line leave the target unchanged; above it, y 400 in the example
		// gives (400 - 200) / 400 = 0.5, capped at 1.
		if (touch.position.y >= PositionY0)
		{
			targetPosition.y = Mathf.Clamp01((touch.position.y - PositionY0) / SizeYTop);
		}
		// Smoothing runs for every tracked event, and ResetPad leaves position alone, so the lever
		// holds its value after release.
		position.y = Utils.SmoothFollow(position.y, targetPosition.y, Time.deltaTime * 3f);
	}

	public void setActive(bool b)
	{
		isActive = b;
		if (!b)
		{
			ResetPad();
		}
	}

	private void MobilePadUpdate(float posY)
	{
		if (posY >= 0f)
		{
			MobilePadRect.y = PositionY0 + posY * SizeYTop - mobilePadHeightDIV2;
		}
		else
		{
			// Negative values park the knob mid-strip below the zero line; in the example, 200 -
			// 50 - 21.5 = 128.5.
			MobilePadRect.y = PositionY0 - SizeYBot / 2f - mobilePadHeightDIV2;
		}
		guiMobilePad.pixelInset = MobilePadRect;
	}

	public void ThrottleCmdSwitch(bool ground)
	{
		if (ground)
		{
			myGui.texture = PadGround;
		}
		else
		{
			myGui.texture = PadFly;
		}
	}

	public void ThrottleCmdSet(float y)
	{
		// targetPosition is unchanged, so the next tracked event smooths back toward the earlier
		// target unless the touch is above the line.
		position.y = y;
		MobilePadUpdate(y);
	}
}
