// Builds the FreeFlight scene (the city) as it holds its objects, and the player's car prefabs "car/Car1".."car/Car10".
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class CityScene
{
	public static void Build()
	{
		CarPrefabs();
		var start = new GameObject("StartUp").AddComponent<StartUp>();
		start.initCAR = true;
		start.FromInGame = true;
		Driving();
		Ground(41f);
		// road level is y 41; the lake rises over a car's roof, the ford only to its wheels
		var lake = Water("Lake", new Vector3(-319f, 30.5f, -900f), new Vector3(60f, 25f, 30f));
		// The tunnel box sits at (-21, 11, 0) from the lake's centre, which is world x -340 and y
		// 41.5. It spans y 39.5 to 43.5 and z -925 to -875, so it runs through the lake at road
		// height and rises above the water's top at 43.
		var tunnel = lake.GetComponentInChildren<WaterExcept>().gameObject.AddComponent<BoxCollider>();
		tunnel.isTrigger = true;
		tunnel.center = new Vector3(-21f, 11f, 0f);
		tunnel.size = new Vector3(8f, 4f, 50f);
		// Traced for a car resting on the road at y 41: the lake box spans y 18 to 43, covering
		// the roof sensor at 42.4 to 42.5. The ford box spans y 28.9 to 41.1, reaching the wheel
		// sensors at 41.0 to 41.2 but not the roof.
		Water("Ford", new Vector3(-319f, 35f, -950f), new Vector3(14f, 12.2f, 8f));
		CityMissions.Build();
	}

	// what the player's car looks up to drive: controls, HUD, camera, dialogs (their buttons joined to what they call),
	// frame-rate check
	public static void Driving()
	{
		var all = Host.Child(new GameObject("GuiControl", typeof(ManageGUI)), "AllControls");
		Pad(all, "LeftPad", typeof(GuiPadVertical), "img/padpedal");
		Pad(all, "RightPad", typeof(GuiPadHorizontale), "img/padleftright");
		Pad(all, "SteerPad", typeof(GuiSteerWheel), "img/steerwheel");
		// CenterPad and BreakButton get a GUITexture with no texture.
		Pad(all, "CenterPad", typeof(GuiPad), null);
		Pad(all, "BreakButton", typeof(GuiButton), null);
		var map = Host.Child(all, "MapButton", typeof(GuiButtonRect), typeof(MapGui)).GetComponent<MapGui>();
		map.MapTexture = Tex("img/minimap");
		map.PlayerMark = Tex("img/playermark");
		var tool = Host.Child(all, "ToolBoard", typeof(ToolBoard)).GetComponent<ToolBoard>();
		Fields(tool, null, "JaugeFuel JaugeFill SpeedTxt DistTxt missionNormal missionActive");
		Host.Child(all, "ToolSpeed", typeof(ToolSpeed));

		var cam = new GameObject("Main Camera", typeof(CameraMove), typeof(ControlSettings), typeof(Write));
		cam.tag = "MainCamera";
		// The camera starts 2.5 above the road and 7 behind the respawn point at (-319, 41, -985).
		cam.transform.position = new Vector3(-319f, 43.5f, -992f);
		var write = cam.GetComponent<Write>();
		Fields(write, null, "JaugeDamage JaugeArrest JaugeFill");
		// The canvas must exist before the next Fields call, which puts audioTypeWriter and
		// InstructionText under it.
		write.InstructionCanvas = new GameObject("InstructionCanvas", typeof(RectTransform), typeof(Canvas));
		Fields(write, write.InstructionCanvas, "audioTypeWriter InstructionText");

		var gm = new GameObject("GuiManager", typeof(ManageDialog));
		var d = gm.GetComponent<ManageDialog>();
		// Canvas and CanvasDrift come back as plain child objects, so their Canvas components are
		// added by hand. The panels on the next lines are then made under d.Canvas.
		Fields(d, gm, "Canvas CanvasDrift");
		d.Canvas.AddComponent<Canvas>();
		d.CanvasDrift.AddComponent<Canvas>();
		d.Canvas.AddComponent<UIActive>().myTool = tool;
		Fields(d, d.Canvas, "PauseUI WinUI LostUI LoadingMission PauseLowFpsUI MissionsUI");

		var pause = Host.Child(gm, "PauseBox", typeof(PauseGui)).GetComponent<PauseGui>();
		// Every control read by the listener lines below must be listed here first, because Fields
		// is what assigns those fields.
		Fields(pause, d.PauseUI, "textControl imgCtrlButton imgCtrlWheel imgCtrlGyro ctrlButton1 ctrlButton2 ctrlWheel1 ctrlWheel2 ctrlGyro1 ctrlGyro2 "
			+ "textQuality sliderQuality optLefthand btRetryingMission IASi6");
		// The toggle's bool and the slider's float are dropped, and the handlers are called with
		// no argument.
		pause.optLefthand.onValueChanged.AddListener(b => pause.onClickOptionLefthand());
		pause.sliderQuality.onValueChanged.AddListener(v => pause.onClick_Quality());
		On(pause.imgCtrlButton.gameObject, pause.onClick_ControlButton);
		On(pause.imgCtrlWheel.gameObject, pause.onClick_ControlWheel);
		On(pause.imgCtrlGyro.gameObject, pause.onClick_ControlGyro);
		On(pause.btRetryingMission, pause.onClick_RetryingMission);
		// Bt returns the button's object, so textRespawn is made as a child of btRespawn.
		Fields(pause, Bt(d.PauseUI, "btRespawn", pause.onClick_Retry), "textRespawn");
		Bt(d.PauseUI, "btResume", pause.onClick_Resume);
		Bt(d.PauseUI, "btGarage", pause.onClick_Garage);
		Bt(d.PauseUI, "btHome", pause.onClick_Home);

		var win = Host.Child(gm, "WinBox", typeof(WinGui)).GetComponent<WinGui>();
		Fields(win, d.WinUI, "audioWin audioStar audioCoins audioRankUpEffect txtType txtEarn imgYourRank animSameRank animNewRank animNewRankEffect "
			+ "imgNewRank goNextRank goCongrats totalCoins IASi6");
		Fields(win, win.goNextRank, "imgPreviousRank imgNextRank txtNextRank");
		win.AddCoinsObj = Engine.Prefab(null, () => new GameObject("AddCoins", typeof(RectTransform), typeof(Image), typeof(AutoDestroy)));
		// The lambda reads Config.myMissionManager on each click rather than when the scene is
		// built.
		Bt(d.WinUI, "btContinue", () => Config.myMissionManager.onClickEndMission());
		Bt(d.WinUI, "btRetry", win.OnClickRetryMission);

		var lost = Host.Child(gm, "LostBox", typeof(LostGui), typeof(AudioSource)).GetComponent<LostGui>();
		Fields(lost, d.LostUI, "textFailedExplication textLostPoint imgYourRank IASi6");
		Bt(d.LostUI, "btContinue", () => Config.myMissionManager.onClickEndMission());
		Bt(d.LostUI, "btRetry", lost.OnClickRetryMission);
		Bt(d.LostUI, "btHome", lost.onClick_Home);

		var load = Host.Child(gm, "LoadingBox", typeof(LoadingMissionGui)).GetComponent<LoadingMissionGui>();
		Fields(load, d.LoadingMission, "UILoadingMission UIRefuel");
		Fields(load, load.UILoadingMission, "NameMission Objective Message1 Message2 Reward Rank Loading BtLoading BtGo");
		Fields(load, load.UIRefuel, "KMtext Speedtext Startext foregroundProgress LoadingFUEL BtLoadingFUEL BtGoFUEL");
		On(load.BtGo, () => Config.myMissionManager.onClickGoMission());
		On(load.BtGoFUEL, () => Config.myMissionManager.onClickGoRefuel());
		// the waiting buttons take no tap
		load.BtLoading.GetComponent<Button>().interactable = false;
		load.BtLoadingFUEL.GetComponent<Button>().interactable = false;

		var missions = Host.Child(gm, "MissionsBox", typeof(MissionsGui)).GetComponent<MissionsGui>();
		Fields(missions, d.MissionsUI, "nextRank rankSelect rankEffect");
		// Eleven rank images, the same count as ManageMission.Ranks.
		missions.AllRank = new Image[11];
		for (int i = 0; i < missions.AllRank.Length; i++)
			missions.AllRank[i] = Host.Child(d.MissionsUI, "Rank" + i, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		Bt(d.MissionsUI, "btClose", () => missions.showMissions(false));

		var fps = new GameObject("Fps", typeof(Fps), typeof(ManageQuality)).GetComponent<Fps>();
		Host.Child(d.PauseLowFpsUI, "txtLowFps", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "The game runs slowly. Lower the quality?";
		Bt(d.PauseLowFpsUI, "btIncreasePerf", fps.onClick_FpsIncreasePerf);
		Bt(d.PauseLowFpsUI, "btNo", fps.onClick_FpsNo);
		// All seven panels start hidden, including d.Canvas, which holds the other six.
		foreach (var panel in new[] { d.Canvas, d.PauseUI, d.WinUI, d.LostUI, d.LoadingMission, d.PauseLowFpsUI, d.MissionsUI })
			panel.SetActive(false);
	}

	public static void CarPrefabs()
	{
		for (int i = 1; i <= 10; i++)
			Engine.Prefab("car/Car" + i, () =>
			{
				var car = new GameObject("Car" + i, typeof(Rigidbody), typeof(CarPhysics), typeof(GyroManage), typeof(InputClavier), typeof(InputTactil),
					typeof(InputGyro), typeof(Ombre), typeof(FlipHelper), typeof(PlayerMove), typeof(PlayerCar));
				// The body box is 1.4 high with its centre at 0.7, so its base lies at the car's
				// origin. The root stays Untagged.
				Box(car, "Untagged", 0f, 0.7f, new Vector3(1.9f, 1.4f, 4.4f));
				// the water's sensors: triggers, so that a bump is one contact of the body
				Box(Host.Child(car, "Roof"), "TopWater", 0f, 1.45f, new Vector3(1.6f, 0.1f, 2f)).isTrigger = true;
				// The wheel sensors sit at x ±0.85, run 4 long, and span from the base to 0.2 up.
				Box(Host.Child(car, "WheelsL"), "SlipWaterL", -0.85f, 0.1f, new Vector3(0.3f, 0.2f, 4f)).isTrigger = true;
				Box(Host.Child(car, "WheelsR"), "SlipWaterR", 0.85f, 0.1f, new Vector3(0.3f, 0.2f, 4f)).isTrigger = true;
				var gyro = car.GetComponent<GyroManage>();
				gyro.gyro1 = Host.Child(car, "Gyrophare1", typeof(Gyrophare)).GetComponent<Gyrophare>();
				gyro.gyro2 = Host.Child(car, "Gyrophare2", typeof(Gyrophare)).GetComponent<Gyrophare>();
				var siren = Host.Child(car, "Siren", typeof(AudioSource), typeof(Siren));
				// An 88200-sample clip at 44100 Hz loops every two seconds.
				siren.GetComponent<AudioSource>().clip = AudioClip.Create("siren", 88200, 1, 44100, false);
				siren.GetComponent<AudioSource>().loop = true;
				siren.GetComponent<AudioSource>().playOnAwake = false;
				gyro.audioSiren = siren.GetComponent<Siren>();
				// Both spray systems are built with emission off.
				car.GetComponent<Ombre>().SlipWater = new[] { Spray(car, "SprayL"), Spray(car, "SprayR") };
				return car;
			});
	}

	// the road: the car falls onto it, a righted car too
	public static void Ground(float y)
	{
		// The ground is a 10000 by 10000 box, 1 thick, centred at y - 0.5, so its top face lies
		// exactly at y; Ground(41) gives a road top at 41.
		var ground = new GameObject("Ground", typeof(BoxCollider));
		ground.GetComponent<BoxCollider>().size = new Vector3(10000f, 1f, 10000f);
		ground.transform.position = new Vector3(0f, y - 0.5f, 0f);
	}

	static BoxCollider Box(GameObject go, string tag, float x, float y, Vector3 size)
	{
		// Every box gets layer 8. The tag goes on the object that carries the collider, so each
		// sensor child has its own tag while the car root stays Untagged.
		go.layer = 8;
		go.tag = tag;
		var b = go.AddComponent<BoxCollider>();
		// x shifts the box sideways for the wheel sensors, and z is always 0.
		b.center = new Vector3(x, y, 0f);
		b.size = size;
		return b;
	}

	static ParticleSystem Spray(GameObject car, string name)
	{
		var ps = Host.Child(car, name, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		// emission is a module struct, but setting enabled on it changes the particle system
		// itself.
		var e = ps.emission;
		e.enabled = false;
		return ps;
	}

	static GameObject Water(string name, Vector3 pos, Vector3 size)
	{
		var w = new GameObject(name, typeof(BoxCollider), typeof(WaterTop));
		w.transform.position = pos;
		w.GetComponent<BoxCollider>().size = size;
		w.GetComponent<BoxCollider>().isTrigger = true;
		// Each body of water gets a Tunnel child with WaterExcept. Only the lake's tunnel receives
		// a collider, in Build.
		Host.Child(w, "Tunnel", typeof(WaterExcept));
		return w;
	}

	static void Pad(GameObject parent, string name, Type pad, string tex)
	{
		Host.Child(parent, name, typeof(GUITexture), pad).GetComponent<GUITexture>().texture = tex == null ? null : Tex(tex);
	}

	static Texture2D Tex(string name) { return new Texture2D(4, 4) { name = name }; }

	// each named field of c gets its art, or a child object of the field's type named after it
	static void Fields(Component c, GameObject parent, string names)
	{
		foreach (var n in names.Split(' '))
		{
			var f = c.GetType().GetField(n);
			var t = f.FieldType;
			if (t == typeof(Texture2D) || t == typeof(Sprite))
			{
				// Texture and Sprite fields get a 4 by 4 texture named after the field, and a
				// sprite uses it with a centred pivot. These fields get no child object.
				f.SetValue(c, t == typeof(Sprite) ? (object)Sprite.Create(Tex(n), new Rect(0, 0, 4, 4), Vector2.one * 0.5f) : Tex(n));
				continue;
			}
			var go = Host.Child(parent, n, typeof(RectTransform));
			if (n.StartsWith("anim")) go.AddComponent<Animator>();
			// The comparison ignores case, so BtGo and btRespawn both get a Button. The
			// interactable lines in Driving and On rely on this.
			if (n.StartsWith("bt", StringComparison.OrdinalIgnoreCase)) go.AddComponent<Button>();
			// IASi6 also gets a GUITexture and starts inactive.
			if (n == "IASi6")
			{
				go.AddComponent<GUITexture>();
				go.SetActive(false);
			}
			f.SetValue(c, t == typeof(GameObject) ? go : (object)(go.GetComponent(t) ?? go.AddComponent(t)));
		}
	}

	// a button under parent, joined to what it calls
	static GameObject Bt(GameObject parent, string name, UnityAction onClick)
	{
		return On(Host.Child(parent, name, typeof(RectTransform)), onClick);
	}

	static GameObject On(GameObject go, UnityAction onClick)
	{
		(go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(onClick);
		return go;
	}
}
