/*
 * Runs the police free-roam mission loop. After a countdown it picks the next mission: in normal
 * play the PlayerPrefs-driven order, in debug mode DirectMission or an ID from the on-screen
 * panel. InitMission prepares the mission, and CanvasMission then offers it with 17 seconds to
 * accept. Accepting starts it through Config.myMissionManager; refusing, or letting the window
 * lapse, dismisses it, and both re-arm the countdown. The chosen mission is shared through
 * Config.currentRMISSION, which the accept, refuse and end handlers all read. Arrest missions also
 * choose and mark a traffic car, and pause and resume all traffic.
 */
using UnityEngine;
using System;

/// <summary>
/// Settings for one mission; InitMission rewrites several REALTIME fields each time the mission is
/// offered.
/// </summary>
public class OneRMission : MonoBehaviour
{
	[Header("CONFIG")]
	public int ID;
	public Config.MissionType Type;
	public int DefaultCoin;
	public bool Traffic;
	public float Speed;
	public int PrefabID;
	public string Titre911 = string.Empty;
	public string DefaultObjectif = string.Empty;
    public string SecondObjectif = string.Empty;
    public string Message911 = string.Empty;

    [Header("REALTIME")]
	public int EarnCoin;
	public Config.ProfileType ArrestProfile;
	public TSSimpleCar ArrestCar;
	public float Timeleft;

}
public class OneTypeMission : MonoBehaviour
{

	public OneRMission[] allSubMission;
	/// <summary>
	/// Weight against a roll of 0 to 99 in ChooseRandomMission; rolls past the sum of all weights
	/// fall back to the first type.
	/// </summary>
	[Range(0f, 100f)]
	public int Frequence = 25;

	void Awake()
	{
		allSubMission = gameObject.GetComponentsInChildren<OneRMission>();
	}
}

//----------------------------------------//
//-------- POLICEWAY MISSION MANAGER ----------//
//----------------------------------------//
public class PoliceCity : MonoBehaviour
{

    [Header("CONFIG")]
    public CanvasMission myMissionUI;
    public AudioSource InstructionBegin, InstructionEnd;
	/// <summary>
	/// Mission IDs played in turn by ChoosePredefinedMission; the position survives restarts in
	/// PlayerPrefs.
	/// </summary>
	public int[] MissionOrderID;

    [Header("REALTIME")]
    public float TimeBeforeMission;

    [Header("DEBUG")]
    public bool IsDebug;
    public OneRMission DirectMission;
    public bool DirectWin, DirectLose;

    [Header("MISSION ARREST")]
	public string[] ArrestCause;
    public TSTrafficSpawner myFTS;
	public ArrestBeacon myArrestBeacon;
	public Material[] matArrestBeacon;

	/// <summary>
	/// Seconds left to accept the shown offer; it is positive only while an offer is open.
	/// </summary>
	float TimeToAccept;
	MapGui myMap;
	OneTypeMission[] allTypeMission;
	public OneRMission[] allMissions;
    int nbmission;
	TSSimpleCar currentArrestCar;

    // timing
    public float TimeBeforeMissionAfterCompletion = 20, TimeBeforeMissionAfterDecline = 10, TimeBeforeMissionAwake = 10;
	

	void Awake()
	{
		// EndMission resumes traffic through this Config.myPoliceDrift reference, which points
		// back to this instance.
		Config.myPoliceDrift = this;
		allTypeMission = gameObject.GetComponentsInChildren<OneTypeMission>();
		allMissions = gameObject.GetComponentsInChildren<OneRMission>();
		myMap = GameObject.Find("MapButton").GetComponent<MapGui>();
        TimeBeforeMission = TimeBeforeMissionAwake;

    }

    void Start()
    {
        if (IsDebug)
        {
            LaunchInstruction(-1);

            if (DirectWin)
            {
                Invoke("ShowDirectWin", 0.8f);
            }
            if (DirectLose)
            {
                Invoke("ShowDirectLose", 0.8f);
            }
        }

        myMissionUI.RefreshTotalCoin();
	}

	void Update()
	{
		// Auto refuse mission
		if (TimeToAccept > 0)
		{
			TimeToAccept -= Time.deltaTime;
			myMissionUI.RefreshTimeAccept(TimeToAccept);
			// Running out of time refuses the offer exactly as the refuse button would.
			if (TimeToAccept <= 0)
			{
				OnClickRefuseMission();
			}
		}

        // Auto launch mission
        if (!IsDebug)
        {
            if (Config.MissionStep == 0)
            {
                if (Config.Step == 1 || Config.Step == 5)
                {
                    // This countdown stops once it passes zero and stays there until a failed
                    // launch, accept or refuse sets it again, so only one offer opens per
                    // countdown.
                    if (TimeBeforeMission > 0)
                    {
                        TimeBeforeMission -= Time.deltaTime;
                        if (TimeBeforeMission <= 0)
                        {
                            LaunchInstruction(-1);
                        }
                    }
                }
            }

        }
    }
    void ShowDirectWin()
    {
        Config.myMissionManager.WinMission();
    }

    void ShowDirectLose()
    {
        Config.failedExplication = "DEBUG";
        Config.myMissionManager.LostMission();
    }

    void LaunchInstruction(int id)
	{

		if (IsDebug)
		{
			if (id == -1)
			{
				Config.currentRMISSION = DirectMission;
			}
			else
			{
				Config.currentRMISSION = GetMissionFromID(id);
			}
		}
		else
		{
			Config.currentRMISSION = ChoosePredefinedMission();
		}

		// An arrest with no eligible car returns false: nothing is shown, and outside debug mode
		// Update tries again after 4 seconds.
		bool readytoPlay = InitMission(Config.currentRMISSION);
		if (!readytoPlay)
		 {
			TimeBeforeMission = 4;
			Config.currentRMISSION = null;
			return;
		}
		myMap.isActive = false;
		// The map button is disabled while the offer is open.
		TimeToAccept = 17f;
		myMissionUI.LaunchInstruction(false);
        InstructionBegin.Play();
	}

	void EndInstruction()
	{
		myMap.isActive = true;
		myMissionUI.EndInstruction();
		if (InstructionBegin.isPlaying)
		{
			InstructionBegin.Stop();
		}
	}

	public void OnClickAcceptMission()
	{
		TimeToAccept = 0f;
        Instantiate(Resources.Load("Fade"));

        Config.myMissionManager.PreLaunchMission();
		EndInstruction();
		myMissionUI.ShowDialog(-1);

		// Arrest missions freeze every traffic car when accepted; EndMission resumes them.
		if (Config.currentRMISSION.Type == Config.MissionType.Arrested)
		{
			PauseTraffic(true, false);

		}
        // The next offer comes 35 seconds plus Utils.nbRandom(8) later, counted only once
        // MissionStep is back to 0.
        TimeBeforeMission = Utils.nbRandom(8) + 35;
    }

	public void OnClickRefuseMission()
	{
		TimeToAccept = 0f;
		EndInstruction();
		InstructionEnd.Play();
		// ArrestMissionEnd reads Config.currentRMISSION.ArrestCar, so it must run before the
		// mission is cleared below.
		if (Config.currentRMISSION.Type == Config.MissionType.Arrested)
		{
			ArrestMissionEnd();
		}
		Config.currentRMISSION = null;
        TimeBeforeMission = TimeBeforeMissionAfterDecline;
    }

	public void EndMission()
	{
		if (Config.currentRMISSION.Type == Config.MissionType.Arrested)
		{
			Config.myPoliceDrift.PauseTraffic(false, false);
			ArrestMissionEnd();
		}

		myMissionUI.ShowDialog(0);

	}

	/// <summary>
	/// Walks the types, adding each Frequence to a running total until the roll falls under it.
	/// With weights 25, 25 and 50 and a roll of 30, the first type fails (30 ≥ 25) and the second
	/// passes (30 &lt; 50); a random sub-mission of that type is then returned.
	/// </summary>
	OneRMission ChooseRandomMission()
	{

		OneRMission currentMission = null;
		OneTypeMission currentType = null;

		int roll = UnityEngine.Random.Range(0, 100);
		int total = 0;
		foreach (OneTypeMission type in allTypeMission)
		{
			if (roll < (total + type.Frequence))
			{
				currentType = type;
				break;
			}
			else
			{
				total += type.Frequence;
			}
		}

		if (currentType == null)
		{
			Debug.Log("Error finding type misison -> Launch default type mission");
			currentType = allTypeMission[0];
		}


		roll = UnityEngine.Random.Range(0, currentType.allSubMission.Length);
		currentMission = currentType.allSubMission[roll];

		return currentMission;
	}
	OneRMission ChoosePredefinedMission()
	{

		// The saved value is the slot to play; it wraps to 0 once past the end, and the next slot
		// is saved before use. With three IDs and a saved 3, slot 0 is played and 1 is saved.
		int current = PlayerPrefs.GetInt("currentmission", 0);
		if (current >= MissionOrderID.Length)
		{
			current = 0;
		}

		PlayerPrefs.SetInt("currentmission", current + 1);
		PlayerPrefs.Save();

		int id = MissionOrderID[current];

		return GetMissionFromID(id);
	}

	/// <summary>
	/// Returns the first mission with this ID, or the first mission found in Awake when none
	/// matches.
	/// </summary>
	OneRMission GetMissionFromID(int id)
	{

		foreach (OneRMission one in allMissions)
		{
			if (one.ID == id)
			{
				return one;
			}
		}
		Debug.Log("Error, no mission ID");
		return allMissions[0];
	}
	bool InitMission(OneRMission currentMission)
	{

        if (currentMission.Type == Config.MissionType.Arrested)
		{

			// The index is cast straight to ProfileType, so it lands on a member only if the
			// members are numbered from zero without gaps.
			int Profilroll = UnityEngine.Random.Range(0, Enum.GetNames(typeof(Config.ProfileType)).Length);
			// CauseRoll also indexes matArrestBeacon in ArrestMissionInit, so that array needs at
			// least as many entries as ArrestCause.
			int CauseRoll = UnityEngine.Random.Range(0, ArrestCause.Length);

			currentMission.ArrestProfile = (Config.ProfileType)Profilroll;
			currentMission.Message911 = "Cause : " + ArrestCause[CauseRoll] + "\nProfile : " + currentMission.ArrestProfile.ToString();


			// The reward is 800, 900 or 1000 coins depending on the rolled profile; any profile
			// not named here earns 1000.
			if (currentMission.ArrestProfile == Config.ProfileType.Cautious || currentMission.ArrestProfile == Config.ProfileType.Novice || currentMission.ArrestProfile == Config.ProfileType.Quiet)
			{
				currentMission.EarnCoin = 800;
			}
			else if (currentMission.ArrestProfile == Config.ProfileType.Excited || currentMission.ArrestProfile == Config.ProfileType.Normal || currentMission.ArrestProfile == Config.ProfileType.Drunk)
			{
				currentMission.EarnCoin = 900;
			}
			else
			{
				currentMission.EarnCoin = 1000;
			}

            currentMission.SecondObjectif = "Timeleft : <color=orange>" + Utils.FormatSeconds(currentMission.Timeleft) + "</color>";

            // A null car makes InitMission return false, and LaunchInstruction then clears the
            // mission and schedules a retry.
            currentMission.ArrestCar = ArrestMissionInit(CauseRoll);
			if (currentMission.ArrestCar == null)
			{
				return false;
			}
		}
        else if(currentMission.Type == Config.MissionType.GoA)
        {
            currentMission.EarnCoin = currentMission.DefaultCoin;

            float dist = Vector3.Distance(Config.MyPlayer.transform.position, currentMission.transform.position);
            // The time limit grows with straight-line distance to the mission object: 60 s per
            // 1750 units plus 14 s, held between 20 and 240 s. At 3500 units, 3500/1750*60+14 =
            // 134 s; at 0 units, 14 is raised to 20.
            currentMission.Timeleft = Mathf.Clamp(dist/1750f*60+14,20,240);
            currentMission.SecondObjectif = "Timeleft : <color=orange>" + Utils.FormatSeconds(currentMission.Timeleft) + "</color>";
        }
        else if (currentMission.Type == Config.MissionType.Checkpoint)
		{
			currentMission.EarnCoin = currentMission.DefaultCoin;
		}
        else if (currentMission.Type == Config.MissionType.ReachSpeed)
        {
            currentMission.EarnCoin = currentMission.DefaultCoin;
            currentMission.SecondObjectif = "Timeleft : <color=orange>" + Utils.FormatSeconds(currentMission.Timeleft) + "</color>";
        }
        else if (currentMission.Type == Config.MissionType.Escort)
        {
            currentMission.EarnCoin = currentMission.DefaultCoin;
        }

        return true;
	}

	void OnGUI()
	{
        if (!IsDebug)
            return;

		GUI.depth = 2;
		GUI.skin = Config.guiskin;

		float myscalemis = Screen.width * 0.1f;

		// Debug panel: the arrows change nbmission and GO offers that ID. Reset wipes all
		// PlayerPrefs, which also restarts the ChoosePredefinedMission order.
		if (GUI.Button(new Rect((Screen.width / 3f), 0, myscalemis, myscalemis * 0.3f), "--"))
		{
			nbmission--;
		}

		if (GUI.Button(new Rect((Screen.width / 3f) + myscalemis * 1.1f, 0, myscalemis, myscalemis * 0.3f), "++"))
		{
			nbmission++;
		}
		GUI.Label(new Rect((Screen.width / 3f) + myscalemis * 2.2f, 0, myscalemis, myscalemis * 0.3f), nbmission.ToString(), "GameLabelMission");

		if (GUI.Button(new Rect((Screen.width / 3f) + myscalemis * 3f, 0, myscalemis, myscalemis * 0.3f), "GO"))
		{
			LaunchInstruction(nbmission);
		}

        if (GUI.Button(new Rect((Screen.width / 3f) + myscalemis * 4.2f, 0, myscalemis, myscalemis * 0.3f), "Reset"))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Picks the traffic car to arrest. The scan starts at a random index and wraps, so with 5 cars
    /// and a start of 3 the order is 3, 4, 0, 1, 2. Only active cars with CanBeArrested count, and
    /// the first of them is kept as a fallback. A car with absolute angleXZ under 50, more than 25
    /// units away and heading within 100° of the player's heading is taken at once. Otherwise the
    /// smallest angleXZ among cars heading within 100° wins.
    /// </summary>
    TSSimpleCar ArrestMissionInit(int cause)
	{
		Param2Point PPlayerCar = new Param2Point();

		int IDstart = UnityEngine.Random.Range(0, myFTS.trafficCars.Length);
		currentArrestCar = null;
		float myBestangle = 180;

		for (int i = 0; i < myFTS.trafficCars.Length; i++)
		{
			int IDi = i + IDstart;
			if (IDi >= myFTS.trafficCars.Length)
			{
				IDi -= myFTS.trafficCars.Length;
			}

			if (myFTS.trafficCars[IDi].mySimpleCar.CanBeArrested)
			{
				if (myFTS.trafficCars[IDi].gameObject.activeSelf)
				{
                    
					if (currentArrestCar == null)
					{
						currentArrestCar = myFTS.trafficCars[IDi].mySimpleCar;
					}

					PPlayerCar.calculParam(Config.MyPlayer.transform.position, myFTS.trafficCars[IDi].transform.position, Config.MyPlayer.transform.eulerAngles.y);
					float angleXZ = Mathf.Abs(PPlayerCar.angleXZ);

					float anglecar = Mathf.DeltaAngle(Config.MyPlayer.transform.eulerAngles.y, myFTS.trafficCars[IDi].transform.eulerAngles.y);

					if (angleXZ < 50 && PPlayerCar.distanceXZ > 25 && Mathf.Abs(anglecar) < 100)
					{
						currentArrestCar = myFTS.trafficCars[IDi].mySimpleCar;
						break;
					}
					else if (angleXZ < myBestangle && Mathf.Abs(anglecar) < 100)
					{
						myBestangle = angleXZ;
						currentArrestCar = myFTS.trafficCars[IDi].mySimpleCar;
					}
				}
			}
		}

		if (currentArrestCar == null)
		{
			Debug.Log("Error, no arrest car founded");
			return null;
		}

        // The chosen car waits in arrest status; the shared beacon follows it, and its own beacon
        // shows the material for the rolled cause.
        currentArrestCar.SetArrestStatus(Config.ArrestStatusType.Wait);

        myArrestBeacon.InitSetTarget(currentArrestCar.ArrestBeacon.transform);
        myArrestBeacon.gameObject.SetActive(false);
        currentArrestCar.ArrestBeaconRenderer.material = matArrestBeacon[cause];


        DelayShowArrestBeacon();

        return currentArrestCar;
	}
    void DelayShowArrestBeacon()
    {
        myArrestBeacon.gameObject.SetActive(true);
        currentArrestCar.ArrestBeacon.SetActive(true);
    }

	public void ArrestMissionEnd()
	{
        // CancelInvoke drops every pending Invoke on this component, including the debug
        // ShowDirectWin and ShowDirectLose calls.
        CancelInvoke();
        Config.currentRMISSION.ArrestCar.SetArrestStatus(Config.ArrestStatusType.None);
		myArrestBeacon.gameObject.SetActive(false);
		Config.currentRMISSION.ArrestCar.ArrestBeacon.SetActive(false);

    }

    /// <summary>
    /// Every traffic car gets the same pause flag, and setSpeedInit is passed through unchanged.
    /// </summary>
    public void PauseTraffic(bool yes, bool setSpeedInit)
	{

		for (int i = 0; i < myFTS.trafficCars.Length; i++)
		{
			myFTS.trafficCars[i].mySimpleCar.SetPause(yes, setSpeedInit);
		}
	}
}
