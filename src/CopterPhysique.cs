using UnityEngine;

public class CopterPhysique : MonoBehaviour
{
	// 1 on the ground (landed): only a climb leaves it
	public int Atterissage;
	public float TurnSpeed = 60f;
	public float ClimbSpeed = 8f;
	public float MoveSpeed = 20f;
	public float MaxTilt = 15f;

	// index 1 turn, 2 altitude, 3 forward, 4 strafe
	private float[] forces = new float[5];
	private float goalRotY;
	private float goalRotZ;
	private float tiltY;
	private float tiltZ;
	private float yaw;

	void Start()
	{
		yaw = transform.eulerAngles.y;
	}

	public void setForce(int i, float f)
	{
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
		if (Config.Step != 1 || Atterissage == 1)
			return;
		float dt = Time.fixedDeltaTime;
		yaw += forces[1] * TurnSpeed * dt;
		Quaternion heading = Quaternion.Euler(0f, yaw, 0f);
		Vector3 move = new Vector3(forces[4] * MoveSpeed, forces[2] * ClimbSpeed, forces[3] * MoveSpeed);
		transform.position += heading * move * dt;
		tiltY = Mathf.Lerp(tiltY, goalRotY, dt * 3f);
		tiltZ = Mathf.Lerp(tiltZ, goalRotZ, dt * 3f);
		transform.rotation = Quaternion.Euler(tiltZ * MaxTilt, yaw, -tiltY * MaxTilt);
	}
}
