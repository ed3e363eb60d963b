/*
 * Steers an AI car through Route's points in order while Config.Step is 1, turning toward the
 * current point by at most TurnSpeed degrees a second and moving forward. Running out of points,
 * ForceFinnish or a WaterTop trigger stops it for good.
 */
using UnityEngine;

public class AICarController : MonoBehaviour
{
	public bool IsFinnished;
	public bool IsCrashed;
	public Transform[] Route = new Transform[0];
	public float MaxSpeed = 15f;
	public float TurnSpeed = 60f;

	private int current;
	private Param2Point myParam2Point = new Param2Point();

	public void ForceFinnish()
	{
		IsFinnished = true;
	}

	void FixedUpdate()
	{
		if (IsFinnished || IsCrashed || Config.Step != 1)
			return;
		if (current >= Route.Length)
		{
			IsFinnished = true;
			return;
		}
		myParam2Point.calculParam(transform.position, Route[current].position, transform.eulerAngles.y);
		float dt = Time.fixedDeltaTime;
		float turn = Mathf.Clamp(myParam2Point.angleXZ, -TurnSpeed * dt, TurnSpeed * dt);
		transform.Rotate(0f, turn, 0f);
		float step = Mathf.Min(MaxSpeed * dt, myParam2Point.distanceXZ);
		transform.position += transform.forward * step;
		// The move is capped at distanceXZ, so the car never passes a point. Within 5 units it
		// moves on to the next one.
		if (myParam2Point.distanceXZ < 5f)
			current++;
	}

	// fallen into water
	void OnTriggerEnter(Collider check)
	{
		if (check.GetComponent<WaterTop>())
			IsCrashed = true;
	}
}
