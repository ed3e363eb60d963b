/*
 * Each physics frame of contact with a layer-8 object is passed to RadarMain.currentlyCollide
 * while the mission runs or is stopped.
 */
using UnityEngine;

public class RadarCollide : MonoBehaviour
{

	public RadarMain myMission;

	// Use this for initialization
	void Start()
	{

	}

	void OnCollisionStay(Collision check)
	{
		if (Config.Step != stepRun.missionRun && Config.Step != stepRun.missionStop)
			return;

		if (check.gameObject.layer == 8)
		{
			myMission.currentlyCollide();
		}

	}
}
