/*
 * Runs a timed mission in which the player must drive to Beacon. Each frame it measures the
 * player's flat distance and angle to Beacon and shows them on the distance text and the rotating
 * radar. While Config.Step is 1 and the mission has not ended, it also counts down the time loaded
 * from Config.currentRMISSION. Running out of time calls missionFailed; coming within EndDistance
 * while EndWithDistance is set calls MissionOK. Both endings stop the alarm, report to
 * Config.myMissionManager, hide the GOA UI and release the gyro that Start forced on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoAMain : MonoBehaviour
{

	public Transform Beacon;
	Transform myPlayer;
	float mytime;
	bool isFinnished;
    public AudioSource audioAlarm;
    public bool EndWithDistance;
    public float EndDistance = 20;

    [Header("GOA")]
    public GameObject GoaUI;
    public Text GoaDistance, GoaTimeleft, GoaObjectif;
    public RectTransform GoaRadar;

    /// <summary>
    /// One instance is reused by Start and Update, so no new object is made each frame.
    /// </summary>
    Param2Point myParam2Point = new Param2Point();

    void Awake()
    {
        myPlayer = Config.MyPlayer.transform; 
    }
    // Use this for initialization
    void Start()
	{

		mytime = Config.currentRMISSION.Timeleft;
		isFinnished = false;

		myParam2Point.calculParam(myPlayer.position, Beacon.position, myPlayer.eulerAngles.y);
		RefreshGoaObjectif(Config.currentRMISSION.DefaultObjectif);
        // The shown distance is distanceXZ divided by 1.8, while the EndDistance test in Update
        // compares the undivided value.
        RefreshGoaDistance(myParam2Point.distanceXZ/1.8f);
        RefreshGoaTimeleft(mytime, true);

        Config.MyPlayer.myGyro.SetForceGyro(true);
	}
	
	// Update is called once per frame
	void Update()
	{
		myParam2Point.calculParam(myPlayer.position, Beacon.position, myPlayer.eulerAngles.y);
		RefreshGoaDistance(myParam2Point.distanceXZ/1.8f);

		if (Config.Step == 1 && !isFinnished)
		{

			mytime -= Time.deltaTime;
			// The mission fails once less than one second is left, not at zero; the time is then
			// set to 0 so the display reads zero.
			if (mytime < 1f)
			{
				mytime = 0f;
				missionFailed("You were too <color=orange>slow</color>...");
			}
			RefreshGoaTimeleft(mytime,false);

            // isFinnished is checked again because a timeout earlier in this same frame may
            // already have ended the mission.
            if (!isFinnished && EndWithDistance && myParam2Point.distanceXZ < EndDistance)
            {
                MissionOK();
            }
		}

		// LerpAngle eases the radar from its current z angle toward the negated angle by the
		// shortest way round, so crossing 0/360 does not spin it the long way.
		RefreshGoaRadar(Mathf.LerpAngle(GoaRadar.localEulerAngles.z,-myParam2Point.angleXZ,Time.deltaTime*3f));

	}

	void missionFailed(string msg)
	{
		isFinnished = true;
        if (audioAlarm && audioAlarm.isPlaying)
        {
            audioAlarm.Stop();
        }
		Config.failedExplication = msg;
		Config.myMissionManager.LostMission();
        GoaUI.SetActive(false);
        Config.MyPlayer.myGyro.SetForceGyro(false);
    }

	public void MissionOK()
	{
        if (audioAlarm && audioAlarm.isPlaying)
        {
            audioAlarm.Stop();
        }
        isFinnished = true;
		Config.myMissionManager.WinMission();
        GoaUI.SetActive(false);
        Config.MyPlayer.myGyro.SetForceGyro(false);

    }

    void RefreshGoaDistance(float d)
    {
        GoaDistance.text = d.ToString("F0")+"m";
    }

    void RefreshGoaTimeleft(float t, bool forceWhite)
    {
        GoaTimeleft.text = Utils.FormatSeconds(t);
        if(t <= 15)
        {
            // Under 15 s the colour follows the parity of t*1.5 rounded: 10 s gives 15 (white) and
            // 9.5 s gives 14 (red), so it blinks about every two thirds of a second.
            if (Mathf.RoundToInt(t * 1.5f) % 2 == 0)
            {
                GoaTimeleft.color = Color.red;
            }
            else
            {
                GoaTimeleft.color = Color.white;
            }
        }

        if (forceWhite)
        {
            GoaTimeleft.color = Color.white;
        }
    }

    void RefreshGoaObjectif(string m)
    {
        GoaObjectif.text = m;
    }

    void RefreshGoaRadar(float a)
    {
        GoaRadar.localEulerAngles = new Vector3(0,0,a);
    }
}
