/*
 * Grass trigger with the same rule as the cone: a layer 8 entry during Step 1 fails the mission
 * through CheckMain.TouchCone.
 */
using UnityEngine;

public class GrassTouched : MonoBehaviour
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
