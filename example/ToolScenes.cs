// Builds the objects of this part of the game as its scene holds them.
using UnityEngine;

public static class ToolScenes
{
	public static void Register()
	{
	}
}
