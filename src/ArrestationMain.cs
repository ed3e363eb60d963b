/*
 * Runs an arrest mission: counts down the time limit, starts the AI car's run once the player is
 * within 90, fills a progress bar as the AI car takes damage, and turns a radar toward the AI car.
 * The AI car reports back through SetCarDamage and AIFailedWater, either of which can end the
 * mission as won by invoking MissionOK after 0.8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrestationMain : MonoBehaviour {

	private bool isFinnished;
	private float mytime;


	private Transform myPlayer;
	private TSSimpleCar aiCar;
	private float CarDamage;
	private float NeedDamage;
	private Config.ProfileType aiProfile;

	[Header("GOA")]
	public GameObject MissionUI;
	public Text ArrestTimeleft;
	public Text ArrestObjectif;
	public Text ArrestProfile;
	public RectTransform ArrestRadar;
	public Image ArrestProgress;

	//TMP
	private Param2Point myParam2Point=new Param2Point();

	// Use this for initialization
	void Start () {
		myPlayer = Config.MyPlayer.transform;
		aiCar = Config.currentRMISSION.ArrestCar;
		aiProfile = Config.currentRMISSION.ArrestProfile;
		aiCar.myArrestMission = this;
		// At 0.15 per second of SetCarDamage calls, reaching 0.9 takes six seconds of per-frame
		// calls.
		NeedDamage = 0.9f;
		aiCar.arrestAI.SetSpeedCoef( 0f );
		
		isFinnished = false;
		mytime = Config.currentRMISSION.Timeleft;
		Config.myPoliceDrift.PauseTraffic( false, true );
		RefreshArrestObjectif( Config.currentRMISSION.DefaultObjectif );
		RefreshArrestTimeleft( mytime, true );
		RefreshArrestProfile( aiProfile.ToString() );
		RefreshArrestProgress( 0 );
	}
	
	// Update is called once per frame
	void Update () {
		// Distance and angle from the player to the AI car drive both the start trigger and the
		// radar.
		myParam2Point.calculParam( myPlayer.position, aiCar.transform.position, myPlayer.eulerAngles.y);
		
		
		if( Config.Step== 1 && !isFinnished ){

			mytime -= Time.deltaTime;
			// Time under one second counts as expired.
			if( mytime < 1f ){
				mytime = 0;
				missionFailed( "You were too <color=orange>slow</color>...");
			}
			RefreshArrestTimeleft( mytime , false);
			if(( aiCar.GetArrestStatus() == Config.ArrestStatusType.Wait ) && (myParam2Point.distanceXZ < 90 ) ){
				Config.MyPlayer.myGyro.SetForceGyro( true );
				aiCar.SetArrestStatus( Config.ArrestStatusType.Run );
			}
		}
		// The radar eases toward the AI car's angle, negated for the UI's z rotation.
		RefreshArrestRadar( Mathf.LerpAngle( ArrestRadar.localEulerAngles.z, -myParam2Point.angleXZ, Time.deltaTime*3f ) );
	}

	private void missionFailed( string msg) {
		Config.failedExplication = msg;
		Config.myMissionManager.LostMission();
		MissionUI.SetActive( false );
		Config.MyPlayer.myGyro.SetForceGyro( false );
	}

	public void MissionOK( ) {
		isFinnished = true;
		Config.myMissionManager.WinMission();
		MissionUI.SetActive( false );
		Config.MyPlayer.myGyro.SetForceGyro( false );
	}

	private void RefreshArrestTimeleft( float t, bool forceWhite ){
		ArrestTimeleft.text = Utils.FormatSeconds( t );
		if( t <= 15 ){
			// Under 15 seconds the text flashes: t 10 gives 15, odd, white; t 10.4 gives 16, even,
			// red; so the color flips about every two thirds of a second.
			if( Mathf.RoundToInt( t*1.5f)%2 == 0 ){
				ArrestTimeleft.color = Color.red;
			}else{
				ArrestTimeleft.color = Color.white;
			}
		}
		if( forceWhite ){
			ArrestTimeleft.color = Color.white;
		}
	}

	private void RefreshArrestObjectif( string m){
		ArrestObjectif.text = m;
	}

	private void RefreshArrestProfile( string m){
		ArrestProfile.text =m;
	}

	private void RefreshArrestRadar( float a){
		ArrestRadar.localEulerAngles = new Vector3( 0, 0, a );
	}

	private void RefreshArrestProgress( float p){
		ArrestProgress.fillAmount = Mathf.Clamp01( p );
	}

	public void SetCarDamage() {
		// isFinnished blocks further damage once the goal is reached.
		if( isFinnished ){ return; }
		CarDamage += Time.deltaTime*0.15f;
		RefreshArrestProgress( CarDamage/NeedDamage );
		if( CarDamage >= NeedDamage ) {
			RefreshArrestObjectif( "Great Job !");
			isFinnished = true;
			aiCar.ForceFinnishCrashed( false );
			Invoke( "MissionOK", 0.8f);
		}
	}

	public void AIFailedWater(){
		if( isFinnished == true ){return;}
		isFinnished = true;
		aiCar.ForceFinnishCrashed( true );
		Invoke( "MissionOK", 0.8f);
	}
}
