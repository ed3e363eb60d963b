// Builds the police missions of the FreeFlight scene as the scene holds them.
using UnityEngine;

public static class CityMissions
{
	public static void Build() {}
}
