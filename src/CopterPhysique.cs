/*
 * Flies a helicopter by setting its Rigidbody velocity each physics tick from the forces set
 * through setForce, yawing by the turn force and easing pitch and roll toward the goal tilts.
 * Outside Config.Step 1 it is held still, and while Atterissage is 1 it does nothing.
 */
using UnityEngine;

public class CopterPhysique : MonoBehaviour
{
	// 1 on the ground (landed, the body kinematic): only a climb leaves it
	public int Atterissage;
	public float TurnSpeed = 60f;
	public float ClimbSpeed = 8f;
	public float MoveSpeed = 20f;
	public float MaxTilt = 15f;
	// going down closer than this to a collider below lands it
	public float GroundDistance = 0.5f;

	// index 1 turn, 2 altitude, 3 forward, 4 strafe
	private float[] forces = new float[5];
	private float goalRotY;
	private float goalRotZ;
	private float tiltY;
	private float tiltZ;
	private Rigidbody body;

	void Start()
	{
		body = GetComponent<Rigidbody>();
	}

	public void setForce(int i, float f)
	{
		// Index 0 is ignored, and values are clamped to -1..1.
		if (i > 0 && i < forces.Length)
			forces[i] = Mathf.Clamp(f, -1f, 1f);
	}

	public void setGoalRotY(float f)
	{
		goalRotY = Mathf.Clamp(f, -1f, 1f);
	}

	public void setGoalRotZ(float f)
	{
		goalRotZ = Mathf.Clamp(f, -1f, 1f);
	}

	void FixedUpdate()
	{
		if (Atterissage == 1)
			return;
		if (Config.Step != 1)
		{
			body.velocity = Vector3.zero;
			return;
		}
		float dt = Time.fixedDeltaTime;
		float yaw = transform.eulerAngles.y + forces[1] * TurnSpeed * dt;
		// Eases a fraction dt*3 of the way each tick; at a 0.02 s step that is 6%.
		tiltY = Mathf.Lerp(tiltY, goalRotY, dt * 3f);
		tiltZ = Mathf.Lerp(tiltZ, goalRotZ, dt * 3f);
		transform.rotation = Quaternion.Euler(tiltZ * MaxTilt, yaw, -tiltY * MaxTilt);
		body.velocity = Quaternion.Euler(0f, yaw, 0f) * new Vector3(forces[4] * MoveSpeed, forces[2] * ClimbSpeed, forces[3] * MoveSpeed);
		if (forces[2] < 0f && Physics.Raycast(transform.position, -Vector3.up, GroundDistance))
		{
			Atterissage = 1;
			body.velocity = Vector3.zero;
			body.isKinematic = true;
		}
	}
}
