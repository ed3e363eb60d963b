/*
 * Integrates a car's scalar Speed each physics tick from the latest motor, brake and steer inputs,
 * then turns and moves the car with it. It moves through the Rigidbody when that is dynamic, and
 * otherwise by moving the transform. Brake wins over motor, and coasting slows the car only while
 * inertie is on. FailedWater respawns the car and reports the loss either to a running Mission or
 * to the mission manager.
 */
using UnityEngine;

public class CarPhysics : MonoBehaviour
{
	// m/s; Speed * Config.SpeedAdjust is km/h
	public float Speed;
	public float Acceleration = 8f;
	public float BrakeForce = 25f;
	public float TurnSpeed = 70f;

	private float realMaxSpeed = 200f; // km/h
	private float motor;
	private float brake;
	private float steer;
	private bool inertie;
	private Rigidbody rigid;

	void Awake()
	{
		rigid = GetComponent<Rigidbody>();
	}

	public void InputMotor(float m)
	{
		motor = Mathf.Clamp(m, -1f, 1f);
	}

	public void InputBreak(float b)
	{
		brake = Mathf.Clamp01(b);
	}

	public void InputSteer(float s)
	{
		steer = Mathf.Clamp(s, -1f, 1f);
	}

	public void AddInertie(bool b)
	{
		inertie = b;
	}

	public float GetRealMaxspeed()
	{
		return realMaxSpeed;
	}

	public void SetRealMaxspeed(float s)
	{
		realMaxSpeed = s;
	}

	public void FailedWater()
	{
		motor = 0f;
		Speed = 0f;
		string msg = "Your car fell into the <color=orange>water</color>";
		// out of the lake before the lost screen saves the car's place
		Config.myMissionManager.SpawnCarMission(Config.myMissionManager.RespawnPoint);
		// a running mission fails its own way
		GameObject mission = GameObject.Find("Mission");
		if (Config.MissionStep != 0 && mission)
		{
			mission.SendMessage("missionFailed", msg);
			return;
		}
		Config.failedExplication = msg;
		Config.myMissionManager.LostMission();
	}

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		// realMaxSpeed is in km/h, and dividing by SpeedAdjust gives m/s, e.g. 200 / 3.6 ≈ 55.6.
		// Reverse is capped at 30% of that.
		float maxSpeed = realMaxSpeed / Config.SpeedAdjust;
		if (brake > 0f)
			Speed = Toward(Speed, 0f, BrakeForce * brake * dt);
		else if (motor != 0f)
			Speed = Mathf.Clamp(Speed + motor * Acceleration * dt, -maxSpeed * 0.3f, maxSpeed);
		else if (inertie)
			Speed = Toward(Speed, 0f, Acceleration * 0.25f * dt);

		// Steering scales with speed up to 5 m/s and flips sign in reverse, so a standing car does
		// not turn. At 2.5 m/s it turns half as fast.
		float grip = Mathf.Clamp01(Mathf.Abs(Speed) / 5f) * Mathf.Sign(Speed);
		transform.Rotate(0f, steer * TurnSpeed * grip * dt, 0f);

		Vector3 velocity = transform.forward * Speed;
		if (rigid != null && !rigid.isKinematic)
		{
			// Keeps the body's own vertical velocity so gravity still acts.
			velocity.y = rigid.velocity.y;
			rigid.velocity = velocity;
		}
		else
		{
			transform.position += velocity * dt;
		}

		if (Speed > Config.MaxSpeed)
			Config.MaxSpeed = Speed;
	}

	private static float Toward(float v, float target, float step)
	{
		if (Mathf.Abs(target - v) <= step)
			return target;
		return v + Mathf.Sign(target - v) * step;
	}
}
