/*
 * Runs a timed top-speed challenge. Start spawns the player car at SpawnStart, remembers its real
 * max speed and raises it to 300; OnDisable puts the old value back. While Config.Step is 1,
 * Update counts down the mission time and compares the car speed, scaled by Config.SpeedAdjust,
 * with GOALSPEED. Reaching the goal stops the clock, plays the sound and schedules MissionOK three
 * seconds later. Running out of time first calls missionFailed instead, which also cancels that
 * pending win.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReachSpeed : MonoBehaviour {


    public Transform SpawnStart;
    public GameObject kmh250;
    bool isFinnished;
    float mytime;
    bool isGoalReached;
    float GOALSPEED = 250;
    float lastMaxRealSpeed;
    [Header("REACHSPEED")]
    public GameObject ReachSpeedUI;
    public Text SpeedObjectif, SpeedTimeleft, SpeedSpeed;
    public RectTransform SpeedClampIndicateur, SpeedIndicateur;


    private void OnDisable()
    {
        Config.MyPlayer.carPhysics.SetRealMaxspeed(lastMaxRealSpeed);
    }

    // Use this for initialization
    void Start () {

        Config.myMissionManager.SpawnCarMission(SpawnStart);
        mytime = Config.currentRMISSION.Timeleft;
        isFinnished = false;
        isGoalReached = false;

        lastMaxRealSpeed = Config.MyPlayer.carPhysics.GetRealMaxspeed();
        Config.MyPlayer.carPhysics.SetRealMaxspeed(300);


        RefreshSpeedObjectif(Config.currentRMISSION.DefaultObjectif, new Color(0, 1, 0));
        RefreshSpeedTimeleft(mytime, true);

        RefreshSpeedSpeed(Config.MyPlayer.carPhysics.Speed*Config.SpeedAdjust);
        RefreshSpeedIndicateur(Mathf.Clamp01((Config.MyPlayer.carPhysics.Speed * Config.SpeedAdjust) / GOALSPEED));

    }


    // Update is called once per frame
    void Update () {

        if (Config.Step == 1 && !isFinnished)
        {

            // The clock stops once the goal is reached, so the fail check below cannot fire during
            // the 3-second wait.
            if (!isGoalReached)
                mytime -= Time.deltaTime;
            if (mytime < 0)
            {
                missionFailed("You didn't reach " + GOALSPEED.ToString("F0") + " km/h");
                return;
            }


            float speed = Config.MyPlayer.carPhysics.Speed * Config.SpeedAdjust;

            if (!isGoalReached)
            {
                if(speed >= GOALSPEED)
                {
                    ReachSpeedOK();
                }
            }
            RefreshSpeedTimeleft(mytime, false);
            RefreshSpeedSpeed(speed);
            RefreshSpeedIndicateur(Mathf.Clamp01(speed / GOALSPEED));


        }
	}


    void ReachSpeedOK()
    {
        isGoalReached = true;
        Invoke("MissionOK", 3);
        GetComponent<AudioSource>().Play();
        kmh250.SetActive(true);
        RefreshSpeedObjectif("Reached 240 km/h", Color.white);

    }

    void missionFailed(string msg)
    {
        isFinnished = true;
        // Drops any scheduled MissionOK so a failure is never followed by a win.
        CancelInvoke("MissionOK");
        Config.failedExplication = msg;
        Config.myMissionManager.LostMission();
        ReachSpeedUI.SetActive(false);
    }

    public void MissionOK()
    {
        isFinnished = true;
        Config.myMissionManager.WinMission();
        ReachSpeedUI.SetActive(false);
    }


    public void RefreshSpeedObjectif(string m , Color color)
    {
        SpeedObjectif.color = color;
        SpeedObjectif.text = m;
    }

    public void RefreshSpeedTimeleft(float t, bool forceWhite)
    {
        SpeedTimeleft.text = Utils.FormatSeconds(t);
        if (t <= 15)
        {
            // Under 15 s the colour follows the parity of t*1.5 rounded: 10 s gives 15 (white) and
            // 9.5 s gives 14 (red).
            if (Mathf.RoundToInt(t * 1.5f) % 2 == 0)
            {
                SpeedTimeleft.color = Color.red;
            }
            else
            {
                SpeedTimeleft.color = Color.white;
            }
        }

        if (forceWhite)
        {
            SpeedTimeleft.color = Color.white;
        }
    }

    public void RefreshSpeedSpeed(float s)
    {
        SpeedSpeed.text = s.ToString("F0")+" km/h";
    }

    public void RefreshSpeedIndicateur(float v)
    {
        Vector3 position = SpeedIndicateur.position;
        // v from 0 to 1 slides the marker across the clamp rect around its centre: 0 puts it half
        // a width left and 1 half a width right. 200 km/h against 250 gives 0.8, three tenths of a
        // width right of centre.
        position.x = SpeedClampIndicateur.position.x + (SpeedClampIndicateur.rect.width * (v - 0.5f));
        SpeedIndicateur.position= position;
    }

}
