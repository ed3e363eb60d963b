/*
 * Counts frames in each one-second window of game time. Once more than ten windows (not
 * necessarily consecutive) fall below Config.constLowFps during step 1, it turns the check off,
 * records the event in PlayerPrefs, and pauses the game behind a low-FPS dialog. The dialog's
 * buttons either drop quality or just resume.
 */
using UnityEngine;

public class Fps : MonoBehaviour {
	private float lastTime = 0;
	private int nbFPS;
	private int currentFPS;
	private ManageQuality myQuality;
	private int countLowFps ;
	
	
	// Use this for initialization
	void Start () {
		myQuality = (ManageQuality)GameObject.Find("Fps").GetComponent(typeof(ManageQuality));
		countLowFps = 0 ;
		lastTime = Time.time;
		nbFPS = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
		if( Time.time-lastTime >= 1 ){
			
			if( Config.checkLowFps && currentFPS < Config.constLowFps && Config.Step == 1  && Config.Quality > -1 ){
				countLowFps++ ;
				if(countLowFps > 10 ){
					Config.checkLowFps = false ;
					int timesShown = PlayerPrefs.GetInt("checklowfps", 0);
					PlayerPrefs.SetInt("checklowfps", timesShown+1);
					PlayerPrefs.Save();
					ShowCheckFpsDialog();
				}	
			}
			
			lastTime = Time.time;
			nbFPS = currentFPS;
			currentFPS = 0;
		}else{
			// The frame that closes a window is not counted, and currentFPS restarts at 0.
			currentFPS ++ ;
		}
		
	}
	
	private void ShowCheckFpsDialog(){
		GameObject.Find("GuiManager").GetComponent<ManageDialog>().showPauseLowFps( true );
		Config.Step = 33 ;
		Config.AllControl.SetActive(false);
		Config.showGUI = false ;
		AudioListener.pause = true ;
		// timeScale 0 stops Time.time, so the one-second window cannot close while the dialog is
		// open.
		Time.timeScale = 0 ;
		
	}
	
	private void HideCheckFpsDialog(){
		GameObject.Find("GuiManager").GetComponent<ManageDialog>().showPauseLowFps( false );
		
		// Resuming sets Step to 5, not to the 1 the low-FPS check requires.
		Config.Step = 5 ;
		Config.AllControl.SetActive(true);
		Config.showGUI = true ;
		if( !Config.muteAll )
			AudioListener.pause = false;
		Time.timeScale = 1 ;
		
	}
	
	public void onClick_FpsIncreasePerf(){
		// Quality -1 also keeps the low-FPS check from counting, since that check needs Quality >
		// -1.
		Config.Quality = -1 ;
		myQuality.SetQuality( 0 );
		HideCheckFpsDialog();
	}
	
	public void onClick_FpsNo(){
		HideCheckFpsDialog();
	}
	
	
	
	
	
	
	
}
