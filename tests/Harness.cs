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
		ResetConfig();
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

	static readonly System.Reflection.FieldInfo[] configFields = typeof(Config).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
	static readonly object[] configDefaults = Array.ConvertAll(configFields, f => f.GetValue(null));

	// Puts every Config field back to its value at the game's start (fresh objects and arrays for the ones it makes).
	static void ResetConfig()
	{
		for (int i = 0; i < configFields.Length; i++)
		{
			var f = configFields[i];
			if (f.IsLiteral || f.IsInitOnly) continue;
			var v = configDefaults[i];
			if (v is Array) v = ((Array)v).Clone();
			else if (v != null && !(v is string) && !(v is UnityEngine.Object) && f.FieldType.IsClass && f.FieldType.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(v.GetType());
			f.SetValue(null, v);
		}
	}

	static void PlayerPrefsReload()
	{
		typeof(PlayerPrefs).GetMethod("Reload", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
	}
}
