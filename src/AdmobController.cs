/*
 * Wraps an Android Java ad object behind methods the game can call. Awake creates the Java object
 * and sets up the banner and interstitial from the public ID fields, and each later method
 * forwards one call to it. Every Java call sits behind an Android platform check, so on other
 * platforms the methods only log, and only when Config.DEBUG is set. The show, reload, resume,
 * load and interstitial methods return early when Config.NOADS is set, while kill, hide and pause
 * still run. Awake must run before any other method, because jo is only assigned there.
 */
using UnityEngine;
public class AdmobController : MonoBehaviour
{
	public string NameID="DRIVERCITYgp";
    public string BannerID = "YOUR_ADMOB_BANNER_ID";
    public string InterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
    public string TestDevice = "YOUR_TEST_DEVICE_ID";
    /// <summary>
    /// Java-side ad object; it is created only on Android in Awake and stays null elsewhere, which
    /// is why every use is inside a platform check.
    /// </summary>
    private AndroidJavaObject jo;
    
	private void Awake()
	{
		if (Application.platform == RuntimePlatform.Android) 
        { 
        	jo = new AndroidJavaObject("com.teldelin.admobgarnono.admobgarnono"); 
	        jo.Call("initBanner", NameID, TestDevice, BannerID);
	        jo.Call("initInterstitial", InterstitialID);
        }
        if(Config.DEBUG)
        {
        	Debug.Log("initAdmob : "+NameID);
        }
	}
	public void reloadAd()
    {
		if(Config.NOADS)
		{
			return;
		}
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("reloadAd");
        }
        if(Config.DEBUG)
        {
        	Debug.Log("reloadAdmob");
        }
    }
    public void killAd()
    {
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("killAd");
        }
        if(Config.DEBUG)
        {
        	Debug.Log("killAd");
        }
    }

	public void showAd()
    {
		if(Config.NOADS)
		{
			return;
		}
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("showAd");
        }
        if(Config.DEBUG)
        {
        	Debug.Log("showAdmob");
        }
    }
	public void hideAd()
    {
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("hideAd");
        	// Hiding the banner is followed by a reload, so reloadAd's NOADS check applies here as
        	// well: with NOADS set, the banner is hidden but not reloaded.
        	this.reloadAd();
        }
        if(Config.DEBUG)
        {
        	Debug.Log("hideAdmob");
        }
    }
    public void pauseAd()
    {
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("pauseAd");
        }
        if(Config.DEBUG)
        {
        	Debug.Log("pauseAdmob");
        }
    }
	public void resumeAd()
    {
		if(Config.NOADS)
		{
			return;
		}
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("resumeAd");
        }
        if(Config.DEBUG)
        {
        	Debug.Log("resumeAdmob");
        }
    }
    public bool isInterstitielLoaded()
    {
    	bool loaded=false;
    	if (Application.platform==RuntimePlatform.Android)
        {
        	loaded=jo.Call<bool>("isInterstitialLoaded");
        }
        else
        {
        	// Off Android the interstitial is reported as loaded, so callers that wait on it still
        	// proceed in the editor.
        	loaded=true;
        }
    	if(Config.DEBUG)
        {
        	Debug.Log("isInterstitielLoaded - "+loaded);
        }
        return loaded;
    }
	public bool isAdMini()
    {
    	bool mini=false;
    	if (Application.platform==RuntimePlatform.Android)
        {
        	mini=jo.Call<bool>("isAdMini");
        }
    	if(Config.DEBUG)
        {
        	Debug.Log("isAdMini - "+mini);
        }
        return mini;
    }
    public void showInterstitial()
    {
		if(Config.NOADS)
		{
			return;
		}
		// The flag is set before the platform check, so it is raised on every platform whenever
		// NOADS is off.
		Config.PauseBecauseInterstitial=true;
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("showInterstitial");
        	// ReloadIntAdmob runs one second later through Invoke and requests the next
        	// interstitial through loadInterstitial.
        	this.Invoke("ReloadIntAdmob",1f);
        }
        if(Config.DEBUG)
        {
        	Debug.Log("showInterstitial");
        }
    }
	public void loadInterstitial()
    {
		if(Config.NOADS)
		{
			return;
		}
        if (Application.platform==RuntimePlatform.Android)
        {
        	jo.Call("loadInterstitial");
        }
        if(Config.DEBUG)
        {
        	Debug.Log("loadInterstitial");
        }
    }

	private void ReloadIntAdmob()
	{
    	this.loadInterstitial();
	}

}
