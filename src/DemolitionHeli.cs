using UnityEngine;

public class DemolitionHeli : MonoBehaviour
{
	// the wrecking ball hanging under the helicopter
	public Rigidbody Ball;

	// releases the ball
	public void SecondBT()
	{
		if (Ball == null || Ball.transform.parent == null)
			return;
		Ball.transform.SetParent(null);
		Ball.isKinematic = false;
	}
}
