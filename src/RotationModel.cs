using UnityEngine;

public class RotationModel : MonoBehaviour
{
	// degrees a second, to which the speed set is added
	public float BaseSpeed = 600f;
	private float speed;

	public void setSpeed(float s)
	{
		speed = s;
	}

	void Update()
	{
		transform.Rotate(0f, (BaseSpeed + speed) * Time.deltaTime, 0f);
	}
}
