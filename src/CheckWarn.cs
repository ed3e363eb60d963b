/*
 * A checkpoint ring that stays idle in color2 until startClignote lights it in color1. Only a lit
 * ring reports layer 8 entries to the CheckMain or RaceCheckpoint on the "Mission" object; CheckMain
 * then calls stopClignote(true) to hide it. Layer 11 entries instead record the entering AI car in
 * AIPassCheckByTour.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckWarn : MonoBehaviour
{
		private Material thisMaterial;
		private Material childMaterial;
		private CheckMain myCheckmain;
		private RaceCheckpoint myRace;
		public CheckWarn nextCheck;
		public CheckWarn previousCheck;
		private Color color1 = new Color (0f, 0.8705882f, 0.1294118f, 0.5098039f);
		public Color color2;
		public bool isActive;
		public List<AICarController> AIPassCheckByTour = new List <AICarController>();

		// Use this for initialization
		void Awake ()
		{
				// Renderer.material gives this ring its own material instance, so recoloring it
				// leaves other objects that share the material unchanged.
				thisMaterial = GetComponent<Renderer>().material;
				
				if (transform.Find ("torusgrand")) {
						childMaterial = transform.Find ("torusgrand").GetComponent<Renderer>().material;
				}
				thisMaterial.color = color2;
				if (childMaterial) {
						childMaterial.color = color2;
				}
				// stopClignote(false) leaves the ring visible but inactive until the mission
				// lights it.
				stopClignote (false);
		}

		void Start ()
		{
				myCheckmain = (CheckMain)GameObject.Find ("Mission").GetComponent (typeof(CheckMain));
				myRace = GameObject.Find ("Mission").GetComponent<RaceCheckpoint> ();
		}

		public void stopClignote (bool desactive)
		{
				isActive = false;
				thisMaterial.color = color2;
				if (childMaterial) {
						childMaterial.color = color2;
				}
				gameObject.SetActive (!desactive);
		}



		public void startClignote ()
		{
				isActive = true;
				thisMaterial.color = color1;
				if (childMaterial) {
						childMaterial.color = color1;
				}
		}

		void OnTriggerEnter (Collider check)
		{
				if (isActive && check.gameObject.layer == 8) {
						if (myCheckmain) {
								myCheckmain.validCheckPoint ();
						} else if (myRace) {
								myRace.validCheckPoint ();
						}
				} else if (check.gameObject.layer == 11) {
						// The Contains check keeps each AI car in the list once, however often it
						// re-enters.
						AICarController aiCar = check.transform.GetComponentInParent<AICarController>();
						if(!AIPassCheckByTour.Contains(aiCar)) {AIPassCheckByTour.Add(aiCar);}
				}
		}
}
