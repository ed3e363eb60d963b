// Builds the objects of this part of the game as its scene holds them.
using UnityEngine;

public static class GarageScene
{
	public static void Build()
	{
	}
}
