/*
 * Runs a chase mission in which the player must stay in contact with myAICar long enough to arrest
 * it before that car finishes. During a short hold at the start, the player and the camera are
 * reset every frame. Timed Invokes then flash the radar, return the camera and force the gyro on.
 * Contact time reported by RadarCollide fills an arrest gauge shown as car damage. RadarStar
 * pickups raise Config.currentScore, which sets the star grade when the arrest succeeds.
 */
using UnityEngine;

public class RadarMain : MonoBehaviour {

    public float waitCoef = 1;
	public AICarController myAICar;
	Write myWrite;
	CarPhysics myPlayer;

	public RadarFlash myRadar;
	PlayerMove playerMove;
	float waitBeforeStart = 5f;
	public float TimeToArrest = 5f;
	float timeArrest;
	ManageMission manageMission;
	bool isFinnished;
	GyroManage myGyro;
	CameraMove myCameraMove;
	// Use this for initialization
	void Awake () {

		myWrite = (Write)GameObject.Find("Main Camera").GetComponent( typeof( Write ));
		playerMove = (PlayerMove)GameObject.Find("Player").GetComponent(typeof(PlayerMove));
		manageMission = GameObject.Find("Missions").GetComponent<ManageMission>();
		myGyro = (GyroManage)GameObject.Find("Player").GetComponent(typeof(GyroManage));
		myCameraMove = (CameraMove)GameObject.Find("Main Camera").GetComponent(typeof(CameraMove));


		// Replaces the 5-second field default; Update holds the player and the camera until this
		// runs out.
		waitBeforeStart = 2.4f;
		timeArrest = 0f;
		isFinnished = false;
        

	}

	void Start()
	{
		Config.winScore = "0";
		Config.currentScore = 0;
		Config.currentScore2 = 0;
		myWrite.ecrireTopLeft("Chase and collide the car\nto arrest it",0,true);
		Config.CarDamage = 0;
		Config.ShowCarDamage = true;
		myWrite.JaugeRightCurrent = myWrite.JaugeArrest;

		// The three steps follow each other at 2, 2.5 and 3 times-scaled seconds, all stretched by
		// waitCoef.
		Invoke("FlashRadar",2*waitCoef);
        Invoke("RetourCam",2*waitCoef+0.5f);
        Invoke("ActiveGyro", 2 * waitCoef + 1f);
        myCameraMove.setRotate(new Vector3(0,80,0));

    }
    void FlashRadar()
	{
		myRadar.activeFlash();
	}
	
	void RetourCam()
	{
		myCameraMove.setResetView(true);
	}
	void ActiveGyro()
	{
		myGyro.SetForceGyro(true);
	}

	public void currentlyCollide()
	{
		if (isFinnished)
			return;

		timeArrest += Time.deltaTime;
		// The gauge is the percent of TimeToArrest spent in contact, rounded up: with 5 s, 2.5 s
		// of contact gives 50 and CarDamage 0.5, and reaching 100 wins.
		Config.currentScore2 = Mathf.Ceil((timeArrest / TimeToArrest) * 100f);
		Config.CarDamage = Config.currentScore2 / 100f;

		if (Config.currentScore2 >= 100)
		{
			MissionOK();
		}
	}

	// Update is called once per frame
	void Update () {

		if (waitBeforeStart >= 0)
		{
			waitBeforeStart -= Time.deltaTime;
			playerMove.Reset(false);
			myCameraMove.setResetView(false);
			// the car is held braked: it waits for a throttle once the wait is over
			if (Config.Step == stepRun.missionRun)
				Config.Step = stepRun.missionStop;
		}
		if (!isFinnished && Config.Step == stepRun.missionRun && myAICar.IsFinnished)
			MissionFailed();

	}
	void OnDestroy()
	{
		Config.ShowCarDamage = false;
	}

	public void MissionOK()
	{
		isFinnished = true;
		myAICar.ForceFinnish();
		// Collected pickups grade the win: at least star3 gives 3 stars, otherwise at least star2
		// gives 2.
		if (Config.currentScore >= Config.currentMISSION.star3)
		{
			Config.winNbStar = 3;
		}
		else if (Config.currentScore >= Config.currentMISSION.star2)
		{
			Config.winNbStar = 2;
		}
		else
		{
			Config.winNbStar = 1;
		}
		Config.winScore = Config.currentScore.ToString();
		manageMission.WinMission();

	}

	public void MissionFailed()
	{
		isFinnished = true;
		myWrite.hasFailedExplication = true;
		myWrite.failedExplication = "Criminal got away!";
		manageMission.LostMission();

	}


	public void getStar()
	{
		GetComponent<AudioSource>().Play();
		Config.currentScore++;
	}
}
