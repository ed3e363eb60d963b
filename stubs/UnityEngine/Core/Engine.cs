// The host's entry into the engine stand-in: scene builders, the asset table and one frame of Unity's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time; }
		internal static int building, buildingAsset;
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static string activeScene;
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Length of one frame played by Frame().</summary>
		public static float frameTime = 1f / 60f;

		public static void RegisterScene(string name, Action build)
		{
			builders[name] = build;
		}
		public static void AddResource(string path, Object asset) { Resources.table[path] = asset; }

		/// <summary>Builds a prefab asset (no messages, not in the scene) and files it under a Resources path.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			GameObject go;
			building++; buildingAsset++;
			try { go = build(); }
			finally { building--; buildingAsset--; }
			if (path != null) AddResource(path, go);
			return go;
		}

		/// <summary>Builds scene objects as a loaded scene holds them: Awake and OnEnable once all are made.</summary>
		public static void Build(Action build)
		{
			int from = sceneObjects.Count;
			building++;
			try { build(); }
			finally { building--; }
			foreach (var go in sceneObjects.Skip(from).ToList()) if (!go.destroyed && go.activeInHierarchy) foreach (var c in go.components.ToList()) AwakeComponent(c);
		}

		public static string SceneName { get { return activeScene; } }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(frameTime); }
		public static void Frame() { Frame(frameTime); }
		/// <summary>
		/// Each frame moves every clock on by the given dt (frameTime by default); Unity measures
		/// real elapsed time instead.
		/// </summary>
		public static void Frame(float dt)
		{
			Time.frameDelta = dt;
			Time.unscaledTime += dt;
			Time.realtimeSinceStartup += dt;
			Time.time += dt * Time.timeScale;
			Time.frameCount++;
			ProcessLoads();
			StartPass();
			// Fixed steps catch up with Time.time with no cap; Unity limits how far one frame may
			// fall behind through Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0f && Time.fixedTimeField + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTimeField += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try { Pass("FixedUpdate"); Physics.Simulate(); }
				finally { Time.inFixedStep = false; }
			}
			Pass("Update");
			InvokePass();
			CoroutinePass("update");
			Pass("LateUpdate");
			GUI.BeginFrame();
			Pass("OnGUI");
			GUI.EndFrame();
			CoroutinePass("end");
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
		/// <summary>
		/// Objects stay alive after Quit here; Unity, when quitting, goes on to send OnDisable and
		/// OnDestroy.
		/// </summary>
		public static void Quit() { Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }
		static void Broadcast(string message, object arg)
		{
			foreach (var b in Behaviours()) if (b.awoken) Call(b, message, arg);
		}

		/// <summary>Drops every object, scene, asset, timer and coroutine: a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (var go in sceneObjects.ToList()) if (!go.destroyed) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			sceneObjects.Clear(); coroutines.Clear(); invokes.Clear(); pendingLoads.Clear(); destroyQueue.Clear();
			builders.Clear(); Resources.table.Clear();
			activeScene = null;
			Input.axes.Clear(); Input.touchList.Clear(); Input.mouseTouch = -1;
			for (int i = 0; i < 3; i++) Input.mouseHeld[i] = false;
			Input.EndFrame();
			AndroidCalls.Clear(); AndroidReturns.Clear(); GizmoDraws.Clear(); OpenedUrls.Clear(); QuitRequested = false;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.fixedTimeField = 0f;
			Time.timeScale = 1f; Time.frameCount = 0;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (var go in sceneObjects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToList())
				{
					var b = c as MonoBehaviour;
					if (b != null && !b.destroyed && go.activeInHierarchy) yield return b;
				}
			}
		}

		static void StartPass()
		{
			for (int round = 0; round < 8; round++)
			{
				var pending = Behaviours().Where(b => b.awoken && !b.started && b.enabledField).ToList();
				if (pending.Count == 0) return;
				foreach (var b in pending)
				{
					if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
					b.started = true;
					Call(b, "Start", null);
				}
			}
		}

		static void Pass(string message)
		{
			foreach (var b in Behaviours())
				if (b.enabledField && b.started && FindMethod(b.GetType(), message) != null) Call(b, message, null);
		}

		static void InvokePass()
		{
			var due = invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList();
			foreach (var i in due)
			{
				if (!invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method, null);
			}
		}

		static void CoroutinePass(string phase)
		{
			foreach (var c in coroutines.ToList())
			{
				if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
				if (!c.done && c.Ready(phase)) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			if (FindMethod(owner.GetType(), method) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return byName[name] = m;
		}

		/// <summary>Calls a message on one behaviour; false if it has no such method.</summary>
		internal static bool Call(Behaviour b, string message, object arg)
		{
			var m = FindMethod(b.GetType(), message);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				var mb = b as MonoBehaviour;
				if (r is IEnumerator && mb != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		/// <summary>Sends a message to every script of an active object (physics and SendMessage).</summary>
		internal static bool Send(GameObject go, string message, object arg)
		{
			if (!go || !go.activeInHierarchy) return false;
			bool found = false;
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour && !c.destroyed && Call((Behaviour)c, message, arg)) found = true;
			return found;
		}

		internal static void AwakeComponent(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
		}

		// An object became active in the hierarchy: Awake the first time, OnEnable each time.
		internal static void Awaken(GameObject go)
		{
			if (go.destroyed || go.isAsset || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList())
			{
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (!b.awoken) AwakeComponent(b);
				else if (b.enabledField && go.activeInHierarchy) Call(b, "OnEnable", null);
			}
			foreach (var ch in go.transform.children.ToList()) Awaken(ch.gameObject);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (var c in go.components.ToList())
			{
				var b = c as MonoBehaviour;
				if (b != null && b.awoken && b.enabledField && !b.destroyed) Call(b, "OnDisable", null);
			}
			foreach (var ch in go.transform.children.ToList()) if (ch.gameObject.activeSelf) Deactivated(ch.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy && !go.isAsset) Deactivated(go);
				Kill(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			var comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
			if (comp != null)
			{
				var b = comp as MonoBehaviour;
				if (b != null && b.awoken && b.enabledField && comp.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (var ch in go.transform.children.ToList()) Kill(ch.gameObject);
			foreach (var c in go.components.ToList())
			{
				var b = c as MonoBehaviour;
				if (b != null && b.awoken && !go.isAsset) Call(b, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			sceneObjects.Remove(go);
		}

		internal static AsyncOperation RequestLoad(string name, bool sync)
		{
			var canonical = builders.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			if (canonical == null) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return null; }
			var op = new AsyncOperation { sceneName = canonical, requestFrame = Time.frameCount };
			pendingLoads.Add(op);
			return op;
		}

		static void ProcessLoads()
		{
			foreach (var op in pendingLoads.ToList())
			{
				if (op.requestFrame >= Time.frameCount) continue;
				if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
				pendingLoads.Remove(op);
				LoadNow(op.sceneName);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		static void LoadNow(string name)
		{
			foreach (var go in sceneObjects.ToList()) if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			destroyQueue.RemoveAll(d => !d.Key);
			activeScene = name;
			Build(builders[name]);
		}
	}
}
