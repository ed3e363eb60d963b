/*
 * Cone trigger: during Step 1 only, an entry on layer 8 makes the CheckMain on the "Mission"
 * object fail the mission.
 */
using UnityEngine;

public class ConeTouched : MonoBehaviour
{
		private CheckMain myCheckmain;

		void Awake ()
		{
				myCheckmain = (CheckMain)GameObject.Find ("Mission").GetComponent (typeof(CheckMain));
		}

		void OnTriggerEnter (Collider check)
		{
				if (Config.Step != stepRun.missionRun) {
						return;
				}
				if (check.gameObject.layer == 8) {
						myCheckmain.TouchCone ();
				}
		}
}
