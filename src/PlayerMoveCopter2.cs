/*
 * Turns control inputs into helicopter forces, camera moves, map toggles and a mission-specific
 * second button. Each force method acts only while Config.Step is 1; in Step 5 a nonzero input
 * switches Step to 1 but that input itself is dropped. Inputs are shaped by response curves taken
 * from ControlSettings in Awake: the curve is evaluated on the magnitude and the sign is
 * reapplied.
 */
using UnityEngine;

public class PlayerMoveCopter2 : MonoBehaviour {

	private HelicopterController copterPhysique;
	private CameraMove myCameraMove;
	private MapGui myMap;
	private AnimationCurve FORWARD_CURVE;
	private AnimationCurve TURN_CURVE ;
	private AnimationCurve STRAFE_CURVE;
	private AnimationCurve THRUST_CURVE ;
	private AnimationCurve GYRO_CURVE;
	private float forceAltitude;
	private float tmpForce;

	public RescueHeli myRescueHeli;
	public CanadairMain myCanadairMain;
	public WreckMain myWreckMain;
	public DockerBoat myDockerBoat;
	public DemolitionHeli myDemolitionMain;
	public NoEscapeRocket myEscapeRocket;
	public NoEscapeMagnet myEscapeMagnet;
	// Use this for initialization
	void Awake () {
		copterPhysique = (HelicopterController) gameObject.GetComponent( typeof(HelicopterController) );
		myCameraMove = (CameraMove) GameObject.Find("Main Camera").GetComponent( typeof(CameraMove) );
		myMap = GameObject.Find("MapButton").GetComponent<MapGui>();

		// ControlSettings and CameraMove must sit on the object named Main Camera, and MapGui on
		// MapButton.
		ControlSettings myControls = (ControlSettings) GameObject.Find("Main Camera").GetComponent( typeof(ControlSettings) );
		FORWARD_CURVE = myControls.FORWARD_CURVE;
		GYRO_CURVE = myControls.GYRO_CURVE;
		TURN_CURVE = myControls.TURN_CURVE;
		STRAFE_CURVE = myControls.STRAFE_CURVE;
		THRUST_CURVE = myControls.THRUST_CURVE;
	}

	public void Altitude( float force ){
		if( Config.Step != 1 ){
			if( Config.Step == 5 ){
				if( force != 0 ){
					Config.Step = 1;
				}
			}
			return ;
		}
		// Stored so Strafe can tell when a strong climb or descent is requested.
		forceAltitude = force;
		// The curve sees only the magnitude: -0.5 becomes -THRUST_CURVE(0.5).
		tmpForce = THRUST_CURVE.Evaluate( Mathf.Abs( force ) )*Mathf.Sign( force );
		copterPhysique.SetForceAltitude( tmpForce );
	}

	public void Strafe( float force ){
		if( Config.Step != 1 ){
			if( Config.Step == 5 ){
				if( force != 0 ){
					Config.Step = 1;
				}
			}
			return ;
		}
		// While the last altitude input exceeds 0.5 in magnitude, strafing is zeroed.
		if( Mathf.Abs(forceAltitude) > 0.5f ){
			force = 0;
		}
		tmpForce = STRAFE_CURVE.Evaluate( Mathf.Abs( force ) )*Mathf.Sign( force );
		copterPhysique.SetForceStrafe( tmpForce );
	}
	public void Forward( float force ){
		if( Config.Step != 1 ){
			if( Config.Step == 5 ){
				if( force != 0 ){
					Config.Step = 1;
				}
			}
			return ;
		}
		// PadMode 2 uses GYRO_CURVE for both Forward and Turn.
		if( Config.PadMode == 2 ){
			tmpForce = GYRO_CURVE.Evaluate( Mathf.Abs( force ) )*Mathf.Sign( force );
		}else{
			tmpForce = FORWARD_CURVE.Evaluate( Mathf.Abs( force ) )*Mathf.Sign( force );
		}
		copterPhysique.SetForceForward( tmpForce );
	}
	public void Turn( float force ){
		if( Config.Step != 1 ){
			if( Config.Step == 5 ){
				if( force != 0 ){
					Config.Step = 1;
				}
			}
			return ;
		}
		if( Config.PadMode == 2 ){
			tmpForce = GYRO_CURVE.Evaluate( Mathf.Abs( force ) )*Mathf.Sign( force );
		}else{
			tmpForce = TURN_CURVE.Evaluate( Mathf.Abs( force ) )*Mathf.Sign( force );
		}
		copterPhysique.SetForceRight( tmpForce );
	}

	public void ResetView( bool b ){
		// Camera control also works in Step 5, unlike the force methods.
		if( Config.Step != 1 && Config.Step != 5 ){
			return ;
		}
		myCameraMove.setResetView( b );
	}
	public void RotateView( float x, float y){
		if( Config.Step != 1 && Config.Step != 5 ){
			return ;
		}
		myCameraMove.setRotate( new Vector3( x, y, 0 ) );
	}
	/// <summary>
	/// Reset and Repair skip the Step check.
	/// </summary>
	public void Reset(){
		copterPhysique.SetForceReset();
	}
	public void Repair(){
		copterPhysique.RepairRespawnHeli();
	}
	public void SecondBT(){
		// Dispatches by mission type to the matching handler, doing nothing when it is unassigned
		// or the type has no handler.
		if( Config.currentMISSION.Type == 34 ){
			if( myRescueHeli != null ){
				myRescueHeli.SecondBT();
			}
		}else if( Config.currentMISSION.Type == 35 ){
			if( myCanadairMain != null ){
				myCanadairMain.SecondBT();
			}
		}else if( Config.currentMISSION.Type == 37 ){
			if( myWreckMain != null ){
				myWreckMain.SecondBT();
			}
		}else if( Config.currentMISSION.Type == 39 ){
			if( myDockerBoat != null ){
				myDockerBoat.SecondBT();
			}
		}else if( Config.currentMISSION.Type == 30 ){
			if( myDemolitionMain != null ){
				myDemolitionMain.SecondBT();
			}
		}else if( Config.currentMISSION.Type == 40 ){
			if( myEscapeRocket != null ){
				myEscapeRocket.SecondBT();
			}
        }else if (Config.currentMISSION.Type == 41) {
            if (myEscapeMagnet != null){
                myEscapeMagnet.SecondBT();
            }
        }
    }

	public void ShowMap( bool b ){
		// Outside Steps 1 and 5 the map is hidden whatever b says.
		if( Config.Step != 1  && Config.Step != 5 ){ myMap.wholemapHide(); return; }
		if( b ){
			myMap.wholemapShow();
		}else{
			myMap.wholemapHide();
		}
	}
}
