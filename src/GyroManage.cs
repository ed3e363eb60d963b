/*
 * Switches one or two Gyrophare lights and an optional siren together, keeping isActive in step
 * with them. SetGyro toggles the state. SetForceGyro sets it explicitly and also sends the
 * opposite value to the GUI's brake texture.
 */
using UnityEngine;

public class GyroManage : MonoBehaviour {

	public Gyrophare gyro1 ;
	public Gyrophare gyro2 ;
	public Siren audioSiren ;
	public bool isActive;
	ManageGUI myGui;

	void Awake(){
		if( GameObject.Find("GuiControl") ) myGui = (ManageGUI)(GameObject.Find("GuiControl").GetComponent(typeof(ManageGUI))); 
	}

	void Start(){
		// Applies the inspector value at start so lights, siren and GUI agree.
		SetForceGyro(isActive);

	}

	public bool SetGyro(){
		if( !isActive ){
			gyro1.SetActive(true);
			if( gyro2 ) gyro2.SetActive(true);
			if( audioSiren ) audioSiren.Play();
		}else{
			gyro1.SetActive(false);
			if( gyro2 ) gyro2.SetActive(false);
			if( audioSiren ) audioSiren.Stop();
		}
		// The new state is returned, so true means the lights were just switched on.
		isActive = !isActive;
		return isActive;
	}

	public void SetForceGyro(bool onoff){
		if( myGui )
			myGui.RefreshBreakTexture(!onoff);
		gyro1.SetActive(onoff);
		if( gyro2 ) gyro2.SetActive(onoff);
		
		if( audioSiren ){ 
			if( onoff )  audioSiren.Play();
			else audioSiren.Stop();
		}
		
		isActive = onoff;
	}





}  //end class
