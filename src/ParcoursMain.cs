/*
 * Runs a mission's intro and scoring. Start clears the scores, shows the goal text, moves the
 * camera to a fixed view and hides the controls and the end marker; the intro message follows two
 * seconds later. After five seconds a click or Escape brings back the camera, controls and end
 * marker. Stars add to Config.currentScore, and MissionOK turns that score into one to three
 * stars.
 */
using UnityEngine;
public class ParcoursMain : MonoBehaviour
{
	public bool StepIntro = true;
	private Write myWrite;
	public GameObject ActiveThisone;
	private CameraMove myCameraMove;
	public Transform CameraFirstPos;
	public Transform CameraFirstLook;
	public GameObject EndMission;
	private float count;

	void Awake ()
	{
		myWrite = (Write)GameObject.Find ("Main Camera").GetComponent (typeof(Write));
		if (ActiveThisone) {
				ActiveThisone.SetActive (true);
		}

		myCameraMove = (CameraMove)GameObject.Find ("Main Camera").GetComponent (typeof(CameraMove));
	}

	// Use this for initialization
	void Start ()
	{
		Config.winScore = "0";
		Config.currentScore = 0;
		Config.currentScore2 = 0;
		myWrite.ecrireTopLeft ("Go into the building", 0, true);
		StartCameraIntro ();
		Invoke ("IntroMessage", 2f);
	}
	
	private void IntroMessage(){
		myWrite.InstructionMsg ("Hello, 2 money bags are in a building. Take your car and get the money back.", 0f, 0.5f);
	}

	private void StartCameraIntro ()
	{
		myCameraMove.DecrocheAndGo (CameraFirstPos.position, CameraFirstLook.position, CameraFirstPos.right);
		Config.AllControl.SetActive (false);
		EndMission.gameObject.SetActive(false);
	}

	void Update ()
	{
		if (StepIntro) {
			count += Time.deltaTime;
				// Input is ignored for five seconds, so the message invoked at two seconds appears
				// first; count grows only while StepIntro is true.
				if (count > 5f) {	
						if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.Escape)) {							
								StepIntro = false;
								myWrite.InstructionEnd ();
								myCameraMove.StopDecroche (true);
								Config.AllControl.SetActive (true);
								EndMission.gameObject.SetActive(true);
						}
				}
		}

	}
		
	public void MissionOK ()
	{
		// Thresholds are inclusive: with star3 at 7 and star2 at 4, a score of 5 gives two stars,
		// and any score below 4, even 0, still gives one.
		if (Config.currentScore >= Config.currentMISSION.star3) {
				Config.winNbStar = 3;
		} else if (Config.currentScore >= Config.currentMISSION.star2) {
				Config.winNbStar = 2;
		} else {
				Config.winNbStar = 1;
		}
		Config.winScore = Config.currentScore.ToString ();
		Config.myMissionManager.WinMission ();
	}

	public void getStar ()
	{
		GetComponent<AudioSource>().Play (); 
		Config.currentScore++;
	}
}
