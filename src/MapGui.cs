/*
 * Draws a map overlay while shown, as a square of 90% of the shorter screen side, with the
 * player's mark placed on it and turned to the car's heading.
 */
using UnityEngine;

public class MapGui : MonoBehaviour
{
	public bool isActive = true;
	public Texture MapTexture;
	// the car's mark, on a map of WorldSize units centred on the origin (as GenerateMap draws it)
	public Texture PlayerMark;
	public float WorldSize = 3400f;
	private bool isShown;

	public void StartMe()
	{
		isShown = false;
		isActive = true;
	}

	public void wholemapShow()
	{
		if (!isActive)
			return;
		isShown = true;
	}

	public void wholemapHide()
	{
		isShown = false;
	}

	void OnGUI()
	{
		if (!isShown)
			return;
		GUI.depth = 0;
		float size = Mathf.Min(Screen.width, Screen.height) * 0.9f;
		Rect r = new Rect((Screen.width - size) / 2f, (Screen.height - size) / 2f, size, size);
		if (MapTexture != null)
			GUI.DrawTexture(r, MapTexture);
		else
			GUI.Label(r, "MAP");
		if (Config.MyPlayer == null || PlayerMark == null)
			return;
		Transform car = Config.MyPlayer.transform;
		// World x maps left to right and world z bottom to top, with the origin at the centre.
		// With WorldSize 3400, x = 850 lands three quarters of the way across.
		Vector2 p = new Vector2(r.x + (0.5f + car.position.x / WorldSize) * r.width, r.y + (0.5f - car.position.z / WorldSize) * r.height);
		GUIUtility.RotateAroundPivot(car.eulerAngles.y, p);
		GUI.DrawTexture(new Rect(p.x - 12f, p.y - 12f, 24f, 24f), PlayerMark);
		// Resets the rotation so that later GUI drawing is not turned.
		GUI.matrix = Matrix4x4.identity;
	}
}
