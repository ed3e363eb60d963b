// The Menu scene's jobs M1-M9 through StartUp, Menu46 and CarMenu as the scene joins them.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	// A launch of the game on the settings saved so far.
	static Menu46 Launch(string platform = "desktop", bool debug = false)
	{
		Harness.Restart(platform);
		Config.DEBUG = debug;
		Harness.Load("Menu");
		return Harness.Find<Menu46>();
	}

	static Menu46 Relaunch(string platform, params object[] saved)
	{
		// saved holds name/value pairs. A float goes to SetFloat; anything else is cast to int, so
		// a bool or string value would throw. With no pairs it is a plain relaunch.
		for (int i = 0; i < saved.Length; i += 2)
			if (saved[i + 1] is float) PlayerPrefs.SetFloat((string)saved[i], (float)saved[i + 1]); else PlayerPrefs.SetInt((string)saved[i], (int)saved[i + 1]);
		// The running game is quit before the launch, so the new menu starts on the values just
		// written.
		Engine.Quit();
		return Launch(platform);
	}

	/// <summary>
	/// Points the settings folder at a new, empty directory for a first launch. Harness.Start does
	/// the same, but also loads a scene.
	/// </summary>
	static void Fresh() { Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "policecar-tests", Guid.NewGuid().ToString("N"))); }

	// The button of that name on the screen shown, pressed.
	static void Click(string name) { GameObject.Find(name).GetComponent<Button>().onClick.Invoke(); }

	/// <summary>
	/// Press adds a frame so that the page the button opens is live. Click alone is used where the
	/// state before the next frame is checked.
	/// </summary>
	static void Press(string name) { Click(name); Engine.Frame(); }

	static void Escape() { Engine.PressKey("Escape"); Engine.Frame(); }

	/// <summary>
	/// Method names of the Android calls recorded since the last Clear, in call order.
	/// </summary>
	static string[] Calls() { return Engine.AndroidCalls.Select(c => c.Method).ToArray(); }

	/// <summary>
	/// Counts root objects only, so a helper that kept itself across scene loads would count 2
	/// after a second load if it were duplicated.
	/// </summary>
	static int Count(string root) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.parent == null && t.name == root); }

	// Plays frames in real time until the stat request has answered.
	static string StatAnswer()
	{
		// Uses real time, not game time, because the answer comes over the network. Frames are
		// played with 20 ms sleeps for up to 20 s; null means no answer came.
		for (var end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(20))
		{
			Engine.Frame();
			// TakeLog empties the log, so lines read here are not seen again.
			var line = Engine.TakeLog().FirstOrDefault(l => l.StartsWith("Stat "));
			if (line != null) return line;
		}
		return null;
	}

	[Fact]
	public void M1_StartUpSizesTheScreenLoadsSettingsAndSpawnsTheHelpersOnce()
	{
		Harness.Start("Menu");
		Engine.AndroidCalls.Clear();
		// Launched as android on these saved settings. lefthand 0 and checklowfps 2 both read back
		// as false, and the others as saved.
		Relaunch("android", "coins", 500, "car", 3, "pad", 2, "lefthand", 0, "checklowfps", 2);

		Assert.True(Config.MiniTablette && !Config.Tablette && !Config.Mini);
		Assert.Equal(1.6f, Config.WidthRatio, 3);
		Assert.Equal(450f, Config.FictifHeight, 3);
		Assert.Equal(1.6f, Config.HeightRatio, 3);
		Assert.Equal(new object[] { 500, 3, 2, false, false }, new object[] { Config.COINS, Config.CAR, Config.PadMode, Config.leftHand, Config.checkLowFps });
		Assert.Equal("MainGui", Config.guiskin.name);
		// A second load of the menu must not duplicate any helper. Single with a value checks that
		// exactly one recorded call is loadInterstitial across both loads.
		Harness.Load("Menu");
		foreach (var helper in new[] { "ClicButton", "GoogleAnalytics", "IASController", "Admob" }) Assert.Equal(1, Count(helper));
		Assert.Single(Calls(), "loadInterstitial");
	}

	[Fact]
	public void M2_MenuShowsSavedProgressAndTheCarWearsSavedTireSmokeAndPaint()
	{
		Harness.Start("Menu");
		// An 8x8 picture named car2.jpg in the settings folder becomes the body texture of car 2.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "car2.jpg"), new Texture2D(8, 8).EncodeToPNG());
		var m = Relaunch("desktop", "distancekm", 12.34f, "maxspeed", 50f, "findstars", 3, "coins", 12345, "rank", 4500,
			"car", 2, "tire", 3, "smokecolor-r", 1f, "smokecolor-g", 0f, "smokecolor-b", 0f, "renderer", 2);

		// 12.34 km is shown with one decimal, maxspeed 50 in metres a second times 3.6 is 180
		// km/h, and 12345 coins are shown with a space.
		Assert.Equal("Total Distance : 12.3 km", m.KMtext.text);
		Assert.Equal("Max Speed : 180 km/h", m.Speedtext.text);
		Assert.EndsWith("found : 3 / 10", m.Startext.text);
		Assert.Equal("12 345", m.StarNbLabel.text);
		Assert.Equal("rank/3", m.Rank.sprite.name);
		var stand = Harness.Find<CarMenu>();
		var car = stand.transform.Find("Player").GetComponent<CarInfo>();
		Assert.Equal("car2", car.ID);
		foreach (var w in car.wheels)
		{
			Assert.StartsWith("Tire3", w.GetChild(0).name);
			// Wheels on the positive x side get a mirrored tire with scale x of -1.
			Assert.Equal(w.localPosition.x > 0 ? -1f : 1f, w.GetChild(0).localScale.x);
		}
		// The saved smoke colour 1,0,0 is red, and the smoke is emitting.
		Assert.All(stand.SmokeParticles, p => Assert.True(p.main.startColor.colorMin == Color.red && p.emission.enabled));
		var body = car.BodyRenderer.materials[car.matIndex];
		Assert.Equal(8, body.mainTexture.width);
		Assert.Equal("cuberenderer2", body.GetTexture("_Cube").name);
	}

	[Fact]
	public void M3_OptionsMuteAllAndLeftHandAreSaved()
	{
		Harness.Start("Menu");
		var m = Harness.Find<Menu46>();
		Press("BtOption");
		Assert.True(m.uiOption.activeSelf);
		// Setting isOn fires the toggles' handlers; the frame after lets the mute reach the
		// listener.
		m.optSound.isOn = true;
		m.optLefthand.isOn = false;
		Engine.Frame();
		Assert.True(Config.muteAll && AudioListener.pause && !Config.leftHand);

		// Cleared by hand so that, after the relaunch, a paused listener can only come from the
		// saved mute.
		AudioListener.pause = false;
		m = Relaunch("desktop");
		Assert.True(m.optSound.isOn && AudioListener.pause);
		Assert.False(m.optLefthand.isOn || Config.leftHand);
	}

	[Fact]
	public void M4_AboutStoryModeFacebookAndBack()
	{
		Harness.Start("Menu");
		var m = Harness.Find<Menu46>();
		Engine.OpenedUrls.Clear();
		Press("BtAbout");
		Assert.True(m.uiAbout.activeSelf && !m.uiMenu.activeSelf);
		Assert.Equal("menu_background2", m.background.sprite.name);
		Press("BtBack");
		Assert.True(m.uiMenu.activeSelf && !m.uiAbout.activeSelf);
		Press("BtStoryMode");
		Press("BtGetIt");
		Press("BtBack");
		Press("BtFacebook");
		Assert.Equal(new[] { "market://details?id=com.examplestudio.PoliceDriftCarDriving", "https://www.facebook.com/ExampleStudio" }, Engine.OpenedUrls);
	}

	[Fact]
	public void EscapeOpensQuitFromTheMenuAbortsLoadingAndElseGoesBack()
	{
		Harness.Start("Menu");
		var m = Harness.Find<Menu46>();
		Escape();
		Assert.True(m.uiPubQuit.activeInHierarchy && !m.uiMenu.activeSelf);
		// The null entry comes first and closes the quit dialog opened above. Each page then
		// returns to the menu on Escape.
		foreach (var page in new[] { null, "BtOption", "BtAbout", "BtStoryMode", "BtMoreGames" })
		{
			if (page != null) Press(page);
			Escape();
			Assert.True(m.uiMenu.activeSelf && !m.uiPub.activeSelf && !m.uiOption.activeSelf && !m.uiAbout.activeSelf && !m.uiStoryMode.activeSelf);
		}
		// Escape during loading aborts it and loads the Menu scene afresh, so a different Menu46
		// shows the main page.
		Press("BtPlay");
		Escape();
		Engine.Frame();
		Assert.Equal("Menu", Engine.SceneName);
		Assert.True(Harness.Find<Menu46>() != m && Harness.Find<Menu46>().uiMenu.activeSelf);
	}

	[Fact]
	public void M5_QuitDialogYesQuitsNoReturns()
	{
		Harness.Start("Menu");
		var m = Harness.Find<Menu46>();
		Escape();
		Press("BtNo");
		Assert.True(m.uiMenu.activeSelf && !m.uiPub.activeSelf);
		// Cleared so that only the Yes press below can set it.
		Engine.QuitRequested = false;
		Escape();
		Press("BtYes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void RateIsOfferedFromRank2000UntilRated()
	{
		Harness.Start("Menu");
		Engine.OpenedUrls.Clear();
		// Rank 1999 gets the plain Yes/No dialog; rank 2000 gets the one with Rate.
		var m = Relaunch("desktop", "rank", 1999);
		Escape();
		Assert.True(m.uiPubQuitYN.activeSelf && !m.uiPubQuitYNR.activeSelf);
		m = Relaunch("desktop", "rank", 2000);
		Escape();
		Assert.True(m.uiPubQuitYNR.activeSelf && !m.uiPubQuitYN.activeSelf);
		Press("BtRate");
		// Rating is saved, and Single checks that exactly one URL was opened. After that, even
		// rank 5000 gets the plain dialog.
		Assert.Equal(1, PlayerPrefs.GetInt("already_rate"));
		Assert.Equal("market://details?id=" + Config.BundleID, Engine.OpenedUrls.Single());
		m = Relaunch("desktop", "rank", 5000);
		Escape();
		Assert.True(m.uiPubQuitYN.activeSelf && !m.uiPubQuitYNR.activeSelf);
	}

	[Fact]
	public void M6_PlayLoadsTheCityBehindTheLoadingScreenAndGoOpensIt()
	{
		Harness.Start("Menu", "android");
		var m = Harness.Find<Menu46>();
		Engine.AndroidCalls.Clear();
		Press("BtPlay");
		// On android with ads, the loading page starts without Go and asks for an ad.
		Assert.True(m.uiLoading.activeSelf && m.BtLoading.activeSelf && !m.BtGo.activeSelf);
		Assert.Contains("showAd", Calls());
		// Over 90 frames the label takes only these four texts, compared after sorting by length.
		var labels = Enumerable.Range(0, 90).Select(i => { Engine.Frame(); return m.Loading.text; }).Distinct();
		Assert.Equal(new[] { "LOADING", "LOADING.", "LOADING..", "LOADING..." }, labels.OrderBy(l => l.Length));
		// Go is still hidden 2 s in and shows 0.4 s later; the scene stays Menu until Go is used.
		Harness.Seconds(2f);
		Assert.False(m.BtGo.activeSelf);
		Harness.Seconds(0.4f);
		Assert.True(m.BtGo.activeSelf && !m.BtLoading.activeSelf);
		Assert.Equal("Menu", Engine.SceneName);
		// Click without a frame: Please wait shows at once, and the city loads on the next frame.
		Click("BtGo");
		Assert.True(m.BtPleasewait.activeSelf && !m.BtGo.activeSelf && !m.BtHome.activeSelf);
		Engine.Frame();
		Assert.Equal("FreeFlight", Engine.SceneName);
	}

	[Fact]
	public void NoAdsShowsGoAtOnceAndHomeAbortsToTheMenu()
	{
		Harness.Start("Menu");
		Engine.AndroidCalls.Clear();
		// With noads saved, Go shows within two frames and no ad is asked for.
		var m = Relaunch("android", "noads", 1);
		Press("BtPlay");
		Engine.Frames(2);
		Assert.True(m.BtGo.activeSelf);
		Assert.DoesNotContain("showAd", Calls());
		// Home goes back to the menu scene with the main page showing.
		Press("BtHome");
		Assert.Equal("Menu", Engine.SceneName);
		Assert.True(Harness.Find<Menu46>().uiMenu.activeSelf);
	}

	[Fact]
	public void M7_GarageButtonOpensTheGarageRememberingTheMusic()
	{
		Harness.Start("Menu");
		var music = Harness.Find<Menu46>().GetComponent<AudioSource>();
		Harness.Seconds(2f);
		Click("BtGarage");
		// The music's time at the press, about 2 s, is kept in Config.AudioTime to one decimal.
		// The music stops before the scene changes on the next frame.
		Assert.Equal(2f, Config.AudioTime, 1);
		Assert.False(music.isPlaying);
		Engine.Frame();
		Assert.Equal("Garage", Engine.SceneName);
	}

	[Fact]
	public void M8_FirstLaunchReportsNewAndSchedulesRemindersThenRelaunchReportsVisit()
	{
		using (var server = new StatServer(0, 2, 4))
		{
			// http_proxy sends the game's stat request to the local server. It is cleared in
			// finally so that later tests reach no server.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
			try
			{
				// An empty settings folder makes this launch count as the first.
				Fresh();
				NotificationManager.Recorded.Clear();
				Launch(debug: true);
				Assert.Equal("Stat Ok : FirstLaunch", StatAnswer());
				Assert.Equal(new[] { 2, 2, 4 }, new[] { Config.PubProvider, PlayerPrefs.GetInt("pubprovider"), Config.PubHz });
				// Three reminders: 86400000 ms is 24 * 3600 * 1000, one day, followed by 7 and 14
				// days.
				Assert.Equal(new long[] { 86400000, 604800000, 1209600000 }, NotificationManager.Recorded.Select(n => n.DelayMs));
				Assert.Contains("do=new", server.Requests.Single());

				NotificationManager.Recorded.Clear();
				// Changed between the launches, so the PubHz read by the second launch comes from
				// the second answer.
				server.Frequency = 1;
				Launch(debug: true);
				Assert.Equal("Stat Ok : ReLaunch", StatAnswer());
				Assert.Contains("do=visit", server.Requests[1]);
				// A relaunch reports a visit and schedules no reminders.
				Assert.Empty(NotificationManager.Recorded);
				Assert.Equal(new[] { 2, 1 }, new[] { Config.PubProvider, Config.PubHz });
			}
			finally { Environment.SetEnvironmentVariable("http_proxy", null); }
		}
	}

	[Fact]
	public void WithNoStatServerTheSavedAdProviderStays()
	{
		// Port 0 takes a free port. The listener is stopped at once, so the proxy points at a
		// closed port and the request fails.
		var closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		closed.Stop();
		try
		{
			Fresh();
			PlayerPrefs.SetInt("pubprovider", 1);
			PlayerPrefs.Save();
			Launch(debug: true);
			Assert.StartsWith("Stat Error", StatAnswer());
			// The failed request leaves the saved provider 1 in place.
			Assert.Equal(new[] { 1, 1, 3 }, new[] { Config.PubProvider, PlayerPrefs.GetInt("pubprovider"), Config.PubHz });
		}
		finally { Environment.SetEnvironmentVariable("http_proxy", null); }
	}

	[Fact]
	public void M9_AppPauseAndResumePauseAndResumeTheBannerAndKeepTheMute()
	{
		Harness.Start("Menu");
		Relaunch("android", "muteall", 1);
		Engine.AndroidCalls.Clear();
		// Pause and resume each send one call to the ad banner.
		Engine.Pause(true);
		Assert.Equal(new[] { "pauseAd" }, Calls());
		// Cleared between the two calls, so a mute seen after resume comes from the saved muteall.
		AudioListener.pause = false;
		Engine.Pause(false);
		Assert.Equal(new[] { "pauseAd", "resumeAd" }, Calls());
		Assert.True(AudioListener.pause);
	}
}
