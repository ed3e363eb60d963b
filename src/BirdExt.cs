/*
 * Runs a herding mission where the player either scares five wolves or brings back five sheep,
 * depending on whether Config.currentMISSION.opt1 equals 1. Each frame, Update measures the
 * player's distance to every WolfOne still in play. It pushes close ones along their route, makes
 * the others attack, and aims the beacon at the nearest. WolfOne and BirdExtOne report each
 * finished animal through OneMore, and WolfOne reports collisions through TouchObject. Once
 * everything is out, OneMore awards stars and calls WinMission after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdExt : MonoBehaviour
{

    Write myWrite;
    public bool isFinished;
    /// <summary>
    /// Elapsed mission time in seconds. It only advances during missionRun and becomes the time
    /// score in wolf mode.
    /// </summary>
    private float mytime;
    private WolfOne[] allChildren;
    private Transform myHover;
    private ManageMission manageMission;
    public AudioSource audioHurt;
    public AudioSource audioOk;
    public AudioClip clip1, clip2, clip3, succes;
    /// <summary>
    /// Starts at 1 so the first Update already aims the beacon. After that the beacon is re-aimed
    /// about once per second.
    /// </summary>
    private float refreshDist = 1;
    private int nbWolfFind;

    void Start ()
    {
        Config.winScore = "0";
        Config.currentScore = 0;
        Config.currentScore2 = 0;
        isFinished = false;
        nbWolfFind = 0;
        myWrite = GameObject.Find("Main Camera").GetComponent(typeof(Write)) as Write;
        allChildren = GameObject.Find("Mission").GetComponentsInChildren<WolfOne>();
        myHover = GameObject.Find("Player").transform;
        manageMission = GameObject.Find("Missions").GetComponent<ManageMission>();
        if (Config.currentMISSION.opt1 == 1)
        {
            myWrite.ecrireTopLeft("Find and frightens the 5 wolves : " + nbWolfFind.ToString() + " / 5", 0, true);
        }
        else
        {
            myWrite.ecrireTopLeft("Find and bring back the 5 sheep : " + nbWolfFind.ToString() + " / 5", 0, true);
        }
        Invoke("PlayWolf", 2);
    }

    void PlayWolf()
    {
        if ((Config.Step == stepRun.missionRun || Config.Step == stepRun.missionStop) && !isFinished)
        {
            if (Config.currentMISSION.opt1 == 2)
            {
                // In sheep mode a random value picks the clip: 0 gives clip1, 1 gives clip2, and
                // any other value gives clip3. In wolf mode the AudioSource keeps its current
                // clip.
                int clipIndex = Utils.nbRandom(3);
                if (clipIndex == 0)
                    GetComponent<AudioSource>().clip = clip1;
                else if (clipIndex == 1)
                    GetComponent<AudioSource>().clip = clip2;
                else
                    GetComponent<AudioSource>().clip = clip3;
            }
            GetComponent<AudioSource>().Play();
            // The next sound comes 7 seconds plus a random extra later. Once the mission is
            // finished or the step leaves missionRun and missionStop, the chain stops for good.
            Invoke("PlayWolf", 7 + Utils.nbRandom(5));

        }
    }

    void Update()
    {
        if ((Config.Step == stepRun.missionRun || Config.Step == stepRun.missionStop) && !isFinished)
        {
            bool order = false;
            refreshDist += Time.deltaTime;
            if (refreshDist >= 1)
            {
                refreshDist = 0;
                order = true;
            }

            // dist1 tracks the nearest active animal for the display. dist2 tracks the nearest one
            // seen so far on a refresh frame, so the beacon ends on the closest.
            float dist1 = 1000, dist2 = 1000;

            foreach (var w in allChildren)
            {
                // Animals already out, or currently being pushed, neither count as nearest nor
                // receive new orders.
                if (w.isOut || w.isAlmostOut)
                    continue;

                float dist = Vector3.Distance(myHover.position, w.transform.position);
                if (dist < dist1)
                    dist1 = dist;
                if (order && !w.isAlmostOut)
                {
                    if (dist < dist2)
                    {
                        dist2 = dist;
                        myWrite.changeBeacon(w.transform);
                    }
                }

                // Within 10 units the animal is sent toward its next checkpoint. Between 10 and 25
                // units it only attacks.
                if (dist < 10)
                {
                    w.GoNextCheck();
                }
                else if (dist < 25)
                {
                    w.Attack();
                }
            }
            // For example, a nearest distance of 18 displays as 10. With no active animal, dist1
            // stays at 1000.
            Config.currentScore2 = dist1 / 1.8f;

            // In missionStop the distances keep updating but the clock is frozen.
            if (Config.Step == stepRun.missionStop)
                return;

            mytime += Time.deltaTime;
            Config.winScore = mytime.ToString("F1");
        }
    }

    public void TouchObject()
    {
        if (Config.Step == stepRun.missionRun && !isFinished)
        {
            if (Config.currentMISSION.opt1 == 1)
            {
                myWrite.ecrireTopLeft("You have hurt a wolf !", 1, true);
            }
            else
            {
                myWrite.ecrireTopLeft("You have hurt a sheep !", 1, true);
            }
            audioHurt.Play();

            // In sheep mode this hit count is the score. In wolf mode any hit rules out the third
            // star.
            Config.currentScore++;
        }
    }

    public void OneMore()
    {
        bool isOk = true;
        nbWolfFind += 1;
        if (Config.currentMISSION.opt1 == 1)
        {
            myWrite.ecrireTopLeft("Find and frightens the 5 wolves : " + nbWolfFind.ToString() + " / 5", 0, true);
        }
        else
        {
            myWrite.ecrireTopLeft("Find and bring back the 5 sheep : " + nbWolfFind.ToString() + " / 5", 0, true);
        }

        // Completion needs every WolfOne out and every BirdExtOne under this object out. Empty
        // collections leave isOk true.
        foreach (WolfOne w in allChildren)
        {
            if (!w.isOut)
            {
                isOk = false;
                break;
            }
        }
        foreach (BirdExtOne b in GetComponentsInChildren<BirdExtOne>())
            isOk &= b.isOut;

        if (isOk && !isFinished)
        {
            audioOk.clip = succes;
            audioOk.Play();

            isFinished = true;
            Config.currentScore2 = -1;
            float score;
            if (Config.currentMISSION.opt1 == 1)
            {
                myWrite.ecrireTopLeft("Good !! The Wolfs have left the property", 2, false);
                // The time is rounded to one decimal, e.g. 42.37 becomes 424/10 = 42.4. A time at
                // or under star2 earns 2 stars, or 3 if no hit was taken.
                score = Mathf.Round(mytime * 10) / 10;

                if (score <= Config.currentMISSION.star2 && Config.currentScore == 0)
                {
                    Config.winNbStar = 3;
                }
                else if (score <= Config.currentMISSION.star2)
                {
                    Config.winNbStar = 2;
                }
                else
                    Config.winNbStar = 1;
                Config.winScore = score.ToString("F1");
            }
            else
            {
                myWrite.ecrireTopLeft("Good !! The Sheep are in the farm", 2, false);
                score = Config.currentScore;

                // Fewer hits score better: at most star3 earns 3 stars, at most star2 earns 2, and
                // anything else earns 1.
                if (score <= Config.currentMISSION.star3)
                {
                    Config.winNbStar = 3;
                }
                else if (score <= Config.currentMISSION.star2)
                {
                    Config.winNbStar = 2;
                }
                else
                {
                    Config.winNbStar = 1;
                }
                Config.winScore = score.ToString();
            }
            // missionEnd runs 3.5 s later and only wins the mission if the step is still
            // missionRun.
            Invoke("missionEnd", 3.5f);
        }
        else
        {
            audioOk.Play();
        }
    }

    void missionEnd()
    {
        if (Config.Step != stepRun.missionRun)
            return;

        manageMission.WinMission();
    }
}
