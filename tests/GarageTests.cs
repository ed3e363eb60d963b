// The Garage scene's jobs G1-G9, entered as a player does: the menu's Garage button.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GarageTests
{
	// Fresh game with these coins saved, then the menu's Garage button.
	static CamGarage Enter(int coins = 0)
	{
		Harness.Start("Menu");
		// Coins are written only for a positive count, and the game then restarts so the menu
		// loads them. With 0 there is no restart, and the fresh game's own coins stay.
		if (coins > 0)
		{
			PlayerPrefs.SetInt("coins", coins);
			PlayerPrefs.Save();
			Harness.Restart();
			Harness.Load("Menu");
		}
		return Reenter();
	}

	/// <summary>
	/// Clicks the menu's Garage button and runs two frames before looking up CamGarage. G8 and G9
	/// use it again after going back to the menu.
	/// </summary>
	static CamGarage Reenter()
	{
		Harness.Find<Menu46>().onClickGarage();
		Engine.Frames(2);
		return Harness.Find<CamGarage>();
	}

	/// <summary>
	/// Selects a garage view and waits a second, long enough for the camera flight that G7 checks
	/// to arrive.
	/// </summary>
	static void View(CamGarage g, int step)
	{
		g.SelectCustumView(step);
		Harness.Seconds(1f);
	}

	/// <summary>
	/// Runs one frame and searches the lines drawn in it for the message.
	/// </summary>
	static bool Toast(string msg)
	{
		Engine.Frame();
		return Engine.DrawnLastFrame().Any(l => l.Contains(msg));
	}

	static CarInfo Car(CamGarage g) { return g.allCars[g.currentCar].GetComponent<CarInfo>(); }

	/// <summary>
	/// The body texture is the one at matIndex among BodyRenderer's materials.
	/// </summary>
	static Texture2D Body(CarInfo c) { return (Texture2D)c.BodyRenderer.materials[c.matIndex].mainTexture; }

	// Pointer pressed at a screen point and dragged to another, on the painter's canvas.
	static void Drag(float x0, float y0, float x1, float y1)
	{
		Engine.SetMouse("down", x0, y0); Engine.Frame();
		Engine.SetMouse("drag", x1, y1); Engine.Frame();
		Engine.SetMouse("up", x1, y1); Engine.Frame();
	}

	// The pixel under a screen point of the car, on the painter's canvas or on another texture of the body.
	static Color Canvas(TexturePainter p, float x, float y, Texture2D t = null)
	{
		Rect a = p.CarScreenArea;
		t = t ?? p.canvasTexture;
		return t.GetPixel((int)((x / Screen.width - a.x) / a.width * t.width), (int)((y / Screen.height - a.y) / a.height * t.height));
	}

	/// <summary>
	/// The first car is owned, so PLAY shows, and car stays 1 throughout browsing. Car2 has a coin
	/// lock at 2 000 and moves the page dot to the second point. Two more steps reach a day-locked
	/// car whose countdown starts at 71h 59m and changes within two seconds.
	/// </summary>
	[Fact]
	public void G1_BrowseCars_FreeCoinLockedAndDayLocked()
	{
		var g = Enter();
		Assert.True(g.btPLAY.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("car", 0));
		Assert.Equal(Car(g).Acc100, g.progressAcc.Value);

		g.NextCar();
		Harness.Seconds(0.3f);
		Assert.Equal("Car2(Clone)", g.allCars[g.currentCar].name);
		Assert.True(g.btUNLOCK.activeSelf && g.gameobjectLock.activeSelf && !g.btPLAY.activeSelf);
		Assert.Equal("2 000", g.txtStarU.text);
		Assert.Same(g.pointOn, g.allPoints[1].sprite);
		Assert.Same(g.pointOff, g.allPoints[0].sprite);
		Assert.Equal(1, PlayerPrefs.GetInt("car", 0));

		g.NextCar(); Harness.Seconds(0.3f);
		g.NextCar(); Harness.Seconds(0.3f);
		Assert.True(Car(g).TimeToUnlock);
		Assert.True(g.gameobjectLockTime.activeSelf && !g.btPLAY.activeSelf && !g.btUNLOCK.activeSelf);
		string left = g.txtTimeUnlock.text;
		Assert.StartsWith("71h 59m", left);
		Harness.Seconds(2f);
		Assert.NotEqual(left, g.txtTimeUnlock.text);
		Assert.Equal(1, PlayerPrefs.GetInt("car", 0));
	}

	// A relaunch whose first launch was saved that many seconds ago, then the garage on the day-locked car.
	static CamGarage DayCarAfter(double seconds)
	{
		double now = (System.DateTime.UtcNow - new System.DateTime(2010, 1, 1)).TotalSeconds;
		PlayerPrefs.SetString("secfirstlaunch", (now - seconds).ToString());
		PlayerPrefs.Save();
		Harness.Restart();
		Harness.Load("Menu");
		var g = Reenter();
		for (int i = 1; i < Assets.TimeCar; i++) { g.NextCar(); Harness.Seconds(0.3f); }
		return g;
	}

	/// <summary>
	/// A day is 86400 seconds. A first launch 60 s short of TimeCarDays days keeps the lock, and 60
	/// s past it unlocks the car, shows PLAY and saves it as the selected car.
	/// </summary>
	[Fact]
	public void G1_DayLockedCar_UnlocksItselfOnceItsDaysHavePassed()
	{
		Harness.Start("Menu");
		var g = DayCarAfter(Assets.TimeCarDays * 86400 - 60);
		Assert.True(Car(g).TimeToUnlock);
		Assert.True(g.gameobjectLockTime.activeSelf && !g.btPLAY.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("car", 0));

		g = DayCarAfter(Assets.TimeCarDays * 86400 + 60);
		Assert.True(g.btPLAY.activeSelf && !g.gameobjectLockTime.activeSelf && !g.btUNLOCK.activeSelf);
		Assert.Equal(Assets.TimeCar, PlayerPrefs.GetInt("car", 0));
	}

	/// <summary>
	/// From 3000 coins, the 2000-coin Car2 leaves 1000, shown as 1 000, and records iap-car2. Car 3
	/// costs more than 1000, so it is refused, the coins stay, and the buy view (StepView 3,
	/// CanvasBUY) opens.
	/// </summary>
	[Fact]
	public void G2_UnlockCar_EnoughAndTooFewCoins()
	{
		var g = Enter(3000);
		g.NextCar(); Harness.Seconds(0.3f);
		g.clickUnlockCar();
		Assert.True(Toast("Car unlocked !"));
		Assert.Equal(1000, PlayerPrefs.GetInt("coins", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("car", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("iap-car2", 0));
		Assert.Equal("1 000", g.CoinsUI.text);
		Assert.True(g.btPLAY.activeSelf);

		g.NextCar(); Harness.Seconds(0.3f);
		g.clickUnlockCar();
		Assert.True(Toast("You have not enough Coins"));
		Assert.Equal(1000, Config.COINS);
		Assert.Equal(0, PlayerPrefs.GetInt("iap-car3", 0));
		Assert.Equal(3, g.StepView);
		Assert.True(g.CanvasBUY.activeSelf);
	}

	/// <summary>
	/// Tire 1 is owned and mounts at once. Tire 3 mounts as a preview while Config.TIRE stays 1,
	/// and unlocking it from 1000 coins leaves 250, so it costs 750. Tire 9 is refused at 250
	/// coins, and back at view 0 tire 3 is still mounted.
	/// </summary>
	[Fact]
	public void G3_Tires_AvailableLockedAndUnlock()
	{
		var g = Enter(1000);
		View(g, 1);
		var tm = g.CanvasTIRE.GetComponent<TireMenu>();
		Transform wheel = Car(g).wheels[0];

		tm.OnClickTire(1); Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("tire", 0));
		Assert.Equal("Tire1(Clone)", wheel.GetChild(0).name);
		Assert.False(tm.UnlockBT.activeSelf);

		tm.OnClickTire(3); Engine.Frame();
		Assert.True(tm.UnlockBT.activeSelf && tm.allTires[3].goPrice.activeSelf);
		Assert.Equal("Tire3(Clone)", wheel.GetChild(0).name);
		Assert.Equal(1, Config.TIRE);
		tm.OnClickUnlockBT();
		Assert.True(Toast("Tire unlocked !"));
		Assert.Equal(250, PlayerPrefs.GetInt("coins", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("tire", 0));
		Assert.False(tm.allTires[3].goPrice.activeSelf);

		tm.OnClickTire(9);
		tm.OnClickUnlockBT();
		Assert.True(Toast("You have not enough Coins"));
		Assert.Equal(250, Config.COINS);
		Assert.Equal(3, PlayerPrefs.GetInt("tire", 0));
		View(g, 0);
		Assert.Equal("Tire3(Clone)", wheel.GetChild(0).name);
	}

	/// <summary>
	/// Smoke colour 1 (black) is free and saved at once. Colour 2 (red) only previews on the
	/// particles until it is unlocked for 300 of the 400 coins. Colour 3 is refused at 100 coins,
	/// and red stays chosen.
	/// </summary>
	[Fact]
	public void G4_SmokeColour_AvailableLockedAndUnlock()
	{
		var g = Enter(400);
		View(g, 2);
		var sm = g.CanvasSMOKE.GetComponent<SmokeMenu>();
		var ps = g.SmokeParticles[0];
		Assert.True(ps.isEmitting);

		sm.OnClickColor(1);
		Assert.Equal(Color.black, Config.COLORSMOKE);
		// The GetFloat defaults here and below are the opposite of the expected values, so a
		// missing smokecolor-r key fails the check.
		Assert.Equal(0f, PlayerPrefs.GetFloat("smokecolor-r", 1f));
		Assert.Equal(Color.black, ps.main.startColor.colorMin);

		sm.OnClickColor(2);
		Assert.True(sm.UnlockBT.activeSelf);
		Assert.Equal(Color.red, ps.main.startColor.colorMin);
		Assert.Equal(Color.black, Config.COLORSMOKE);
		sm.OnClickUnlockBT();
		Assert.True(Toast("Smoke color unlocked !"));
		Assert.Equal(100, PlayerPrefs.GetInt("coins", 0));
		Assert.Equal(1f, PlayerPrefs.GetFloat("smokecolor-r", 0f));

		sm.OnClickColor(3);
		sm.OnClickUnlockBT();
		Assert.True(Toast("You have not enough Coins"));
		Assert.Equal(100, Config.COINS);
		Assert.Equal(Color.red, Config.COLORSMOKE);
	}

	/// <summary>
	/// The painter draws straight onto the body texture. A red stroke along y 360 colours (640,
	/// 360) but not (640, 420), and undo restores it. In decal mode, decal 2 at size 0.4 and
	/// rotation 90 stamps the blue of (0, 0.3, 1) at (640, 400), but not at (700, 360).
	/// </summary>
	[Fact]
	public void G5_Paint_StrokesDecalsEffectRepaintUndo()
	{
		var g = Enter();
		View(g, 4);
		var pm = g.myPainter;
		var p = pm.myTexturePainter;
		Assert.Same(p.canvasTexture, Body(Car(g)));
		Color under = Canvas(p, 600, 360);

		pm.SetColorPick(Color.red);
		pm.BrushSize.value = 0.5f;
		Drag(600, 360, 680, 360);
		Assert.Equal(Color.red, Canvas(p, 640, 360));
		Assert.Equal(under, Canvas(p, 640, 420));
		pm.OnUndo();
		Assert.Equal(under, Canvas(p, 640, 360));

		pm.OnClickSelectTool(1);
		Engine.Frames(2);
		pm.ScrollContent.GetChild(2).GetComponent<OneDecal>().OnClickDecal();
		pm.DecalSize.value = 0.4f;
		pm.DecalRotation.value = 90f;
		Drag(640, 360, 640, 360);
		Assert.Equal(new Color(0f, 0.3f, 1f).b, Canvas(p, 640, 400).b, 2);
		Assert.Equal(under, Canvas(p, 700, 360));

		// The next OnClickSelectTool(1) shows Effect, where a drag paints nothing and render
		// material 3 is saved as renderer-car1. After one more, a single green press also turns
		// (400, 200), far from the press, green; undo brings back the decal's blue.
		pm.OnClickSelectTool(1);
		Assert.Equal("Effect", pm.txtSelectTool.text);
		Drag(640, 360, 700, 300);
		Assert.False(p.isPainting);
		pm.OnCickRenderMaterial(3);
		Assert.Equal(3, PlayerPrefs.GetInt("renderer-car1", 0));

		pm.OnClickSelectTool(1);
		pm.SetColorPick(Color.green);
		Drag(640, 360, 640, 360);
		Assert.Equal(Color.green, Canvas(p, 400, 200));
		pm.OnUndo();
		Assert.Equal(new Color(0f, 0.3f, 1f).b, Canvas(p, 640, 400).b, 2);
	}

	/// <summary>
	/// Saving writes car1.jpg to persistentDataPath within a second and returns to view 0. The car
	/// then shows a different texture object that still has the red, and the menu's car loads the
	/// red too. Resetting on a later visit deletes the file and the red.
	/// </summary>
	[Fact]
	public void G5_PaintSaved_LoadedBackInGarageAndMenu_ThenReset()
	{
		var g = Enter();
		View(g, 4);
		var pm = g.myPainter;
		var file = Path.Combine(Application.persistentDataPath, "car1.jpg");
		pm.SetColorPick(Color.red);
		Drag(640, 360, 660, 360);
		pm.SaveTexture();
		Harness.Seconds(1f);
		Assert.True(File.Exists(file));
		Assert.Equal(0, g.StepView);
		Texture2D shown = Body(Car(g));
		Assert.NotSame(pm.myTexturePainter.canvasTexture, shown);
		Assert.Equal(Color.red, Canvas(pm.myTexturePainter, 650, 360, shown));

		g.clickBack(0);
		Engine.Frames(2);
		var menuCar = Harness.Find<CarMenu>().GetComponentInChildren<CarInfo>();
		Assert.Equal(Color.red, Canvas(pm.myTexturePainter, 650, 360, Body(menuCar)));

		g = Reenter();
		View(g, 4);
		g.myPainter.ResetTexture();
		Engine.Frame();
		Assert.False(File.Exists(file));
		Assert.NotEqual(Color.red, Canvas(g.myPainter.myTexturePainter, 650, 360));
	}

	/// <summary>
	/// Product coins10000 ends as canceled and coins1 as an error, giving neither coins nor no-ads.
	/// A completed coins10000 purchase adds 10000 coins, sets noads in PlayerPrefs and Config,
	/// shows 10 000 and returns to view 0.
	/// </summary>
	[Fact]
	public void G6_BuyCoins_RefusedAgainstCompleted()
	{
		var g = Enter();
		View(g, 3);
		var iap = g.CanvasBUY.GetComponent<IAPManager>();

		iap.OnClickBuy("coins10000");
		Assert.True(Toast("Purchase canceled"));
		iap.OnClickBuy("coins1");
		Assert.True(Toast("Purchase error"));
		Assert.Equal(0, PlayerPrefs.GetInt("coins", 0));
		Assert.False(Config.NOADS);

		// A completed purchase: only a test can hand one to the listener.
		iap.ProcessPurchase(new PurchaseEventArgs(new Product("coins10000", ProductType.Consumable)));
		Assert.True(Toast("Congrats"));
		Assert.Equal(10000, PlayerPrefs.GetInt("coins", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("noads", 0));
		Assert.True(Config.NOADS);
		Assert.Equal("10 000", g.CoinsUI.text);
		Assert.Equal(0, g.StepView);
	}

	[Fact]
	public void G6_Rate_EnabledThenDisabled()
	{
		var g = Enter();
		View(g, 3);
		var rate = g.CanvasBUY.GetComponent<BuyMenu>().RatePanel;
		Assert.True(rate.interactable);
		// OpenedUrls is cleared so the check sees only this click. OnClickRate saves already_rate,
		// opens the store URL built from Config.BundleID and returns to view 0, and the panel is
		// no longer interactable when the buy view opens again.
		Engine.OpenedUrls.Clear();
		g.OnClickRate();
		Assert.Equal(1, PlayerPrefs.GetInt("already_rate", 0));
		Assert.Contains("market://details?id=" + Config.BundleID, Engine.OpenedUrls);
		Assert.Equal(0, g.StepView);
		View(g, 3);
		Assert.False(rate.interactable);
	}

	/// <summary>
	/// A 200-pixel drag in ten 20-pixel steps must orbit the camera 15 to 25 degrees about the
	/// vertical axis, measured between its ground-plane positions seen from the origin. Views 1 to
	/// 3 must end on their CustumView transforms within 0.01, and views 4 and 0 must end 4.8 and
	/// 5.6 from (0, 0.5, 0).
	/// </summary>
	[Fact]
	public void G7_CameraOrbitsByDragAndFliesBetweenViews()
	{
		var g = Enter();
		Engine.SetMouse("down", 100, 100); Engine.Frame();
		Vector3 before = g.transform.position;
		for (int i = 1; i <= 10; i++) { Engine.SetMouse("drag", 100 + 20 * i, 100); Engine.Frame(); }
		Vector3 after = g.transform.position;
		Engine.SetMouse("up", 300, 100); Engine.Frame();
		float turned = Vector2.Angle(new Vector2(before.x, before.z), new Vector2(after.x, after.z));
		Assert.InRange(turned, 15f, 25f);

		var views = new[] { g.CustumView_Tire, g.CustumView_Smoke, g.CustumView_Buy };
		for (int v = 1; v <= 3; v++)
		{
			View(g, v);
			Assert.True(Vector3.Distance(views[v - 1].position, g.transform.position) < 0.01f, "view " + v);
		}
		View(g, 4);
		Assert.Equal(4.8f, Vector3.Distance(new Vector3(0f, 0.5f, 0f), g.transform.position), 2);
		View(g, 0);
		Assert.Equal(5.6f, Vector3.Distance(new Vector3(0f, 0.5f, 0f), g.transform.position), 2);
	}

	/// <summary>
	/// Escape from a sub-view returns to view 0, and Escape from view 0 returns to the menu with
	/// uiMenu shown. clickBack(1) reaches the menu with the loading UI up and uiMenu hidden.
	/// </summary>
	[Fact]
	public void G8_Back_WithAndWithoutDirectPlay()
	{
		var g = Enter();
		View(g, 1);
		Engine.PressKey("Escape"); Engine.Frame();
		Assert.Equal(0, g.StepView);
		Engine.PressKey("Escape"); Engine.Frames(2);
		Assert.Equal("Menu", Engine.SceneName);
		Assert.True(Harness.Find<Menu46>().uiMenu.activeSelf);

		g = Reenter();
		g.clickBack(1);
		Engine.Frames(2);
		Assert.Equal("Menu", Engine.SceneName);
		var menu = Harness.Find<Menu46>();
		Assert.True(menu.uiLoading.activeSelf && !menu.uiMenu.activeSelf);
	}

	/// <summary>
	/// Each visit records whether CanvasADS is up on arrival and checks that it is down 0.3 s
	/// later. The ad shows on visits 2 and 5, three apart. After the purchase sets no-ads, visits 6
	/// to 8 show none, although visit 8 would fit that spacing.
	/// </summary>
	[Fact]
	public void G9_InterstitialEveryPubHzVisits_NotWithoutAds()
	{
		var g = Enter();
		var shown = new System.Collections.Generic.List<bool>();
		for (int visit = 1; visit <= 5; visit++)
		{
			if (visit > 1) { g.clickBack(0); Engine.Frames(2); g = Reenter(); }
			shown.Add(g.CanvasADS.activeSelf);
			Harness.Seconds(0.3f);
			Assert.False(g.CanvasADS.activeSelf);
		}
		Assert.Equal(new[] { false, true, false, false, true }, shown);

		g.CanvasBUY.GetComponent<IAPManager>().ProcessPurchase(new PurchaseEventArgs(new Product("coins10000", ProductType.Consumable)));
		for (int visit = 6; visit <= 8; visit++)
		{
			g.clickBack(0); Engine.Frames(2); g = Reenter();
			Assert.False(g.CanvasADS.activeSelf);
		}
	}
}
