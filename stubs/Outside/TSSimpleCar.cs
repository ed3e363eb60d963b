// Stand-in for the traffic system's car (TSSimpleCar): its TSTrafficAI drives it as traffic, and it pauses; set to Run,
// its ArrestAiController drives it (OnAIUpdateArrest); while the player's car (layer 8) touches it, it fills its arrest
// mission's gauge (SetCarDamage); with its roof under a water surface (WaterTop), that mission ends by AIFailedWater.
using UnityEngine;

public class TSSimpleCar : MonoBehaviour
{
	public bool CanBeArrested = true;
	public GameObject ArrestBeacon;
	public Renderer ArrestBeaconRenderer;
	public ArrestationMain myArrestMission;
	public ArrestAiController arrestAI;
	public Transform[] FrontWheels = new Transform[0];
	public float Speed = 10f;
	public float ArrestTopSpeed = 30f;
	public float ArrestTurnSpeed = 45f;

	private float speedInit;
	private bool paused;
	private bool crashed;
	private Config.ArrestStatusType arrestStatus = Config.ArrestStatusType.None;
	private float aiSteer, aiBrake, aiGas;
	private Rigidbody rigid;

	public bool IsTraffic { get { return !paused && !crashed && arrestStatus != Config.ArrestStatusType.Run; } }

	void Awake()
	{
		speedInit = Speed;
		rigid = GetComponent<Rigidbody>();
		if (arrestAI == null)
			arrestAI = GetComponent<ArrestAiController>();
	}

	public void SetPause(bool yes, bool setSpeedInit)
	{
		paused = yes;
		if (setSpeedInit)
			Speed = speedInit;
		rigid.velocity = Vector3.zero;
	}

	public void SetArrestStatus(Config.ArrestStatusType status)
	{
		arrestStatus = status;
		crashed = false;
		rigid.velocity = Vector3.zero;
		arrestAI.enabled = status == Config.ArrestStatusType.Run;
		if (arrestAI.enabled)
			arrestAI.InitCheckPoint();
	}

	public Config.ArrestStatusType GetArrestStatus()
	{
		return arrestStatus;
	}

	public void ForceFinnishCrashed(bool inWater)
	{
		crashed = true;
		arrestAI.enabled = false;
		rigid.velocity = Vector3.zero;
	}

	public void OnAIUpdateArrest(float steer, float brake, float gas)
	{
		aiSteer = steer;
		aiBrake = brake;
		aiGas = gas;
	}

	void FixedUpdate()
	{
		if (paused || crashed || arrestStatus != Config.ArrestStatusType.Run)
			return;
		transform.Rotate(0f, Mathf.Clamp(aiSteer, -1f, 1f) * ArrestTurnSpeed * Time.fixedDeltaTime, 0f);
		// with no gas the car rolls on at its speed
		float speed = aiGas != 0f ? aiGas * ArrestTopSpeed : Vector3.Dot(rigid.velocity, transform.forward);
		rigid.velocity = aiBrake > 0f ? Vector3.zero : transform.forward * speed;
	}

	void OnCollisionStay(Collision check)
	{
		if (myArrestMission != null && check.gameObject.layer == 8)
			myArrestMission.SetCarDamage();
	}

	void OnTriggerEnter(Collider check)
	{
		if (myArrestMission != null && check.GetComponent<WaterTop>() && check.bounds.max.y > GetComponent<Collider>().bounds.max.y)
			myArrestMission.AIFailedWater();
	}
}
