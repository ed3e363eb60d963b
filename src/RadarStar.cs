/*
 * Star pickup for the chase mission: when a layer-8 object enters it, it hides itself and calls
 * getStar on its parent's RadarMain.
 */
using UnityEngine;

public class RadarStar : MonoBehaviour {

	RadarMain myMission;
	// Use this for initialization
	void Start () {
	myMission = (RadarMain)transform.parent.GetComponent(typeof(RadarMain));
	}
	
	
	void OnTriggerEnter(Collider check)
	{
		if (check.gameObject.layer == 8)
		{
			gameObject.SetActive(false);
			myMission.getStar();
		}

	}
}
