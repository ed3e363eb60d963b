/*
 * Precomputes cosine and sine tables at whole-degree steps. InitTab must run before either table
 * is read, since both are null until then.
 */
using UnityEngine;

public static class CosSinFast
{
	// one value per degree, 0..359
	public static float[] tabCos;
	public static float[] tabSin;

	public static void InitTab()
	{
		tabCos = new float[360];
		tabSin = new float[360];
		for (int i = 0; i < 360; i++)
		{
			tabCos[i] = Mathf.Cos(i * Mathf.Deg2Rad);
			tabSin[i] = Mathf.Sin(i * Mathf.Deg2Rad);
		}
	}
}
