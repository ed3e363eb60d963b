using UnityEngine;

public class ManageMission : MonoBehaviour
{
	// Ranks[0] is "no rank" (RANK -1), Ranks[1..NB_RANK] one per PALIER_RANK step
	public Sprite[] Ranks = new Sprite[0];
	public int PALIER_RANK = 2000;
	public int NB_RANK = 10;
	public float COEF_LOST_RANK = 0.5f;

	private ManageDialog myDialogs;

	void Awake()
	{
		Config.myMissionManager = this;
		Config.MissionStep = 0;
		Config.Step = 5;
	}

	private T Dialog<T>() where T : Component
	{
		if (myDialogs == null && GameObject.Find("GuiManager"))
			myDialogs = GameObject.Find("GuiManager").GetComponent<ManageDialog>();
		return myDialogs != null ? myDialogs.GetComponentInChildren<T>(true) : null;
	}

	// the accepted call: loading screen of Config.currentRMISSION
	public void PreLaunchMission()
	{
		LoadingMissionGui gui = Dialog<LoadingMissionGui>();
		if (gui != null)
			gui.showLoadingMission(true, 0);
	}

	public void WinMission()
	{
		Config.Step = 8;
		WinGui gui = Dialog<WinGui>();
		if (gui != null)
			gui.showWin(true);
	}

	public void LostMission()
	{
		Config.Step = 9;
		LostGui gui = Dialog<LostGui>();
		if (gui != null)
			gui.showLost(true);
	}

	public void SpawnCarMission(Transform t)
	{
		if (Config.MyPlayer == null || t == null)
			return;
		Config.MyPlayer.transform.position = t.position;
		Config.MyPlayer.transform.rotation = t.rotation;
		Rigidbody rigid = Config.MyPlayer.GetComponent<Rigidbody>();
		if (rigid != null)
			rigid.velocity = Vector3.zero;
		if (Config.MyPlayer.carPhysics != null)
			Config.MyPlayer.carPhysics.Speed = 0f;
	}

	// win screen, retry button
	public void onClickRetryMission()
	{
		WinGui gui = Dialog<WinGui>();
		if (gui != null)
			gui.showWin(false);
		BackToFreeDriving();
	}

	// pause screen, start the running mission again from its loading screen
	public void onClickRetryingMission()
	{
		OneRMission mission = Config.currentRMISSION;
		BackToFreeDriving();
		Config.currentRMISSION = mission;
		if (mission != null)
			PreLaunchMission();
	}

	// pause screen, abort the mission or respawn
	public void onClickAbortMission()
	{
		BackToFreeDriving();
	}

	// lost screen, retry button
	public void onClickLostEndRetry()
	{
		LostGui gui = Dialog<LostGui>();
		if (gui != null)
			gui.showLost(false);
		BackToFreeDriving();
	}

	public void LoadingRefuel()
	{
		LoadingMissionGui gui = Dialog<LoadingMissionGui>();
		if (gui != null)
			gui.showLoadingMission(true, 1);
	}

	public void onClickMissionsShow()
	{
		MissionsGui gui = Dialog<MissionsGui>();
		if (gui != null)
			gui.showMissions(true);
	}

	private void BackToFreeDriving()
	{
		GameObject mission = GameObject.Find("Mission");
		if (mission)
			Destroy(mission);
		if (Config.MissionStep != 0 && Config.currentRMISSION != null && Config.myPoliceDrift != null)
			Config.myPoliceDrift.EndMission();
		Config.MissionStep = 0;
		Config.Step = 5;
	}
}
