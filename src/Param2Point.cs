using UnityEngine;

public class Param2Point
{
	// Signed angle in degrees (-180..180] on XZ from the heading headingY to the target:
	// positive when the target is on the right (clockwise seen from above, as a Y rotation).
	public float angleXZ;
	public float distanceXZ;

	public void calculParam(Vector3 from, Vector3 to, float headingY)
	{
		float dx = to.x - from.x;
		float dz = to.z - from.z;
		distanceXZ = (float)System.Math.Sqrt(dx * dx + dz * dz);
		if (distanceXZ == 0f)
		{
			angleXZ = 0f;
			return;
		}
		float targetY = (float)(System.Math.Atan2(dx, dz) * 180.0 / System.Math.PI);
		angleXZ = Mathf.DeltaAngle(headingY, targetY);
	}
}
