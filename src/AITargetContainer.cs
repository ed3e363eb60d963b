/*
 * Holds a group of waypoints around a Center and returns the nearest one within 50 degrees of the
 * car's heading.
 */
using UnityEngine;
using System.Collections.Generic;

public class AITargetContainer : MonoBehaviour {

	public Transform Center;
	public List<Transform> waypoints = new List<Transform>();

	public Transform GetCloseCheckpoint( Transform carFrom ){
		float closestDistance = -1;
		// Falls back to the first waypoint when none lies inside the cone; an empty list throws.
		Transform closestWaypoint = waypoints[0];
		foreach( Transform w in waypoints ){
			Vector3 toWaypoint = (w.position - carFrom.position);
			float angle = Vector3.Angle( toWaypoint , carFrom.forward );
			if( Mathf.Abs( angle ) > 50 ){
				continue;
			}
			float newDistance = Vector3.Distance( carFrom.position, w.position );
			if( newDistance < closestDistance || closestDistance == -1 ){
				closestDistance = newDistance;
				closestWaypoint = w;
			}
		}
		return closestWaypoint;
	}
}
