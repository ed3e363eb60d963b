// Builds the police missions of the FreeFlight scene as the scene holds them: "Missions" (ManageMission), the
// PoliceCity object with one call of each kind, the 911 canvas (ACCEPT and REFUSE joined to PoliceCity), the traffic on its "ArrestAllContainers" waypoint
// loop, and the mission prefabs (GoA, Arrest, Checkpoint, ReachSpeed, Escort), each with its UI.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class CityMissions
{
	public static void Build()
	{
		// The three helper prefabs are registered only when Resources.Load("Fade") returns null.
		// Otherwise the whole block is skipped, so Fade alone stands as the check for LoadingAds
		// and Achievement too.
		if (Resources.Load("Fade") == null)
		{
			Engine.Prefab("Fade", () => new GameObject("Fade", typeof(Animation), typeof(AutoDestroy)));
			Engine.Prefab("LoadingAds", () => new GameObject("LoadingAds", typeof(Animation), typeof(AutoDestroy)));
			Engine.Prefab("Achievement", () =>
			{
				var a = Canvas(null, "Achievement");
				a.AddComponent<AutoDestroy>().isAchievement = true;
				Host.Child(a, "txtAchievement", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "ACHIEVEMENT UNLOCKED";
				return a;
			});
		}
		var mm = new GameObject("Missions", typeof(ManageMission)).GetComponent<ManageMission>();
		// Eleven rank sprites, 0 to 10. Each one comes from Resources first and falls back to
		// Host.Spr when nothing loads at that path.
		mm.Ranks = new Sprite[11];
		for (int i = 0; i < mm.Ranks.Length; i++)
			mm.Ranks[i] = Resources.Load<Sprite>("rank/" + i) ?? Host.Spr("rank/" + i);
		mm.RespawnPoint = At(mm.gameObject, "Respawn", -319f, 41f, -985f);
		// The order matters because the Call lines below pass prefab indices 0 to 4 in this same
		// order: GoA 0, Arrest 1, Checkpoint 2, ReachSpeed 3, Escort 4.
		mm.MissionPrefabs = new[] { GoA(), Arrest(), Checkpoint(), ReachSpeed(), Escort() };

		// a one-way loop of ten waypoints around the blocks east of the start
		var net = new GameObject("ArrestAllContainers", typeof(AITargetAllContainer));
		var box = Host.Child(net, "Container", typeof(AITargetContainer)).GetComponent<AITargetContainer>();
		// Center sits at (-150, -950), the middle of the loop's x range (-250 to -50) and z range
		// (-1100 to -800).
		box.Center = At(net, "Center", -150f, 41f, -950f, typeof(AITargetCenter));
		// Tracing the loop: points 0 to 3 climb x = -250 from z -1100 to -800, point 4 crosses at
		// x -150, points 5 to 8 come down x = -50, and point 9 returns along z -1100. Every step,
		// including 9 back to 0, is 100 long.
		float[] xs = { -250, -250, -250, -250, -150, -50, -50, -50, -50, -150 }, zs = { -1100, -1000, -900, -800, -800, -800, -900, -1000, -1100, -1100 };
		var wp = new AITargetOne[xs.Length];
		for (int i = 0; i < wp.Length; i++)
		{
			wp[i] = At(box.gameObject, "Waypoint" + i, xs[i], 41f, zs[i], typeof(AITargetOne)).GetComponent<AITargetOne>();
			box.waypoints.Add(wp[i].transform);
		}
		for (int i = 0; i < wp.Length; i++)
		{
			// Each waypoint links only to the next one. (i + 1) % Length sends 9 back to 0, which
			// closes the loop in one direction, and nbConnections stays 1 to match the one-entry
			// array.
			wp[i].allConnections = new[] { wp[(i + 1) % wp.Length] };
			wp[i].nbConnections = 1;
		}
		net.GetComponent<AITargetAllContainer>().AllContainers = new[] { box };

		var fts = new GameObject("TrafficSpawner", typeof(TSTrafficSpawner)).GetComponent<TSTrafficSpawner>();
		fts.trafficCars = new TSTrafficAI[4];
		for (int i = 0; i < fts.trafficCars.Length; i++)
			fts.trafficCars[i] = TrafficCar(fts.gameObject, i, wp[i * 2 + 1].transform, wp[i * 2 + 2].transform);

		var pc = new GameObject("PoliceCity", typeof(PoliceCity)).GetComponent<PoliceCity>();
		pc.InstructionBegin = Audio(pc.gameObject, "InstructionBegin");
		pc.InstructionEnd = Audio(pc.gameObject, "InstructionEnd");
		// These are the same five ids that the Call lines below give their missions.
		pc.MissionOrderID = new[] { 1, 2, 3, 4, 5 };
		pc.ArrestCause = new[] { "Speeding", "Stolen car", "Drunk driving" };
		// One beacon material per arrest cause, so the two arrays always have the same length.
		pc.matArrestBeacon = new Material[pc.ArrestCause.Length];
		for (int i = 0; i < pc.ArrestCause.Length; i++)
			pc.matArrestBeacon[i] = new Material(Shader.Find("Mobile/Diffuse")) { name = "ArrestBeacon" + i };
		pc.myFTS = fts;
		pc.myArrestBeacon = new GameObject("ArrestBeacon", typeof(ArrestBeacon), typeof(MeshRenderer)).GetComponent<ArrestBeacon>();
		// The shared beacon is built switched off.
		pc.myArrestBeacon.gameObject.SetActive(false);
		pc.myMissionUI = Canvas911(pc);
		// After the type come the prefab index, coins, Timeleft, then x and z at road height 41.
		// For example, mission 4 is placed at (-600, 41, -1300) with 400 coins and Timeleft 30,
		// while the Arrest call gives 0 coins and an empty message.
		Call(pc, 1, Config.MissionType.GoA, 0, 500, 0f, -150f, -985f, "ROBBERY IN PROGRESS", "Reach the bank",
			"The bank is being robbed.\nGet there before the robbers flee!");
		Call(pc, 2, Config.MissionType.Arrested, 1, 0, 90f, -319f, -985f, "SUSPECT ON THE ROAD", "Arrest the marked car", "");
		Call(pc, 3, Config.MissionType.Checkpoint, 2, 600, 0f, -319f, -1300f, "DRIVING EXAM", "Go through the rings",
			"Show your driving skills:\ngo through the rings and avoid the cones.");
		Call(pc, 4, Config.MissionType.ReachSpeed, 3, 400, 30f, -600f, -1300f, "RADAR TEST", "Reach 250 km/h",
			"The new speed camera needs a test:\nreach 250 km/h.");
		Call(pc, 5, Config.MissionType.Escort, 4, 700, 0f, -500f, -1100f, "VIP ESCORT", "Stay close to the car",
			"Escort the mayor's car\nto the city hall.");
	}

	static void Call(PoliceCity pc, int id, Config.MissionType type, int prefab, int coin, float time, float x, float z, string title, string goal, string msg)
	{
		// One child per call, named after the mission type. Each call in Build uses a different
		// MissionType, so every kind object gets a different name and holds a single mission.
		var kind = Host.Child(pc.gameObject, type.ToString(), typeof(OneTypeMission));
		// Every kind gets the same Frequence of 20.
		kind.GetComponent<OneTypeMission>().Frequence = 20;
		var m = At(kind, "Mission" + id, x, 41f, z, typeof(OneRMission)).GetComponent<OneRMission>();
		m.ID = id;
		m.Type = type;
		m.PrefabID = prefab;
		m.DefaultCoin = coin;
		m.Timeleft = time;
		m.Titre911 = title;
		m.DefaultObjectif = goal;
		m.Message911 = msg;
	}

	static CanvasMission Canvas911(PoliceCity pc)
	{
		var c = Canvas(null, "CanvasMission").AddComponent<CanvasMission>();
		c.FreeFlight = Host.Child(c.gameObject, "FreeFlight", typeof(RectTransform));
		c.Instruction = Host.Child(c.gameObject, "Instruction", typeof(RectTransform));
		Fill(c, c.FreeFlight, "TotalCoin");
		// Fill looks each name up as a public field of CanvasMission, so Progress, btAccept and
		// btRefuse must be set here before the next lines read them. ProgresseBar then goes under
		// Progress, and txtAccept goes under btAccept.
		Fill(c, c.Instruction, "call911Title call911Explication call911AnalyseData call911CashPrice Progress btAccept btRefuse audioTypeWriter");
		Fill(c, c.Progress, "ProgresseBar");
		Fill(c, c.btAccept, "txtAccept");
		// ACCEPT and REFUSE each get a new Button whose click calls straight into PoliceCity.
		c.btAccept.AddComponent<Button>().onClick.AddListener(pc.OnClickAcceptMission);
		c.btRefuse.AddComponent<Button>().onClick.AddListener(pc.OnClickRefuseMission);
		Host.Child(c.btRefuse, "txtRefuse", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "REFUSE";
		return c;
	}

	static TSTrafficAI TrafficCar(GameObject spawner, int i, Transform from, Transform to)
	{
		var go = Host.Child(spawner, "TrafficCar" + i, typeof(Rigidbody), typeof(BoxCollider), typeof(TSSimpleCar), typeof(ArrestAiController), typeof(TSTrafficAI));
		go.transform.position = from.position;
		// Points the car along the loop, from its start waypoint toward the next one.
		go.transform.rotation = Quaternion.LookRotation(to.position - from.position);
		go.GetComponent<Rigidbody>().useGravity = false;
		var b = go.GetComponent<BoxCollider>();
		b.center = new Vector3(0f, 0.7f, 0f);
		b.size = new Vector3(1.8f, 1.4f, 4.2f);
		var car = go.GetComponent<TSSimpleCar>();
		// Both wheels are made at zero and then placed on the same front axle as the Car prefabs
		// in Assets, at x ±0.8, y 0.35, z 1.3.
		car.FrontWheels = new[] { At(go, "WheelFL", 0f, 0f, 0f), At(go, "WheelFR", 0f, 0f, 0f) };
		car.FrontWheels[0].localPosition = new Vector3(-0.8f, 0.35f, 1.3f);
		car.FrontWheels[1].localPosition = new Vector3(0.8f, 0.35f, 1.3f);
		car.ArrestBeacon = Host.Child(go, "Beacon", typeof(MeshRenderer));
		car.ArrestBeacon.transform.localPosition = new Vector3(0f, 2f, 0f);
		car.ArrestBeaconRenderer = car.ArrestBeacon.GetComponent<MeshRenderer>();
		// Every traffic car starts with its beacon hidden and its ArrestAiController disabled.
		car.ArrestBeacon.SetActive(false);
		go.GetComponent<ArrestAiController>().enabled = false;
		return go.GetComponent<TSTrafficAI>();
	}

	// the mission prefabs: saved inactive, so that ManageMission names a copy "Mission" before it wakes
	static GameObject Prefab(Type script, Func<GameObject, string> build)
	{
		// The name passed is null. What comes back is returned to Build, which keeps it in
		// MissionPrefabs.
		return Engine.Prefab(null, () =>
		{
			var go = new GameObject(script.Name);
			var m = go.AddComponent(script);
			// The canvas is named after the script plus UI, and each build lambda finds it with
			// transform.Find. This works because build(go) is evaluated as Fill's argument after
			// the canvas exists; Fill then makes one child per field name that build returns.
			var ui = Canvas(go, script.Name + "UI");
			Fill(m, ui, build(go));
			go.SetActive(false);
			return go;
		});
	}

	static GameObject GoA()
	{
		return Prefab(typeof(GoAMain), go =>
		{
			go.AddComponent<EndMission>();
			// The GoA root itself carries a 40 by 40 trigger box.
			Trigger(go, 40f, 40f);
			var m = go.GetComponent<GoAMain>();
			m.Beacon = Host.Child(go, "Beacon").transform;
			m.audioAlarm = Audio(go, "Alarm");
			m.GoaUI = go.transform.Find("GoAMainUI").gameObject;
			return "GoaDistance GoaTimeleft GoaObjectif GoaRadar";
		});
	}

	static GameObject Arrest()
	{
		return Prefab(typeof(ArrestationMain), go =>
		{
			go.GetComponent<ArrestationMain>().MissionUI = go.transform.Find("ArrestationMainUI").gameObject;
			return "ArrestTimeleft ArrestObjectif ArrestProfile ArrestRadar ArrestProgress";
		});
	}

	static GameObject Checkpoint()
	{
		return Prefab(typeof(CheckMain), go =>
		{
			go.AddComponent<AudioSource>();
			var m = go.GetComponent<CheckMain>();
			m.CheckpointUI = go.transform.Find("CheckMainUI").gameObject;
			m.audioStar = Audio(go, "StarSound");
			m.MessageEnd = "Stop in the parking";
			m.SpawnStart = At(go, "SpawnStart", 0f, 0f, 0f);
			m.SpawnEnd = At(go, "SpawnEnd", 0f, 0f, 175f);
			// The rings are built backwards, from 3 down to 1, so each ring links to the one made
			// before it. Check3 takes whatever firstCheck held first, Check2 links to Check3, and
			// Check1 links to Check2. firstCheck ends at Check1, 40 units along z.
			for (int i = 3; i >= 1; i--)
			{
				var ring = Mark(go, "Check" + i, 0f, 40f * i, 8f, 1f, typeof(CheckWarn)).GetComponent<CheckWarn>();
				ring.nextCheck = m.firstCheck;
				m.firstCheck = ring;
			}
			Mark(go, "Star1", 0f, 60f, 2f, 2f, typeof(CheckStar));
			Mark(go, "Star2", 0f, 100f, 2f, 2f, typeof(CheckStar));
			for (int i = 0; i < 8; i++)
				Mark(go, "Cone" + i, i % 2 == 0 ? -5f : 5f, 20f * (i / 2 + 1), 1f, 1f, typeof(ConeTouched));
			// Each grass strip is 12 wide and centred at z 80 with a depth of 170, so it runs from
			// z -5 to 165 along one side of the course.
			Mark(go, "GrassL", -14f, 80f, 12f, 170f, typeof(GrassTouched));
			Mark(go, "GrassR", 14f, 80f, 12f, 170f, typeof(GrassTouched));
			// The end zone at z 160 carries both Clignote and EndMission, and its Clignote is what
			// myEndWarn keeps.
			m.myEndWarn = Mark(go, "End", 0f, 160f, 8f, 8f, typeof(Clignote), typeof(EndMission)).GetComponent<Clignote>();
			return "CheckRadar CheckObjectif";
		});
	}

	static GameObject ReachSpeed()
	{
		return Prefab(typeof(ReachSpeed), go =>
		{
			go.AddComponent<AudioSource>();
			var m = go.GetComponent<ReachSpeed>();
			m.ReachSpeedUI = go.transform.Find("ReachSpeedUI").gameObject;
			m.SpawnStart = At(go, "SpawnStart", 0f, 0f, 0f);
			// kmh250 goes under the ReachSpeedUI canvas found above, and it starts hidden.
			m.kmh250 = Host.Child(m.ReachSpeedUI, "kmh250", typeof(RectTransform), typeof(Text));
			m.kmh250.GetComponent<Text>().text = "250 km/h !";
			m.kmh250.SetActive(false);
			return "SpeedObjectif SpeedTimeleft SpeedSpeed SpeedClampIndicateur SpeedIndicateur";
		});
	}

	static GameObject Escort()
	{
		return Prefab(typeof(FollowCar), go =>
		{
			var m = go.GetComponent<FollowCar>();
			m.EscortUI = go.transform.Find("FollowCarUI").gameObject;
			m.SpawnStart = At(go, "SpawnStart", 0f, 0f, 0f);
			// The escort car is kinematic, on layer 11, and gets a body box of the same size as
			// the traffic cars.
			var car = At(go, "EscortCar", 0f, 0f, 20f, typeof(Rigidbody), typeof(BoxCollider), typeof(AICarController)).gameObject;
			car.layer = 11;
			car.GetComponent<Rigidbody>().isKinematic = true;
			car.GetComponent<BoxCollider>().size = new Vector3(1.8f, 1.4f, 4.2f);
			m.aiCar = car.GetComponent<AICarController>();
			m.aiCar.MaxSpeed = 25f;
			// The two route points are placed relative to the mission root, at z 90 and then at
			// (30, 170).
			m.aiCar.Route = new[] { At(go, "Route1", 0f, 0f, 90f), At(go, "Route2", 30f, 0f, 170f) };
			return "EscortDistance EscortObjectif EscortClampIndicateur EscortIndicateur";
		});
	}

	// a visible trigger of the course
	static GameObject Mark(GameObject parent, string name, float x, float z, float sx, float sz, params Type[] scripts)
	{
		// The mark sits at height 0 relative to its parent, with its own material named after it.
		var go = At(parent, name, x, 0f, z, typeof(MeshRenderer)).gameObject;
		go.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Mobile/Diffuse")) { name = name };
		foreach (var s in scripts)
			go.AddComponent(s);
		Trigger(go, sx, sz);
		return go;
	}

	static void Trigger(GameObject go, float sx, float sz)
	{
		// The box is 3 high with its centre 1.5 up, so it spans from the object's base to 3 above
		// it. sx sets its width on x and sz its depth on z.
		var b = go.AddComponent<BoxCollider>();
		b.isTrigger = true;
		b.center = new Vector3(0f, 1.5f, 0f);
		b.size = new Vector3(sx, 3f, sz);
	}

	static Transform At(GameObject parent, string name, float x, float y, float z, params Type[] components)
	{
		var t = Host.Child(parent, name, components).transform;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	static AudioSource Audio(GameObject parent, string name)
	{
		var a = Host.Child(parent, name, typeof(AudioSource)).GetComponent<AudioSource>();
		// A one-second clip: 44100 mono samples at 44100 Hz.
		a.clip = AudioClip.Create(name, 44100, 1, 44100, false);
		a.playOnAwake = false;
		return a;
	}

	static GameObject Canvas(GameObject parent, string name)
	{
		return Host.Child(parent, name, typeof(RectTransform), typeof(Canvas));
	}

	// each named field of c: a child object named after it, with a component of the field's type
	static void Fill(Component c, GameObject parent, string names)
	{
		foreach (var n in names.Split(' '))
		{
			// Every name must be a public field of c's type. The string is split on single spaces,
			// so an empty name also reaches GetField.
			var f = c.GetType().GetField(n);
			var go = Host.Child(parent, n, typeof(RectTransform));
			// A GameObject field gets the child itself. Any other field type gets the child's
			// component of that type, added when the child lacks one.
			f.SetValue(c, f.FieldType == typeof(GameObject) ? go : (object)(go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType)));
		}
	}
}
