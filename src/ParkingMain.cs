/*
 * Scoring for a follow mission. Start clears both scores and shows the goal text, and each star
 * adds one point and plays a sound. MissionOK rates the score against the mission's star3 and
 * star2 thresholds, both inclusive, as three, two or one star.
 */
using UnityEngine;

public class ParkingMain : MonoBehaviour
{
		private Write myWrite;
		private CarPhysics myPlayer;

		void Awake ()
		{
				myWrite = (Write)GameObject.Find ("Main Camera").GetComponent (typeof(Write));
		}

		// Use this for initialization
		void Start ()
		{
				Config.winScore="0";
				Config.currentScore = 0;
				Config.currentScore2 = 0;
				myWrite.ecrireTopLeft ("Follow your friend", 0, true);
		}

		public void MissionOK ()
		{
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
