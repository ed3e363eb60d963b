/*
 * Drives a bird that perches with cycling idle animations and calls, then flies off when the
 * player comes within MinDistance. FixedUpdate is a state machine: AnimStep 0 is perched and
 * AnimStep 2 is flight, where IdleStep steps through take-off, cruise and landing. The first time
 * the player gets close, the bird is marked isOut, reports to BirdExt through OneMore, and flies
 * via firstCHECK to verylastCHECK. Later approaches send it straight to verylastCHECK without
 * another report.
 */
using UnityEngine;

public class BirdExtOne : MonoBehaviour
{
    public float HauteurY =7;
    public float RotateY= 40;
	public int ID;
	public float MinDistance=7;
    public bool isOut;

    /// <summary>
    /// 0 while perched and 2 while flying; no other value is ever set.
    /// </summary>
    private int AnimStep;
    /// <summary>
    /// Reused timer: it tracks the idle animation phase while perched and the take-off ramp time in
    /// flight.
    /// </summary>
    private float myCount;
    private int IdleStep;
    private Vector3 currentGoal;
    public float vitesseZ;
    private Param2Point myParam2Point;
    private Vector3 tmpAngle;
    private Vector3 moveVel;
    private bool hauteurOK;
    public AudioClip[] birdSound;
    public AudioClip flySound;
    private AudioSource thisAudio;
    /// <summary>
    /// Sound timer. A call plays once it passes 6, and it then restarts at -2, so calls come 8 s
    /// apart. Starting at (ID+1)*2 staggers the birds; e.g. ID 0 first calls after 4 s.
    /// </summary>
    private float myCounter;
    /// <summary>
    /// Holds the original spatialBlend so calls can restore it, because the fly sound sets it to
    /// 0.5.
    /// </summary>
    private float defaultPanLevel;

    public Transform firstCHECK, verylastCHECK;
    private BirdExt myMission;
    private Transform thisTransform;
    private Animation myAnim;
    private Transform myHeli;

    void Start ()
    {
        AnimStep = 0;
		// Starting both the idle timer and the clip time at ID puts birds with different IDs out
		// of phase.
		myCount = ID;
        myCounter = (ID+1)*2;
        hauteurOK = false;
        IdleStep = 0;
        thisAudio = GetComponent<AudioSource>();
        isOut = false;
        myMission = GameObject.Find("Mission").GetComponent(typeof(BirdExt)) as BirdExt;
        thisTransform= transform;
        myAnim = GetComponent<Animation>();
        myHeli = GameObject.Find("Player").transform;
        myParam2Point = new Param2Point();
        GetComponent<Animation>()["idle1"].time = ID;
        myAnim.Play("idle1");
        defaultPanLevel = thisAudio.spatialBlend;
    }

	void FixedUpdate ()
    {
        switch (AnimStep)
        {
            case 0:
                myCounter += Time.fixedDeltaTime;
                myCount += Time.fixedDeltaTime;
                if (Config.Step == stepRun.missionRun || Config.Step == stepRun.missionStop)
                {
                    if (myCounter > 6)
                    {
                        myCounter = -2;
                        if (thisAudio.isPlaying)
                            thisAudio.Stop();
                        thisAudio.spatialBlend = defaultPanLevel;
                        thisAudio.clip = birdSound [Utils.nbRandom (birdSound.Length)];
                        thisAudio.Play();
                    }
                }

                // idle1 holds until the timer passes 6.1 s, then idle2 or idle3 plays for 0.5 s,
                // then idle1 returns.
                if (IdleStep == 0 && myCount > 6.1f)
                {
                    IdleStep = 1;
                    myCount = 0;
                    if (Utils.nbRandom(2) == 0)
                        myAnim.CrossFade("idle2");
                    else
                        myAnim.CrossFade("idle3");
                } else if(IdleStep == 1 && myCount > 0.5)
                {
                    IdleStep = 0;
                    myCount = 0;
                    myAnim.CrossFade("idle1");
                }

                float mydistance = Vector3.Distance(myHeli.position, thisTransform.position);
                // Only this first-approach branch sets isOut and calls OneMore, so each bird is
                // counted once.
                if (!isOut && mydistance < MinDistance)
                {
                    currentGoal = firstCHECK.position;
                    hauteurOK = false; 
                    myAnim.CrossFade("goToFly");
                    AnimStep = 2;
                    myCount = 0;
                    IdleStep = 0;
                    myCounter = 0;
                    if(thisAudio.isPlaying)
                        thisAudio.Stop();
                    thisAudio.spatialBlend = 0.5f;
                    thisAudio.clip = flySound;
                    thisAudio.Play();
                    isOut = true;
                    myMission.OneMore();
                }
                else if (isOut && mydistance < MinDistance)
                {
                    // An already-counted bird that is disturbed again flies straight back to
                    // verylastCHECK.
                    currentGoal = verylastCHECK.position;
                    hauteurOK = false;
                    myAnim.CrossFade("goToFly");
                    AnimStep = 2; 
                    myCount = 0;
                    IdleStep = 0;
                    myCounter = 0;
                    if (thisAudio.isPlaying)
                        thisAudio.Stop();
                    thisAudio.spatialBlend = 0.5f;
                    thisAudio.clip = flySound;
                    thisAudio.Play();
                }
                break;
            case 2:
                if (IdleStep == 0)
                {
                    myCount+=Time.fixedDeltaTime;
                    // Take-off lasts 0.6 s with speed ramping linearly; e.g. at 0.3 s, vitesseZ is
                    // 35*0.3/0.6 = 17.5.
                    if (myCount > 0.6f)
                    {
                        IdleStep = 1; 
                        myAnim.CrossFade("fly");
                        vitesseZ=35;
                    }
                    else
                    {
                        vitesseZ = 35 * myCount / 0.6f;
                    }
                }
                else if (IdleStep == 1 && myParam2Point.distanceXZ < 6)
                {
                    // distanceXZ here comes from the previous step's calculParam. Near firstCHECK
                    // the goal switches to verylastCHECK and the height is re-adjusted; near
                    // verylastCHECK, landing starts.
                    if (currentGoal==firstCHECK.position)
                    {
                        currentGoal = verylastCHECK.position;
                        hauteurOK =false;
                    }
                    else
                    {
                        IdleStep=2;
                        myCount = 0;
                        myAnim.CrossFade("landing"); 
                        vitesseZ =35;
                    }
                }
                else if (IdleStep == 2 && myParam2Point.distanceXZ < 1)
                { 
                    // Within 1 unit of the goal the roll is cleared and the bird perches again.
                    // The break skips movement for this step.
                    tmpAngle=thisTransform.eulerAngles;
                    tmpAngle.z=0;
                    thisTransform.eulerAngles=tmpAngle;
                    AnimStep = 0;
                    IdleStep = 0;
                    myCount = 0;
                    myAnim.CrossFade("idle1");
                    break;
                }
                myParam2Point.calculParam(thisTransform.position, currentGoal, thisTransform.eulerAngles.y);

                tmpAngle =thisTransform.eulerAngles;
                // The sign of angleXZ picks the turn direction, at RotateY degrees per second.
                // Roll swings at 70 degrees per second until it is within 10 of -angleXZ, then
                // snaps to it, clamped. For example, angleXZ -20 ends at a roll of 20.
                if (myParam2Point.angleXZ < 0)
                {
					tmpAngle.y = thisTransform.eulerAngles.y - RotateY* Time.fixedDeltaTime;
                    if (Mathf.Abs(tmpAngle.z + myParam2Point.angleXZ) > 10)
                        tmpAngle.z += 70 * Time.fixedDeltaTime;
                    else
                        tmpAngle.z = Mathf.Clamp(-myParam2Point.angleXZ, 0, 30);
                }
                else
                {
					tmpAngle.y =thisTransform.eulerAngles.y + RotateY* Time.fixedDeltaTime;
                    if (Mathf.Abs(tmpAngle.z + myParam2Point.angleXZ) > 10)
                        tmpAngle.z -= 70 * Time.fixedDeltaTime;
                    else
                        tmpAngle.z = Mathf.Clamp(-myParam2Point.angleXZ, -30, 0);
                }

                thisTransform.eulerAngles =tmpAngle;

                moveVel =thisTransform.position;
                // The bird moves forward along its yaw; at yaw 90, sin is 1 and cos is 0, so it
                // moves along +x only.
                moveVel.x += vitesseZ * Time.fixedDeltaTime *Mathf.Sin(thisTransform.eulerAngles.y * Mathf.Deg2Rad);
                moveVel.z += vitesseZ * Time.fixedDeltaTime *Mathf.Cos(thisTransform.eulerAngles.y * Mathf.Deg2Rad);

                // During take-off the bird climbs 3 units per second. Afterwards it moves toward
                // the goal height at HauteurY per second, snaps onto it when passing it, and holds
                // that height until hauteurOK is reset.
                if (IdleStep==0)
                    moveVel.y +=3 * Time.fixedDeltaTime;
                else if (!hauteurOK)
                {
                    if (moveVel.y < currentGoal.y)
                    {
						moveVel.y += HauteurY* Time.fixedDeltaTime;
                        if (moveVel.y > currentGoal.y)
                        {
                            hauteurOK = true; moveVel.y = currentGoal.y;
                        }
                    }
                    else  if (moveVel.y > currentGoal.y)
                    {
						moveVel.y -= HauteurY* Time.fixedDeltaTime;
                        if (moveVel.y < currentGoal.y)
                        {
                            hauteurOK = true; moveVel.y = currentGoal.y;
                        }
                    }
                }

                thisTransform.position = moveVel;
                break;
        }
	}
}
