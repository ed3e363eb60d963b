// Builds the objects of this part of the game as its scene holds them.
using System;
using UnityEngine;

public static class HeliScene
{
	// "Heli" is free flight; "Heli" + name plays that mission type, whose part the second button works.
	static readonly string[] Names = { "", "Rescue", "Canadair", "Wreck", "Docker", "Demolition", "Rocket", "Magnet" };
	/// <summary>
	/// Register walks Names.Length and reads Types[i], so this array needs at least as many
	/// entries, in the same order.
	/// </summary>
	static readonly int[] Types = { 0, 34, 35, 37, 39, 30, 40, 41 };

	public static void Register()
	{
		for (int i = 0; i < Names.Length; i++)
		{
			// A fresh local is made on each pass so that each lambda keeps its own type. If the
			// lambda captured the for-loop counter instead, every lambda would share it and see
			// its final value, Names.Length.
			int type = Types[i];
			Engine.RegisterScene("Heli" + Names[i], () => Build(type));
		}
	}

	// The landed helicopter on the ground, with both stick controllers, its physics, blades and shadow;
	// camera with the input curves, map button, and the parts of the heli missions: rope and magnet under its belly,
	// the ball it carries and the wreck on the ground.
	static void Build(int type)
	{
		// Only Type is set here; every other OneMission field keeps its default.
		Config.currentMISSION = new OneMission { Type = type };
		new GameObject("Missions", typeof(ManageMission));
		var ground = new GameObject("Ground", typeof(BoxCollider));
		// The box is 1 unit tall and centred at y -0.5, so its top face lies at y 0, just under
		// the helicopter placed at 0.3.
		ground.GetComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
		ground.transform.position = new Vector3(0, -0.5f, 0);

		var player = new GameObject("Player", typeof(AudioSource), typeof(Rigidbody), typeof(CopterPhysique),
			typeof(HelicopterController), typeof(PlayerMoveCopter), typeof(PlayerMoveCopter2));
		player.transform.position = new Vector3(0, 0.3f, 0);
		var body = player.GetComponent<Rigidbody>();
		body.useGravity = false;
		// Gravity off and kinematic, so no physics force moves the body while it stands on the
		// ground.
		body.isKinematic = true;
		player.GetComponent<CopterPhysique>().Atterissage = 1;
		// Part sets local positions, so the blades and the shadow keep these offsets from the
		// player transform.
		Part(player, "modele_pale1", new Vector3(0, 1.5f, 0), typeof(RotationModel));
		Part(player, "modele_pale2", new Vector3(0, 1, -5), typeof(RotationModel));
		Part(player, "OmbrePlane", new Vector3(0, -0.29f, 0), typeof(RotationModel));

		var controls = new GameObject("Main Camera", typeof(CameraMove), typeof(ControlSettings)).GetComponent<ControlSettings>();
		// Curve reads its arguments as time/value pairs, so this curve has the keys (0,0),
		// (0.25,0.4) and (1,1), and an input of 0.25 gives exactly 0.4.
		controls.THRUST_CURVE = Curve(0, 0, 0.25f, 0.4f, 1, 1);
		controls.FORWARD_CURVE = Curve(0, 0, 1, 1);
		controls.STRAFE_CURVE = Curve(0, 0, 1, 0.8f);
		controls.TURN_CURVE = Curve(0, 0, 0.5f, 0.35f, 1, 1);
		// Keys made from a time and a value get flat tangents, so between (0,0) and (0.1,0) the
		// curve stays at 0.
		controls.GYRO_CURVE = Curve(0, 0, 0.1f, 0, 1, 1);
		new GameObject("MapButton", typeof(MapGui));

		// One object carries all six mission components whatever the type; PlayerMoveCopter2 is
		// handed a reference to each below.
		var mission = new GameObject("Mission", typeof(RescueHeli), typeof(CanadairMain), typeof(WreckMain),
			typeof(DemolitionHeli), typeof(NoEscapeRocket), typeof(NoEscapeMagnet));
		var move = player.GetComponent<PlayerMoveCopter2>();
		move.myRescueHeli = mission.GetComponent<RescueHeli>();
		move.myRescueHeli.Rope = Part(player, "Rope", new Vector3(0, -0.25f, 0));
		move.myCanadairMain = mission.GetComponent<CanadairMain>();
		move.myCanadairMain.Water = Part(player, "Water", new Vector3(0, -2, 0));
		move.myWreckMain = mission.GetComponent<WreckMain>();
		// The wreck has no parent, so its local position is its world position, 6 units ahead of
		// the origin.
		move.myWreckMain.Wreck = Part(null, "Wreck", new Vector3(0, 0.5f, 6), typeof(Rigidbody), typeof(BoxCollider)).transform;
		move.myDemolitionMain = mission.GetComponent<DemolitionHeli>();
		move.myDemolitionMain.Ball = Part(player, "Ball", new Vector3(0, 0.2f, -2), typeof(Rigidbody), typeof(SphereCollider)).GetComponent<Rigidbody>();
		// The ball hangs under the player as a kinematic body, so it keeps its offset instead of
		// falling.
		move.myDemolitionMain.Ball.isKinematic = true;
		move.myEscapeRocket = mission.GetComponent<NoEscapeRocket>();
		move.myEscapeRocket.Rocket = Engine.Prefab(null, () => new GameObject("Rocket", typeof(Rigidbody)));
		move.myEscapeRocket.Rocket.GetComponent<Rigidbody>().useGravity = false;
		move.myEscapeMagnet = mission.GetComponent<NoEscapeMagnet>();
		move.myEscapeMagnet.Magnet = Part(player, "Magnet", new Vector3(0, -0.25f, 0));
		move.myDockerBoat = Part(null, "DockerBoat", new Vector3(-6, 0, 0), typeof(DockerBoat)).GetComponent<DockerBoat>();
		move.myDockerBoat.Container = Part(move.myDockerBoat.gameObject, "Container", Vector3.up, typeof(Rigidbody), typeof(BoxCollider)).transform;
		// Find looks the children up by name, so these strings must match the Part names above,
		// and this has to run after those parts exist.
		foreach (var off in new[] { "Rope", "Water", "Magnet" }) player.transform.Find(off).gameObject.SetActive(false);
	}

	static GameObject Part(GameObject parent, string name, Vector3 at, params Type[] components)
	{
		// Host.Child parents with worldPositionStays false, so the localPosition set next is
		// measured from the parent.
		var go = Host.Child(parent, name, components);
		go.transform.localPosition = at;
		return go;
	}

	static AnimationCurve Curve(params float[] k)
	{
		// Integer division drops an odd trailing value: Curve(0, 0, 1) yields one key.
		var keys = new Keyframe[k.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(k[2 * i], k[2 * i + 1]);
		return new AnimationCurve(keys);
	}
}

