/*
 * Runs a checkpoint mission. The car spawns at SpawnStart, the checkpoints chained through
 * nextCheck are lit one at a time, and a UI needle eases toward the current goal each frame.
 * CheckWarn triggers call validCheckPoint to advance the chain, and after the last checkpoint the
 * end marker becomes the goal. Stars raise Config.currentScore, a cone or grass hit fails the
 * mission, and both a win and a loss hide the checkpoint UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckMain : MonoBehaviour
{
	public CheckWarn firstCheck;
	private CheckWarn currentCheck;
		public Clignote myEndWarn;
		public string MessageEnd;
	private bool isFinnished;
	public AudioSource audioStar;
	private Transform myPlayer;
		public Transform SpawnStart;
		public Transform SpawnEnd;
	private Param2Point myParam2Point = new Param2Point ();
	private Vector3 RadarGoal;
		[Header ("CHECKPOINT")]
		public GameObject CheckpointUI;
		public RectTransform CheckRadar;
		public Text CheckObjectif;
 
		void Awake ()
		{
				// Awake caches the player's transform for Update, so Config.MyPlayer must already
				// exist when this runs.
				myPlayer = Config.MyPlayer.transform;
		}

		void Start ()
		{
				Config.myMissionManager.SpawnCarMission (SpawnStart);
				currentCheck = firstCheck;
				RadarGoal = currentCheck.transform.position;
				
				isFinnished = false;
				currentCheck.startClignote ();
				
		RefreshCheckObjectif(Config.currentRMISSION.DefaultObjectif, Color.green);
		}

		void Update ()
		{
		

				if (Config.Step == 1) {
						if (!isFinnished) {
								// Recomputes the angle from the player's heading to the goal, then
								// eases the needle toward its negative with LerpAngle at three
								// times the frame time, taking the short way round 360 degrees.
								myParam2Point.calculParam (myPlayer.position, RadarGoal, myPlayer.eulerAngles.y);	
								RefreshCheckRadar(Mathf.LerpAngle(CheckRadar.localEulerAngles.z, -myParam2Point.angleXZ, Time.deltaTime*3));
						}
				}
		}

		public void TouchCone ()
		{
				missionFailed ("You have touched a cone");
		}


		public void getStar ()
		{
				audioStar.Play ();
				Config.currentScore++;
		}

		public void validCheckPoint ()
		{
			
				// Outside Step 1 a trigger does not advance the chain.
				if (Config.Step != 1) {
						return;
				}
			
				currentCheck.stopClignote (true);

				if (currentCheck.nextCheck != null) {
						GetComponent<AudioSource>().Play (); 
						currentCheck = currentCheck.nextCheck;
						currentCheck.startClignote ();
						RadarGoal = currentCheck.transform.position;

				} else {
						// With no next checkpoint, the end marker becomes the radar goal.
						myEndWarn.setWarning (true);
						RadarGoal = myEndWarn.transform.position;
						GetComponent<AudioSource>().Play (); 
			RefreshCheckObjectif(MessageEnd, Color.white);
				}
		}

		void missionFailed (string msg)
		{
				Config.failedExplication = msg;
				Config.myMissionManager.LostMission ();
		CheckpointUI.SetActive(false);
		}

		public void MissionOK ()
		{
				if (SpawnEnd) {
						Config.ForcePositionCopter = SpawnEnd.position;
						Config.ForceRotationCopter = SpawnEnd.rotation;
				}
				isFinnished = true;
				Config.myMissionManager.WinMission ();
		CheckpointUI.SetActive(false);
		}
		
		public void RefreshCheckRadar(float a){
			CheckRadar.localEulerAngles = new Vector3(0,0, a);
		}

		public void RefreshCheckObjectif(string m, Color color){
		CheckObjectif.color = color;
		CheckObjectif.text = m;
		}

}
