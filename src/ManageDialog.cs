/*
 * Switches between six mutually exclusive panels under one Canvas and shows CanvasDrift whenever
 * no panel is open. Each show method, on true, turns on Canvas and its own panel; on false it
 * turns both off. In either case it turns off the other five panels and sets CanvasDrift to the
 * opposite of its argument. Any show call with false therefore closes every panel, including one
 * opened by a different method. showAchievement spawns the achievement prefab three seconds later,
 * and activeAchievement stays true until hideAchievment.
 */
using UnityEngine;

public class ManageDialog : MonoBehaviour {
	
	public GameObject Canvas;
	public GameObject CanvasDrift;
	
	public GameObject PauseUI;
	public GameObject WinUI;
	public GameObject LostUI;
	public GameObject LoadingMission;
	public GameObject PauseLowFpsUI;
	public GameObject MissionsUI;
	
	/// <summary>
	/// Set true when the achievement prefab is spawned and false by hideAchievment.
	/// </summary>
	public bool activeAchievement;

	void Awake (){
		// CanvasDrift starts visible before any dialog has been shown.
		CanvasDrift.SetActive(true);
	}
	
	public void showPause(bool yes) {
        if (yes)
        {
            Canvas.SetActive(true);
            PauseUI.SetActive(true); 
			// Only the pause panel logs an analytics screen view.
			GoogleAnalytics.Instance.LogScreen("Pause");
        }
        else
        {
            Canvas.SetActive(false);
            PauseUI.SetActive(false);
        }
        // A new panel must be turned off here and in every other show method, or two panels can
        // stay visible at once.
        WinUI.SetActive(false);
        LostUI.SetActive(false);
        LoadingMission.SetActive(false);
        PauseLowFpsUI.SetActive(false);
        MissionsUI.SetActive(false);
        
        CanvasDrift.SetActive(!yes); 
	}

    public void showLoadingMission(bool yes) {
        if (yes)
        {
            Canvas.SetActive(true);
            LoadingMission.SetActive(true);
        }
        else
        {
            Canvas.SetActive(false);
            LoadingMission.SetActive(false);
        }

        WinUI.SetActive(false);
        LostUI.SetActive(false);
        PauseUI.SetActive(false);
        PauseLowFpsUI.SetActive(false);
        MissionsUI.SetActive(false);

        CanvasDrift.SetActive(!yes);
    }
	  
	public void showWin(bool yes) {
        if (yes)
        {
            Canvas.SetActive(true);
            WinUI.SetActive(true);
        }
        else
        {
            Canvas.SetActive(false);
            WinUI.SetActive(false);
        }

        LoadingMission.SetActive(false);
        LostUI.SetActive(false);
        PauseUI.SetActive(false);
        PauseLowFpsUI.SetActive(false);
        MissionsUI.SetActive(false);

        CanvasDrift.SetActive(!yes);
	}
	
	public void showLost(bool yes) {
        if (yes)
        {
            Canvas.SetActive(true);
            LostUI.SetActive(true);
        }
        else
        {
            Canvas.SetActive(false);
            LostUI.SetActive(false);
        }

        LoadingMission.SetActive(false);
        WinUI.SetActive(false);
        PauseUI.SetActive(false);
        PauseLowFpsUI.SetActive(false);
        MissionsUI.SetActive(false);

        CanvasDrift.SetActive(!yes);
	}
	
	public void showPauseLowFps(bool yes) {
        if (yes)
        {
            Canvas.SetActive(true);
            PauseLowFpsUI.SetActive(true);
        }
        else
        {
            Canvas.SetActive(false);
            PauseLowFpsUI.SetActive(false);
        }

        LoadingMission.SetActive(false);
        WinUI.SetActive(false);
        PauseUI.SetActive(false);
        LostUI.SetActive(false);
        MissionsUI.SetActive(false);

        CanvasDrift.SetActive(!yes);
	}
	
	public void showMissions(bool yes) {
        if (yes)
        {
            Canvas.SetActive(true);
            MissionsUI.SetActive(true);
        }
        else
        {
            Canvas.SetActive(false);
            MissionsUI.SetActive(false);
        }

        LoadingMission.SetActive(false);
        WinUI.SetActive(false);
        PauseUI.SetActive(false);
        PauseLowFpsUI.SetActive(false);
        LostUI.SetActive(false);

        CanvasDrift.SetActive(!yes);
	}

	public void showAchievement(){
		// Invoke runs on scaled time, so while Time.timeScale is 0 the popup waits until the game
		// resumes.
		Invoke("ShowAchievmentNow", 3f);
	}

	void ShowAchievmentNow(){
		activeAchievement = true;
		// The spawned prefab is not kept, so two calls within the delay create two popups.
		Instantiate(Resources.Load("Achievement"));
	}

	public void hideAchievment(){	
		activeAchievement = false;
	}
	
}
