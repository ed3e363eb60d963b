// Builds the scenes of the older game's missions as they hold them: the city's driving set (CityScene.Driving),
// the player's car from "car/Car1" placed as "Player", "Missions" (ManageMission) and the "Mission" object of one
// kind. Nothing in src/ sets Config.currentMISSION, so each scene's setup holds that mission's data there.
using System;
using System.Linq;
using UnityEngine;

public static class OlderScenes
{
	public static void Register()
	{
		// Scene takes the mission type (also used as its Id), then star3, star2, opt1, opt2, and
		// finally the builder that fills the Mission object.
		Engine.RegisterScene("Parcours", () => Scene(22, 2, 1, 0, 0, Parcours));
		Engine.RegisterScene("Parking", () => Scene(25, 3, 2, 0, 0, Parking));
		Engine.RegisterScene("Radar", () => Scene(43, 2, 1, 0, 0, Radar));
		Engine.RegisterScene("Race", () => Scene(24, 0, 1, 2, 2, Race));
		// Wolves and Sheep share type 27 and the Farm builder; they differ only in star2 and opt1.
		Engine.RegisterScene("Wolves", () => Scene(27, 0, 60, 1, 0, Farm));
		Engine.RegisterScene("Sheep", () => Scene(27, 0, 1, 2, 0, Farm));
		Engine.RegisterScene("Birds", () => Scene(28, 0, 60, 1, 0, Birds));
	}

	static void Scene(int type, float star3, float star2, float opt1, float opt2, Action<GameObject> build)
	{
		// Id and Type both take the same number.
		Config.currentMISSION = new OneMission { Id = type, Type = type, star3 = star3, star2 = star2, opt1 = opt1, opt2 = opt2 };
		CityScene.CarPrefabs();
		new GameObject("StartUp", typeof(StartUp));
		CityScene.Driving();
		CityScene.Ground(0f);
		// The loaded asset is cloned and renamed "Player", the name that Program.Show falls back
		// to with GameObject.Find.
		UnityEngine.Object.Instantiate(Resources.Load("car/Car1")).name = "Player";
		// Ranks gets eleven sprites, loaded from "rank/0" through "rank/10".
		new GameObject("Missions", typeof(ManageMission)).GetComponent<ManageMission>().Ranks = Enumerable.Range(0, 11).Select(i => Resources.Load<Sprite>("rank/" + i)).ToArray();
		// The builder receives a fresh Mission object that already has an AudioSource and adds its
		// own components to it.
		build(new GameObject("Mission", typeof(AudioSource)));
	}

	// the money bags in the building, seen first from the intro camera
	static void Parcours(GameObject m)
	{
		var p = m.AddComponent<ParcoursMain>();
		p.ActiveThisone = At(m, "Building", 0, 0, 60);
		// The building is created and hidden at once; ParcoursMain keeps it as ActiveThisone.
		p.ActiveThisone.SetActive(false);
		p.CameraFirstPos = At(m, "CameraFirstPos", 25, 15, 20).transform;
		p.CameraFirstLook = At(m, "CameraFirstLook", 0, 0, 60).transform;
		p.EndMission = End(m, 0, 60);
		At(m, "Beacon", 0, 0, 60);
		// The numbers are x,z pairs: (0,20) and (6,40) become Star0 and Star1.
		Stars<ParcoursStar>(m, 0, 20, 6, 40);
	}

	// the friend drives to the car park
	static void Parking(GameObject m)
	{
		m.AddComponent<ParkingMain>();
		// The Friend car starts at (0,12) on layer 0 with speed 8, and its route is (0,40) then
		// (40,60). The Beacon hangs under the car.
		Host.Child(Car(m, "Friend", 0, 12, 0, 8f, 0, 40, 40, 60).gameObject, "Beacon");
		// The end zone sits on the friend's last route point, (40,60).
		End(m, 40, 60);
		Stars<ParkingStar>(m, 0, 25, 0, 40, 25, 50);
	}

	static void Radar(GameObject m)
	{
		var r = m.AddComponent<RadarMain>();
		// The Criminal car starts at (0,10) with speed 12 and drives the route (0,150) then
		// (100,250).
		r.myAICar = Car(m, "Criminal", 0, 10, 0, 12f, 0, 150, 100, 250);
		r.myAICar.gameObject.AddComponent<RadarCollide>().myMission = r;
		Host.Child(r.myAICar.gameObject, "Beacon");
		r.myRadar = At(m, "Radar", 6, 2, 8, typeof(RadarFlash), typeof(AudioSource)).GetComponent<RadarFlash>();
		// At sets a world position, so Flash sits one unit above the radar at (6,3,8) regardless
		// of its parent.
		r.myRadar.Flash = At(r.myRadar.gameObject, "Flash", 6, 3, 8);
		r.myRadar.Flash.SetActive(false);
		Stars<RadarStar>(m, 0, 30, 0, 60);
	}

	// a loop of three rings; the AI cars drive both laps
	static void Race(GameObject m)
	{
		var race = m.AddComponent<RaceCheckpoint>();
		// xz holds three x,z pairs: (0,20), (20,20) and (20,0), one for each ring.
		float[] xz = { 0, 20, 20, 20, 20, 0 };
		var rings = new CheckWarn[3];
		for (int i = 0; i < 3; i++)
		{
			var ring = Trigger(m, "Check" + i, xz[i * 2], 3, xz[i * 2 + 1], 12, typeof(CheckWarn), typeof(MeshRenderer));
			ring.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Mobile/Diffuse")) { name = "Ring" };
			rings[i] = ring.GetComponent<CheckWarn>();
			rings[i].color2 = new Color(1f, 1f, 1f, 0.3f);
			// The rings are chained 0→1→2 in both directions; RaceCheckpoint is given only the
			// first one.
			if (i > 0)
			{
				rings[i - 1].nextCheck = rings[i];
				rings[i].previousCheck = rings[i - 1];
			}
		}
		race.firstCheck = rings[0];
		// Concatenating xz with itself gives a six-point route that visits the three ring
		// positions twice.
		var lap = xz.Concat(xz).ToArray();
		// Both AI cars sit on layer 11 and start side by side at x -4 and 4, z -6, with speeds 6
		// and 5.
		race.AIcars = new[] { Car(m, "AI1", -4, -6, 11, 6f, lap), Car(m, "AI2", 4, -6, 11, 5f, lap) };
	}

	// five animals, frightened or led along the checks out of the field
	static void Farm(GameObject m)
	{
		var b = Bird(m);
		var exit = At(m, "Exit", 0, 0, 62, typeof(WolfCheck)).GetComponent<WolfCheck>();
		var gate = At(m, "Gate", 0, 0, 55, typeof(WolfCheck)).GetComponent<WolfCheck>();
		// Gate's nextId is Exit, and every animal starts at gate, so the checks run gate then
		// exit.
		gate.nextId = exit;
		b.clip1 = b.clip2 = b.clip3 = Assets.Clip("animal");
		for (int i = 0; i < 5; i++)
		{
			// i * 3 - 6 spreads the five animals along x at -6, -3, 0, 3 and 6, all at z 40.
			var w = At(m, "Animal" + i, i * 3 - 6, 0, 40, typeof(Animation), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(WolfOne));
			w.GetComponent<Rigidbody>().useGravity = false;
			w.GetComponent<WolfOne>().firstCheck = gate;
		}
	}

	static void Birds(GameObject m)
	{
		Bird(m);
		var first = At(m, "FirstCheck", 0, 20, 80).transform;
		var last = At(m, "LastCheck", 40, 5, 120).transform;
		for (int i = 0; i < 5; i++)
		{
			// i * 2 - 4 places the birds at x -4, -2, 0, 2 and 4; ID matches the loop index.
			var one = At(m, "Bird" + i, i * 2 - 4, 0, 40, typeof(Animation), typeof(AudioSource), typeof(BirdExtOne)).GetComponent<BirdExtOne>();
			one.ID = i;
			one.firstCHECK = first;
			one.verylastCHECK = last;
			one.birdSound = new[] { Assets.Clip("bird1"), Assets.Clip("bird2") };
			one.flySound = Assets.Clip("fly");
		}
	}

	static BirdExt Bird(GameObject m)
	{
		var b = m.AddComponent<BirdExt>();
		b.audioHurt = At(m, "AudioHurt", 0, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		b.audioOk = At(m, "AudioOk", 0, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		b.succes = Assets.Clip("succes");
		return b;
	}

	// an AI car on its route of x, z points
	static AICarController Car(GameObject m, string name, float x, float z, int layer, float speed, params float[] route)
	{
		var car = At(m, name, x, 0, z, typeof(Rigidbody), typeof(BoxCollider), typeof(AICarController));
		car.layer = layer;
		// The car body is kinematic, with a 1.9 × 1.4 × 4.4 box collider.
		car.GetComponent<Rigidbody>().isKinematic = true;
		car.GetComponent<BoxCollider>().size = new Vector3(1.9f, 1.4f, 4.4f);
		var ai = car.GetComponent<AICarController>();
		ai.MaxSpeed = speed;
		ai.TurnSpeed = 240f;
		// Route points are children of a separate "Route" object at the origin, placed at world
		// positions by At.
		var path = At(m, name + "Route", 0, 0, 0);
		// route is read as x,z pairs at ground height; an odd trailing value is dropped by the
		// integer division.
		ai.Route = Enumerable.Range(0, route.Length / 2).Select(i => At(path, "P" + i, route[i * 2], 0, route[i * 2 + 1]).transform).ToArray();
		return ai;
	}

	static GameObject End(GameObject m, float x, float z)
	{
		return Trigger(m, "EndMission", x, 0, z, 6, typeof(EndMission));
	}

	static void Stars<T>(GameObject m, params float[] xz)
	{
		for (int i = 0; i < xz.Length; i += 2)
			Trigger(m, "Star" + i / 2, xz[i], 1, xz[i + 1], 3, typeof(T));
	}

	static GameObject Trigger(GameObject m, string name, float x, float y, float z, float size, params Type[] scripts)
	{
		// The BoxCollider is always added ahead of the given scripts and then made a cube trigger
		// of the given size.
		var go = At(m, name, x, y, z, new[] { typeof(BoxCollider) }.Concat(scripts).ToArray());
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.GetComponent<BoxCollider>().size = Vector3.one * size;
		return go;
	}

	static GameObject At(GameObject parent, string name, float x, float y, float z, params Type[] components)
	{
		var go = Host.Child(parent, name, components);
		// This sets a world position, unlike HeliScene.Part, which sets a local one.
		go.transform.position = new Vector3(x, y, z);
		return go;
	}
}
