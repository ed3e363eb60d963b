using UnityEngine;
using UnityEngine.SceneManagement;

public class ManageMission : MonoBehaviour
{
	// Ranks[0] is "no rank" (RANK -1), Ranks[1..NB_RANK] one per PALIER_RANK step: the "rank/N" sprites
	public Sprite[] Ranks = new Sprite[0];
	public int PALIER_RANK = 2000;
	public int NB_RANK = 10;
	public float COEF_LOST_RANK = 0.5f;
	// the mission prefabs, by OneRMission.PrefabID
	public GameObject[] MissionPrefabs = new GameObject[0];
	// where RESPAWN puts the car in free driving
	public Transform RespawnPoint;

	private ManageDialog myDialogs;
	private Vector3 startPosition;
	private Quaternion startRotation;

	void Awake()
	{
		Config.myMissionManager = this;
		Config.currentRMISSION = null;
		// a scene of the older game holds its running "Mission"
		Config.MissionStep = GameObject.Find("Mission") ? 2 : 0;
		Config.Step = 5;
	}

	private T Dialog<T>() where T : Component
	{
		if (myDialogs == null && GameObject.Find("GuiManager"))
			myDialogs = GameObject.Find("GuiManager").GetComponent<ManageDialog>();
		return myDialogs != null ? myDialogs.GetComponentInChildren<T>(true) : null;
	}

	// the car stops and waits for the first throttle
	private void StopPlayer()
	{
		PlayerMove move = Config.MyPlayer ? Config.MyPlayer.GetComponent<PlayerMove>() : null;
		if (move)
			move.Reset(false);
	}

	// the older game's labels: Write, on the camera
	private Write CameraWrite()
	{
		GameObject cam = GameObject.Find("Main Camera");
		return cam ? cam.GetComponent<Write>() : null;
	}

	// the older game's missions end on Write's mission label (with its failed explication)
	private void WriteEnd(string msg, int color)
	{
		Write write = CameraWrite();
		if (write)
			write.ecrireMission(msg, color);
	}

	// the accepted call: loading screen of Config.currentRMISSION
	public void PreLaunchMission()
	{
		Config.Step = 2;
		StopPlayer();
		Dialog<LoadingMissionGui>().showLoadingMission(true, 0);
	}

	// loading screen, Go: the mission starts, Step 5 until the first throttle
	public void onClickGoMission()
	{
		OneRMission m = Config.currentRMISSION;
		Dialog<LoadingMissionGui>().showLoadingMission(false, 0);
		startPosition = Config.MyPlayer.transform.position;
		startRotation = Config.MyPlayer.transform.rotation;
		GameObject mission = (GameObject)Instantiate(MissionPrefabs[m.PrefabID], m.transform.position, m.transform.rotation);
		mission.name = "Mission";
		mission.SetActive(true);
		Config.currentScore = 0;
		Config.MissionStep = 2;
		Config.Step = 5;
	}

	public void WinMission()
	{
		Config.Step = 8;
		StopPlayer();
		if (Config.currentRMISSION == null)
		{
			WriteEnd("Mission Complete\nStars : " + Config.winNbStar + " / 3 - Score : " + Config.winScore, 0);
			return;
		}
		Dialog<WinGui>().showWin(true);
	}

	public void LostMission()
	{
		Config.Step = 9;
		StopPlayer();
		if (Config.currentRMISSION == null && Config.MissionStep != 0)
		{
			WriteEnd("Mission Failed", 1);
			return;
		}
		Dialog<LostGui>().showLost(true);
	}

	public void SpawnCarMission(Transform t)
	{
		if (t != null)
			PlaceCar(t.position, t.rotation);
	}

	private void PlaceCar(Vector3 position, Quaternion rotation)
	{
		Config.MyPlayer.transform.position = position;
		Config.MyPlayer.transform.rotation = rotation;
		Rigidbody rigid = Config.MyPlayer.GetComponent<Rigidbody>();
		if (rigid != null)
			rigid.velocity = Vector3.zero;
		if (Config.MyPlayer.carPhysics != null)
			Config.MyPlayer.carPhysics.Speed = 0f;
	}

	// win screen, retry button
	public void onClickRetryMission()
	{
		Dialog<WinGui>().showWin(false);
		RestartMission();
	}

	// pause screen, start the running mission again
	public void onClickRetryingMission()
	{
		if (Config.MissionStep != 0)
			RestartMission();
	}

	// lost screen, retry button; after a loss in free driving, back on the road
	public void onClickLostEndRetry()
	{
		Dialog<LostGui>().showLost(false);
		if (Config.MissionStep != 0)
			RestartMission();
		else
			EndMission();
	}

	// win and lost screens, continue: back to free driving, at the respawn point after a loss in free driving
	public void onClickEndMission()
	{
		if (Config.Step == 9)
			Dialog<LostGui>().showLost(false);
		else
			Dialog<WinGui>().showWin(false);
		EndMission();
	}

	// pause screen, abort the mission, or respawn when free
	public void onClickAbortMission()
	{
		if (Config.MissionStep != 0)
		{
			StopPlayer();
			EndMission();
			Write write = CameraWrite();
			if (write)
				write.Clear();
		}
		else
			SpawnCarMission(RespawnPoint);
	}

	public void LoadingRefuel()
	{
		Config.Step = 6;
		StopPlayer();
		Dialog<LoadingMissionGui>().showLoadingMission(true, 1);
	}

	// refuel screen, Go: back on the road with the tank ToolBoard has filled
	public void onClickGoRefuel()
	{
		Dialog<LoadingMissionGui>().showLoadingMission(false, 1);
		Config.Step = 5;
	}

	public void onClickMissionsShow()
	{
		Dialog<MissionsGui>().showMissions(true);
	}

	private void RemoveMission()
	{
		GameObject mission = GameObject.Find("Mission");
		if (mission)
		{
			mission.name = "MissionEnded";
			Destroy(mission);
		}
		if (Config.ForcePositionCopter != Vector3.zero)
			PlaceCar(Config.ForcePositionCopter, Config.ForceRotationCopter);
		Config.ForcePositionCopter = Vector3.zero;
		Config.MissionStep = 0;
	}

	// the same mission again from its loading screen and its start
	private void RestartMission()
	{
		OneRMission m = Config.currentRMISSION;
		if (m == null)
		{
			// a scene of the older game plays its mission again from the scene's start
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			return;
		}
		RemoveMission();
		if (m.Type == Config.MissionType.Arrested)
			m.ArrestCar.SetArrestStatus(Config.ArrestStatusType.Wait);
		PlaceCar(startPosition, startRotation);
		PreLaunchMission();
	}

	private void EndMission()
	{
		bool running = Config.MissionStep != 0;
		RemoveMission();
		if (!running)
			SpawnCarMission(RespawnPoint);
		else if (Config.myPoliceDrift)
			Config.myPoliceDrift.EndMission();
		Config.Step = 5;
	}
}
