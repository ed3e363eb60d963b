/*
 * Drives a timed loading panel shown before a mission or at a refuel stop. showLoadingMission
 * picks the panel by type, fills its texts and resets the timers, then Update pulses the dots and,
 * after 3.8 seconds (or at once when Config.NOADS is set), swaps the waiting button for the go
 * button and disables itself. Hiding goes through the same method and handles ads: the mission
 * panel hides the banner ad, while the refuel panel may show an interstitial through ShowInt.
 * typeLoading is shared by both paths, so the hide call must pass the same type as the show call.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMissionGui : MonoBehaviour {

    [Header("LOADING MISSION")]
    public Text NameMission;
    public Text Objective;
    public Text Message1;
    public Text Message2;
    public Text Loading;
    public Text Reward;
    public Image Rank;
    public GameObject BtGo; // off
    public GameObject BtLoading;//visible
    public GameObject UILoadingMission;
    public GameObject UIRefuel;
    [Header("REFUEL")]
    public Image foregroundProgress;
    public GameObject BtGoFUEL;
    public GameObject BtLoadingFUEL;
    public Text LoadingFUEL;
    public Text KMtext;
    public Text Speedtext;
    public Text Startext;

    /// <summary>
    /// Seconds since the panel was shown; compared with 3.8 to end the wait and, for refuel, to
    /// fill the progress bar.
    /// </summary>
    private float countLoading;
    private float countDotTime;
    /// <summary>
    /// Dot phase 0 to 5, giving 0, 1, 2, 3, 2, 1 dots so the text pulses back and forth.
    /// </summary>
    private int StepLoading;
    /// <summary>
    /// 0 selects the mission panel; any other value selects the refuel panel.
    /// </summary>
    private int typeLoading;
    private AdmobController admobController;

	// Use this for initialization
	void Awake () 
    {
        // admobController stays null when no Admob object exists, and every ad call below checks
        // for that.
        if (GameObject.Find("Admob"))
        {
            admobController = (AdmobController)GameObject.Find("Admob").GetComponent(typeof(AdmobController));
        }

    }
	
	// Update is called once per frame
	void Update () 
    {
        countLoading +=Time.deltaTime;
        countDotTime += Time.deltaTime;

        // Advances the dot phase once per 0.2 seconds, so a full 0-to-5 cycle takes about 1.2
        // seconds.
        if (countDotTime > 0.2f)
        {
            countDotTime = 0;
            if (StepLoading ==0)
            {
                if (typeLoading == 0)
                {
                    Loading.text = "LOADING";
                }
                else
                {
                    LoadingFUEL.text ="REFUEL";
                }


            }
            else if (StepLoading == 1)
            {
                if (typeLoading == 0)
                {
                    Loading.text = "LOADING.";
                }
                else
                {
                    LoadingFUEL.text ="REFUEL.";
                }
            }
            else if (StepLoading == 2)
            {
                if (typeLoading == 0)
                {
                    Loading.text = "LOADING..";
                }
                else
                {
                    LoadingFUEL.text ="REFUEL..";
                }
            }
            else if (StepLoading == 3)
            {
                if (typeLoading == 0)
                {
                    Loading.text = "LOADING...";
                }
                else
                {
                    LoadingFUEL.text ="REFUEL...";
                } 
            }
            else if (StepLoading == 4)
            {
                if (typeLoading == 0)
                {
                    Loading.text = "LOADING..";
                }
                else
                {
                    LoadingFUEL.text ="REFUEL..";
                }
            }
            else if (StepLoading == 5)
            {
                if (typeLoading == 0)
                {
                    Loading.text = "LOADING.";
                }
                else
                {
                    LoadingFUEL.text ="REFUEL.";
                }
            }

            StepLoading ++;
            if (StepLoading > 5)
            {
                StepLoading = 0;
            }
        }

        // Disabling the component stops Update, so this swap runs once per show;
        // showLoadingMission re-enables it.
        if (countLoading >= 3.8 || Config.NOADS)
        {
            enabled = false;
            if (typeLoading ==0)
            {
                BtGo.SetActive(true);
                BtLoading.SetActive(false);
            }
            else
            {
                BtGoFUEL.SetActive(true);
                BtLoadingFUEL.SetActive(false);      
            }
        }
        if (typeLoading==1)
        {
            // Example: after 1.9 seconds the bar is half full.
            foregroundProgress.fillAmount = countLoading/3.8f;
        }
	}


    public void showLoadingMission(bool yes,int type)
    {
        // typeLoading is stored for hiding too, so the hide branch below acts on the type passed
        // in this call.
        GetComponentInParent<ManageDialog>().showLoadingMission(yes);
        AudioListener.pause = yes || Config.muteAll;
        typeLoading = type;

        if (yes)
        {
            if (typeLoading ==0)
            {
                // A banner is shown only when isAdMini reports false.
                if (admobController != null && !admobController.isAdMini())
                {
                    admobController.showAd();
                }
                UILoadingMission.SetActive(true);
                UIRefuel.SetActive(false);

                // Rank tier, e.g. RANK 250 with PALIER_RANK 100 gives palier 2, shown as Ranks[3];
                // the sprite index is one above the tier.
                int palier = Mathf.FloorToInt((float)Config.RANK / Config.myMissionManager.PALIER_RANK);
                Rank.sprite = Config.myMissionManager.Ranks[palier + 1];
                NameMission.text = Config.currentRMISSION.Titre911;
                Reward.text = Config.currentRMISSION.EarnCoin.ToString("F0");
                Message1.text = Config.currentRMISSION.Message911;
                Message2.text = Config.currentRMISSION.SecondObjectif;
                Objective.text = Config.currentRMISSION.DefaultObjectif + " - " + Config.currentRMISSION.SecondObjectif;
                
                countLoading = 0;
                // In debug mode the timer starts past 3.8, so the next Update shows the go button
                // at once.
                if (Config.myPoliceDrift.IsDebug)
                {
                    countLoading = 999;
                }
                countDotTime = 0;
                StepLoading = 0;
                BtGo.SetActive(false);
                BtLoading.SetActive(true);
                // Re-enables Update, which the previous show turned off when its wait ended.
                enabled = true;
            }
            else
            {
                UILoadingMission.SetActive(false);
                UIRefuel.SetActive(true);
                KMtext.text = "Total Distance : "+Config.DistanceKM.ToString("F1") + " km";
                Speedtext.text = "Max Speed : "+(Config.MaxSpeed * Config.SpeedAdjust).ToString("F0") + " km/h";
                Startext.text = "Bonus <color=orange>$</color> found :"+PlayerPrefs.GetInt("findstars",0)+" / 10";

                countLoading = 0;
                countDotTime = 0;
                StepLoading = 0;
                BtGoFUEL.SetActive(false);
                BtLoadingFUEL.SetActive(true);
                enabled = true;
            }

        }
        else
        {
            IAS_Manager.RefreshBanners(0,1, false, null);
            if (typeLoading ==0)
            {
                if (admobController != null)
                {
                    admobController.hideAd();
                }
            }
            else
            {
                ShowInt();
            }
        }
    }
    /// <summary>
    /// Shows an interstitial on every other refuel exit, keyed on the parity of
    /// Config.nbMissionRefuel. On an even count it shows the ad if one is loaded and advances the
    /// count; if none is loaded it only requests one and leaves the count even, so the next exit
    /// tries again. On an odd count it preloads and advances, e.g. counts 0, 1, 2 give show,
    /// preload, show.
    /// </summary>
    private void ShowInt()
    {
        if (admobController != null)
        {
            if (Config.nbMissionRefuel % 2 == 0)
            {
                if (admobController.isInterstitielLoaded())
                {
                    admobController.showInterstitial();
                    Config.nbMissionRefuel++;
                    if (!Config.NOADS)
                    {
                        // The LoadingAds prefab is spawned only when ads are not disabled.
                        Instantiate(Resources.Load("LoadingAds"));  
                    }

                }
                else
                {
                    admobController.loadInterstitial();
                }
            }
            else
            {
                if (!admobController.isInterstitielLoaded())
                {
                    admobController.loadInterstitial();
                }
                Config.nbMissionRefuel++;
            }
        }

    }

}
