using UnityEngine;

public class MapGui : MonoBehaviour
{
	public bool isActive = true;
	public Texture MapTexture;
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
	}
}
