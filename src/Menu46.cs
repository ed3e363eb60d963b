/*
 * Runs the main menu scene. Awake fills the stats and option widgets from Config and PlayerPrefs.
 * Start either jumps straight into loading or shows the menu. Every screen change goes through
 * SelectUi, which hides all panels, shows one and records its name in StepDraw. Update reads
 * StepDraw and StepLoading to route the Escape key and to drive the loading screen, whose async
 * load of FreeFlight is held until the player presses Go. While Config.StatOnce is false, Start
 * also reports the launch to a stats server and applies the ad settings that come back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Menu46 : MonoBehaviour {

    // Design
    public GameObject uiMenu;
    public GameObject uiOption;
    public GameObject uiAbout;
    public GameObject uiPub;
    public GameObject uiPubIas;
    public GameObject uiPubQuit;
    public GameObject uiPubQuitYN;
    public GameObject uiPubQuitYNR; // with rate
    public GameObject uiLoading;
    public GameObject uiAds;
    public GameObject uiStoryMode;
    public Image background;
    public Image Rank;
    public Sprite background1;
    public Sprite background2;
    public Toggle optSound;
    public Toggle optLefthand;
    public Text Loading;

    public Text KMtext;
    public Text Speedtext;
    public Text Startext;
    public Text StarNbLabel;

    public GameObject BtGo;
    public GameObject BtLoading;
    public GameObject BtHome;
    public GameObject BtPleasewait;

    public Texture2D LargeIcon;
    float AdSizeI6;

    public GameObject IASi6;

    private AudioSource audioClic;

    /// <summary>
    /// Name of the screen last passed to SelectUi; Update and OnApplicationFocus branch on it, so
    /// every screen change must go through SelectUi.
    /// </summary>
    private string StepDraw;
    /// <summary>
    /// Static, so it is shared by all instances; it holds the FreeFlight load started by
    /// onClickLoading until onClickPlay or onClickPlayAbort releases it and sets it back to null.
    /// </summary>
    public static AsyncOperation loadingLevel;
    int StepLoading; // 0= idle 1=loading 2=wait
    /// <summary>
    /// Seconds since loading began; Update offers the Go button only after this exceeds 3.8, unless
    /// Config.NOADS is set.
    /// </summary>
    float countWait2Sec;
    /// <summary>
    /// Index 0 to 5 into the six-step dot animation of the Loading label, advanced by Update every
    /// time countLoadingLabel passes 0.2 seconds.
    /// </summary>
    int StepLoadingLabel;
    float countLoadingLabel;
    public GameObject my3DModel;
    AdmobController admobController;
    /// <summary>
    /// Set by onClickLoading so that Update calls showAdmob once, on the first frame of loading,
    /// and then clears it.
    /// </summary>
    private bool showAdmobNow;
    /// <summary>
    /// Worked out once in Start by setRateAndTabStar; it picks which yes/no variant the Quit screen
    /// shows.
    /// </summary>
    private bool showRate;
    public Material[] MatTransparent;
    public GameObject FPS;
    /// <summary>
    /// Set when the Pub or Quit screen opens; the next switch to Menu then refreshes banners once
    /// and clears it.
    /// </summary>
    private bool HaveToRefreshAdsBackscreen;

    void Awake()
    {
        // The FPS object is visible only in debug builds of Config.
        FPS.SetActive(Config.DEBUG);
        showAdmobNow = false;
        StepLoading = 0;

        //------------------------------------------ Stat
        KMtext.text = "Total Distance : " + Config.DistanceKM.ToString("F1") + " km";
        Speedtext.text = "Max Speed : " + (Config.MaxSpeed * Config.SpeedAdjust).ToString("F0") + " km/h";
        Startext.text = "Bonus <color=orange>$</color> found : " + PlayerPrefs.GetInt("findstars", 0) + " / 10";
        StarNbLabel.text = Utils.FormatSpaceNumber(Config.COINS);
        // Each 2000 rank points moves up one sprite: RANK 4500 gives floor(2.25) = 2, which loads
        // "rank/3"; any RANK below 2000 loads "rank/1".
        int nbRank = Mathf.FloorToInt(Config.RANK / 2000f);
        Rank.sprite = Resources.Load<Sprite>("rank/" + (nbRank + 1));

        //------------------------------------------ Option
        optLefthand.isOn = Config.leftHand;
        optSound.isOn = Config.muteAll;
        // Shader Patch
        foreach (Material m in MatTransparent)
        {
            // Reassigns the shader by name on every material in MatTransparent each time the menu
            // wakes.
            m.shader = Shader.Find("TalnoNia/DiffuseTransparentColouredCubemap (Mobile Optimized)");
        }
    }

    void Start () {
        admobController = null;
		// The Admob object is optional; admobController stays null without it, and hideAdmob,
		// showAdmob and OnApplicationPause all check for that.
		if (GameObject.Find ("Admob"))
		{
			admobController = (AdmobController)GameObject.Find("Admob").GetComponent (typeof(AdmobController));
		}
        if(!Config.muteAll)
        {
            // Unpauses the global listener unless the player muted everything.
            AudioListener.pause = false;
        }
        // Kept for the click sound that most menu buttons play; it is only assigned here, after
        // Awake has run.
        audioClic = GameObject.Find ("ClicButton").GetComponent<AudioSource>();

        // One-shot flag: it is cleared before loading starts, so a later return to this scene
        // shows the normal menu.
        if (Config.DirectStartGame)
        {
            Config.DirectStartGame = false;
            onClickLoading();
        }
        else
        {
            // Visu Ad
            GUITexture myGUITex = (GUITexture)IASi6.GetComponent(typeof(GUITexture));

            // The ad image scales with screen width at a 1 to 1.6 ratio; with WidthRatio 1 the
            // inset is 175 by 280 pixels.
            AdSizeI6 = 175f * Config.WidthRatio;
            myGUITex.pixelInset = new Rect(0, 0, AdSizeI6, AdSizeI6 * 1.6f);

            // Stat
            if (!Config.StatOnce)
            {
                // Setting the flag first means SendStat runs at most once while Config.StatOnce
                // stays true.
                Config.StatOnce = true;
                SendStat();
            }

            // Screen Menu
            SelectUi("Menu");
            //------------------------------------------ Rate/tab-star
            setRateAndTabStar();
        }
    }

    void OnApplicationFocus()
    {
        if (StepDraw == "Ads") // We have input a pub
        {
            // CancelInvoke drops the pending 1.5 second return scheduled by SelectUi("Ads"), and
            // any other Invoke on this component, so the menu is shown at once and not switched to
            // again later.
            CancelInvoke();
            SelectUiMenu();
        }
    }

    void OnEnable()
    {
        // resume sound if any
        this.GetComponent<AudioSource>().time = Config.AudioTime;
        // Config.AudioTime is saved by onClickLoading and onClickGarage before they stop the
        // music, so coming back continues the track from that point; nothing starts when music is
        // muted.
        if(!this.GetComponent<AudioSource>().isPlaying && !Config.muteMusic)
        {
            this.GetComponent<AudioSource>().Play();
        }
    }

    void OnApplicationPause(bool isPause)
    {
        if(!isPause)
        {
            // On resume a fully muted game pauses the listener again, so mute still holds after
            // the app returns to the foreground.
            if (Config.muteAll)
                AudioListener.pause = true;
        }
       
        if(isPause && admobController != null)
        {
            admobController.pauseAd();
        }
            
        if(!isPause && admobController != null)
        {
            admobController.resumeAd();
        }
    }

    public void okGetPubImage()
    {
    }

    void SelectUiMenu()
    {
        SelectUi("Menu");
    }

    /// <summary>
    /// Hides every panel, the ad image and the 3D model first, then shows only what the named
    /// screen needs; an unknown name leaves everything hidden and is still stored in StepDraw.
    /// </summary>
    void SelectUi(string ui)
    {
        uiMenu.SetActive(false);
        uiOption.SetActive(false);
        uiAbout.SetActive(false);
        uiPub.SetActive(false);
        uiLoading.SetActive(false);
        uiAds.SetActive(false);
        uiStoryMode.SetActive(false);

        IASi6.SetActive(false);
        my3DModel.SetActive(false);

        if (ui=="Menu")
        {
            uiMenu.SetActive(true);

            IASi6.SetActive(true);
            my3DModel.SetActive(true);
            background.sprite = background1;

            // Banners are refreshed only when coming back from Pub or Quit, not on every switch to
            // Menu.
            if (HaveToRefreshAdsBackscreen)
            {
                IAS_Manager.RefreshBanners(0, 1);
            }
            HaveToRefreshAdsBackscreen = false;
			GoogleAnalytics.Instance.LogScreen ("Main Menu");
        }
        else if (ui=="About")
        {
            uiAbout.SetActive(true);
            background.sprite = background2;
			GoogleAnalytics.Instance.LogScreen ("About");
        }
        else if (ui == "Option")
        {
            uiOption.SetActive(true);
            background.sprite = background2;
			GoogleAnalytics.Instance.LogScreen ("Option");
        }
        else if (ui == "StoryMode")
        {
            uiStoryMode.SetActive(true);
            background.sprite = background1;
        }
        else if (ui == "Ads")
        {
            uiAds.SetActive(true);
            background.sprite = background1;
            // The Ads screen returns to the menu by itself after 1.5 seconds unless
            // OnApplicationFocus gets there first.
            Invoke("SelectUiMenu", 1.5f);
        }
        else if (ui == "Pub")
        {
            HaveToRefreshAdsBackscreen = true;

            uiPub.SetActive(true);
            uiPubIas.SetActive(true);
            uiPubQuit.SetActive(false);
            background.sprite = background2;
        }
        else if (ui == "Quit")
        {
            HaveToRefreshAdsBackscreen = true;

            uiPub.SetActive(true);
            uiPubIas.SetActive(false);
            uiPubQuit.SetActive(true);
            // The Quit screen shows the variant with a rate button only when showRate is true.
            if (showRate)
            {
                uiPubQuitYN.SetActive(false);
                uiPubQuitYNR.SetActive(true);
            }
            else
            {
                uiPubQuitYN.SetActive(true);
                uiPubQuitYNR.SetActive(false);
            }
            background.sprite = background2;
			GoogleAnalytics.Instance.LogScreen ("Backscreen");
        }
        else if (ui=="Loading")
        {
            uiLoading.SetActive(true);
            background.sprite = background2;
        }
        else if (ui == "None")
        {
            background.sprite = background1;
        }
        // Stored last, after the panels change, so Update sees the new screen on its next Escape
        // check.
        StepDraw = ui;
    }

    void setRateAndTabStar()
    {
        int rank = Config.RANK;
        showRate = false;
        int yetrate = PlayerPrefs.GetInt("already_rate", 0);
        // The rate offer needs both conditions: never rated and RANK of at least 2000, which is
        // also the point where the rank sprite first moves past "rank/1".
        if (yetrate==0 && rank>=2000)
        {
            showRate = true;
        }
    }

    void SendStat()
    {
        int firstlaunch = PlayerPrefs.GetInt("firstlaunch", 0);
        // The firstlaunch key splits the first run from later ones, and the two cases send
        // different request types.
        if (firstlaunch == 0)
        {
            // FirstLaunch
            PlayerPrefs.SetInt("firstlaunch", 1);
            PlayerPrefs.Save();
            // The reminder notifications are scheduled only on the first launch.
            SetNotification();
            
            string url = "http://stats.example/heli/version.php?do=new&type=policecity";
            WWW www = new WWW(url);
            // The second argument only selects which debug message WaitForGetRequest logs on
            // success.
            StartCoroutine(WaitForGetRequest(www,0));
        }
        else
        {
            // ReLaunch
            string url = "http://stats.example/heli/version.php?do=visit&type=policecity";
            WWW www = new WWW(url);
            StartCoroutine(WaitForGetRequest(www,1));
        }
    }

    void SetNotification()
    {
        // Notification
        Notification notification = new Notification("New Police Car!", "A new fantastic car is available!");

        notification.SetLargeIcon(LargeIcon);

        // Show after 1 day
        NotificationManager.ShowNotification(456, notification, 86400000, -1);
        // Show after 7 day
        NotificationManager.ShowNotification(457, notification, 604800000, -1);
        // Show after 14 day
        NotificationManager.ShowNotification(458, notification, 1209600000, -1);
    }

    IEnumerator WaitForGetRequest(WWW www, int type)
    {
        // Waits until the request finishes before reading error or text.
        yield return www;

        // check for errors
        if (www.error == null)
        {
            if (Config.DEBUG)
            {
                if (type == 0) Debug.Log("Stat Ok : FirstLaunch");
                if (type == 1) Debug.Log("Stat Ok : ReLaunch");
            }

            if (www.text.Length>0)
            {
                // Get Version Ready
                string[] versionText = www.text.Split('\n');
                int pubprovider;
                // The provider is written to PlayerPrefs only when it parses and differs from the
                // current value.
                if (int.TryParse (versionText [0], out pubprovider) && pubprovider != Config.PubProvider)
                {
                    Config.PubProvider = pubprovider;
                    PlayerPrefs.SetInt("pubprovider", pubprovider);
                    PlayerPrefs.Save();
                }
                if (versionText.Length>=2)
                {
                    int pubhz;
                    // PubHz is accepted only from 1 to 4 and is kept in Config alone, not saved.
                    if (int.TryParse (versionText [1], out pubhz) && pubhz>0 && pubhz<5)
                    {
                        Config.PubHz = pubhz;
                    }
                }
            }
        }
        else
        {
            if (Config.DEBUG)
            {
                Debug.Log("Stat Error : " + www.error);
            }
        }
    }


    public void onClickFB()
    {
        GoogleAnalytics.Instance.LogEvent ("Facebook", "Facebook button", string.Empty, 0);
        Application.OpenURL("https://www.facebook.com/ExampleStudio");
    }

    public void onClickOption()
    {
        audioClic.Play();
        SelectUi("Option");

    }

    public void onClickAbout()
    {
        audioClic.Play();
        SelectUi("About");
    }

    public void onClickPub()
    {
        audioClic.Play();
        SelectUi("Pub");
    }


    public void onClickLoading()
    {
        IAS_Manager.RefreshBanners(0, 2);
		GoogleAnalytics.Instance.LogScreen("Loading");
        SelectUi("Loading");

        // StepLoading 1 starts the loading branch of Update, and the counters are reset so the
        // dots and the wait start from zero.
        showAdmobNow = true;
        StepLoading = 1;
        StepLoadingLabel = 0;
        countWait2Sec = 0f;
        countLoadingLabel = 0f;
        // The playback position is saved before stopping so OnEnable can resume the music later.
        if (this.GetComponent<AudioSource>().isPlaying)
        {
            Config.AudioTime = this.GetComponent<AudioSource>().time;
        }
        this.GetComponent<AudioSource>().Stop();
        BtGo.SetActive(false);
        BtLoading.SetActive(true);
        BtHome.SetActive(true);
        BtPleasewait.SetActive(false);
        loadingLevel = SceneManager.LoadSceneAsync("FreeFlight");
        // With activation held back, the load pauses near completion and the scene does not switch
        // until onClickPlay sets this to true.
        loadingLevel.allowSceneActivation = false;
        
    }

    public void onClickPlay()
    {
		GoogleAnalytics.Instance.LogScreen ("Ingame - FreeFlight");
        // Releasing the hold lets the loaded FreeFlight scene take over; the reference is dropped
        // right after.
        loadingLevel.allowSceneActivation = true;
        loadingLevel = null;
        hideAdmob();
        BtGo.SetActive(false);
        BtHome.SetActive(false);
        BtPleasewait.SetActive(true);
    }

    public void onClickStoryMode()
    {
        audioClic.Play();
        SelectUi("StoryMode");
    }

    public void onClickStoryLink()
    {
        GoogleAnalytics.Instance.LogEvent ("Download Drift Mode", "Get the Drift Mode", string.Empty, 0);
        Application.OpenURL("market://details?id=com.examplestudio.PoliceDriftCarDriving");
    }

    public void onClickPlayAbort()
    {
        // The pending load is released before Menu is loaded, so the static reference never keeps
        // a stalled operation.
        if (loadingLevel != null)
            loadingLevel.allowSceneActivation = true;
        loadingLevel = null;
        hideAdmob();
        SceneManager.LoadScene("Menu");
    }

    public void onClickGarage()
    {
        // Saves the music position the same way onClickLoading does before leaving for the Garage
        // scene.
        if (this.GetComponent<AudioSource>().isPlaying)
        {
            Config.AudioTime = this.GetComponent<AudioSource>().time;
        }
        this.GetComponent<AudioSource>().Stop();
        SelectUi("None");
        SceneManager.LoadScene("Garage");
    }

    public void onClickBack()
    {
        audioClic.Play();
        SelectUi("Menu");
    }

    public void onClickQuitYes()
    {
        Application.Quit();
    }

    public void onClickQuitNo()
    {
        audioClic.Play();
        SelectUi("Menu");
    }

    public void onClickQuitRate()
    {
        // Marking the game as rated keeps setRateAndTabStar from offering the rate button on later
        // visits.
        if (PlayerPrefs.GetInt("already_rate", 0) == 0)
        {
            PlayerPrefs.SetInt("already_rate", 1);
            PlayerPrefs.Save();
        }
        audioClic.Play();
			GoogleAnalytics.Instance.LogEvent ("Rate", "Rate the game", string.Empty, 0);
        Application.OpenURL("market://details?id=" + Config.BundleID);
    }

    public void onClickOptionSound()
    {
        Config.muteAll = optSound.isOn;
        // audioClic is only set in Start, and setting isOn in Awake can raise the toggle's
        // value-changed event earlier, so it can still be null here.
        if (audioClic != null)
        {
            audioClic.Play();
        }
        if (Config.muteAll)
        {
            // Stores the mute choice and pauses or unpauses every audio source through the global
            // listener at once.
            PlayerPrefs.SetInt("muteall", 1);
            AudioListener.pause = true;
        }
        else
        {
            PlayerPrefs.SetInt("muteall", 0);
            AudioListener.pause = false;
        }
    }

    public void onClickOptionLefthand()
    {
        Config.leftHand = optLefthand.isOn;
        if (audioClic != null)
        {
            audioClic.Play();
        }
        if (Config.leftHand)
        {
            PlayerPrefs.SetInt("lefthand", 1);
        }
        else
        {
            PlayerPrefs.SetInt("lefthand", 0);
        }
    }

    void Update()
    {
        // Escape on Menu or Ads opens the Quit screen, during loading it aborts back to Menu, and
        // on any other screen, Quit included, it returns to Menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (StepDraw == "Menu" || StepDraw =="Ads")
            {
                audioClic.Play();
                SelectUi("Quit");
            }
            else if (StepLoading != 0)
            {
                hideAdmob();
                onClickPlayAbort();
            }
            else
            {
                audioClic.Play();
                SelectUi("Menu");
            }
        }
        if (StepLoading == 1)
        {
            // showAdmobNow makes the ad request happen only once per loading screen, not every
            // frame.
            if (showAdmobNow)
            {
                showAdmob();
                showAdmobNow = false;
            }
            countWait2Sec += Time.deltaTime;
            countLoadingLabel += Time.deltaTime;
            // Every 0.2 seconds the label steps through none, one, two, three, two, then one dot
            // and wraps, so one full cycle takes a little over 1.2 seconds.
            if (countLoadingLabel > 0.2f)
            {
                countLoadingLabel = 0f;
                if (StepLoadingLabel == 0)
                {
                    Loading.text = "LOADING";
                }
                else if (StepLoadingLabel == 1)
                {
                    Loading.text = "LOADING.";
                }
                else if (StepLoadingLabel == 2)
                {
                    Loading.text = "LOADING..";
                }
                else if (StepLoadingLabel == 3)
                {
                    Loading.text = "LOADING...";
                }
                else if (StepLoadingLabel == 4)
                {
                    Loading.text = "LOADING..";
                }
                else if (StepLoadingLabel == 5)
                {
                    Loading.text = "LOADING.";
                }
                StepLoadingLabel++;
                if (StepLoadingLabel > 5)
                {
                    StepLoadingLabel = 0;
                }
            }
            // With Config.NOADS the minimum wait is skipped and Go can appear as soon as the scene
            // is loaded far enough.
            if (countWait2Sec > 3.8f || Config.NOADS)
            {
                if (loadingLevel != null)
                {
                    // While activation is held, Unity's progress stops at 0.9, so the 0.8 test is
                    // the point where the scene is ready; StepLoading 2 then ends this branch.
                    if (loadingLevel.progress > 0.8f)
                    {
                        StepLoading = 2;
                        BtGo.SetActive(true);
                        BtLoading.SetActive(false);
                        countWait2Sec = 0f;
                    }
                }
            }
        }
    }

	private void hideAdmob()
	{
		if (admobController != null)
		{
			admobController.hideAd();
		}
	}

	private void showAdmob()
	{
		// No ad is shown when there is no controller or when isAdMini returns true.
		if (admobController != null && !admobController.isAdMini()) {
            admobController.showAd();
		}
	}
}
