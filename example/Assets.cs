// Builds what the game's Resources folder holds for every scene: the helper prefabs StartUp spawns,
// the car models and tires, and blank placeholders for the art (textures, sprites, cubemaps, skin).
using UnityEngine;

public static class Assets
{
	// Coins to unlock Car1..Car10: Car1 is free, Car4 opens by days instead.
	public static readonly int[] CarPrice = { 0, 2000, 3500, 0, 5000, 7000, 9000, 12000, 15000, 20000 };
	/// <summary>
	/// TimeCar is a car number from 1 to 10 and is compared against n in Car. NbTire, NbRenderer
	/// and NbRank set how many tire prefabs, cuberenderer cubemaps and rank sprites Register adds.
	/// GarageScene reuses NbRenderer for its effect buttons.
	/// </summary>
	public const int TimeCar = 4, TimeCarDays = 3, NbTire = 10, NbRenderer = 6, NbRank = 12;

	public static void Register()
	{
		Engine.Prefab("ClicButton", () =>
		{
			var go = new GameObject("ClicButton", typeof(AudioSource));
			var a = go.GetComponent<AudioSource>();
			a.clip = Clip("clic");
			a.playOnAwake = false;
			return go;
		});
		Engine.Prefab("GoogleAnalytics", () => new GameObject("GoogleAnalytics", typeof(GoogleAnalytics)));
		Engine.Prefab("IASController", () => new GameObject("IASController"));
		Engine.Prefab("Admob", () => new GameObject("Admob", typeof(AdmobController)));
		Engine.AddResource("MainGui", new GUISkin { name = "MainGui" });
		// Car numbers run from 1 to 10 and Car reads CarPrice[n - 1], so the ten prices line up
		// one to one with the ten cars.
		for (int i = 1; i <= 10; i++) Car(i);
		for (int i = 0; i < NbTire; i++)
		{
			// Each pass gets its own copy of the counter for its lambda. Capturing the shared i
			// instead would give each lambda whatever i holds when the lambda runs.
			int n = i;
			Engine.Prefab("tire/Tire" + n, () =>
			{
				var go = new GameObject("Tire" + n, typeof(MeshRenderer));
				go.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Mobile/Diffuse")) { name = "Tire" + n };
				return go;
			});
		}
		for (int i = 0; i < NbRenderer; i++) Engine.AddResource("renderer/cuberenderer" + i, new Cubemap(4, TextureFormat.RGB24, false) { name = "cuberenderer" + i });
		for (int i = 0; i < NbRank; i++) Host.Spr("rank/" + i);
		foreach (var t in new[] { "img/break0", "img/break1", "img/fleche" }) Host.Tex(t);
	}

	static void Car(int n)
	{
		Engine.Prefab("carModel/Car" + n, () =>
		{
			var car = new GameObject("Car" + n, typeof(CarInfo));
			var info = car.GetComponent<CarInfo>();
			info.ID = "car" + n;
			// Acceleration and speed rise with the car number, while handling cycles every five
			// cars. Car3 gets 51, 53 and 72. Car5 and Car10 get a handling of 60, because n % 5 is
			// 0 for both.
			info.Acc100 = 30 + 7 * n;
			info.Speed100 = 35 + 6 * n;
			info.Hand100 = 60 + 4 * (n % 5);
			info.StarToUnlock = CarPrice[n - 1];
			// Only Car4 has TimeToUnlock set, with a 3-day wait. Its CarPrice entry is 0, and
			// every other car gets 0 days.
			info.TimeToUnlock = n == TimeCar;
			info.TimeToUnlockDay = n == TimeCar ? TimeCarDays : 0;
			var paint = new Texture2D(64, 64) { name = "car" + n + "_paint" };
			info.MainTexture = new Material(Shader.Find("Mobile/Diffuse")) { name = "Car" + n + "Main", mainTexture = paint };
			var body = Host.Child(car, "Body", typeof(MeshRenderer));
			info.BodyRenderer = body.GetComponent<MeshRenderer>();
			// Slot 0 holds the glass and slot 1 holds a copy of MainTexture named CarNBody.
			// matIndex 1 points at that body slot.
			info.BodyRenderer.sharedMaterials = new[] { new Material(Shader.Find("Mobile/Diffuse")) { name = "Glass" }, new Material(info.MainTexture) { name = "Car" + n + "Body" } };
			info.matIndex = 1;
			var names = new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
			info.wheels = new Transform[4];
			for (int w = 0; w < 4; w++)
			{
				info.wheels[w] = Host.Child(car, names[w]).transform;
				// w % 2 picks left (-0.8) or right (0.8), and w < 2 picks front (1.3) or rear
				// (-1.3). For example, WheelRR (w = 3) sits at (0.8, 0.35, -1.3).
				info.wheels[w].localPosition = new Vector3(w % 2 == 0 ? -0.8f : 0.8f, 0.35f, w < 2 ? 1.3f : -1.3f);
			}
			return car;
		});
	}

	/// <summary>
	/// Builds a mono clip of 88200 samples at 44100 Hz, which is two seconds long.
	/// </summary>
	public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100 * 2, 1, 44100, false); }
}
