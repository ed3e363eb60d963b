/*
 * When an object on physics layer 8 enters this trigger during step 1, this script waits WaitTime
 * seconds and then reports mission success to the "Mission" object.
 */
using UnityEngine;

public class EndMission : MonoBehaviour {

	private bool isFin;
	private ManageMission manageMission;
	public float WaitTime =.8f;
	private Clignote myWarn;

	private void Start() {
		isFin = false;
		myWarn = GetComponent<Clignote>() ;
	}

	private void OnTriggerEnter( Collider check ) {

		if( Config.Step != 1 )
			return;
		
		// With a Clignote attached, the trigger counts only while it is warning; without one, it
		// always counts.
		if( myWarn && !myWarn.isWarning )
			return ;
		
		if( check.gameObject.layer == 8 && !isFin ){	
			// isFin blocks repeat entries until FIN has run, so one arrival schedules one report.
			isFin = true;
			Invoke("FIN", WaitTime);
			if( myWarn )
				myWarn.setWarning(false);
		}

	}


	private void FIN(){

		// Step is checked again because it can change during the delay.
		if( Config.Step != 1 )
			return;

		// With no current mission, MissionOK goes out by SendMessage; for GoA and Checkpoint
		// missions it is called on that type's component; for other types nothing is sent.
		if( Config.currentRMISSION == null )
			GameObject.Find("Mission").SendMessage("MissionOK");
		else if( Config.currentRMISSION.Type == Config.MissionType.GoA )
			GameObject.Find("Mission").GetComponent<GoAMain>().MissionOK();
		else if ( Config.currentRMISSION.Type == Config.MissionType.Checkpoint )
			GameObject.Find("Mission").GetComponent<CheckMain>().MissionOK();

		isFin = false;
	}





}//end class
