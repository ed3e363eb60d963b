/*
 * Static helpers that turn numbers into text (spaced thousands, minutes:seconds, ordinals),
 * measure distance, interpolate, pick random values and darken colours.
 */
using UnityEngine;
using System.Globalization;

public static class Utils
{
	/// <summary>
	/// With "N0" this gives whole numbers grouped by threes: 1234567 -&gt; "1 234 567", -1500 -&gt;
	/// "-1 500".
	/// </summary>
	private static NumberFormatInfo spaceFormat = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalDigits = 0 };

	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	// 12345 -> "12 345"
	public static string FormatSpaceNumber(int nb)
	{
		return nb.ToString("N0", spaceFormat);
	}

	// 65.4 -> "1:05"
	public static string FormatSeconds(float seconds)
	{
		int total = Mathf.FloorToInt(seconds);
		// Negative input shows as "0:00". Minutes never roll into hours, so 3725 s gives "62:05".
		if (total < 0)
			total = 0;
		return (total / 60).ToString() + ":" + (total % 60).ToString("00");
	}

	// 1 -> "1st", 2 -> "2nd", 3 -> "3rd", 4 -> "4th", 11 -> "11th", 21 -> "21st"
	public static string NbToPos(int nb)
	{
		int lastTwo = Mathf.Abs(nb) % 100;
		string suffix = "th";
		// 11, 12 and 13 (also 111, 212) take "th". Abs lets -22 give "-22nd".
		if (lastTwo < 11 || lastTwo > 13)
		{
			int last = lastTwo % 10;
			if (last == 1) suffix = "st";
			else if (last == 2) suffix = "nd";
			else if (last == 3) suffix = "rd";
		}
		return nb.ToString() + suffix;
	}

	public static float DistanceFast(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		float dz = a.z - b.z;
		return (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
	}

	public static float SmoothFollow(float current, float target, float t)
	{
		return Mathf.Lerp(current, target, t);
	}

	// 0 .. nb-1
	public static int nbRandom(int nb)
	{
		return Random.Range(0, nb);
	}

	// -1 or 1
	public static int nbRandomSens()
	{
		return Random.Range(0, 2) == 0 ? -1 : 1;
	}

	public static ParticleSystem.MinMaxGradient RandomFrom2Color(Color c1, Color c2)
	{
		return new ParticleSystem.MinMaxGradient(c1, c2);
	}

	// coef 0.35 keeps 65 % of each channel
	public static Color DarkFromColor(Color c, float coef)
	{
		// Clamp01 turns a coef above 1 into black and leaves the colour unchanged for a negative
		// coef; alpha is kept.
		float k = Mathf.Clamp01(1f - coef);
		return new Color(c.r * k, c.g * k, c.b * k, c.a);
	}
}
