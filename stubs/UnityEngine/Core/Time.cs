// Stand-in for Unity's Time, yield instructions, Coroutine and AsyncOperation.
using System.Collections;

namespace UnityEngine
{
	public static class Time
	{
		internal static float frameDelta, fixedTimeField;
		internal static bool inFixedStep;
		/// <summary>
		/// These are public, writable fields here, so code can set time, realtimeSinceStartup or
		/// frameCount directly. In Unity all but fixedDeltaTime and timeScale are read-only.
		/// </summary>
		public static float time, unscaledTime, realtimeSinceStartup, fixedDeltaTime = 0.02f, timeScale = 1f;
		public static int frameCount;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta * timeScale; } }
		public static float unscaledDeltaTime { get { return frameDelta; } }
		public static float fixedTime { get { return fixedTimeField; } }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal int requestFrame;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal object waitOn;
		internal int resumeFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		// Runs to the next yield and notes what it waits for.
		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (System.Exception e) { Debug.LogException(e); more = false; }
			if (!more) { done = true; return; }
			waitOn = routine.Current;
			resumeFrame = Time.frameCount + 1;
			if (waitOn is IEnumerator) waitOn = owner.StartCoroutine((IEnumerator)waitOn);
		}

		internal bool Ready(string phase)
		{
			if (waitOn is WaitForEndOfFrame) return phase == "end";
			if (phase != "update") return false;
			if (waitOn is Coroutine) return ((Coroutine)waitOn).done;
			if (waitOn != null)
			{
				var p = waitOn.GetType().GetProperty("isDone");
				if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(waitOn);
				var k = waitOn.GetType().GetProperty("keepWaiting");
				if (k != null) return !(bool)k.GetValue(waitOn);
			}
			return Time.frameCount >= resumeFrame;
		}
	}

	public static class Resources
	{
		internal static readonly System.Collections.Generic.Dictionary<string, Object> table = new System.Collections.Generic.Dictionary<string, Object>(System.StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// The lookup is case-insensitive and uses only a table filled in code, not asset folders.
		/// </summary>
		public static Object Load(string path) { Object o; return table.TryGetValue(path, out o) && o ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
