/*
 * Runs an escort mission. It spawns the mission car at SpawnStart, then, each frame in step 1,
 * measures the ground-plane distance between the player and the AI car and updates the escort UI.
 * Falling more than DistanceFailed behind loses the mission. The AI car finishing or crashing wins
 * it after 0.8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowCar : MonoBehaviour {
	
	public Transform SpawnStart;
	private Transform myCar ;
	public AICarController aiCar;
	private float distance;
	private float maxDistance;
	private Vector2 v2Player;
	private Vector2 v2AiCar;
	private bool isFinnish;
	
	
	// ESCORT
	[Header("ESCORT")]
	public GameObject EscortUI;
	public Text EscortDistance;
	public Text EscortObjectif;
	public RectTransform EscortClampIndicateur ;
	public RectTransform EscortIndicateur ;
	public float DistanceFailed = 60;
	


	// Use this for initialization
	void Start () {
		
		Config.myMissionManager.SpawnCarMission(SpawnStart);
		
		isFinnish = false;
		distance = 0;
		maxDistance = 0;
		myCar = Config.MyPlayer.transform ;
		v2Player.x = myCar.position.x ;
		v2Player.y = myCar.position.z ;
		v2AiCar.x = aiCar.transform.position.x ;
		v2AiCar.y = aiCar.transform.position.z ;
		
		// Distance uses only x and z and is divided by 1.5. For example, cars 90 units apart give
		// 60, shown as "60m".
		distance =Mathf.Floor(Vector2.Distance (v2Player, v2AiCar))/1.5f;
		
		RefreshEscortObjectif(Config.currentRMISSION.DefaultObjectif );
		RefreshEscortDistance(distance);
		RefreshEscortIndicateur( Mathf.Clamp01(  distance/DistanceFailed ) );
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if( isFinnish )
			return ;
		
		if( Config.Step != 1 )
			return ;
		
		v2Player.x = myCar.position.x ;
		v2Player.y = myCar.position.z ;
		v2AiCar.x = aiCar.transform.position.x ;
		v2AiCar.y = aiCar.transform.position.z ;
		
		distance = Vector2.Distance (v2Player, v2AiCar)/1.5f;
		float dis = Mathf.Floor(distance);
		
		RefreshEscortIndicateur( Mathf.Clamp01(  distance/DistanceFailed ) );
		RefreshEscortDistance(dis);
		// The floored distance is compared, so with DistanceFailed at 60, a raw distance of 60.9
		// still passes and 61 fails.
		if( dis > DistanceFailed ){
			aiCar.ForceFinnish() ;
			missionFailed("You have been outrun...");
			return ;
		}else if( aiCar.IsFinnished || aiCar.IsCrashed  ){
			// isFinnish stops all further checks during the 0.8 second wait before missionOK.
			isFinnish = true;
			Invoke("missionOK", 0.8f);
			return ;
		}
		
		if( distance > maxDistance )
			maxDistance = distance ;
		
		// currentScore holds the largest distance reached so far; winScore holds the current
		// distance to one decimal.
		Config.currentScore = maxDistance ;
		Config.winScore = distance.ToString("F1");
		
		
		
	}
	
	private void missionFailed(string msg){
		Config.failedExplication = msg ;
		Config.myMissionManager.LostMission();
		EscortUI.SetActive(false);
	}
	
	private void missionOK(){
		
		if( Config.Step != 1 )
			return ;
		
		Config.myMissionManager.WinMission();
		EscortUI.SetActive(false);
	}
	
	
	public void RefreshEscortObjectif( string m ){
		EscortObjectif.text = m ;
	}
	
	public void RefreshEscortDistance( float d ){
		
		// The text turns red above 70% of DistanceFailed, which is above 42 with the default of
		// 60.
		if(d > DistanceFailed*0.7f)
			EscortDistance.color = Color.red ;
		else
			EscortDistance.color = Color.white ;
		
		EscortDistance.text = d.ToString("F0")+"m";
	}
	
	public void RefreshEscortIndicateur( float v ){
		
		Vector3 indicateurPos = EscortIndicateur.position ;
		
		// v runs from 0 to 1 across the clamp rect's width around its position. v = 0.5 sits on
		// that position, v = 0 sits half a width toward +x, and v = 1 sits half a width toward -x.
		indicateurPos.x = EscortClampIndicateur.position.x - ( EscortClampIndicateur.rect.width )  * ( v - 0.5f );
		EscortIndicateur.position = indicateurPos ;
	}
	
	
}//END CLASS
