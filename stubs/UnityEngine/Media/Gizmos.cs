// Stand-in for Unity's Gizmos (each draw is recorded for the host in Engine.GizmoDraws).
namespace UnityEngine
{
	/// <summary>
	/// Records each draw with the current color in Engine.GizmoDraws instead of drawing it.
	/// </summary>
	public static class Gizmos
	{
		public static Color color = Color.white;

		private static void Record(string kind, Vector3 a, Vector3 b, float radius)
		{
			Engine.GizmoDraw d = new Engine.GizmoDraw();
			d.Kind = kind;
			d.From = a;
			d.To = b;
			d.Radius = radius;
			d.Color = color;
			Engine.GizmoDraws.Add(d);
		}

		public static void DrawLine(Vector3 from, Vector3 to) { Record("Line", from, to, 0f); }
		public static void DrawSphere(Vector3 center, float radius) { Record("Sphere", center, center, radius); }
		public static void DrawWireCube(Vector3 center, Vector3 size) { Record("WireCube", center, size, 0f); }
	}
}
