// Registers every scene builder and the asset table, as the player's build settings and Resources folder would.
using UnityEngine;

public static class Host
{
	public static void Register()
	{
		Engine.Reset();
		Assets.Register();
		Engine.RegisterScene("Menu", MenuScene.Build);
		Engine.RegisterScene("Garage", GarageScene.Build);
		Engine.RegisterScene("FreeFlight", CityScene.Build);
		OlderScenes.Register();
		HeliScene.Register();
		ToolScenes.Register();
	}

	/// <summary>A blank placeholder texture filed under a Resources path.</summary>
	public static Texture2D Tex(string path)
	{
		var t = new Texture2D(4, 4) { name = path };
		Engine.AddResource(path, t);
		return t;
	}

	public static Sprite Spr(string path)
	{
		var s = Sprite.Create(new Texture2D(4, 4) { name = path }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = path;
		Engine.AddResource(path, s);
		return s;
	}

	/// <summary>A child object under a parent, with the given components.</summary>
	public static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}
}
