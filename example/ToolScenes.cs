// Builds the objects of this part of the game as its scene holds them.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public static class ToolScenes
{
	public static void Register()
	{
		Engine.RegisterScene("Tools", Tools);
		Engine.RegisterScene("Effects", Effects);
	}

	// The map tool with its mission starts, the credits, and the debug screen's back button.
	static void Tools()
	{
		var missions = new GameObject("Missions");
		foreach (var p in new[] { Vector3.zero, new Vector3(850, 0, -425), new Vector3(-1700, 0, 1693) })
			Host.Child(missions, "StartMission", typeof(StartMission)).transform.position = p;
		new GameObject("GenerateMap", typeof(GenerateMap));
		new GameObject("Credits", typeof(CreditText));
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var back = Host.Child(canvas, "Back", typeof(RectTransform), typeof(Image), typeof(Button), typeof(DebugLoadingTime));
		back.GetComponent<Button>().onClick.AddListener(back.GetComponent<DebugLoadingTime>().OnClick);
	}

	// Scrolling road, cascade, lake and water; a painted terrain; the arrest AI's waypoints; the ad plugin.
	static void Effects()
	{
		Mat<TextureAnimator>("Road").Speed = new Vector2(0.7f, 0);
		var c = Mat<TextureAnimatorCascade>("Cascade");
		c.Speed = new Vector2(0.5f, 0);
		c.frameSkip = 3;
		var l = Mat<TextureAnimatorLac>("Lake");
		l.Speed = new Vector2(1, 0.6f);
		l.Amplitude = new Vector2(0.1f, 0.05f);
		var w = Mat<WaterBasic>("Water").GetComponent<Renderer>().sharedMaterial;
		w.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
		w.SetFloat("_WaveScale", 0.063f);

		// Four bands along x: grass, a blend, mud over grass, road.
		var data = new TerrainData { size = new Vector3(1000, 600, 1000), alphamapResolution = 64 };
		float[][] mix = { new[] { 1f, 0, 0 }, new[] { .4f, .3f, .3f }, new[] { .4f, 0, .6f }, new[] { 0, 1f, 0 } };
		var maps = new float[64, 64, 3];
		for (int y = 0; y < 64; y++)
			for (int x = 0; x < 64; x++)
				for (int i = 0; i < 3; i++) maps[y, x, i] = mix[x / 16][i];
		data.SetAlphamaps(0, 0, maps);
		var terrain = new GameObject("Terrain", typeof(Terrain));
		terrain.GetComponent<Terrain>().terrainData = data;
		terrain.transform.position = new Vector3(-500, 0, -500);

		// Two zones, each a square loop of waypoints linked to the next and the previous one.
		var all = new GameObject("ArrestAllContainers", typeof(AITargetAllContainer)).GetComponent<AITargetAllContainer>();
		all.AllContainers = new AITargetContainer[2];
		for (int z = 0; z < 2; z++)
		{
			var zone = Host.Child(all.gameObject, "Zone" + z, typeof(AITargetContainer)).GetComponent<AITargetContainer>();
			zone.Center = Host.Child(zone.gameObject, "Center", typeof(AITargetCenter)).transform;
			zone.Center.position = new Vector3(400 * z, 0, 0);
			var pts = new AITargetOne[4];
			for (int i = 0; i < 4; i++)
			{
				pts[i] = Host.Child(zone.gameObject, "Waypoint" + i, typeof(AITargetOne)).GetComponent<AITargetOne>();
				pts[i].transform.position = zone.Center.position + new Vector3(i == 1 || i == 2 ? 50 : -50, 0, i < 2 ? -50 : 50);
				zone.waypoints.Add(pts[i].transform);
			}
			for (int i = 0; i < 4; i++) pts[i].allConnections = new[] { pts[(i + 1) % 4], pts[(i + 3) % 4] };
			all.AllContainers[z] = zone;
		}

		new GameObject("Admob", typeof(AdmobController));
		new GameObject("IASPerso", typeof(IASPerso));
	}

	static T Mat<T>(string name) where T : Component
	{
		var go = new GameObject(name, typeof(MeshRenderer), typeof(T));
		go.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name };
		return go.GetComponent<T>();
	}
}
