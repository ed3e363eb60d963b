/*
 * Runs a lap race against AI cars along linked CheckWarn checkpoints that begin at firstCheck.
 * validCheckPoint moves the blinking checkpoint and the camera beacon forward, loops back to
 * firstCheck until the lap count is reached, then grades the result and reports a win through
 * ManageMission. Config.currentScore counts completed laps. During the run, Update recomputes the
 * player's race position into Config.currentScore2 each frame and reports a loss once every AI car
 * has finished.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class RaceCheckpoint : MonoBehaviour
{
	public CheckWarn firstCheck;
	CheckWarn currentCheck;
	Write myWrite;
	public AICarController[] AIcars;
	Transform myPlayer;
	AudioSource myAudioOk;
	ManageMission manageMission;
	public Transform ForcePosHeli;
	/// <summary>
	/// Makes sure HideDecor's 5-second destruction is scheduled only on the first running frame.
	/// </summary>
	bool destroyOnce;

    public GameObject HideDecor;


    void Awake()
	{
		Config.winScore = "0";
		Config.currentScore = 0;
		Config.currentScore2 = 4;
		currentCheck = firstCheck;
		myWrite = (Write)GameObject.Find("Main Camera").GetComponent(typeof(Write));
		manageMission = GameObject.Find("Missions").GetComponent<ManageMission>();

		myPlayer = Config.MyPlayer.transform;
		myAudioOk = GetComponent<AudioSource>();

	}

	void Start()
	{
		currentCheck.startClignote();
		myWrite.ecrireTopLeft("Don't miss the checkpoints", 0, true);
		myWrite.changeBeacon(currentCheck.transform);
	}

	// Update is called once per frame
	void Update()
	{
		if (Config.Step != stepRun.missionRun)
			return;

		if (!destroyOnce)
		{
			destroyOnce = true;
			if (HideDecor)
			{
				Destroy(HideDecor, 5f);

			}
		}

		int nbIaBehindPlayer = 0;
		float diffToPlayer = Utils.DistanceFast(myPlayer.position, currentCheck.transform.position);

        bool everyAIfinished = true;

        foreach (AICarController ai in AIcars)
        {
            if (!ai.IsFinnished) {
                everyAIfinished = false;
            }

            if (!currentCheck.AIPassCheckByTour.Contains(ai))
            {
                // AIs that have not yet passed the previous checkpoint count as behind. At
                // firstCheck, which has no previous checkpoint, every AI that has not passed is
                // compared by distance.
                if (currentCheck.previousCheck != null)
                {
                    if (!currentCheck.previousCheck.AIPassCheckByTour.Contains(ai))
                    {
                        continue;
                    }
                }

                float diff = Utils.DistanceFast(ai.transform.position, currentCheck.transform.position);
                if (diff < diffToPlayer)
                {
                    nbIaBehindPlayer++;
                }
            }
        }


		// Position is one plus the AIs already past this checkpoint plus the AIs nearer to it;
		// with 1 past and 1 nearer, the player is 3rd.
		Config.currentScore2 = currentCheck.AIPassCheckByTour.Count + nbIaBehindPlayer + 1;



		if (everyAIfinished)
		{
			missionFailed();
		}
	}
	public void validCheckPoint()
	{
		if (Config.Step != stepRun.missionRun)
			return;
		currentCheck.stopClignote(false);

		if (currentCheck.nextCheck != null)
		{
			myAudioOk.Play();
			currentCheck = currentCheck.nextCheck;
			currentCheck.startClignote();
            myWrite.changeBeacon(currentCheck.transform);
        }
		else
		{
			// opt1 is the lap count: with opt1 = 3, finishing a lap while currentScore is 0 or 1
			// starts another, and at 2 the race ends.
			if (Config.currentScore < Config.currentMISSION.opt1 - 1)
			{
				myAudioOk.Play();
				currentCheck = firstCheck;
				currentCheck.startClignote();
				myWrite.changeBeacon(currentCheck.transform);
				Config.currentScore++;
			}
			else
			{
				// The score starts at opt2 and drops by one for each AI still racing; at or below
				// star3 it earns 3 stars, then at or below star2 it earns 2. With opt2 = 4 and 3
				// AIs racing, the score is 1.
				int catMiss = (int)Config.currentMISSION.opt2;
				foreach (AICarController ai in AIcars)
				{
					if (!ai.IsFinnished)
					{
						catMiss--;
					}
				}

				if (catMiss <= Config.currentMISSION.star3)
				{
					Config.winNbStar = 3;
				}
				else if (catMiss <= Config.currentMISSION.star2)
				{
					Config.winNbStar = 2;
				}
				else
				{
					Config.winNbStar = 1;
				}

				if (ForcePosHeli)
				{
					Config.ForcePositionCopter = ForcePosHeli.position;
					Config.ForceRotationCopter = ForcePosHeli.rotation;
				}
				Config.winScore = catMiss.ToString();

				manageMission.WinMission();
			}
		}

	}

	void missionFailed()
	{
		myWrite.hasFailedExplication = true;
		myWrite.failedExplication = "You lost the race";
		manageMission.LostMission();
	}
}

/// <summary>
/// Holds a list of AI cars; the constructor starts it empty.
/// </summary>
public class RacePosition
{
	public List<AICarController> listAiCar;

	public RacePosition()
	{
		listAiCar = new List<AICarController>();
		listAiCar.Clear();
	}
}
