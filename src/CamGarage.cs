/*
 * Runs the car garage screen. It orbits a camera around the selected car, swaps cars with a scale
 * animation, shows each car's stats and lock state, and flies the camera between the tire, smoke,
 * buy and paint viewpoints. Awake resets the canvases and stores the first-launch time. Start
 * loads the saved car, then fills the other car slots one frame later. Update handles dragging,
 * the swap animation, the unlock countdown and wheel spin, while LateUpdate places the camera for
 * the current StepView. SelectCustumView sets the shared transition state (StepView, countViewMove
 * and the start pose), and LateUpdate eases from that pose toward the chosen view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ProgressBar;

/// <summary>
/// StepView values are 0 orbit, 1 tire, 2 smoke, 3 buy and 4 paint. allCars and allPoints share one
/// index, which is currentCar.
/// </summary>
public class CamGarage : MonoBehaviour {
	// Car
	public List<GameObject> allCars;
	/// <summary>
	/// Zero-based index into allCars. Config.CAR and the "car" pref store this value plus one.
	/// </summary>
	public int currentCar;
	/// <summary>
	/// 0 means idle, 1 means shrinking currentCar+1 after PreviousCar, and 2 means shrinking
	/// currentCar-1 after NextCar. Car navigation is ignored while it is nonzero.
	/// </summary>
	private int carStep = 0;
	/// <summary>
	/// Swap progress grows by Speed*deltaTime until it passes 1.5, which takes about 0.15 s at
	/// Speed 10.
	/// </summary>
	private float carCountScale;
	private float Speed = 10f;

	private float DistanceDefault = 5.6f;
	private int AngleDefault = 15;
	/// <summary>
	/// x and y are the minimum and maximum pitch, in degrees, for the orbit view.
	/// </summary>
	private Vector2 minAngle = new Vector2(-10f, 15f);
	private Vector3 Target = new Vector3(0f, 0.5f, 0f);
	/// <summary>
	/// Euler angles (pitch, yaw, roll) applied to backwardUp to orbit the target. Awake overrides
	/// the yaw to 205.
	/// </summary>
	private Vector3 rotateView = new Vector3(0f, 45f, 0f);
	/// <summary>
	/// Orbit angles saved when paint opens and restored when the view returns to 0.
	/// </summary>
	private Vector3 lastrotateView;
	private float TOUCH_SCALE_FACTOR = 0.1f;
	/// <summary>
	/// True while no drag is active, which lets the orbit yaw drift on its own.
	/// </summary>
	private bool isRetourAngleNormal = true;
	private float previousX;
	private float previousY;
	private float demiTourOldY;
	private float demiTourOldX;
	private bool leftClick = false;
	private float distance;
	/// <summary>
	/// Sign of the last horizontal drag. The automatic drift keeps turning in that direction.
	/// </summary>
	private int lastSens = 1;
	private Transform thisTransform;
	private Vector3 normalCam;
	private Quaternion currentRotation = Quaternion.identity;
	private Vector3 backwardUp;

	public GameObject gameobjectLock;
	public GameObject gameobjectLockTime;

	public GameObject btPLAY;
	public GameObject btUNLOCK;

	public ProgressBarBehaviour progressAcc;
	public ProgressBarBehaviour progressSpeed;
	public ProgressBarBehaviour progressHand;

	public Text txtStarU;

	public Text txtTimeUnlock;
	/// <summary>
	/// Seconds from the fixed base date in Awake to the first launch. The pref keeps it as a
	/// string.
	/// </summary>
	private double TimeFirstLaunch;
	private double TimeNow;
	/// <summary>
	/// Seconds left before a time-locked car opens. Update lowers it once per second.
	/// </summary>
	private double TimeLeft;
	private bool CalculUnlockTime;
	private float tmpCountSec;

	public AudioSource audioClic;

	public Text CoinsUI;

	// ---Sprites point
	public List<Image> allPoints;
	public Sprite pointOn;
	public Sprite pointOff;
	// ************ Customization
	// Button
	public GameObject CanvasCAR;
	public GameObject CanvasTIRE;
	public GameObject CanvasSMOKE;
	public GameObject CanvasBUY;
	public GameObject CanvasPAINT;
	public GameObject CanvasADS;
	public GameObject CanvasMenu;

	/// <summary>
	/// Transition phase from 0 to π. The factor (1-cos)/2 maps it to 0..1, and a value of π means
	/// no transition is running.
	/// </summary>
	private float countViewMove = Mathf.PI;
	public int StepView;

	[Header("Customization")]
	public Transform CustumView_Tire;
	public Transform CustumView_TireLook;
	public Transform CustumView_Smoke;
	public Transform CustumView_SmokeLook;
	public Transform CustumView_Buy;
	public Transform CustumView_BuyLook;

	private float SpeedCamMove = 4f;

	private Vector3 viewStartPos;
	private Quaternion viewStartRot;

	public AudioSource audioViewMove;

	public Material[] MatTransparent;

	public AudioSource audioSkidmark;

	public Button viewMoveCarBT;
	public Button viewMoveTireBT;
	public Button viewMoveSmokeBT;
	public Button viewMoveBuyBT;
	public Button viewMovePaintBT;

	public ParticleSystem[] SmokeParticles; 
	/// <summary>
	/// Wheel spin acceleration: positive while spinning up, negative while braking.
	/// </summary>
	public float accRotateTire;
	public float speedRotateTire;

	public GameObject FPS;

	private AdmobController admobController;
	public AudioSource audioIAP;

	//----------------------- Paint
	public PaintMenu myPainter;

	// Use this for initialization
	void Awake () {

		// The frame counter object is shown only in debug builds.
		FPS.SetActive(Config.DEBUG);
		
		thisTransform = transform;


		// Only the car canvas starts visible.
		CanvasCAR.SetActive(true);
		CanvasTIRE.SetActive(false);
		CanvasSMOKE.SetActive(false);
		CanvasBUY.SetActive(false);
		CanvasPAINT.SetActive(false);
		CanvasADS.SetActive(false);

		// Stops smoke emission and sets braking. speedRotateTire is still 0, so the wheels stay
		// still.
		ActiveSmokeColor(false);

		audioClic = GameObject.Find("ClicButton").GetComponent<AudioSource>();

		// Getting time now & time left
		String tmp1st = PlayerPrefs.GetString("secfirstlaunch", "0");
		// The default "0" parses to 0, which marks the first launch.
		TimeFirstLaunch = (double)Double.Parse(tmp1st);
		if(TimeFirstLaunch == 0){
			DateTime baseDate = new DateTime(2010,1,1);
			DateTime today = DateTime.UtcNow;
			TimeSpan diff = today - baseDate;

			// Written only once, so time-locked cars count from the first launch onward.
			TimeFirstLaunch = (double)diff.TotalSeconds;

			PlayerPrefs.SetString("secfirstlaunch",TimeFirstLaunch.ToString());
			PlayerPrefs.Save();
		}

		// Initial orbit yaw in degrees.
		rotateView.y = 205;
		lastrotateView = rotateView;

		distance = DistanceDefault;
		// Unit vector behind the target, raised by 15°. (0, 0.259, -1) normalizes to about (0,
		// 0.251, -0.968), and at distance 5.6 normalCam becomes about (0, 1.90, -5.42).
		backwardUp = new Vector3(0, Mathf.Sin(AngleDefault * Mathf.PI/180), -1);
		backwardUp.Normalize();
		
		normalCam = Target + backwardUp * distance;


		gameobjectLockTime.SetActive(false);
		myPainter.myTexturePainter.gameObject.SetActive(false);
		
		IAS_Manager.RefreshBanners(0,2,false);
	}

	void Start () {
		GoogleAnalytics.Instance.LogScreen ("Garage");

		// Sets the shader, by name, on every transparent material.
		for (int i = 0; i < MatTransparent.Length; i++) {
			MatTransparent[i].shader = Shader.Find("GamePickle/DiffuseTransparentColouredCubemap (Mobile Optimized)");
		}
		if(!Config.muteAll) AudioListener.pause = false;


		RefreshCoinUI();

		// Choix initial du Model
		currentCar = Config.CAR - 1;

		// A car slot that is not filled beforehand is loaded from Resources. For example,
		// Config.CAR 3 gives index 2 and "carModel/Car3".
		if (allCars [currentCar] == null) {
			allCars [currentCar] = Instantiate(Resources.Load("carModel/Car" + (currentCar + 1).ToString())) as GameObject;
			allPoints [currentCar].sprite = pointOn;
		}
		// Needs the selected car to exist, so this runs before the other cars load.
		updateCarInfo();

		// LOAD ALL CAR ASYNC
		StartCoroutine("InstantiateOverTime");



		// Load Ads
		admobController = null;
		// Interstitials are considered only when an "Admob" object exists and ads are not
		// disabled.
		if (GameObject.Find ("Admob")) {
			admobController = (AdmobController)GameObject.Find ("Admob").GetComponent (typeof(AdmobController));
			if (admobController && !Config.NOADS) {
				LoadAndDisplayInt ();
			}
		}
	}

	/// <summary>
	/// Waits one frame, then loads every missing slot among the first ten in that same frame, with
	/// slot i getting Car(i+1). New cars start hidden, and allCars must hold at least ten entries.
	/// </summary>
	IEnumerator InstantiateOverTime()
	{

		yield return null;
		// Récup les voitures (hors 1er )
		for (int i = 0; i < 10; i++) {
			if (allCars [i] == null) {
				GameObject tmpCar = Instantiate(Resources.Load("carModel/Car" + (i + 1).ToString())) as GameObject;
				allCars [i] = tmpCar;
				tmpCar.SetActive(false);
			}
		}
	}


	void OnEnable(){
		// Resumes the music at the time clickBack saved, so the track continues across scene
		// loads.
		GetComponent<AudioSource> ().time = Config.AudioTime; 
		if (!GetComponent<AudioSource> ().isPlaying && !Config.muteMusic) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	private void OnApplicationPause(bool isPause) {
		// On resume, pauses the listener again when all sound is muted.
		if (!isPause && Config.muteAll) AudioListener.pause = true; 
	}


	void Update() {

		// Touch
		if (Input.GetKeyDown (KeyCode.Escape)) {
			clickBack(0);
		}
		else if (Input.GetMouseButtonDown (0) && !EventSystem.current.currentSelectedGameObject && (StepView == 0 || StepView == 4)) {
			// A drag starts only in the orbit or paint view and when no UI element is selected.
			// Setting previous to the start point makes the first delta zero.
			demiTourOldX = Input.mousePosition.x;
			demiTourOldY = Input.mousePosition.y;
			previousX = demiTourOldX;
			previousY = demiTourOldY;
			leftClick = true;
			isRetourAngleNormal = false;
		}
		else if (Input.GetMouseButtonUp (0)) {
			leftClick = false;
			isRetourAngleNormal = true;
		}

		if(leftClick){
			if((StepView == 4 && !myPainter.myTexturePainter.isPainting) || StepView == 0){
				float dx = Input.mousePosition.x - previousX;
				float dy = Input.mousePosition.y - previousY;
				if(previousY != 0){
					// Horizontal movement turns the yaw and vertical movement turns the pitch at
					// half scale. A 100 px drag to the right adds 10° of yaw.
					RotateView(-dy * TOUCH_SCALE_FACTOR*0.5f, dx * TOUCH_SCALE_FACTOR);
				}
				previousX = Input.mousePosition.x;
				previousY = Input.mousePosition.y;
			}
		}

		// CarAnimation
		if (carStep == 1) {
			carCountScale += Time.deltaTime*Speed;
			if(carCountScale > 1.5f){
				carStep = 0;
				allCars[currentCar].transform.localScale = Vector3.one;
				// The outgoing car is hidden once the swap ends. PreviousCar and NextCar reset its
				// scale when it comes back.
				allCars[currentCar+1].SetActive(false);
			}else{
				allCars[currentCar].transform.localScale = new Vector3(Mathf.Clamp01(carCountScale-0.5f), Mathf.Clamp01(carCountScale-0.5f), Mathf.Clamp01(carCountScale-0.5f));
				allCars[currentCar+1].transform.localScale = new Vector3(Mathf.Clamp01(1 - carCountScale), Mathf.Clamp01(1 - carCountScale), Mathf.Clamp01(1 - carCountScale));
			}
		}else if (carStep == 2) {
			carCountScale += Time.deltaTime*Speed;
			if(carCountScale > 1.5f){
				carStep = 0;
				allCars[currentCar].transform.localScale = Vector3.one;
				allCars[currentCar-1].SetActive(false);
			}else{
				allCars[currentCar].transform.localScale = new Vector3(Mathf.Clamp01(carCountScale-0.5f), Mathf.Clamp01(carCountScale-0.5f), Mathf.Clamp01(carCountScale-0.5f));
				allCars[currentCar-1].transform.localScale = new Vector3(Mathf.Clamp01(1 - carCountScale), Mathf.Clamp01(1 - carCountScale), Mathf.Clamp01(1 - carCountScale));
			}
		}

		// Calcul décompte Unlock time
		if(CalculUnlockTime){
			// Leftover time past a full second is kept, so counting does not drift.
			tmpCountSec+= Time.deltaTime;
			if(tmpCountSec >= 1){
				tmpCountSec -= 1;
				TimeLeft--;
				if(TimeLeft <= 0){
					// updateCarInfo reads the clock again, so the car unlocks if the time really
					// has passed.
					updateCarInfo();
				}
			}

			TimeSpan t = TimeSpan.FromSeconds( TimeLeft );
			// For example, 90061 s shows as "25h 01m 01s".
			txtTimeUnlock.text = string.Format("{0}h {1:D2}m {2:D2}s", (int)t.TotalHours, t.Minutes, t.Seconds); 
		}
		
		
		if(speedRotateTire > 0){
			// Acceleration 2 raises speed by 20 per second up to the cap of 30. Braking at -2
			// lowers it to 0, and then the skid sound stops.
			speedRotateTire += accRotateTire * Time.deltaTime*10;
			if(speedRotateTire > 30){
				speedRotateTire = 30;
			}
			if(speedRotateTire < 0) {
				speedRotateTire = 0;
				audioSkidmark.Stop();
			}
			// Volume is speed/30 - 0.4, clamped, so it is 0.6 at full spin and silent below a
			// speed of 12.
			audioSkidmark.volume = Mathf.Clamp01(speedRotateTire / 30f - 0.4f);
			
			CarInfo tmpInfo = allCars[currentCar].GetComponent<CarInfo>();
			// Only the rear wheels, at indices 2 and 3, spin.
			tmpInfo.wheels[2].Rotate(speedRotateTire,0,0);
			tmpInfo.wheels[3].Rotate(speedRotateTire,0,0);
		}
	}

	public void PreviousCar() {
		audioClic.Play ();
		if (carStep != 0)
			return;

		// At index 0 the value stays put and nothing animates. Otherwise carStep 1 tells Update to
		// shrink currentCar+1.
		currentCar--;
		if (currentCar < 0)
			currentCar = 0;
		else if (allCars [currentCar] != null) {
			allCars [currentCar].SetActive (true);
			carStep = 1;
			carCountScale = 0;
			allCars [currentCar].transform.localScale = Vector3.zero;

			// Sprite
			allPoints [currentCar].sprite = pointOn;
			allPoints [currentCar + 1].sprite = pointOff;

			updateCarInfo();
		} 
	}

	public void NextCar() {
		audioClic.Play ();
		if (carStep != 0)
			return;

		// At the last index the value stays put. Otherwise carStep 2 tells Update to shrink
		// currentCar-1.
		currentCar++;
		if (currentCar >= allCars.Count)
			currentCar = allCars.Count - 1;
		else if (allCars [currentCar] != null) {
			allCars [currentCar].SetActive (true);
			carStep = 2;
			carCountScale = 0;
			allCars [currentCar].transform.localScale = Vector3.zero;

			// Sprite
			allPoints [currentCar].sprite = pointOn;
			allPoints [currentCar - 1].sprite = pointOff;

			updateCarInfo();
		}
	}

	private void updateCarInfo() {
		// Cancels any pending Invoke on this component, such as HideADSCanvas.
		CancelInvoke();
		CalculUnlockTime = false;

		// Everything is hidden first, so only the branch taken below turns its own UI back on.
		gameobjectLock.SetActive(false);
		gameobjectLockTime.SetActive(false);
		btPLAY.SetActive(false);
		btUNLOCK.SetActive(false);


		CarInfo tmpInfo = allCars [currentCar].GetComponent<CarInfo>();
		progressAcc.Value = tmpInfo.Acc100;
		progressSpeed.Value = tmpInfo.Speed100;
		progressHand.Value = tmpInfo.Hand100;

		txtStarU.text = Utils.FormatSpaceNumber(tmpInfo.StarToUnlock);


		// Per-car purchase flag written by retourPurchaseOK.
		int iap = PlayerPrefs.GetInt("iap-"+tmpInfo.ID, 0);
		// A time lock is checked before cost and purchase, so it wins over both.
		if (tmpInfo.TimeToUnlock) {
			DateTime baseDate = new DateTime (2010, 1, 1);
			DateTime today = DateTime.UtcNow;
			TimeSpan diff = today - baseDate;
			
			TimeNow = (double)diff.TotalSeconds;
			TimeLeft = TimeNow - TimeFirstLaunch;

			// With TimeToUnlockDay 2 the limit is 172800 s. After 100000 s, TimeLeft becomes 72800
			// s and the countdown starts.
			if (TimeLeft > tmpInfo.TimeToUnlockDay *86400){ //Unlock
				CustumViewDisableBT(true);
				// An unlocked car becomes the selected car and is saved at once.
				Config.CAR = currentCar + 1;
				PlayerPrefs.SetInt("car", Config.CAR);
				PlayerPrefs.Save ();
				btPLAY.SetActive (true);
			} else {
				CustumViewDisableBT(false);

				TimeLeft = tmpInfo.TimeToUnlockDay * 86400 - TimeLeft;
				CalculUnlockTime = true;
				tmpCountSec = 0;
				delayLockTimeTrue();
			}
		} else if (tmpInfo.StarToUnlock == 0 || iap == 1) { // Free Car
			CustumViewDisableBT(true);
			Config.CAR = currentCar + 1;
			PlayerPrefs.SetInt ("car", Config.CAR);
			PlayerPrefs.Save ();
			btPLAY.SetActive (true);
		} else {
			CustumViewDisableBT(false);
			delayLockTrue();
			btUNLOCK.SetActive(true);
		}
		// Reapplies the saved tire and paint to the car now shown.
		ChangeTire(Config.TIRE);

		SetMainTexture();
	}

	void delayLockTrue(){
		gameobjectLock.SetActive(true);
	}

	void delayLockTimeTrue(){
		gameobjectLockTime.SetActive(true);
	}

	void LateUpdate (){
		if (StepView == 0) {
			
			# region Start 
			// 2.984513 is about 0.95π, where the eased factor is about 0.994. Reaching it snaps
			// the phase to π and hands control to the orbit branch. At SpeedCamMove 4 this takes
			// about 0.75 s.
			if(countViewMove < 2.984513f){
				distance = DistanceDefault;
				countViewMove += Time.deltaTime*SpeedCamMove;
				if(countViewMove >= 2.984513f ){
					countViewMove =  Mathf.PI;
				}
				thisTransform.position = Vector3.Slerp(viewStartPos, normalCam, (-Mathf.Cos(countViewMove)+1)/2);
				Quaternion targetRotation = Quaternion.LookRotation( Target - normalCam);
				thisTransform.rotation = Quaternion.Lerp(viewStartRot, targetRotation,(-Mathf.Cos(countViewMove)+1)/2);
			} else {
				if (isRetourAngleNormal) {
					// The automatic drift turns 10° per second in the direction of the last drag.
					rotateView.y += Time.deltaTime * 10 * lastSens;
				}
				currentRotation = Quaternion.Euler(rotateView.x, rotateView.y, rotateView.z);
				normalCam = Target + currentRotation * backwardUp * distance;

				
				thisTransform.position = normalCam;
				thisTransform.LookAt(Target);
			}
			#endregion

		}else if (StepView == 1){
			# region Tire
			if(countViewMove < Mathf.PI){
				countViewMove += Time.deltaTime*SpeedCamMove;
				if(countViewMove >= Mathf.PI ){
					countViewMove =  Mathf.PI;
					// The menu buttons turn back on only once the camera arrives.
					CustumViewDisableBT(true);
				}
				thisTransform.position = Vector3.Slerp(viewStartPos, CustumView_Tire.position, (-Mathf.Cos(countViewMove)+1)/2);
				Quaternion targetRotation = Quaternion.LookRotation( CustumView_TireLook.position - CustumView_Tire.position);
				thisTransform.rotation = Quaternion.Lerp(viewStartRot, targetRotation,(-Mathf.Cos(countViewMove)+1)/2);
			}
			#endregion

		}else if (StepView == 2){
			# region Smoke
			if(countViewMove < Mathf.PI){
				countViewMove += Time.deltaTime*SpeedCamMove;
				if(countViewMove >= Mathf.PI ){
					countViewMove =  Mathf.PI;
					CustumViewDisableBT(true);
				}
				thisTransform.position = Vector3.Slerp(viewStartPos, CustumView_Smoke.position, (-Mathf.Cos(countViewMove)+1)/2);
				Quaternion targetRotation = Quaternion.LookRotation( CustumView_SmokeLook.position - CustumView_Smoke.position);
				thisTransform.rotation = Quaternion.Lerp(viewStartRot, targetRotation,(-Mathf.Cos(countViewMove)+1)/2);
			}
			#endregion
		}else if (StepView == 3){
			# region Buy
			if(countViewMove < Mathf.PI){
				countViewMove += Time.deltaTime*SpeedCamMove;
				if(countViewMove >= Mathf.PI ){
					countViewMove =  Mathf.PI;
					// Arriving at the buy view re-enables only the car button.
					viewMoveCarBT.interactable = true;
				}
				thisTransform.position = Vector3.Slerp(viewStartPos, CustumView_Buy.position, (-Mathf.Cos(countViewMove)+1)/2);
				Quaternion targetRotation = Quaternion.LookRotation( CustumView_BuyLook.position - CustumView_Buy.position);
				thisTransform.rotation = Quaternion.Lerp(viewStartRot, targetRotation,(-Mathf.Cos(countViewMove)+1)/2);
			}
			#endregion
		}else if (StepView == 4) {

			# region Start && Paint
			// During this transition only the position eases; the camera looks at the target every
			// frame.
			if(countViewMove < 2.984513f){
				countViewMove += Time.deltaTime*SpeedCamMove;
				if(countViewMove >= 2.984513f ){
					countViewMove =  Mathf.PI;
				}
				currentRotation = Quaternion.Euler(rotateView.x, rotateView.y, rotateView.z);
				normalCam = Target + currentRotation * backwardUp * distance;
				thisTransform.position = Vector3.Slerp(viewStartPos, normalCam, (-Mathf.Cos(countViewMove)+1)/2);
				thisTransform.LookAt(Target);
			} else {
				currentRotation = Quaternion.Euler(rotateView.x, rotateView.y, rotateView.z);
				normalCam = Target + currentRotation * backwardUp * distance;

				thisTransform.position = normalCam;
				thisTransform.LookAt(Target);
			}
			#endregion
		}
	}

	private void RotateView(float x, float y) {

		// A zero y keeps the previous direction.
		if(y > 0){
			lastSens = 1;
		}else if (y < 0){
			lastSens = -1;
		}
		rotateView += new Vector3(x, y, 0);
		if(StepView == 0 ){
			// Pitch is held to -10..15 in orbit and to -10..36 in other views such as paint.
			rotateView.x = Mathf.Clamp(rotateView.x, minAngle.x, minAngle.y);
		} else {
			rotateView.x = Mathf.Clamp(rotateView.x, minAngle.x, 36);
		}
	}

	// BACK
	public void clickBack(int forceDirectPlay) {
		// In orbit, it saves the music position and whether the menu should start the game
		// directly (forceDirectPlay 1), then loads the menu. In any other view it returns to
		// orbit.
		if (StepView == 0) {
			if (GetComponent<AudioSource>().isPlaying)  Config.AudioTime = GetComponent<AudioSource>().time;
			GetComponent<AudioSource>().Stop();
			if(forceDirectPlay == 1) Config.DirectStartGame = true;
			else Config.DirectStartGame = false;
			SceneManager.LoadScene ("Menu");
		} else {
			SelectCustumView(0);
		}
	}

	#region Unlock
	public void clickUnlockCar() {
		audioClic.Play ();
		CarInfo tmpInfo = allCars [currentCar].GetComponent<CarInfo>();
		// Coins are deducted and the car marked bought before the coin total is saved. With too
		// few coins, the buy view opens.
		if(Config.COINS >= tmpInfo.StarToUnlock){
			Config.COINS -= tmpInfo.StarToUnlock;
			RefreshCoinUI();
			retourPurchaseOK(tmpInfo.ID);
			PlayerPrefs.SetInt("coins", Config.COINS);
			PlayerPrefs.Save();
			Config.myToast.showToast("Car unlocked !");
			audioIAP.Play();
		} else {
			Config.myToast.showToast("You have not enough Coins");
			SelectCustumView(3);
		}
	}

	public void clickUpdateGame() {
		audioClic.Play ();
		Application.OpenURL("market://details?id="+Config.BundleID);
	}

	public void RefreshCoinUI() {
		CoinsUI.text = Utils.FormatSpaceNumber(Config.COINS);
	}

	
	public void RetourIAP() {
		RefreshCoinUI();
		audioIAP.Play();
		SelectCustumView(0);
	}

	public void retourPurchaseOK(string sku){
		// The sku here is the car ID. The flag makes updateCarInfo treat the car as free.
		Config.CAR = currentCar + 1;
		PlayerPrefs.SetInt("car", Config.CAR);
		PlayerPrefs.SetInt("iap-"+ sku, 1);
		PlayerPrefs.Save ();
		updateCarInfo();
	}
	#endregion

	#region Custmize

	public void SetColorCar(Color color) {
	}

	public void CustumCarBT(){
		SelectCustumView(0);
	}

	public void CustumTireBT(){
		SelectCustumView(1);
	}

	public void CustumSmokeBT(){
		SelectCustumView(2);
	}

	public void CustumBuyBT() {
		SelectCustumView (3);
	}

	public void CustumPaintBT() {
		SelectCustumView (4);
	}

	public void SelectCustumView(int step){
		// Choosing the current view again does nothing.
		if (step == StepView) {
			return;
		}

		audioClic.Play();
		audioViewMove.Play();
		StepView = step;

		CanvasCAR.SetActive(false);
		CanvasTIRE.SetActive(false);
		CanvasSMOKE.SetActive(false);
		CanvasBUY.SetActive(false);
		CanvasPAINT.SetActive(false);

		CanvasADS.SetActive(false);

		CanvasMenu.SetActive(true);

		// Records the camera pose so LateUpdate can ease from it. Buttons stay disabled until the
		// arrival code or updateCarInfo turns them back on.
		countViewMove = 0;
		viewStartPos = thisTransform.position;
		viewStartRot = thisTransform.rotation;

		CustumViewDisableBT(false);

		// Hide trail
		ActiveSmokeColor(false);

		// Reapplies the saved smoke color and tire.
		ChangeSmokeColor(Config.COLORSMOKE);
		ChangeTire(Config.TIRE);

		if (StepView == 0) {
			distance = DistanceDefault;
			// Restores the orbit angles saved when paint opened.
			rotateView = lastrotateView;
			currentRotation = Quaternion.Euler(rotateView.x, rotateView.y, rotateView.z);
			normalCam = Target + currentRotation * backwardUp * distance;

			//Update
			updateCarInfo();
			CanvasCAR.SetActive(true);

		}else if (StepView == 1) {
			CanvasTIRE.SetActive(true);
		}else if (StepView == 2) {
			CanvasSMOKE.SetActive(true);
			ActiveSmokeColor(true);
			CarInfo tmpInfo = allCars [currentCar].GetComponent<CarInfo>();
			// Puts the smoke emitters 0.2 units behind the rear wheels.
			SmokeParticles[0].transform.position =  tmpInfo.wheels[2].position + (Vector3.back*0.2f);
			SmokeParticles[1].transform.position =  tmpInfo.wheels[3].position + (Vector3.back*0.2f);
		}else if (StepView == 3) {
			CanvasBUY.SetActive(true);
		} else if (StepView == 4) {
			// Saves the orbit angles, then uses a fixed paint viewpoint with pitch 5, yaw -140 and
			// distance 4.8.
			lastrotateView = rotateView;
			rotateView = new Vector3(5f, -140f, 0f);
			distance = 4.8f;
			CanvasPAINT.SetActive(true);

			myPainter.BeginPaint();
		}
	}

	/// <summary>
	/// The buy button is not in this set.
	/// </summary>
	private void CustumViewDisableBT(bool yes) {
		viewMoveCarBT.interactable = yes; 
		viewMoveTireBT.interactable = yes;
		viewMoveSmokeBT.interactable = yes;
		viewMovePaintBT.interactable = yes;
	}

	/// <summary>
	/// On starts the spin-up and skid sound. Off sets braking so Update slows the wheels down.
	/// Emission follows the flag on every emitter.
	/// </summary>
	public void ActiveSmokeColor(bool yes) {
		if(yes) {
			accRotateTire = 2f; // Start ACC
			speedRotateTire = 0.1f; // Start Speed
			audioSkidmark.Play();
		} else {
			accRotateTire = -2; //Brake
		}

		for (int i = 0; i < SmokeParticles.Length; i++) {
			SmokeParticles[i].EnableEmission(yes);
		}
	}
	public void ChangeSmokeColor(Color smokecolor) {
		for (int i = 0; i < SmokeParticles.Length; i++) {
			var main = SmokeParticles[i].main;
			// Each emitter gets a start color picked randomly between the chosen color and a
			// darker copy of it.
			main.startColor = Utils.RandomFrom2Color(smokecolor, Utils.DarkFromColor(smokecolor,0.35f));
		}
	}
	public void ChangeTire(int tire){

		CarInfo tmpInfo = allCars [currentCar].GetComponent<CarInfo>();
		foreach (Transform wheel in tmpInfo.wheels) {
			if(wheel.childCount > 0){
				for(int i= 0; i < wheel.childCount; i++){
					// Destroy takes effect at frame end, so childCount stays fixed during this
					// loop.
					Destroy(wheel.GetChild(i).gameObject);
				}
			}
			GameObject tireModel = Instantiate(Resources.Load("tire/Tire"+ tire.ToString()), wheel) as GameObject;

			// front right
			if(wheel.localPosition.x > 0){
				tireModel.transform.localScale = new Vector3(tireModel.transform.localScale.x* -1,tireModel.transform.localScale.y,tireModel.transform.localScale.z);
			}
		}
	}

	public void SetMainTexture() {
		CarInfo tmpInfo = allCars [currentCar].GetComponent<CarInfo>();
		// A saved paint image named by car ID takes priority over the car's default texture.
		String filePath = Application.persistentDataPath + "/" + tmpInfo.ID + ".jpg";
		if (File.Exists (filePath)) {
			byte[] fileData = File.ReadAllBytes(filePath);
			Texture2D myLoadedPaint = new Texture2D (1024, 1024, TextureFormat.RGB24, false);
			// LoadImage resizes the texture to the image's own size, so 1024 is only the initial
			// size.
			myLoadedPaint.LoadImage (fileData);
			myLoadedPaint.Compress(false);
			myLoadedPaint.Apply ();
			tmpInfo.BodyRenderer.materials[tmpInfo.matIndex].mainTexture = myLoadedPaint;
			if(Config.DEBUG) Debug.Log ("Load texture from Disk");
		} else {
			tmpInfo.BodyRenderer.materials[tmpInfo.matIndex].mainTexture = tmpInfo.MainTexture.mainTexture;
		}


		// The per-car renderer choice becomes the global "renderer" pref and picks the cubemap
		// "renderer/cuberenderer{n}".
		Config.RENDERER = PlayerPrefs.GetInt ("renderer-" + tmpInfo.ID, 0);

		PlayerPrefs.SetInt("renderer", Config.RENDERER);
		PlayerPrefs.Save();

		tmpInfo.BodyRenderer.materials[tmpInfo.matIndex].SetTexture ("_Cube", (Texture)Resources.Load ("renderer/cuberenderer" + Config.RENDERER.ToString()));
	}
	#endregion

	#region Ads

	public void OnClickRate() {
		// Only the first rating runs RetourIAP and sets the flag. Logging and opening the store
		// happen every time.
		if(PlayerPrefs.GetInt("already_rate", 0) == 0){
			PlayerPrefs.SetInt("already_rate", 1);
			PlayerPrefs.Save();
			RetourIAP();
		}
		GoogleAnalytics.Instance.LogEvent ("Rate", "Rate the game" , string.Empty, 0);
		Application.OpenURL("market://details?id="+Config.BundleID);
	}

	private void LoadAndDisplayInt () {
		if (admobController != null) {
			// Shows an ad when the counter mod PubHz is 1; with PubHz 3, that is at counts 1, 4
			// and 7. If the ad is not loaded, the counter does not advance, so the next visit
			// tries again.
			if (Config.nbMissionMenu % Config.PubHz == 1) {
				if (admobController.isInterstitielLoaded()) {
					Config.nbMissionMenu++;
					ShowADSCanvas();
					admobController.showInterstitial();
				} else {
					admobController.loadInterstitial();
					
				}
			} else {
				if (!admobController.isInterstitielLoaded()) {
					admobController.loadInterstitial();
				}
				Config.nbMissionMenu++;
			}
		}
	}

	private void ShowADSCanvas() {
		CanvasADS.SetActive (true);
		CanvasCAR.SetActive (false);
		CanvasMenu.SetActive(false);
		// Shows the ad overlay for 0.2 s, then restores the garage canvases.
		Invoke("HideADSCanvas", 0.2f);
	}
	private void HideADSCanvas() {
		CanvasADS.SetActive (false);
		CanvasCAR.SetActive (true);
		CanvasMenu.SetActive(true);
	}
	#endregion
}
