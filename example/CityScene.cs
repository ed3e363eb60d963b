// Builds the objects of this part of the game as its scene holds them.
using UnityEngine;

public static class CityScene
{
	public static void Build()
	{
	}
}
