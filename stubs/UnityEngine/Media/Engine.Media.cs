// Stand-in host hooks for the media part of Unity's engine: recorded gizmo draws and Android calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		public sealed class GizmoDraw
		{
			public string Kind;   // Line, Sphere, WireCube
			public Vector3 From;  // start of a line, or centre
			public Vector3 To;    // end of a line, or size of a cube
			public float Radius;
			public Color Color;
		}

		public sealed class JavaCall
		{
			public string ClassName;
			public string Method;  // "<init>" for a constructor
			public object[] Args;
		}

		public static readonly List<GizmoDraw> GizmoDraws = new List<GizmoDraw>();
		public static readonly List<JavaCall> AndroidCalls = new List<JavaCall>();

		// Value returned by AndroidJavaObject.Call<T>/CallStatic<T>/Get<T> for a method or field name.
		public static readonly Dictionary<string, object> AndroidReturns = new Dictionary<string, object>();

		// Clears GizmoDraws, then sends OnDrawGizmos (and OnDrawGizmosSelected when asked) to active objects.
		public static void DrawGizmos(bool selected = false)
		{
			GizmoDraws.Clear();
			Gizmos.color = Color.white;
			foreach (GameObject go in new List<GameObject>(GameObject.AllInScene()))
			{
				if (!go || !go.activeInHierarchy) continue;
				Send(go, "OnDrawGizmos", null);
				if (selected) Send(go, "OnDrawGizmosSelected", null);
			}
		}
	}
}
