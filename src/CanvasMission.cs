/*
 * Drives the mission dialog: LaunchInstruction clears the call panel and fills a progress bar over
 * 1.9 seconds, then Update shows the mission title, reward and buttons and types out Message911
 * letter by letter with a typewriter sound, and EndInstruction returns to the free-flight panel.
 * StepInstruction holds the phase: 0 loading, 1 typing, -1 idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasMission : MonoBehaviour {

	[Header("DIALOG")]
	public GameObject FreeFlight;
	public GameObject Instruction;
	[Header("FREEFLIGHT")]
	public Text TotalCoin;
	[Header("CALL911")]
	public Text call911Title;
	public Text call911Explication;
	public Text call911AnalyseData;
	public Image ProgresseBar;
	public GameObject Progress;
	public GameObject btAccept;
	public Text txtAccept;
	public GameObject btRefuse;
	public AudioSource audioTypeWriter;
	public Text call911CashPrice;

	//INSTRUCTION
	private int StepInstruction = -1;
	private float countTimeStep;
	private int countLettreInstruction;
	private float countTimeInstruction;
	// Use this for initialization
	public void Awake () {
		ShowDialog( 0 );
	}

	public void LaunchInstruction( bool isDebug ){
		ShowDialog( 1 );
		StepInstruction = 0;
		AnalyseData();
		if( isDebug ){
			// Debug skips the loading phase, as the next Update finds the timer past 1.9.
			countTimeStep = 999;
		}
	}
	public void EndInstruction(){
		ShowDialog( 0 );
		StepInstruction = -1;
	}

	public void ShowDialog( int i){
		// Both panels are hidden first, so any other index leaves neither shown.
		FreeFlight.SetActive( false );
		Instruction.SetActive( false );

		switch( i ){
		case 0:
			FreeFlight.SetActive( true );
			break;
		case 1:
			Instruction.SetActive( true );
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		if( StepInstruction == 0 ){
			countTimeStep += Time.deltaTime;
			ProgresseBar.fillAmount = (countTimeStep/1.9f);
			if( countTimeStep >= 1.9f ){
				StepInstruction = 1;
				SetCanvasCall911();
			}
		}else if( StepInstruction == 1 ){
			// Runs up to and including the full length so the last letter is shown before
			// stopping.
			if( countLettreInstruction <= Config.currentRMISSION.Message911.Length ){
				countTimeInstruction += Time.deltaTime;
				call911Explication.text = Config.currentRMISSION.Message911.Substring(0, countLettreInstruction);
				if( countTimeInstruction > 0.06f ){
					// Subtracting keeps the leftover time; at most one letter is added per frame,
					// so at 0.06 seconds per letter a 50-letter message takes about three seconds.
					countTimeInstruction -= 0.06f;
					countLettreInstruction++;
				}
			}else{
				StepInstruction = -1;
				if( audioTypeWriter.isPlaying ){
					audioTypeWriter.Stop();
				}
			}
		}
	}

	private void AnalyseData(){
		call911Title.text = string.Empty;
		call911CashPrice.text = string.Empty;
		call911Explication.text = string.Empty;
		call911AnalyseData.text = "ANALYSE DATA...";
		Progress.SetActive( true );
		ProgresseBar.fillAmount = 0;
		btAccept.SetActive( false );
		btRefuse.SetActive( false );
		countTimeStep = 0;
		countLettreInstruction = 0;
		countTimeInstruction = 0;
	}

	private void SetCanvasCall911(){
		call911Title.text = Config.currentRMISSION.Titre911;
		call911CashPrice.text = "REWARD : <color=lime>$" + Config.currentRMISSION.EarnCoin.ToString() + "</color>";
		call911Explication.text = string.Empty;
		Progress.SetActive( false );
		call911AnalyseData.text = string.Empty;
		btAccept.SetActive( true );
		btRefuse.SetActive( true );
		if( audioTypeWriter.isActiveAndEnabled ){
			audioTypeWriter.Play();
		}

	}

	public void RefreshTimeAccept( float t ){
		// Rounds up, so 2.3 seconds left shows ACCEPT (3).
		txtAccept.text = "ACCEPT <size=20>(" + Mathf.CeilToInt(t) + ")</size>" ;
	}

	public void RefreshTotalCoin(){
		TotalCoin.text = Config.COINS.ToString( "F0" );
	}
}
