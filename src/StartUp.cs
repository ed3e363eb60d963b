/*
 * Sets up the game when a scene loads. A one-time block, guarded by Config.isInitailzed, fixes the
 * frame rate and quality, classifies the screen, derives UI scale ratios and loads saved settings
 * into Config. Every load then spawns missing helper prefabs, picks the car's driving behaviour
 * and can spawn the player's car at its last saved position. It finally reads the low frame rate
 * flag.
 */
using UnityEngine;

public class StartUp : MonoBehaviour
{
	public bool initCAR;

	public int forceModeNormalDrift;

	public bool FromInGame = true;

	private void Awake()
	{
		// Config.isInitailzed stays set after the first pass, so a later scene load skips
		// everything down to the helper prefabs.
		if (!Config.isInitailzed)
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			QualitySettings.SetQualityLevel(1, applyExpensiveChanges: true);
			Application.targetFrameRate = 45;
			int maxSide = Mathf.Max(Screen.width, Screen.height);
			int minSide = Mathf.Min(Screen.width, Screen.height);
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				Config.screenDPI = 149f;
			}
			else
			{
				Config.screenDPI = Screen.dpi;
			}
			// Screens of 1280 pixels or more are sized by their long side in inches; 1920 pixels
			// at 320 dpi is 6 inches, a Tablette, and 1280 at 300 is about 4.3, a MiniTablette.
			// Large screens reporting 0 dpi and screens from 700 to 1279 pixels set no flag.
			if (maxSide >= 1280 && Config.screenDPI != 0f)
			{
				float widthInches = maxSide / Config.screenDPI;
				if (widthInches > 5.5f)
				{
					Config.Tablette = true;
				}
				else if (widthInches >= 4f)
				{
					Config.MiniTablette = true;
				}
			}
			else if (maxSide < 700)
			{
				Config.Mini = true;
			}
			if (Config.DEBUG)
			{
				Utils.Log("Mini : " + Config.Mini + " - Tablette : " + Config.Tablette + " - MiniTablette : " + Config.MiniTablette + " - DPI : " + Screen.dpi + "(" + Screen.width + ")");
			}
			float aspectRatio = (float)maxSide / minSide;
			// WidthRealRatio uses FictifWidth before the aspect step below can change it.
			Config.WidthRealRatio = maxSide / Config.FictifWidth;
			// Wide screens keep the virtual height and stretch the virtual width; 2340 x 1080 has
			// ratio about 2.17, so FictifWidth becomes FictifHeight * 2340 / 1080. Other screens
			// keep the width and adjust the height.
			if (aspectRatio > 1.82f)
			{
				Config.FictifWidth = Config.FictifHeight * maxSide / minSide;
			}
			else
			{
				Config.FictifHeight = Config.FictifWidth * minSide / maxSide;
			}
			Config.WidthRatio = maxSide / Config.FictifWidth;
			Config.HeightRatio = minSide / Config.FictifHeight;
			Config.HeightRealRatio = minSide / 480f;
			Config.nbMissionFinished = PlayerPrefs.GetInt("missionfinished", 0);
			Config.COINS = PlayerPrefs.GetInt("coins", 0);
			Config.RANK = PlayerPrefs.GetInt("rank", -1);
			Config.CAR = PlayerPrefs.GetInt("car", 1);
			float r = PlayerPrefs.GetFloat("smokecolor-r", 1f);
			float g = PlayerPrefs.GetFloat("smokecolor-g", 1f);
			float b = PlayerPrefs.GetFloat("smokecolor-b", 1f);
			Config.COLORSMOKE = new Color(r, g, b);
			Config.TIRE = PlayerPrefs.GetInt("tire", 0);
			Config.RENDERER = PlayerPrefs.GetInt("renderer", 0);
			Config.MaxSpeed = PlayerPrefs.GetFloat("maxspeed", 0f);
			Config.DistanceKM = PlayerPrefs.GetFloat("distancekm", 0f);
			// Any nonzero saved value means left hand, and the default is 1.
			int leftHand = PlayerPrefs.GetInt("lefthand", 1);
			if (leftHand == 0)
			{
				Config.leftHand = false;
			}
			else
			{
				Config.leftHand = true;
			}
			// Only exactly 1 turns NOADS on.
			int noAds = PlayerPrefs.GetInt("noads", 0);
			if (noAds == 1)
			{
				Config.NOADS = true;
			}
			else
			{
				Config.NOADS = false;
			}
			Config.PadMode = PlayerPrefs.GetInt("pad", 1);
			Config.Quality = PlayerPrefs.GetInt("quality", 0);
			// Muting everything also pauses the AudioListener so no sound plays.
			int muteAll = PlayerPrefs.GetInt("muteall", 0);
			if (muteAll == 0)
			{
				Config.muteAll = false;
				AudioListener.pause = false;
			}
			else
			{
				Config.muteAll = true;
				AudioListener.pause = true;
			}
			int muteMusic = PlayerPrefs.GetInt("mutemusic", 0);
			if (muteMusic == 0)
			{
				Config.muteMusic = false;
			}
			else
			{
				Config.muteMusic = true;
			}
			LoadPub();
			Config.guiskin = (GUISkin)Resources.Load("MainGui");
			Config.AllControl = GameObject.Find("AllControl");
			CosSinFast.InitTab();
			Config.isInitailzed = true;
		}
		// Each helper is spawned only if no object by that name exists, and renamed because
		// Instantiate adds a clone suffix that would defeat the lookup on later loads.
		if (!GameObject.Find("ClicButton"))
		{
			GameObject clicButton = Object.Instantiate(Resources.Load("ClicButton")) as GameObject;
			clicButton.name = "ClicButton";
			Object.DontDestroyOnLoad(clicButton);
		}
		if (!GameObject.Find("GoogleAnalytics"))
		{
			GameObject analytics = Object.Instantiate(Resources.Load("GoogleAnalytics")) as GameObject;
			analytics.name = "GoogleAnalytics";
		}
		if (!GameObject.Find("IASController"))
		{
			GameObject iasController = Object.Instantiate(Resources.Load("IASController")) as GameObject;
			iasController.name = "IASController";
			Object.DontDestroyOnLoad(iasController);
		}
		if (!GameObject.Find("Admob"))
		{
			GameObject admob = Object.Instantiate(Resources.Load("Admob")) as GameObject;
			admob.name = "Admob";
			Object.DontDestroyOnLoad(admob);
			// The interstitial is requested only when the ad object is first created.
			AdmobController admobController = (AdmobController)admob.GetComponent(typeof(AdmobController));
			admobController.loadInterstitial();
		}
		if (FromInGame)
		{
			// A value of 2 forces drift; any other value keeps the current Config.MODE_DRIFT, and
			// the second branch always runs when the first does not, so 1 does not override an
			// existing drift setting.
			if (forceModeNormalDrift == 2 || Config.MODE_DRIFT)
			{
				Config.MODE_DRIFT = true;
				RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;
			}
			else if (forceModeNormalDrift == 1 || !Config.MODE_DRIFT)
			{
				Config.MODE_DRIFT = false;
				RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Custom;
			}
			if (initCAR)
			{
				// These are the keys UIActive saves; the fixed coordinates are used before any
				// position was ever saved.
				Vector3 position = new Vector3(PlayerPrefs.GetFloat("lastposX", -319f), PlayerPrefs.GetFloat("lastposY", 41f), PlayerPrefs.GetFloat("lastposZ", -985f));
				// The car prefab is loaded by number from Resources under car, so a Config.CAR
				// without a matching prefab yields no car.
				GameObject player = Object.Instantiate(Resources.Load("car/Car" + Config.CAR), position, Quaternion.identity) as GameObject;
				player.name = "Player";
			}
		}
		int lowFpsCount = PlayerPrefs.GetInt("checklowfps", 0);
		// The check stays on until the saved count exceeds 1.
		if (lowFpsCount > 1)
		{
			Config.checkLowFps = false;
		}
		else
		{
			Config.checkLowFps = true;
		}
	}

	private void LoadPub()
	{
		Config.PubProvider = PlayerPrefs.GetInt("pubprovider", 0);
	}
}
