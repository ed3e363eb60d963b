/*
 * Draws a translucent blue wire box in the editor, zoneSize out each side and 150 tall.
 */
using UnityEngine;

public class AITargetCenter : MonoBehaviour {
	public float zoneSize = 100f;

	void OnDrawGizmos() {
		Gizmos.color = new Color(0, 0, 1f,0.5f);
		Gizmos.DrawWireCube(transform.position, new Vector3(zoneSize*2, 150f, zoneSize*2));

	}
}
