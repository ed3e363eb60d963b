/*
 * Runs the pause menu. askForPause toggles between step 3 and the step saved in Config.LastStep.
 * Pausing hides AllControls, freezes Time.timeScale and audio, syncs the widgets to Config through
 * InitPauseDiag and opens the pause panel; resuming reverses these. Option handlers write the
 * control mode, left-hand and quality settings to Config and PlayerPrefs. The control-mode
 * handlers also toggle ManageGUI's steer and right pads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseGui : MonoBehaviour {
	
	GameObject allControl;
	
	ManageGUI myGui;
	ManageQuality myQuality;		
	
	public Text textQuality;
	public Text textControl;
	public Text textRespawn;
	public GameObject btRetryingMission;
	
	public Image imgCtrlButton, imgCtrlWheel, imgCtrlGyro;
	public Sprite ctrlButton1, ctrlButton2;
	public Sprite ctrlWheel1, ctrlWheel2;
	public Sprite ctrlGyro1, ctrlGyro2;
	
	public Toggle optLefthand;
	
	public Slider sliderQuality;
	
	public GameObject IASi6;
	GUITexture i6Ads;
	
	void Awake()
	{
		// Found while still active so it can be reactivated after being hidden.
		allControl = GameObject.Find("AllControls");
		myQuality = (ManageQuality)GameObject.Find("Fps").GetComponent(typeof(ManageQuality));
		myGui = (ManageGUI)GameObject.Find("GuiControl").GetComponent(typeof(ManageGUI));
	}
	
	void InitPauseDiag()
	{
		// pad
		if(Config.PadMode == 0)
			onClick_ControlGyro();
		
		if(Config.PadMode == 1)
			onClick_ControlButton();
		
		if(Config.PadMode == 2)
			onClick_ControlWheel();

		
		// Quality -1, 0 and 1 map to slider values 0, 0.5 and 1; other values leave the slider as
		// is.
		if (Config.Quality == -1)
		{
			sliderQuality.value  = 0f;
			textQuality.text = "Quality : Low";
		}
		if (Config.Quality == 0)
		{
			sliderQuality.value  = 0.5f;
			textQuality.text = "Quality : Normal";
		}
		if (Config.Quality == 1)
		{
			sliderQuality.value = 1f;
			textQuality.text = "Quality : High";
		}
		
		// Retry shows only during a mission, where respawn becomes abort.
		btRetryingMission.SetActive(Config.MissionStep != 0);
		if(Config.MissionStep != 0)
		{
			textRespawn.text = "ABORT MISSION";
		}
		else
		{
			textRespawn.text = "RESPAWN";
		}

		optLefthand.isOn = Config.leftHand;
	}		
		
	public void onClick_ControlButton()
	{
		imgCtrlButton.sprite = ctrlButton1;
		imgCtrlWheel.sprite = ctrlWheel2;
		imgCtrlGyro.sprite = ctrlGyro2;
		textControl.text = "Control : Buttons";
		
		Config.PadMode = 1;
		// Button mode uses the horizontal pad instead of the wheel.
		myGui.guiSteerPad.gameObject.SetActive(false);
		myGui.guiRightPad.gameObject.SetActive(true);
		
		PlayerPrefs.SetInt("pad",Config.PadMode);
		PlayerPrefs.Save();
	}
	
	public void onClick_ControlWheel()
	{
		imgCtrlButton.sprite = ctrlButton2;
		imgCtrlWheel.sprite = ctrlWheel1;
		imgCtrlGyro.sprite = ctrlGyro2;
		textControl.text = "Control : Wheel";

		Config.PadMode = 2;
		myGui.guiSteerPad.gameObject.SetActive(true);
		myGui.guiRightPad.gameObject.SetActive(false);
		
		PlayerPrefs.SetInt("pad",Config.PadMode);
		PlayerPrefs.Save();
	}
	
	public void onClick_ControlGyro()
	{
		imgCtrlButton.sprite = ctrlButton2;
		imgCtrlWheel.sprite = ctrlWheel2;
		imgCtrlGyro.sprite = ctrlGyro1;
		textControl.text = "Control : Gyro";
		
		Config.PadMode = 0;
		myGui.guiSteerPad.gameObject.SetActive(false);
		// Gyro mode hides both steering controls.
		myGui.guiRightPad.gameObject.SetActive(false);
		
		PlayerPrefs.SetInt("pad",Config.PadMode);
		PlayerPrefs.Save();
	}

	public void onClickOptionLefthand(){
		Config.leftHand = optLefthand.isOn;
		if(Config.leftHand == true)
		{
			PlayerPrefs.SetInt("lefthand", 1);
		}
		else
		{
			PlayerPrefs.SetInt("lefthand", 0);
		}
		// Moves all controls at once through SetControlRect.
		myGui.UpdateLeftMode();
	}

	public void onClick_Resume()
	{
		askForPause();
	}
	
	public void onClick_RetryingMission()
	{
		// askForPause runs first, so the time scale and step are restored before the mission
		// manager is called.
		askForPause();
		Config.myMissionManager.onClickRetryingMission();
	}
	
	public void onClick_Retry()
	{
		askForPause();
		Config.myMissionManager.onClickAbortMission();
	}
	
	public void onClick_Garage()
	{
		// Time.timeScale is global and survives scene loads, so it must be reset from the pause
		// value of 0.
		Time.timeScale = 1.0f;
        SceneManager.LoadScene ("Garage");
	}

    public void onClick_Home()
    {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("Menu");
    }

	public void onClick_Quality()
	{
		float val = sliderQuality.value;
		
		// The slider is split into thirds: 0.3 gives Low, 0.5 Normal and 0.7 High.
		if(val < 1f/3f)
		{
			Config.Quality = -1;
			myQuality.SetQuality(0);
			PlayerPrefs.SetInt("quality",Config.Quality);
			PlayerPrefs.Save();
			textQuality.text = "Quality : Low";
			
		}
		else if(val > 2f/3f)
		{
			Config.Quality = 1;
			myQuality.SetQuality(1f);
			PlayerPrefs.SetInt("quality",Config.Quality);
			PlayerPrefs.Save();
			textQuality.text = "Quality : High";
			
		}
		else		
		{
			Config.Quality = 0;
			myQuality.SetQuality(0.5f);
			PlayerPrefs.SetInt("quality",Config.Quality);
			PlayerPrefs.Save();
			textQuality.text = "Quality : Normal";
		}		
	}
	
	public void askForPause() {
        // In steps 2 and 6 audio is only muted and the step is not changed.
        if (Config.Step == 2 || Config.Step == 6)
        {
            AudioListener.pause = true;
            return;
        }
		
		// protection.
        if (Config.Step == 8 || Config.Step == 9 || Config.Step == 10)
            return;
			
		
        // Step 3 means paused, so a second call resumes.
        if (Config.Step != 3)
		{
			Config.LastStep = Config.Step;
			Config.Step = 3;
			allControl.SetActive(false);
			Config.showGUI = false;
			
			// A time scale of 0 stops scaled timers such as Invoke until resume.
			Time.timeScale = 0;
			AudioListener.pause = true;
			
			InitPauseDiag();
			GetComponentInParent<ManageDialog>().showPause(true);
			
			
			i6Ads = (GUITexture)IASi6.GetComponent(typeof(GUITexture));
			
			float tailleXY =  200 * Config.WidthRatio;
		
			// A 200-unit square (scaled) at the left edge, centered vertically.
			i6Ads.pixelInset = new Rect(6 * Config.WidthRatio, Screen.height/2f - (tailleXY/2f),
								  tailleXY, tailleXY);
			IASi6.SetActive(true);
		}
		else
		{
			allControl.SetActive(true);
			Config.showGUI = true;
			Time.timeScale = 1;
			// Audio stays paused when everything is muted.
			if (!Config.muteAll)
				AudioListener.pause = false;
			
			Config.Step = Config.LastStep;
            // A saved step of 7 resumes as step 0.
            if (Config.Step == 7)
                Config.Step = 0;

			GetComponentInParent<ManageDialog>().showPause(false);
			IASi6.SetActive(false);
			
		    IAS_Manager.RefreshBanners(0, 1, false, null);
		}
	}
}
