using UnityEngine;

public class CameraMove : MonoBehaviour
{
	public float Distance = 7f;
	public float Height = 2.5f;
	public float ReturnSpeed = 3f;

	private Transform target;
	private Vector3 rotateView;
	private bool resetView = true;
	private bool decroche;
	private Vector3 decrochePos;
	private Vector3 decrocheLook;

	// true: the view turns back behind the car; false: the view keeps its drag offset
	public void setResetView(bool b)
	{
		resetView = b;
	}

	// adds a drag offset (x: pitch, y: yaw) in degrees
	public void setRotate(Vector3 r)
	{
		rotateView += r;
		rotateView.x = Mathf.Clamp(rotateView.x, -10f, 60f);
	}

	// leaves the car and flies to a fixed view at pos looking at look
	public void DecrocheAndGo(Vector3 pos, Vector3 look, Vector3 right)
	{
		decroche = true;
		decrochePos = pos;
		decrocheLook = look;
	}

	// back to following the car, at once or flying back
	public void StopDecroche(bool b)
	{
		decroche = false;
		rotateView = Vector3.zero;
		if (b)
			Place(1f);
	}

	void LateUpdate()
	{
		float t = Mathf.Clamp01(Time.deltaTime * ReturnSpeed);
		if (decroche)
		{
			transform.position = Blend(transform.position, decrochePos, t);
			transform.LookAt(decrocheLook);
			return;
		}
		if (resetView)
			rotateView = Blend(rotateView, Vector3.zero, t);
		Place(t * 3f);
	}

	private void Place(float t)
	{
		if (target == null)
		{
			if (Config.MyPlayer != null)
				target = Config.MyPlayer.transform;
			else if (GameObject.Find("Player"))
				target = GameObject.Find("Player").transform;
			else
				return;
		}
		Quaternion rot = Quaternion.Euler(rotateView.x, target.eulerAngles.y + rotateView.y, 0f);
		Vector3 goal = target.position + rot * new Vector3(0f, Height, -Distance);
		transform.position = Blend(transform.position, goal, Mathf.Clamp01(t));
		transform.LookAt(target.position + Vector3.up);
	}

	private static Vector3 Blend(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * t;
	}
}
