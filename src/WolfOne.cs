/*
 * Drives one wolf or sheep that BirdExt steers by distance. Attack plays a short attack, and
 * GoNextCheck starts a run that FixedUpdate carries along the WolfCheck chain. In wolf mode (opt1
 * 1) the animal runs through every checkpoint; otherwise it stops at each one and waits for
 * another push. Reaching the end of the chain, or colliding with a layer 8 object, marks it isOut
 * and reports to BirdExt.OneMore.
 */
using UnityEngine;

public class WolfOne : MonoBehaviour
{
    public float MAXSPEED= 0.10f;
    public float MAXTURN = 0.5f;

    private Animation myAnim;
    public bool isOut;
    /// <summary>
    /// Set while running so BirdExt skips the animal. Sheep clear it at each stop so they can be
    /// pushed again.
    /// </summary>
    public bool isAlmostOut;
    /// <summary>
    /// 0 means idle, 1 attacking and 2 running.
    /// </summary>
    private int stepAnim;
    private Rigidbody thisRigidbody;
    private Transform thisTransform;
    private Param2Point myParam2Point;
    private WolfCheck currentCheck;
	public WolfCheck firstCheck;
    private Vector3 vGoal;
    private BirdExt myMission;
    private float countTime;
    /// <summary>
    /// Counts pushes. In sheep mode the first push runs and later pushes walk.
    /// </summary>
    private int check;
    private float currentSpeedMove;

    void Awake()
    {
		myMission = GameObject.Find("Mission").GetComponent(typeof(BirdExt)) as BirdExt;
        myAnim = GetComponent<Animation>();
		myAnim.Play(SheepOrWolfAnim("idle"));
        stepAnim = 0;
        countTime = 0;
        
        thisRigidbody = GetComponent<Rigidbody>();
        thisTransform = transform;
        myParam2Point = new Param2Point();

        // firstCheck must be assigned, because the first push runs toward it.
        currentCheck = firstCheck;
        vGoal = currentCheck.transform.position;
    }

    void FixedUpdate()
    {
        // All movement freezes outside missionRun, including during missionStop, and once the
        // animal is out.
        if (Config.Step != stepRun.missionRun || isOut)
            return;

        if (stepAnim == 0)
        {
            
        }
        else if (stepAnim == 1)//attack
        {
            countTime += Time.fixedDeltaTime;
            if (countTime >= 0.7f)
            {
                stepAnim = 0;
                myAnim.CrossFade(SheepOrWolfAnim("idle"));
            }
        }
        else if (stepAnim == 2)//run
        {
            float myDist = moveGo(vGoal);
            if (myDist < currentCheck.minDistanceOK)
            {
                if (currentCheck.nextId != null)
                {
                    currentCheck = currentCheck.nextId;
                    vGoal = currentCheck.transform.position;
                    if(Config.currentMISSION.opt1 == 2)
                    {
                        stepAnim = 0;
                        myAnim.CrossFade(SheepOrWolfAnim("idle"));
                        isAlmostOut = false;
                    }
                }
                else
                {
                    // At the end of the chain the rigidbody turns kinematic, so physics no longer
                    // moves it.
                    isOut = true;
                    myMission.OneMore();
                    stepAnim = 0;
                    thisRigidbody.isKinematic = true;
                    myAnim.CrossFade(SheepOrWolfAnim("idle"));
                }
            }
        }
    }

    public void GoNextCheck()
    {
        // Pushes that arrive while running are ignored, so check only counts pushes that start a
        // run.
        if (stepAnim == 2)
            return;
        check++;
        isAlmostOut = true;
        stepAnim = 2;
        myAnim.CrossFade(SheepOrWolfAnim("run"));
        currentSpeedMove = 0;
        if (Config.currentMISSION.opt1 == 2)
            GetComponent<AudioSource>().Play();
    }

    public void Attack()
    {
        // An attack never interrupts a run or restarts an attack already playing.
        if (stepAnim == 1 || stepAnim == 2)
            return;
        stepAnim = 1;
        countTime = 0;
        myAnim.CrossFade(SheepOrWolfAnim("attack"));
        if (Config.currentMISSION.opt1 == 1)
            GetComponent<AudioSource>().Play();
    }

    float moveGo(Vector3 goal)
    {
        myParam2Point.calculParam(thisTransform.position, vGoal, thisTransform.eulerAngles.y);
        // Speed drops within 45*MAXSPEED units of the goal, e.g. 3 units away gives 3/45 ≈ 0.067
        // per step. Speed eases toward its target by fixedDeltaTime*6 of the gap each step.
        // Turning is angleXZ/45 degrees per step, capped at MAXTURN.
        float move = Mathf.Clamp(myParam2Point.distanceXZ/ 45, -MAXSPEED, MAXSPEED);
        float turn = Mathf.Clamp(myParam2Point.angleXZ / 45, -MAXTURN, MAXTURN);
        currentSpeedMove = Mathf.Lerp(currentSpeedMove, move, Time.fixedDeltaTime * 6);
        thisRigidbody.MovePosition(thisTransform.position + (thisTransform.TransformDirection(new Vector3(0, 0, currentSpeedMove))));
        Vector3 tmp = thisTransform.eulerAngles;
        tmp.y += turn;
        thisRigidbody.MoveRotation(Quaternion.Euler(tmp));

        return myParam2Point.distanceXZ;
    }

    void Death()
    {
        isOut = true;
        myMission.OneMore();
        GetComponent<Animation>()[SheepOrWolfAnim("death")].speed = 2;
        myAnim.CrossFade(SheepOrWolfAnim("death"));
        // Only yaw stays free after death.
        thisRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (Config.Step != stepRun.missionRun || isOut)
            return;

        if (collision.gameObject.layer == 8)
        {
            // TouchObject runs first, so the hit is counted before OneMore can finish the mission.
            myMission.TouchObject();
            Death();
        }
    }

    string SheepOrWolfAnim(string anim)
    {
        if (anim == "idle")
        {
            if (Config.currentMISSION.opt1 == 1)
                return "idleLookAround";
            else
                return "idle1";
        }
        else if (anim == "run")
        {
            if (Config.currentMISSION.opt1 == 1)
                return "run";
            else if(check==1)
            {
                // This sets MAXSPEED as a side effect, so the call from GoNextCheck fixes the
                // sheep's speed for the whole run.
                MAXSPEED = 0.11f;
                return "run";
            }
            else
            {
                MAXSPEED = 0.05f;
                return "walk";
            }
        }
        else if (anim == "death")
        {
            if (Config.currentMISSION.opt1 == 1)
                return "death";
            else
                return "death";
        }
        else if (anim == "attack")
        {
            if (Config.currentMISSION.opt1 == 1)
                return "standBite";
            else
                return "idle1";
        }

        // Unknown names return an empty clip name.
        return string.Empty;
    }

}
