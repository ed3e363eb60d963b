/*
 * Acts as a two-axis pad with a visible knob. The tracked finger's offset from the inset centre is
 * divided by the inset's half width and half height and clamped per axis into position. Meanwhile
 * the child GUITexture named MobilePad follows the finger, held within a circle or within the
 * inset. StartMe(sizePad) must run before UpdateMe, and it sizes the knob.
 */
using UnityEngine;

public class GuiPadXY : MonoBehaviour
{
	private GUITexture myGui;

	private Vector2 guiCenter;

	public Vector2 position;

	private Vector2 targetPosition;

	public Rect touchZone;

	public int status;

	private bool isActive;

	private GUITexture guiMobilePad;

	private GUITexture guiMobileTige;

	private float mobilePadWidth;

	private float mobilePadWidthDIV2;

	private float mobilePadYcenter;

	private float mobilePadXcenter;

	private Rect MobilePadRect;

	private float touchZoneHDiv2;

	private float touchZoneWDiv2;

	private Vector2 cercleMobilePad;

	private float cercleMobilePadRayon;

	private int lastFingerId = -1;

	public bool isCircle = true;

	public void StartMe(float sizePad)
	{
		isActive = true;
		position = Vector2.zero;
		targetPosition = Vector2.zero;
		myGui = (GUITexture)GetComponent(typeof(GUITexture));
		touchZone = myGui.pixelInset;
		touchZoneWDiv2 = touchZone.width * 0.5f;
		touchZoneHDiv2 = touchZone.height * 0.5f;
		guiCenter = new Vector2(touchZone.x + touchZoneWDiv2, touchZone.y + touchZoneHDiv2);
		guiMobilePad = (GUITexture)transform.Find("MobilePad").GetComponent(typeof(GUITexture));
		cercleMobilePad = default(Vector2);
		// The knob is square, a quarter of sizePad on each side; the circle radius is half the
		// inset height even when the inset is wider.
		mobilePadWidth = sizePad / 4f;
		mobilePadWidthDIV2 = mobilePadWidth / 2f;
		cercleMobilePadRayon = touchZoneHDiv2;
		mobilePadYcenter = guiCenter.y - mobilePadWidthDIV2;
		mobilePadXcenter = guiCenter.x - mobilePadWidthDIV2;
		// The resting knob's corner is the centre minus half the knob width.
		MobilePadRect = new Rect(mobilePadXcenter, mobilePadYcenter, mobilePadWidth, mobilePadWidth);
		guiMobilePad.pixelInset = MobilePadRect;
	}

	public void ResetPad()
	{
		lastFingerId = -1;
		status = 0;
		position = Vector2.zero;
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
			MobilePadUpdate(touch.position.y, touch.position.x);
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
				MobilePadUpdate(touch.position.y, touch.position.x);
			}
			else
			{
				status = 5;
				// On release the knob is recentred, but position below is still computed from the
				// release point until ResetPad clears it.
				MobilePadRect.y = mobilePadYcenter;
				MobilePadRect.x = mobilePadXcenter;
				guiMobilePad.pixelInset = MobilePadRect;
			}
		}
		// Each axis is clamped separately, so position is bounded by a square; a corner touch
		// gives (1, 1) even in circle mode.
		targetPosition.x = Mathf.Clamp((touch.position.x - guiCenter.x) / touchZoneWDiv2, -1f, 1f);
		targetPosition.y = Mathf.Clamp((touch.position.y - guiCenter.y) / touchZoneHDiv2, -1f, 1f);
		position.x = targetPosition.x;
		position.y = targetPosition.y;
	}

	public void setActive(bool b)
	{
		isActive = b;
		if (!b)
		{
			ResetPad();
		}
	}

	private void MobilePadUpdate(float posY, float posX)
	{
		cercleMobilePad.x = posX - guiCenter.x;
		cercleMobilePad.y = posY - guiCenter.y;
		if (isCircle)
		{
			// Beyond the radius, the offset is scaled down to it: with radius 100, an offset of
			// (300, 400), which has length 500, becomes (60, 80).
			if (cercleMobilePad.sqrMagnitude > cercleMobilePadRayon * cercleMobilePadRayon)
			{
				cercleMobilePad = cercleMobilePad.normalized * cercleMobilePadRayon;
				// The resting corner plus the offset equals the finger point minus half the knob,
				// which matches the inside case at the rim.
				MobilePadRect.x = mobilePadXcenter + cercleMobilePad.x;
				MobilePadRect.y = mobilePadYcenter + cercleMobilePad.y;
			}
			else
			{
				MobilePadRect.y = posY - mobilePadWidthDIV2;
				MobilePadRect.x = posX - mobilePadWidthDIV2;
			}
		}
		else
		{
			// Square mode clamps the finger to the inset bounds before placing the knob.
			posY = Mathf.Clamp(posY, guiCenter.y - touchZoneHDiv2, guiCenter.y + touchZoneHDiv2);
			posX = Mathf.Clamp(posX, guiCenter.x - touchZoneWDiv2, guiCenter.x + touchZoneWDiv2);
			MobilePadRect.y = posY - mobilePadWidthDIV2;
			MobilePadRect.x = posX - mobilePadWidthDIV2;
		}
		guiMobilePad.pixelInset = MobilePadRect;
	}
}
