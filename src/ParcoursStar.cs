/*
 * Star pickup for ParcoursMain: a layer 8 entry hides the star, so it scores only once, and calls
 * the parent's getStar.
 */
using UnityEngine;

public class ParcoursStar : MonoBehaviour
{
		private ParcoursMain myMission;

		void Start ()
		{
				myMission = (ParcoursMain)transform.parent.GetComponent (typeof(ParcoursMain));
		}

		void OnTriggerEnter (Collider check)
		{
				if (check.gameObject.layer == 8) {
						gameObject.SetActive (false);
						myMission.getStar ();
				}
		}
}
