/*
 * Drives an AI car along waypoints while steering around obstacles and backing out when stuck.
 * Each frame Update runs Navigation (waypoint steering, wait-for-player speed and speed
 * coefficient), FixedRaycasts (obstacle push), FeedRCC (smoothed steer, gas, brake) and Resetting
 * (stuck detection), then hands steer, brake and gas to TSSimpleCar. Navigation runs before
 * FixedRaycasts, so it blends in the rayInput from the previous frame. FixedUpdate caps the
 * rigidbody speed at currentMaxSpeed times coefMaxSpeed.
 */
using UnityEngine;

public class ArrestAiController : MonoBehaviour {
	
	[Header("CONFIG")]
	public LayerMask obstacleLayers = -1;
	public int wideRayLength = 20;
	public int tightRayLength = 20;
	public int sideRayLength = 3;
	/// <summary>
	/// -1 means undecided, 1 means slowed to half speed because the player is over 90 away, 0 means
	/// normal speed; -1 makes the next check reapply one of them.
	/// </summary>
	public int isWaitingPlayer = -1;
	public bool WaitIfPlayerTooFar;
	private float gasDirection = 1;
	public float currentMaxSpeed = 100;
	private float originalMaxSpeed = 76f;
	private float arrestSpeedCoef;
	
	[Header("REALTIME")]
	
	
	public float Speed;
	public Transform currentCheckpoint;
	private float steerInput;
	private float gasInput;
	public float coefMaxSpeed;
	public float ignoreWaypointNow;
	
	[Header("FEEDRCC")]
	public float rccSteer;
	public float rccGas;
	public float rccBrake;
	private float rayInput;
	private bool raycasting;
	
	private float resetTime;
	
	private Transform Wheel0;
	
	private Rigidbody rigid;
	private TSSimpleCar carController;
	
	public Param2Point myParam2Point;
	
	private Transform myPlayer;
	private AITargetAllContainer myCheckpointsContainer;
	
	void Awake(){
		myParam2Point = new Param2Point();
		carController = GetComponent<TSSimpleCar>();
		Wheel0 = carController.FrontWheels[0].transform;
		rigid = GetComponent<Rigidbody>();
		SetSpeedCoef( 0 );
		myPlayer = Config.MyPlayer.transform;
		// Needs a scene object named ArrestAllContainers; currentCheckpoint must be set, for
		// example by InitCheckPoint, before Navigation reads it.
		myCheckpointsContainer = GameObject.Find("ArrestAllContainers").GetComponent<AITargetAllContainer>();
	}
	// Use this for initialization
	void Start () {
		
	}
	
	public void InitCheckPoint( ){
		currentCheckpoint = myCheckpointsContainer.GetCloseCheckpoint( transform );
	}
	
	private void SetCurrentMaxSpeed( float s ){
		// The coefficient adds a fraction of the base: 76 with arrestSpeedCoef 0.25 gives 95.
		currentMaxSpeed = s + s*arrestSpeedCoef;
	}
	public void SetSpeedCoef( float c ){
		// Resetting the wait state lets Navigation reapply half or full speed on top of the new
		// coefficient.
		isWaitingPlayer = -1;
		arrestSpeedCoef = c;
		SetCurrentMaxSpeed( originalMaxSpeed );
	}
	
	// Update is called once per frame
	void Update () {
		Navigation();
		
		FixedRaycasts();
		FeedRCC();
		Resetting();
		
		carController.OnAIUpdateArrest(  rccSteer,  rccBrake,  rccGas );
	}
	
	void FixedUpdate(){
		//Acceleration et Speed
		Speed = rigid.velocity.magnitude*3.6f;
		if( Speed > (currentMaxSpeed*coefMaxSpeed)  ){
			rigid.velocity = (rigid.velocity.normalized*(currentMaxSpeed*coefMaxSpeed)/3.6f);
		}
		
	}
	
	void Navigation(){
		myParam2Point.calculParam( transform.position, currentCheckpoint.position,  transform.eulerAngles.y );
		
		// The parameters above still describe the reached checkpoint, so steering targets the new
		// one from the next frame.
		if( myParam2Point.distanceXZ < 12f ){
			currentCheckpoint = myCheckpointsContainer.GetNextCheckpoint( currentCheckpoint, transform );
		}
		
		if( WaitIfPlayerTooFar ){
			float d = Utils.DistanceFast(myPlayer.position, transform.position);
			if( d > 90 ){
				// Speed is set only on a state change, so the cap is not rewritten every frame.
				if( isWaitingPlayer == -1  || isWaitingPlayer == 0 ){
					isWaitingPlayer = 1;
					
					SetCurrentMaxSpeed( originalMaxSpeed * 0.5f );
					
				}
			}else{
				if( isWaitingPlayer == -1 || isWaitingPlayer == 1){
					isWaitingPlayer = 0;
					SetCurrentMaxSpeed( originalMaxSpeed );
					
				}
			}
			
		}
		
		
		// Scales the angle to a steer value: 40 gives 0.4, and anything past 100 either way
		// saturates at 1 or -1.
		float angleXZ=Mathf.Clamp( ( myParam2Point.angleXZ/100 ), -1, 1);
		
		// Forward, the obstacle push is added to the waypoint angle unless ignoreWaypointNow is
		// positive, when only the push steers; in reverse both terms are negated.
		if( gasDirection == 1 ){
			//Si on est en mode avancer
			if( ignoreWaypointNow <= 0 ){
				//et qu'on ne pilote pas obstacle : On tourne normalement
				steerInput = Mathf.Clamp( angleXZ+rayInput, -1, 1);
			}else{
				//on pilote obstacle
				steerInput = Mathf.Clamp( rayInput, -1, 1);
			}
		}else{
			//Si on est en mode marche arriere, on oublie les waypoints
			steerInput = Mathf.Clamp( -angleXZ - (rayInput), -1,1);
		}
		
		if( myParam2Point.distanceXZ < 30f ){
			// Slows near the checkpoint: 15 away gives a coefficient of 0.8, 0 away gives 0.6.
			coefMaxSpeed = Mathf.Lerp( 0.6f, 1f, ( myParam2Point.distanceXZ/30f) );
		}else if( Speed >= 25f && Mathf.Abs(steerInput) > 0.15f ){
			// Above 25 km/h in a turn the cap shrinks with steering: a steer of 0.5 gives 0.825.
			coefMaxSpeed = Mathf.Lerp( 1f, 0.65f, Mathf.Abs(steerInput) );
		}else{
			coefMaxSpeed = 1f;
		}
		
		gasInput = 1;
		
	}
	
	void Resetting(){
		// resetTime grows while the car is slow and not moving forward, and clears only when
		// faster than 5 while driving forward, so it keeps counting during reverse.
		if( Speed <= 5 ){
			if( transform.InverseTransformDirection( rigid.velocity ).z < 1 ){
				resetTime += Time.deltaTime;
			}
		}else if( gasDirection == 1 ){
			resetTime = 0;
		}
		
		if( resetTime >= 1 && gasDirection == 1 ){
			//Bizarrement immobile, on recule
			gasDirection = -1;
		}
		// Reversing ends when the shared timer reaches 3 or speed reaches 20; then 0.2 s of brake
		// and 1.5 s of forced turn in a random direction follow.
		if( ( resetTime >= 3  || Speed >= 20 ) ){
			if( gasDirection == -1 ){	//Remise en route
				gasDirection = 1;
				ForceBrake = 0.2f;
				ForceTurn = 1.5f;
				ForceTurnSens = Utils.nbRandomSens();
				resetTime = 0;
			}
		}
		
	}
	
	private float ForceBrake;
	private float ForceTurn;
	private int ForceTurnSens;
	void FixedRaycasts(){
		Vector3 fwd = transform.TransformDirection(new Vector3(0, 0, 1));
		Vector3 RayPoint = new Vector3( transform.localPosition.x, Wheel0.position.y+0.8f, transform.localPosition.z);
		
		RaycastHit hit;
		bool hasHitWR = false, hasHitWL=false, hasHitTR=false, hasHitTL=false, hasHitMR=false, hasHitML=false;
		
		float wrinput=0, winput=0, trinput=0, tinput=0,mrinput=0,minput=0;
		
		
		
		Debug.DrawRay( RayPoint , Quaternion.AngleAxis( 25, transform.up) * fwd * wideRayLength, Color.white);
		Debug.DrawRay( RayPoint , Quaternion.AngleAxis( -25, transform.up) * fwd* wideRayLength, Color.white );
		Debug.DrawRay( RayPoint , Quaternion.AngleAxis( 7, transform.up) * fwd * tightRayLength , Color.white);
		Debug.DrawRay( RayPoint , Quaternion.AngleAxis( -7, transform.up) * fwd* tightRayLength , Color.white);
		Debug.DrawRay( RayPoint , Quaternion.AngleAxis( 90, transform.up) * fwd* sideRayLength , Color.white);
		Debug.DrawRay( RayPoint , Quaternion.AngleAxis( -90, transform.up) * fwd* sideRayLength , Color.white);
		
		 // Each ray ignores triggers and colliders in the car's own hierarchy; a hit pushes harder
		 // as the obstacle nears, negative for right-side rays and positive for left-side ones.
		 if(Physics.Raycast(RayPoint, Quaternion.AngleAxis( 25, transform.up) * fwd , out hit, wideRayLength, obstacleLayers ) && !hit.collider.isTrigger &&hit.transform.root != transform ){
		 	Debug.DrawRay( RayPoint , Quaternion.AngleAxis( 25, transform.up) * fwd * wideRayLength, Color.red);
		 	wrinput = Mathf.Lerp(-0.5f, 0, (hit.distance / wideRayLength));	//Cote, 25°r
		 	hasHitWR = true;
		 }else{
		 	wrinput = 0;
		 	hasHitWR = false;
		 }
		 
		 
		 if(Physics.Raycast(RayPoint, Quaternion.AngleAxis( -25, transform.up) * fwd , out hit, wideRayLength, obstacleLayers ) && !hit.collider.isTrigger &&hit.transform.root != transform ){
		 	Debug.DrawRay( RayPoint , Quaternion.AngleAxis( -25, transform.up) * fwd * wideRayLength, Color.red);
		 	winput = Mathf.Lerp(0.5f, 0, (hit.distance / wideRayLength));	//Cote, 25° l
		 	hasHitWL = true;
		 }else{
		 	winput = 0;
		 	hasHitWL = false;
		 }
		 
		 if(Physics.Raycast(RayPoint, Quaternion.AngleAxis( 7, transform.up) * fwd , out hit, tightRayLength, obstacleLayers ) && !hit.collider.isTrigger && hit.transform.root != transform ){
		 	Debug.DrawRay( RayPoint , Quaternion.AngleAxis( 7, transform.up) * fwd * tightRayLength, Color.red);
		 	// Tight forward rays push hardest: a hit at 5 of 20 gives Mathf.Lerp(-1, 0, 0.25) =
		 	// -0.75.
		 	trinput = Mathf.Lerp(-1f, 0, (hit.distance / tightRayLength));	//Devant, 7° r
		 	hasHitTR = true;
		 }else{
		 	trinput = 0;
		 	hasHitTR = false;
		 }
		 
		 if(Physics.Raycast(RayPoint, Quaternion.AngleAxis( -7, transform.up) * fwd, out hit, tightRayLength, obstacleLayers ) && !hit.collider.isTrigger &&hit.transform.root != transform  ){
		 	Debug.DrawRay( RayPoint , Quaternion.AngleAxis( -7, transform.up) * fwd * tightRayLength, Color.red);
		 	tinput = Mathf.Lerp(1f, 0, (hit.distance / tightRayLength));	//Devant, 7° l
		 	hasHitTL = true;
		 }else{
		 	tinput = 0;
		 	hasHitTL = false;
		 }
		 
		 if (Physics.Raycast (RayPoint, Quaternion.AngleAxis (90, transform.up) * fwd, out hit, sideRayLength, obstacleLayers) && !hit.collider.isTrigger &&hit.transform.root != transform ) {
		 	Debug.DrawRay( RayPoint , Quaternion.AngleAxis( 90, transform.up) * fwd * sideRayLength, Color.red);
		 	mrinput = Mathf.Lerp(-1f, 0, (hit.distance / sideRayLength));	//Cote, 90° r
		 	hasHitMR = true;
		 } else {
		 	mrinput = 0;
		 	hasHitMR = false;
		 }
		
		 if (Physics.Raycast (RayPoint, Quaternion.AngleAxis (-90, transform.up) * fwd, out hit, sideRayLength, obstacleLayers) && !hit.collider.isTrigger &&hit.transform.root != transform ) {
		 	Debug.DrawRay( RayPoint , Quaternion.AngleAxis( -90, transform.up) * fwd * sideRayLength, Color.red);
		 	minput = Mathf.Lerp(1f, 0, (hit.distance / sideRayLength));	//Cote, 90° l
		 	hasHitML = true;
		 } else {
		 	minput = 0;
		 	hasHitML = false;
		 }
		
		
	
		if( (hasHitWR || hasHitWL || hasHitTR || hasHitTL || hasHitML || hasHitMR )){
		 	raycasting=true;
		}else{
		 	raycasting=false;
		}
		
		if(raycasting){
		 	// The sum is left unclamped here; Navigation clamps the steer it builds from it.
		 	rayInput = ( wrinput+winput+trinput+tinput+minput+mrinput);
		}else{
		 	rayInput = 0;
		}
		
		if(raycasting && Mathf.Abs(rayInput) > 0.1f ){
			// Keeps waypoint steering suspended while obstacles push, lapsing roughly a frame
			// after the push drops to 0.1 or less.
			ignoreWaypointNow = 0.01f;
		}else if( ignoreWaypointNow > 0 ){
			ignoreWaypointNow -= Time.deltaTime;
		}
	}
	
	void FeedRCC() {
		//Nouvelle transmission RCC
		if(Speed < currentMaxSpeed*coefMaxSpeed){
			// Gas is cut at the same cap FixedUpdate enforces; its sign follows gasDirection.
			rccGas = gasDirection*gasInput;
		}else{
			rccGas =0;
		}
		
		if( ForceTurn > 0 ){
			ForceTurn -= Time.deltaTime;
			// The forced turn overrides steering after a reverse; otherwise steering eases toward
			// steerInput at 2.5 times deltaTime per frame.
			rccSteer = ForceTurnSens*0.5f;
		}else{
			rccSteer = Mathf.Lerp( rccSteer, steerInput, Time.deltaTime*2.5f);
		}
		if( ForceBrake > 0 ){
			ForceBrake -= Time.deltaTime;
			// Brakes only when nearly straight; otherwise rccBrake keeps its last value until
			// ForceBrake runs out.
			if( Mathf.Abs(rccSteer) < 0.1f ){
				rccBrake = 200;
			}
		}else{
			rccBrake = 0;
		}
	}
}
