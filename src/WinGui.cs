/*
 * Runs the mission-win panel. showWin(true) plays a sound, and one second later ShowWinDialog adds
 * the mission's EarnCoin to both rank and coins, saves them, fills the rank images and texts,
 * schedules the animations with Invoke and may unlock one achievement; Update then counts the coin
 * text up. showWin(false) cancels pending invokes, hides the panel, shows a pending achievement
 * and may show an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinGui : MonoBehaviour
{
	public AudioSource audioWin;

	public AudioSource audioStar;

	public AudioSource audioCoins;

	public AudioSource audioRankUpEffect;

	public Text txtType;

	public Text txtEarn;

	public Text txtNextRank;

	public Text totalCoins;

	public GameObject animSameRank;

	public GameObject animNewRank;

	public GameObject animNewRankEffect;

	public GameObject goNextRank;

	public GameObject goCongrats;

	public Image imgYourRank;

	public Image imgNewRank;

	public Image imgPreviousRank;

	public Image imgNextRank;

	public GameObject IASi6;

	private GUITexture i6Ads;

	private int StepDrawCoins;

	private AdmobController admobController;

	private float lastCoins;

	private float lastCoinsCount;

	public GameObject AddCoinsObj;

	private bool HaveToShowAchievement;

	private bool dontShowInt;

	private void Start()
	{
		if (GameObject.Find("Admob"))
		{
			admobController = (AdmobController)GameObject.Find("Admob").GetComponent(typeof(AdmobController));
		}
		// The component stays disabled so the coin count-up in Update runs only after
		// showWin(true).
		enabled = false;
	}

	public void showWin(bool yes)
	{
		enabled = yes;
		StepDrawCoins = 0;
		animSameRank.SetActive(false);
		animNewRank.SetActive(false);
		animNewRankEffect.SetActive(false);
		goNextRank.SetActive(false);
		goCongrats.SetActive(false);
		if (yes)
		{
			audioWin.Play();
			Invoke("ShowWinDialog", 1f);
		}
		else
		{
			// Hiding within the first second cancels ShowWinDialog, so neither rank nor coins
			// change.
			CancelInvoke();
			IASi6.SetActive(false);
			if (HaveToShowAchievement)
			{
				GetComponentInParent<ManageDialog>().showAchievement();
			}
			GetComponentInParent<ManageDialog>().showWin(false);
			// A retry click sets dontShowInt, which skips the ad once and is then cleared.
			if (!dontShowInt)
			{
				ShowInt();
			}
			else
			{
				dontShowInt = false;
			}
		}
	}

	private void ShowWinDialog()
	{
		GetComponentInParent<ManageDialog>().showWin(true);
		int rank = Config.RANK;
		if (rank < 0)
		{
			rank = 0;
		}
		// With PALIER_RANK 1000, rank 2500 plus 700 earned gives 3200, moving from tier 2 to tier
		// 3, so isNewPalier is true.
		int previousPalier = Mathf.FloorToInt((float)rank / Config.myMissionManager.PALIER_RANK);
		int newRank = rank + Mathf.RoundToInt(Config.currentRMISSION.EarnCoin);
		// The clamp keeps newPalier at most NB_RANK - 1, so the Ranks index newPalier + 1 reaches
		// at most NB_RANK.
		newRank = Mathf.Clamp(newRank, 0, Config.myMissionManager.NB_RANK * Config.myMissionManager.PALIER_RANK - 1);
		int newPalier = Mathf.FloorToInt((float)newRank / Config.myMissionManager.PALIER_RANK);
		imgYourRank.sprite = Config.myMissionManager.Ranks[previousPalier + 1];
		bool isNewPalier = previousPalier != newPalier;
		Config.RANK = newRank;
		if (Config.DEBUG)
		{
			Debug.Log("Rank " + Config.RANK);
		}
		txtType.text = Config.currentRMISSION.Titre911;
		txtEarn.text = "+" + Utils.FormatSpaceNumber(Config.currentRMISSION.EarnCoin);
		imgNewRank.sprite = Config.myMissionManager.Ranks[newPalier + 1];
		if (newPalier + 1 < Config.myMissionManager.NB_RANK)
		{
			goNextRank.SetActive(true);
			imgPreviousRank.sprite = Config.myMissionManager.Ranks[newPalier + 1];
			imgNextRank.sprite = Config.myMissionManager.Ranks[newPalier + 2];
			// Shows the amount left to the next tier: (3 + 1) * 1000 - 3200 = 800, shown as $800.
			txtNextRank.text = "$" + ((newPalier + 1) * Config.myMissionManager.PALIER_RANK - Config.RANK).ToString("F0");
		}
		else
		{
			goCongrats.SetActive(true);
		}
		lastCoinsCount = 0f;
		// The old total is kept so Update can count from it to the new total.
		lastCoins = Config.COINS;
		Config.COINS += Mathf.RoundToInt(Config.currentRMISSION.EarnCoin);
		Config.myPoliceDrift.myMissionUI.RefreshTotalCoin();
		PlayerPrefs.SetInt("rank", Config.RANK);
		PlayerPrefs.SetInt("coins", Config.COINS);
		PlayerPrefs.Save();
		if (isNewPalier)
		{
			// On a tier change the old rank is shown static, then the new rank appears at 0.5 s,
			// its effect at 1 s and the coins at 1.5 s.
			animSameRank.GetComponent<Animator>().enabled = false;
			animSameRank.SetActive(true);
			Invoke("ShowNewRank", 0.5f);
			Invoke("ShowNewRankEffect", 1f);
			Invoke("ShowAddCoins", 1.5f);
		}
		else
		{
			Invoke("ShowRank", 0.5f);
			Invoke("ShowAddCoins", 1.5f);
		}
		// Reset on every win; showWin(false) reads this flag to open the achievement dialog.
		HaveToShowAchievement = false;
		int achiev1 = PlayerPrefs.GetInt("achiev1", 0);
		int achiev2 = PlayerPrefs.GetInt("achiev2", 0);
		int achiev3 = PlayerPrefs.GetInt("achiev3", 0);
		int achiev4 = PlayerPrefs.GetInt("achiev4", 0);
		int achiev5 = PlayerPrefs.GetInt("achiev5", 0);
		// The else-if chain unlocks at most one achievement per win: with 5000 coins and none
		// unlocked, only achiev1 is set.
		if (Config.COINS >= 1500 && achiev1 == 0)
		{
			PlayerPrefs.SetInt("achiev1", 1);
			HaveToShowAchievement = true;
		}
		else if (Config.COINS >= 4000 && achiev2 == 0)
		{
			PlayerPrefs.SetInt("achiev2", 1);
			HaveToShowAchievement = true;
		}
		else if (Config.COINS >= 7000 && achiev3 == 0)
		{
			PlayerPrefs.SetInt("achiev3", 1);
			HaveToShowAchievement = true;
		}
		else if (Config.COINS >= 8500 && achiev4 == 0)
		{
			PlayerPrefs.SetInt("achiev4", 1);
			HaveToShowAchievement = true;
		}
		else if (Config.COINS >= 10000 && achiev5 == 0)
		{
			PlayerPrefs.SetInt("achiev5", 1);
			HaveToShowAchievement = true;
		}
		i6Ads = (GUITexture)IASi6.GetComponent(typeof(GUITexture));
		float tailleXY = 250f * Config.WidthRatio;
		i6Ads.pixelInset = new Rect(10f * Config.WidthRatio, Config.WidthRatio * 22f, tailleXY, tailleXY);
		GoogleAnalytics.Instance.LogEvent("Mission Completed", Config.currentRMISSION.Type.ToString(), string.Empty, 0);
		IASi6.SetActive(true);
	}

	private void ShowAddCoins()
	{
		audioCoins.Play();
		StepDrawCoins = 1;
		// Three coin objects are spawned, at 0, 0.3 and 0.7 s.
		Invoke("LaunchCoinAnim", 0f);
		Invoke("LaunchCoinAnim", 0.3f);
		Invoke("LaunchCoinAnim", 0.7f);
	}

	private void LaunchCoinAnim()
	{
		Object.Instantiate(AddCoinsObj);
	}

	private void ShowRank()
	{
		audioStar.Play();
		animSameRank.GetComponent<Animator>().enabled = true;
		animSameRank.SetActive(true);
	}

	private void ShowNewRank()
	{
		audioStar.Play();
		animNewRank.SetActive(true);
	}

	private void ShowNewRankEffect()
	{
		audioRankUpEffect.Play();
		animNewRankEffect.SetActive(true);
	}

	public void Update()
	{
		if (StepDrawCoins == 1 && lastCoins < Config.COINS)
		{
			// At 0.55 per second the lerp reaches 1 after about 1.8 s; the text then snaps to the
			// exact total and the counting stops.
			lastCoinsCount += Time.deltaTime * 0.55f;
			float shownCoins = Mathf.Lerp(lastCoins, Config.COINS, lastCoinsCount);
			if (lastCoinsCount >= 1f)
			{
				shownCoins = Config.COINS;
				StepDrawCoins = 0;
			}
			totalCoins.text = Utils.FormatSpaceNumber(Mathf.RoundToInt(shownCoins));
		}
	}

	private void ShowInt()
	{
		if (admobController == null)
		{
			return;
		}
		// An ad is tried when the counter is a multiple of PubHz; with PubHz 3, that means counts
		// 0, 3, 6 and so on.
		if (Config.nbMissionJouer % Config.PubHz == 0)
		{
			if (admobController.isInterstitielLoaded())
			{
				admobController.showInterstitial();
				Config.nbMissionJouer++;
				if (!Config.NOADS)
				{
					Object.Instantiate(Resources.Load("LoadingAds"));
				}
			}
			else
			{
				// The counter is not advanced here, so the next win tries again at the same count.
				admobController.loadInterstitial();
			}
		}
		else
		{
			// Between ad turns, an interstitial is loaded if none is ready.
			if (!admobController.isInterstitielLoaded())
			{
				admobController.loadInterstitial();
			}
			Config.nbMissionJouer++;
		}
	}

	public void OnClickRetryMission()
	{
		dontShowInt = true;
		Config.myMissionManager.onClickRetryMission();
	}
}
