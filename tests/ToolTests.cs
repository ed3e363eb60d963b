// L8–L9: the map tool, credits, debug return, texture and water animation, terrain layers, waypoints, ads.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

public class ToolTests
{
	[Fact]
	public void GenerateMap_WritesMinimapWithACrossPerMissionStart_ClippedAtTheEdges()
	{
		// Each run gets a fresh temp folder. UNITY_DATA_PATH points at its Data subfolder, and the
		// minimap is expected one level up, beside that subfolder.
		var dir = Path.Combine(Path.GetTempPath(), "policecar-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Directory.CreateDirectory(Path.Combine(dir, "Data")).FullName);
		try
		{
			Harness.Start("Tools");
			Engine.ClickGui("Generate Map");
			Engine.Frame();
			// A 2x2 placeholder; LoadImage replaces its size and pixels with those of the PNG.
			var map = new Texture2D(2, 2);
			Assert.True(map.LoadImage(File.ReadAllBytes(Path.Combine(dir, "Minimap.png"))));
			Assert.Equal(512, map.width);
			// (0,0) -> (256,256); (850,-425) -> (384,192); (-1700,1693) -> (0,511), the corner.
			foreach (var p in new[] { "256 256", "255 256", "257 256", "256 255", "256 257", "384 192", "383 192", "384 193", "0 511", "1 511", "0 510" })
			{
				// Each start is marked as a red plus: its own pixel and its four neighbours, at
				// one pixel per 850/128 ≈ 6.64 world units. At the corner, only the neighbours
				// inside the image are checked.
				var xy = p.Split(' ').Select(int.Parse).ToArray();
				Assert.Equal(Color.red, map.GetPixel(xy[0], xy[1]));
			}
			// A diagonal neighbour stays clear, so the mark is a plus rather than a square.
			// Corners with no start stay empty.
			Assert.Equal(Color.clear, map.GetPixel(257, 257));
			Assert.Equal(Color.clear, map.GetPixel(511, 511));
			Assert.Equal(Color.clear, map.GetPixel(0, 0));
		}
		finally { Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null); }
	}

	[Fact]
	public void Credits_AreDrawn_AndTheDebugBackButtonReturnsToTheMenu()
	{
		Harness.Start("Tools");
		var drawn = Engine.DrawnLastFrame();
		Assert.Contains(drawn, l => l.StartsWith("Label \"Car RC\" style=CreditTitre"));
		Assert.Contains(drawn, l => l.StartsWith("Label \"Thank you for playing\" style=CreditTitre"));
		// The Button found in the scene is the debug back button; one frame after the click, the
		// Menu scene is loaded.
		Harness.Find<Button>().onClick.Invoke();
		Engine.Frame();
		Assert.Equal("Menu", Engine.SceneName);
	}

	[Fact]
	public void Animators_WrapAndSkipFrames_AndWaterRepeatsItsOffsets()
	{
		Harness.Start("Effects");
		var lake = Harness.Find<TextureAnimatorLac>();
		lake.Speed = new Vector2(5, 0);
		Engine.Frames(90);
		// 91 updates: the road (0.7/s) passed 1 at the 86th and restarted at 0.
		Assert.Equal(5 * 0.7f / 60, Offset<TextureAnimator>().x, 4);
		// The cascade (0.5/s, frameSkip 3) moved on 30 of them, one frame's worth each.
		Assert.Equal(0.25f, Offset<TextureAnimatorCascade>().y, 4);
		// The lake's phase (5/s from the 2nd update) passed 2 pi at the 77th and restarted; y, at speed 0, stays at its amplitude.
		Assert.Equal(14 * 5f / 60, lake.curCount.x, 4);
		Assert.Equal(Mathf.Cos(14 * 5f / 60) * 0.1f, Offset<TextureAnimatorLac>().x, 4);
		Assert.Equal(0.05f, Offset<TextureAnimatorLac>().y, 4);
		// Water: WaveSpeed (19, 9, -16, -7) * 0.063 * time / 20, negatives wrapped into 0..1.
		var wave = Harness.Find<WaterBasic>().GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset");
		float k = 0.063f * Time.time / 20;
		Assert.Equal(19 * k, wave.x, 4);
		Assert.Equal(1 - 16 * k, wave.z, 4);
		Assert.Equal(1 - 7 * k, wave.w, 4);
	}

	static Vector2 Offset<T>() where T : Component
	{
		// renderer.material is the object's own material instance in Unity, unlike the
		// sharedMaterial read for the water.
		return Harness.Find<T>().GetComponent<Renderer>().material.mainTextureOffset;
	}

	[Fact]
	public void TerrainTexture_ReportsTheFirstLayerOverHalf()
	{
		Harness.Start("Effects");
		// Created directly rather than found in the scene. The points expect layer 0 at both
		// western points, layer 2 near the centre and layer 1 in the north-east.
		var terrain = new TerrainTexture();
		Assert.Equal(0, terrain.GetTextureID(new Vector3(-400, 0, 300)));
		Assert.Equal(0, terrain.GetTextureID(new Vector3(-100, 0, -300)));
		Assert.Equal(2, terrain.GetTextureID(new Vector3(100, 0, 0)));
		Assert.Equal(1, terrain.GetTextureID(new Vector3(400, 0, 490)));
	}

	[Fact]
	public void Waypoints_ClosestAheadInTheNearestZone_NextNeverBehind_AndGizmosDraw()
	{
		Harness.Start("Effects");
		var all = GameObject.Find("ArrestAllContainers").GetComponent<AITargetAllContainer>();
		var car = new GameObject("Car").transform;
		car.position = new Vector3(380, 0, -60);
		// Zone 1's corner at (350,-50) is nearer but 72 degrees off the heading: (350,50) is taken.
		var close = all.GetCloseCheckpoint(car);
		Assert.Equal(new Vector3(350, 0, 50), close.position);
		// From (360,50) facing -x, the next checkpoint after (350,50) is its neighbour (350,-50).
		// Ten calls return the same one, so the answer does not drift across repeated calls.
		car.position = new Vector3(360, 0, 50);
		car.rotation = Quaternion.Euler(0, -90, 0);
		for (int i = 0; i < 10; i++)
			Assert.Equal(new Vector3(350, 0, -50), all.GetNextCheckpoint(close, car).position);

		Engine.DrawGizmos(true);
		// The wire cube's From and To carry its centre (400,0,0) and size (200,150,200). The
		// checkpoint link is drawn one unit above the ground.
		Assert.Contains(Engine.GizmoDraws, g => g.Kind == "WireCube" && g.From == new Vector3(400, 0, 0) && g.To == new Vector3(200, 150, 200));
		Assert.Contains(Engine.GizmoDraws, g => g.Kind == "Line" && g.From == new Vector3(350, 1, 50) && g.To == new Vector3(349, 1, -50));
		Assert.Equal(16, Engine.GizmoDraws.Count(g => g.Kind == "Sphere"));
	}

	[Fact]
	public void Admob_CallsThePluginOnAndroidOnly_AndNoAdsStopsItsShows()
	{
		// Cleared before each scene starts, so only that scene's plugin calls are compared.
		Engine.AndroidCalls.Clear();
		Harness.Start("Effects", "android");
		var admob = Harness.Find<AdmobController>();
		admob.showInterstitial();
		// After 1.1 s, the shown interstitial is followed by a loadInterstitial call.
		Harness.Seconds(1.1f);
		// With NOADS on, showAd and showInterstitial make no plugin call, while hideAd still does.
		// The flag is reset before the check so it does not carry into later code.
		Config.NOADS = true;
		admob.showAd();
		admob.showInterstitial();
		admob.hideAd();
		Config.NOADS = false;
		Assert.Equal(new[] { "<init>", "initBanner", "initInterstitial", "showInterstitial", "loadInterstitial", "hideAd" }, Engine.AndroidCalls.Select(c => c.Method));

		Engine.AndroidCalls.Clear();
		Harness.Start("Effects");
		// Off Android with DEBUG on, showAd reaches no plugin and only logs showAdmob.
		Config.DEBUG = true;
		Harness.Find<AdmobController>().showAd();
		Assert.Empty(Engine.AndroidCalls);
		Assert.Contains("showAdmob", Engine.TakeLog());
	}
}
