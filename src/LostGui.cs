/*
 * Shows the mission-failed dialog one second after a sound starts, applies a rank penalty when a
 * mission was running, and may show an interstitial ad when the dialog closes. showLost(true)
 * plays the sound and schedules ShowLostDialog. ShowLostDialog opens the lost panel through the
 * parent ManageDialog, updates Config.RANK and the saved "rank" pref, picks the rank sprite and
 * places the IASi6 overlay. showLost(false) hides the panel and overlay, then calls ShowInt unless
 * OnClickRetryMission set dontShowInt first. ShowInt uses Config.nbMissionJouer modulo
 * Config.PubHz to decide when an interstitial is attempted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LostGui : MonoBehaviour
{
	public Text textFailedExplication;
	public Text textLostPoint;
	public Image  imgYourRank;
	
	public GameObject IASi6;
	GUITexture i6Ads;
	AdmobController admobController;

    /// <summary>
    /// Set by OnClickRetryMission so the next showLost(false) skips the interstitial; it is cleared
    /// after that one skip.
    /// </summary>
    bool dontShowInt;
	
	void Start()
	{
		if (GameObject.Find("Admob"))
		{
			// When no "Admob" object exists the controller stays null, and ShowInt then does
			// nothing.
			admobController = (AdmobController)GameObject.Find("Admob").GetComponent(typeof(AdmobController));
		}
	}
	
	public void showLost(bool yes) {
		if (yes) {
			GetComponent<AudioSource>().Play();
            // The string must match the ShowLostDialog method name for Invoke to find it.
            Invoke("ShowLostDialog", 1.0f);
		} else {
			GetComponentInParent<ManageDialog>().showLost(false);

			IASi6.SetActive(false);
            if(!dontShowInt)
            {
			    ShowInt();
            }
            else
            {
                dontShowInt = false;
            }
		}
	}

    void ShowLostDialog()
    {
        GetComponentInParent<ManageDialog>().showLost(true);
        
        if (Config.MissionStep != 0)
        {
			GoogleAnalytics.Instance.LogEvent("Mission Failed", "Level " + Config.currentRMISSION.Type.ToString(), "");
			
            // For example, EarnCoin 200 with COEF_LOST_RANK 0.4 loses 80 points.
            int lostPoints = Mathf.RoundToInt(Config.currentRMISSION.EarnCoin * Config.myMissionManager.COEF_LOST_RANK);
            int rankR = Config.RANK - lostPoints;
            // With NB_RANK 10 and PALIER_RANK 1000, rank 50 minus 80 gives -30, clamped to -1; the
            // top is 9999.
            rankR = Mathf.Clamp(rankR, -1, Config.myMissionManager.NB_RANK * Config.myMissionManager.PALIER_RANK - 1);
            Config.RANK = rankR;
            PlayerPrefs.SetInt("rank", Config.RANK);
            PlayerPrefs.Save();
			
            textLostPoint.text = "-" + lostPoints.ToString();
            if (Config.DEBUG)
                Debug.Log("Rank " + Config.RANK);
        }
        else
        {
            textLostPoint.text = string.Empty;
            GoogleAnalytics.Instance.LogEvent("Mission Failed", "FreeFlight", "");
        }

        // Floor division gives the tier, so rank 2500 with PALIER_RANK 1000 is tier 2 and uses
        // Ranks[3], while rank -1 gives tier -1 and Ranks[0].
        int curPalierRank = Mathf.FloorToInt((float)Config.RANK / Config.myMissionManager.PALIER_RANK);
        imgYourRank.sprite = Config.myMissionManager.Ranks[curPalierRank + 1];

        if (Config.failedExplication != string.Empty)
        {
            textFailedExplication.text = Config.failedExplication;
        }
        // Cleared after use so the next failure starts with no explanation, while an empty value
        // leaves the label's previous text.
        Config.failedExplication = string.Empty;


        i6Ads = (GUITexture)IASi6.GetComponent(typeof(GUITexture));

        float tailleXY = 250.0f * Config.WidthRatio;

        i6Ads.pixelInset = new Rect(10 * Config.WidthRatio, Screen.height - tailleXY - (Config.WidthRatio * 12),
							  tailleXY, tailleXY);
        IASi6.SetActive(true);
    }

    public void onClick_Home()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene ("menu");
    }

    void ShowInt()
    {
        if (admobController != null)
        {
            // Only a count divisible by PubHz tries to show an ad; with PubHz 3, counts 0, 3 and 6
            // do. The count does not advance when no ad was loaded, so the next loss tries again.
            if (Config.nbMissionJouer % Config.PubHz == 0)
            {
                if (admobController.isInterstitielLoaded())
                {
                    admobController.showInterstitial();

                    Config.nbMissionJouer ++;
                    if (!Config.NOADS)
                        Instantiate(Resources.Load("LoadingAds"));
                }
                else
                {
                    admobController.loadInterstitial();
                }
            }
            else
            {
                // On the other counts the ad is preloaded and the count moves on.
                if (!admobController.isInterstitielLoaded())
                {
                    admobController.loadInterstitial();
                }
                Config.nbMissionJouer ++;
            }
            
        }
    }

    public void OnClickRetryMission()
    {
        dontShowInt = true;
        Config.myMissionManager.onClickLostEndRetry();
    }
}
