/*
 * Writes distance, top speed, the player's position and fuel to PlayerPrefs whenever this object
 * is enabled; StartUp reads the position keys back to place the car.
 */
using UnityEngine;

public class UIActive : MonoBehaviour
{
	public ToolBoard myTool;

	private void OnEnable()
	{
		SavePref();
	}

	public void SavePref()
	{
		if (Config.DEBUG)
		{
			Debug.Log("Save PlayerPrefs : Kilometer " + Config.DistanceKM + " - Maxspeed " + Config.MaxSpeed + " - LastPos - Fuel");
		}
		PlayerPrefs.SetFloat("distancekm", Config.DistanceKM);
		PlayerPrefs.SetFloat("maxspeed", Config.MaxSpeed);
		// Config.MyPlayer must already exist when this runs, since its position is read directly.
		PlayerPrefs.SetFloat("lastposX", Config.MyPlayer.transform.position.x);
		PlayerPrefs.SetFloat("lastposY", Config.MyPlayer.transform.position.y);
		PlayerPrefs.SetFloat("lastposZ", Config.MyPlayer.transform.position.z);
		PlayerPrefs.Save();
		// Fuel comes from the assigned ToolBoard, so myTool must be set in the inspector.
		PlayerPrefs.SetFloat("fuel", myTool.FillFuelCL);
		PlayerPrefs.Save();
	}
}
