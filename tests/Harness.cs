// Starts the game as the example host does, with a fresh engine, settings file and Config.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	/// <summary>Fresh engine, empty saved settings, default Config; then loads the scene and plays one frame.</summary>
	public static void Start(string scene, string platform = "desktop")
	{
		var dir = Path.Combine(Path.GetTempPath(), "policecar-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		Restart(platform);
		Load(scene);
	}

	/// <summary>Like a relaunch: the saved settings stay, everything else starts again.</summary>
	public static void Restart(string platform = "desktop")
	{
		Engine.SetPlatform(platform);
		foreach (var f in typeof(Config).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		typeof(Config).TypeInitializer.Invoke(null, null);
		PlayerPrefsReload();
		Host.Register();
		Engine.TakeLog();
	}

	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	/// <summary>Plays frames for about that many seconds of game time.</summary>
	public static void Seconds(float s) { Engine.Frames(Mathf.CeilToInt(s / Engine.frameTime)); }

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	static void PlayerPrefsReload()
	{
		typeof(PlayerPrefs).GetMethod("Reload", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
	}
}
