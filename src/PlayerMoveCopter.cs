/*
 * Converts helicopter stick input into CopterPhysique forces, indexed 1 turn, 2 altitude, 3
 * forward and 4 strafe, and into goal tilts, rotor spin and engine pitch. Each axis caches its
 * last raw value so that the others can drop weak cross-talk. In Step 5 any non-zero input only
 * moves to Step 1. While Atterissage is 1, every axis except altitude is ignored.
 */
using UnityEngine;

public class PlayerMoveCopter : MonoBehaviour
{

		private RotationModel rotatePale1;
		private RotationModel rotatePale2;
		private RotationModel rotateOmbre;
		private CopterPhysique copterPhysique;
		private float rotYPadValue;
		private float rotYAccValue;
		private CameraMove myCameraMove;
		private AudioSource thisAudio;
		private float forceAltitude;
		private float forceStrafe;
		private float forceTourner;

		//For difference between tablette and phone
		private float aTourne;
		private float bTourne;
		private float cTourne;
		private MapGui myMap;
		private float tmpTourner;


		void Start ()
		{
				// cTourne is the turn dead zone, and aTourne*x-bTourne maps it to about 0 and full
				// input to exactly 1: 1.111*0.1-0.111 is 0.0001, and 1.149-0.149 is 1.
				if (Config.Tablette) {
						cTourne = 0.1f;
						aTourne = 1.111f;
						bTourne = 0.111f;
				} else {
						cTourne = 0.13f;
						aTourne = 1.149f;
						bTourne = 0.149f;
				}
				
				thisAudio = GetComponent<AudioSource> ();
				copterPhysique = (CopterPhysique)gameObject.GetComponent (typeof(CopterPhysique));
				rotatePale1 = (RotationModel)GameObject.Find ("modele_pale1").GetComponent (typeof(RotationModel));
				rotatePale2 = (RotationModel)GameObject.Find ("modele_pale2").GetComponent (typeof(RotationModel));
				rotateOmbre = (RotationModel)GameObject.Find ("OmbrePlane").GetComponent (typeof(RotationModel));
				myCameraMove = (CameraMove)GameObject.Find ("Main Camera").GetComponent (typeof(CameraMove));
		}

		// ------- ALTITUDE DATAS --------
		public void Altitude (float force)
		{
		if(Config.Step == 5){
		if (force != 0f) {
		Config.Step = 1;
		}
		return;
		}
				if (Config.Step != 1) {
						return;
				}
				forceAltitude = force;
				if (Config.PadMode == 2) {
						// A weak altitude input under 0.4 is dropped while the cross axis, turn
						// with PadMode 2 and strafe otherwise, is past 0.4.
						if (Mathf.Abs (forceTourner) > 0.4f && Mathf.Abs (force) < 0.4f) {
								force = 0f;
						}
				} else {
						if (Mathf.Abs (forceStrafe) > 0.4f && Mathf.Abs (force) < 0.4f) {
								force = 0f;
						}
				}
		
				// Small inputs are raised to ±0.25, then scaled by 1.9 and clamped: 0.1 becomes
				// 0.475, and 0.8 becomes 1.52, capped at 1.
				if (force > 0f && force < 0.25f) {
						force = 0.25f;
				} else if (force < 0f && force > -0.25f) {
						force = -0.25f;
				}
		
		
				force *= 1.9f;
		
				if (force > 1f) {
						force = 1f;
				} else if (force < -1f) {
						force = -1f;
				}
			
				copterPhysique.setForce (2, force);
				// Pitch uses the raw input and rises faster upward: 0.5 gives 1.5, -0.5 gives
				// 0.75.
				if (forceAltitude > 0f) {
						thisAudio.pitch = forceAltitude / 1f + 1;
				} else {
						thisAudio.pitch = forceAltitude / 2F + 1;
			
				}
				rotatePale1.setSpeed (force * 200f);
				rotatePale2.setSpeed (force * 200f);
				rotateOmbre.setSpeed (force * 200f);
		
				// Leaving Atterissage needs more than 0.3 of processed climb, and it hands the
				// body back to physics.
				if (copterPhysique.Atterissage == 1 && force > 0.3f) {
						copterPhysique.Atterissage = 0;
						GetComponent<Rigidbody>().isKinematic = false;
				}
		}
		
		// ------- STRAFFE --------
		public void Strafe (float force)
		{
				
		if(Config.Step == 5){
		if (force != 0f) {
		Config.Step = 1;
		}
		return;
		}
				if (Config.Step != 1 || copterPhysique.Atterissage == 1) {
						return;
				}
		
				forceStrafe = force;
				if (Config.PadMode != 2) {
						if (Mathf.Abs (forceAltitude) > 0.5f) {
								force = 0f;
						}
				}
				copterPhysique.setForce (4, force);
				// Strafe sets the yaw goal only while the turn value is under 0.4, so turning
				// keeps priority.
				if (Mathf.Abs (rotYPadValue) < 0.4f) {
						copterPhysique.setGoalRotY (force);
				}
		
				rotYAccValue = force;
		}

		// ------- FORWARD DATAS --------
		public void Forward (float force)
		{		
		if(Config.Step == 5){
		if (force != 0f) {
		Config.Step = 1;
		}
		return;
		}
				if (Config.Step != 1 || copterPhysique.Atterissage == 1) {
						return;
				}
		
				// Gain is 1.3, then clamped: 0.5 gives 0.65, and 0.9 gives 1.17, capped at 1. The
				// same value drives the Z tilt goal.
				force *= 1.3f;
				if (force > 1f) {
						force = 1f;
				} else if (force < -1f) {
						force = -1f;
				}
				copterPhysique.setForce (3, force);
		
				copterPhysique.setGoalRotZ (force);
		}
		
		
		// ------- TURN DATAS --------	
	
		public void Turn (float force)
		{
		if(Config.Step == 5){
		if (force != 0f) {
		Config.Step = 1;
		}
		return;
		}
				if (Config.Step != 1 || copterPhysique.Atterissage == 1) {
						return;
				}
				forceTourner = force;
				if (Config.PadMode == 2 && (Mathf.Abs (forceAltitude) > 0.5f && Mathf.Abs (force) < 0.4f)) {
						force = 0f;
				}
		
				tmpTourner = Mathf.Abs (force);
		
				if (tmpTourner < cTourne) {
						force = 0f;
				} else if (force > 0f) {
						// Phone example: 0.5 gives 1.149*0.5-0.149 = 0.4255, which times 1.2 is
						// about 0.51. Full input gives 1.2, clamped to 1.
						force = (aTourne * tmpTourner - bTourne);
				} else {
						force = -(aTourne * tmpTourner - bTourne);
				}
		
				if (Config.Tablette) {
						force *= 1.05f;
				} else {
						force *= 1.2f;
				}
			
				if (force > 1f) {
						force = 1f;
				} else if (force < -1f) {
						force = -1f;
				}
		
				copterPhysique.setForce (1, force);
		
				rotYPadValue = force;
				// The turn sets the yaw goal when strafe is weak or the turn itself is strong, so
				// a strong turn overrides strafing.
				if (Mathf.Abs (rotYAccValue) < 0.4f || Mathf.Abs (rotYPadValue) > 0.6f) {
						copterPhysique.setGoalRotY (force);
				}
		
		}

		// ------- RESET VIEW DATAS --------
		public void ResetView (bool b)
		{
				if (Config.Step != 1 && Config.Step != 5) {
						return;
				}
				myCameraMove.setResetView (b);
		}
		
		// ------- ROTATE VIEW DATAS --------
		public void RotateView (float x, float y)
		{
				if (Config.Step != 1  && Config.Step != 5) {
						return;
				}
				myCameraMove.setRotate (new Vector3 (x, y, 0f));
		}
		
		

		
		/// <summary>
		/// Zeroes all four forces and both goal tilts, leaving the cached axis values unchanged.
		/// </summary>
		public void Reset ()
		{
				copterPhysique.setForce (1, 0f);
				copterPhysique.setForce (2, 0f);
				copterPhysique.setForce (3, 0f);
				copterPhysique.setForce (4, 0f);
				copterPhysique.setGoalRotY (0);			
				copterPhysique.setGoalRotZ (0);	
		}
	public void ShowMap(bool b){}
}
