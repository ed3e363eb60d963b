// Stand-in for the traffic system's car (TSSimpleCar): keeps pause and arrest state; a running car drives from its ArrestAiController's inputs.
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
		if (yes && rigid != null)
			rigid.velocity = Vector3.zero;
	}

	public void SetArrestStatus(Config.ArrestStatusType status)
	{
		arrestStatus = status;
		if (arrestAI != null)
		{
			arrestAI.enabled = status == Config.ArrestStatusType.Run;
			if (status == Config.ArrestStatusType.Run)
				arrestAI.InitCheckPoint();
		}
	}

	public Config.ArrestStatusType GetArrestStatus()
	{
		return arrestStatus;
	}

	// inWater: the car fell into water rather than being stopped by the police
	public void ForceFinnishCrashed(bool inWater)
	{
		crashed = true;
		aiGas = 0f;
		if (arrestAI != null)
			arrestAI.enabled = false;
		if (rigid != null)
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
		float dt = Time.fixedDeltaTime;
		transform.Rotate(0f, Mathf.Clamp(aiSteer, -1f, 1f) * ArrestTurnSpeed * dt, 0f);
		Vector3 v = aiBrake > 0f ? Vector3.zero : transform.forward * (aiGas * ArrestTopSpeed);
		if (rigid != null)
			rigid.velocity = v;
		else
			transform.position += v * dt;
	}

	void OnCollisionStay(Collision check)
	{
		if (arrestStatus == Config.ArrestStatusType.Run && myArrestMission != null && check.gameObject.layer == 8)
			myArrestMission.SetCarDamage();
	}
}
