/*
 * A waypoint node linked to its next waypoints, drawn as a green sphere and, when selected, a red
 * sphere with lines to each connection.
 */
using UnityEngine;

public class AITargetOne : MonoBehaviour {
	public AITargetOne[] allConnections;

	/// <summary>
	/// GetNextCheckpoint draws only from the first nbConnections entries.
	/// </summary>
	[Range( 1, 4 )]
	public int nbConnections = 2;

	public bool processMe=true;

	void OnDrawGizmosSelected() {
		Gizmos.color = new Color(1, 0, 0, 1f);
		Gizmos.DrawSphere(transform.position, 5);

		if (allConnections != null && allConnections.Length > 0) {
			Gizmos.color = new Color(1, 0, 0);
			foreach (AITargetOne connection in allConnections) {
				Gizmos.DrawLine(transform.position + Vector3.up, connection.transform.position + Vector3.left + Vector3.up);
			}
		}

	}
	void OnDrawGizmos() {
		Gizmos.color = new Color(0, 1f, 0,0.75f);
		Gizmos.DrawSphere(transform.position, 5);
		
	}
}
