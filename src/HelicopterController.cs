/*
 * Moves a helicopter directly through its transform each physics tick while Config.Step is 1,
 * using four control values set by the SetForce methods. It yaws about world up, then strafes,
 * climbs and moves forward relative to its heading. Awake remembers the start pose, so
 * RepairRespawnHeli can return there when no forced copter position is set.
 */
using UnityEngine;

public class HelicopterController : MonoBehaviour
{
	public float TurnSpeed = 60f;
	public float ClimbSpeed = 8f;
	public float MoveSpeed = 20f;
	// going down stops this close to a collider below
	public float GroundDistance = 0.5f;

	private float altitude;
	private float strafe;
	private float forward;
	private float right;
	private Vector3 startPosition;
	private Quaternion startRotation;

	void Awake()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	public void SetForceAltitude(float f) { altitude = f; }
	public void SetForceStrafe(float f) { strafe = f; }
	public void SetForceForward(float f) { forward = f; }
	public void SetForceRight(float f) { right = f; }

	public void SetForceReset()
	{
		altitude = strafe = forward = right = 0f;
	}

	// back on its feet at the mission's respawn point (or where it started)
	public void RepairRespawnHeli()
	{
		SetForceReset();
		bool forced = Config.ForcePositionCopter != Vector3.zero;
		transform.position = forced ? Config.ForcePositionCopter : startPosition;
		transform.rotation = forced ? Config.ForceRotationCopter : startRotation;
	}

	void FixedUpdate()
	{
		if (Config.Step != 1)
			return;
		float dt = Time.fixedDeltaTime;
		transform.Rotate(0f, right * TurnSpeed * dt, 0f, Space.World);
		Vector3 move = new Vector3(strafe * MoveSpeed, altitude * ClimbSpeed, forward * MoveSpeed);
		// A descent is cancelled within GroundDistance of a collider below, while climbing and
		// horizontal moves still apply.
		if (move.y < 0f && Physics.Raycast(transform.position, -Vector3.up, GroundDistance))
			move.y = 0f;
		transform.position += Quaternion.Euler(0f, transform.eulerAngles.y, 0f) * move * dt;
	}
}
