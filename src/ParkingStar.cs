/*
 * Star pickup for ParkingMain: a layer 8 entry hides the star, so it counts once, and scores
 * through the parent.
 */
using UnityEngine;

public class ParkingStar : MonoBehaviour
{
		private ParkingMain myMission;

		void Start ()
		{
				myMission = (ParkingMain)transform.parent.GetComponent (typeof(ParkingMain));
		}

		void OnTriggerEnter (Collider check)
		{
				if (check.gameObject.layer == 8) {
						gameObject.SetActive (false);
						myMission.getStar ();
				}
		}
}
