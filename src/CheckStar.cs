/*
 * Star pickup: an entry on layer 8 hides the star, so it counts once, and scores through the
 * parent CheckMain.
 */
using UnityEngine;

public class CheckStar : MonoBehaviour
{
		private CheckMain myMission;

		void Start ()
		{
				myMission = (CheckMain)transform.parent.GetComponent (typeof(CheckMain));
		}

		void OnTriggerEnter (Collider check)
		{
				if (check.gameObject.layer == 8) {
						gameObject.SetActive (false);
						myMission.getStar ();
				}
		}
}
