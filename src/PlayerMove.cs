/*
 * Turns car input into CarPhysics commands and view actions. StartMe must run before any input: it
 * finds its components by object name, copies the steering curves and starts with the brake on.
 * Driving input needs Config.Step 1, while view, map and GyroManage actions also accept Step 5. In
 * Step 5 the first non-zero forward input releases the brake and moves to Step 1.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
	

		private CameraMove myCameraMove;
		private ManageGUI myGui;
		private MapGui myMap;
		private CarPhysics myCar;
		private AnimationCurve TURN_CURVE_WHEEL;
		private AnimationCurve TURN_CURVE_TILT;
		private bool isBreaking;
		private GyroManage myGyrophare;
	private ManageDialog myDialogs;



		public void StartMe ()
		{
				myCar = (CarPhysics)GetComponent (typeof(CarPhysics));
				myCameraMove = (CameraMove)GameObject.Find ("Main Camera").GetComponent (typeof(CameraMove));
				myGyrophare = (GyroManage)GetComponent (typeof(GyroManage));
				myGui = (ManageGUI)GameObject.Find ("GuiControl").GetComponent (typeof(ManageGUI));
				myMap = GameObject.Find ("MapButton").GetComponent<MapGui>();
				myDialogs = (ManageDialog)GameObject.Find ("GuiManager").GetComponent (typeof(ManageDialog));
		ControlSettings controlSettings = (ControlSettings)GameObject.Find ("Main Camera").GetComponent (typeof(ControlSettings));
		this.TURN_CURVE_WHEEL = controlSettings.TURN_CURVE_WHEEL;
		this.TURN_CURVE_TILT = controlSettings.TURN_CURVE_TILT;
				isBreaking = true;
				


				// The brake starts on, and the GUI brake texture gets the inverse of isBreaking,
				// the same convention Forward uses when it releases the brake.
				myCar.InputBreak (1);
				myGui.RefreshBreakTexture (!isBreaking);
		}

		
		// ------- FORWARD DATAS --------
		public void Forward (float force)
		{		
		if(Config.Step == 5){
		if (force != 0f) {
		Config.Step = 1;
		isBreaking = false;
		myCar.InputBreak (0);
		myGui.RefreshBreakTexture (!isBreaking);
		}
		return;
		}
				if (Config.Step != 1) {
						return;
				}
				
				// Only the sign of the throttle counts: any non-zero force becomes full forward or
				// full reverse, and zero cuts the motor and calls AddInertie(true).
				if (Mathf.Approximately (force, 0f)) {
						myCar.InputMotor (0f);
						myCar.AddInertie (true);
				} else {
						myCar.InputMotor (Mathf.Sign (force));
						myCar.AddInertie (false);
				}
				
		}
		
		// ------- TURN DATAS --------
		
		public void Turn (float force)
		{
				if (Config.Step != 1) {
						return;
				}
				float turn;
				// PadMode 1 scales input linearly, so 1 gives 0.7. The other modes run the
				// magnitude through the wheel or tilt curve and restore the sign, so -0.5 gives
				// minus the curve value at 0.5.
				if (Config.PadMode == 1) {
						turn = force;
						turn *= 0.7f;
				} else if (Config.PadMode == 2) {
						turn = (TURN_CURVE_WHEEL.Evaluate (Mathf.Abs (force))) * Mathf.Sign (force);				
				} else {
						turn = (TURN_CURVE_TILT.Evaluate (Mathf.Abs (force))) * Mathf.Sign (force);
				}
				myCar.InputSteer (turn);
		}

		// ------- RESET VIEW DATAS --------
		public void ResetView (bool b)
		{
				if (Config.Step != 1  && Config.Step != 5) {
						return;
				}
				myCameraMove.setResetView (b);
		}

		// ------- SHOW TOPVIEW MAP DATAS --------
        public void ShowMap(bool b) {
            if (Config.Step != 1 && Config.Step != 5)
            { 
                myMap.wholemapHide();
                return;
            }
            if (b)
            {
                myMap.wholemapShow();
				GoogleAnalytics.Instance.LogEvent("MiniMap","Click on the map",string.Empty,0);
            }
            else
            {
                myMap.wholemapHide();
            }
        }
		
		// ------- ROTATE VIEW DATAS --------
		
		public void RotateView (float x, float y)
		{
				if (Config.Step != 1 && Config.Step != 5) {
						return;
				}
		// Camera rotation is ignored while an achievement dialog is active.
		if(myDialogs.activeAchievement){
		return;
		}
		
				myCameraMove.setRotate (new Vector3 (x, y, 0f));
		}

		public void Action ()
		{
				if (Config.Step != 1 && Config.Step != 5) {
						return;
				}
		}

		
	// -------  CHANGE BREAK DATAS  --------
	public void Breaks(){
	
	if (Config.Step != 1 && Config.Step != 5) {
	return;
	}
	// The brake texture follows the state that SetGyro returns, not a flag stored here.
	bool gyroOn = myGyrophare.SetGyro ();
	myGui.RefreshBreakTexture (!gyroOn);
	}

//TO RESET THE CAR
	public void Reset (bool turn){
		myCar.InputMotor (0f);
		if(turn){
		// With turn set, the steer is 0.05 scaled by Utils.nbRandomSens(); otherwise the wheels
		// are straightened.
		myCar.InputSteer (Utils.nbRandomSens()*0.05f);
		}else{
		myCar.InputSteer (0f);
		}
		myCar.InputBreak (1f);		
		if(myGyrophare){
		myGyrophare.SetForceGyro(false);
		}
		myGui.RefreshBreakTexture (true);
	}

}
