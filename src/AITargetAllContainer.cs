/*
 * Chooses waypoints for an AI car: first one near the car, then each next one among the current
 * waypoint's connections. GetCloseCheckpoint picks the container whose Center is nearest the car
 * and lets that container search its own waypoints. GetNextCheckpoint draws a random connection
 * and steps past ones lying behind the car.
 */
using UnityEngine;

public class AITargetAllContainer : MonoBehaviour {

	public AITargetContainer[] AllContainers;

	public Transform GetCloseCheckpoint( Transform carFrom ){
		float closestDistance = -1;
		// Throws on an empty array; -1 means no distance has been recorded yet.
		AITargetContainer closestTargetContainer = AllContainers[0];
		foreach( AITargetContainer t in AllContainers ){
			float newDistance = Vector3.Distance( carFrom.position, t.Center.position );
			if( newDistance < closestDistance || closestDistance == -1 ){
				closestDistance = newDistance;
				closestTargetContainer = t;
			}
		}
		return closestTargetContainer.GetCloseCheckpoint( carFrom );
	}
	public Transform GetNextCheckpoint( Transform t, Transform carFrom){
		AITargetOne currentTarget = t.GetComponent<AITargetOne>();
		int targetNumber = Random.Range(0, currentTarget.nbConnections );
		Transform nextTarget = currentTarget.allConnections[targetNumber].transform;
		Vector3 toNext = (nextTarget.position - carFrom.position);
		float angle = Vector3.Angle( toNext , carFrom.forward );
		// Vector3.Angle returns 0 to 180, so over 100 means the pick lies mostly behind the car
		// and the next connection is tried, wrapping to index 0.
		if( Mathf.Abs( angle ) > 100 ){
			if( targetNumber+1 < currentTarget.nbConnections ){
				nextTarget = currentTarget.allConnections[targetNumber+1].transform;
			}else{
				nextTarget = currentTarget.allConnections[0].transform;
			}
		}
		toNext = (nextTarget.position - carFrom.position);
		angle = Vector3.Angle( toNext , carFrom.forward );
		if( Mathf.Abs( angle ) > 100 ){
			// Second retry, counted from the random pick: with nbConnections 3 and pick 2, the
			// first retry wrapped to 0 and this one takes (2+2)%3 = 1.
			if( targetNumber+2 < currentTarget.nbConnections ){
				nextTarget = currentTarget.allConnections[targetNumber+2].transform;
			}else if( currentTarget.nbConnections >= 2 ){
				nextTarget = currentTarget.allConnections[(targetNumber+2) % currentTarget.nbConnections].transform;
			}
		}

		return nextTarget;
	}

}
