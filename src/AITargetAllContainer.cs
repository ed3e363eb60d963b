using UnityEngine;

public class AITargetAllContainer : MonoBehaviour {

	public AITargetContainer[] AllContainers;

	public Transform GetCloseCheckpoint( Transform carFrom ){
		float closestDistance = -1;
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
		AITargetOne c = t.GetComponent<AITargetOne>();
		int targetNumber = Random.Range(0, c.nbConnections );
		Transform nextTarget = c.allConnections[targetNumber].transform;
		Vector3 LP = (nextTarget.position - carFrom.position);
		float Angle = Vector3.Angle( LP , carFrom.forward );
		if( Mathf.Abs( Angle ) > 100 ){
			if( targetNumber+1 < c.nbConnections ){
				nextTarget = c.allConnections[targetNumber+1].transform;
			}else{
				nextTarget = c.allConnections[0].transform;
			}
		}
		LP = (nextTarget.position - carFrom.position);
		Angle = Vector3.Angle( LP , carFrom.forward );
		if( Mathf.Abs( Angle ) > 100 ){
			if( targetNumber+2 < c.nbConnections ){
				nextTarget = c.allConnections[targetNumber+2].transform;
			}else if( c.nbConnections >= 2 ){
				nextTarget = c.allConnections[(targetNumber+2) % c.nbConnections].transform;
			}
		}

		return nextTarget;
	}

}
