/*
 * Rights the object after it has stayed upside down for more than MaxFlippedTime seconds during
 * step 1.
 */
using UnityEngine;

public class FlipHelper : MonoBehaviour {
	
	float m_LastTimeUp;
	float MaxFlippedTime = 1.5f;
	Transform thisTransform ;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if( Config.Step != 1 )
			return ;
		
		// While the object's up axis points above the horizon, the flip timer keeps resetting.
		if ( thisTransform.up.y > 0f )
			m_LastTimeUp = Time.time;
		else if( Time.time - m_LastTimeUp > MaxFlippedTime ) {
			// Lifts the object 2 units in world space and keeps only its yaw, which clears pitch
			// and roll.
			thisTransform.Translate (Vector3.up*2 , Space.World);
			var euler = thisTransform.rotation.eulerAngles;
			thisTransform.rotation = Quaternion.Euler(0f, euler.y, 0f);
		}
	}






}//FIN
