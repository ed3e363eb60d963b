// Builds the Garage scene as its scene file holds it: the orbiting camera with CamGarage, its canvases
// (car, tire, smoke, buy, paint, ads, menu) with each button joined to what it calls, the painter, the smoke
// particles and the helpers.
using System;
using System.Collections.Generic;
using ProgressBar;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class GarageScene
{
	/// <summary>
	/// Prices are indexed by the tire's ID, and tires 0 and 1 cost nothing.
	/// </summary>
	static readonly int[] TirePrice = { 0, 0, 500, 750, 1000, 1500, 2000, 2500, 3000, 4000 };
	static readonly int[] SmokePrice = { 0, 0, 300, 300, 500, 500, 800, 1000 };
	/// <summary>
	/// SmokeColor has the same eight entries as SmokePrice, so index i sets both a colour and its
	/// price.
	/// </summary>
	static readonly Color[] SmokeColor = { Color.white, Color.black, Color.red, new Color(0f, 0.3f, 1f), Color.green, new Color(1f, 0.9f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 0.4f, 0.7f) };

	public static void Build()
	{
		// In the city, StartUp gets FromInGame true; here it is false.
		Host.Child(null, "StartUp", typeof(StartUp)).GetComponent<StartUp>().FromInGame = false;
		Host.Child(null, "EventSystem", typeof(EventSystem));
		Host.Child(null, "Toast", typeof(Toast));

		var camGo = Host.Child(null, "Main Camera", typeof(CamGarage), typeof(AudioSource));
		camGo.transform.position = new Vector3(0f, 2f, -5.6f);
		var music = camGo.GetComponent<AudioSource>();
		music.clip = Assets.Clip("garage");
		music.loop = true;
		var cam = camGo.GetComponent<CamGarage>();
		cam.audioViewMove = Audio(camGo, "ViewMove");
		cam.audioSkidmark = Audio(camGo, "Skidmark");
		cam.audioIAP = Audio(camGo, "IAP");
		// Ten empty slots, one per car, matching the ten cars in Assets.
		cam.allCars = new List<GameObject>(new GameObject[10]);
		cam.MatTransparent = new Material[0];
		cam.CustumView_Tire = Point("View_Tire", -2.6f, 0.7f, 2.8f);
		// The tire view looks at (-0.8, 0.35, 1.3), the spot where Assets places WheelFL. The
		// smoke view looks at the middle of the rear axle (z -1.3).
		cam.CustumView_TireLook = Point("View_TireLook", -0.8f, 0.35f, 1.3f);
		cam.CustumView_Smoke = Point("View_Smoke", 2f, 1f, -5f);
		cam.CustumView_SmokeLook = Point("View_SmokeLook", 0f, 0.3f, -1.3f);
		cam.CustumView_Buy = Point("View_Buy", 0f, 7f, -3f);
		cam.CustumView_BuyLook = Point("View_BuyLook", 0f, 0f, 0f);
		cam.SmokeParticles = new[] { Host.Child(null, "SmokeLeft", typeof(ParticleSystem)).GetComponent<ParticleSystem>(), Host.Child(null, "SmokeRight", typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
		cam.FPS = UI(null, "FPS", typeof(Text));

		// Car view: browse, bars, page dots, lock, play or unlock
		var car = Panel("CAR", true);
		cam.CanvasCAR = car;
		Bt(car, "Previous", cam.PreviousCar);
		Bt(car, "Next", cam.NextCar);
		cam.progressAcc = Bar(car, "Acceleration");
		cam.progressSpeed = Bar(car, "Speed");
		cam.progressHand = Bar(car, "Handling");
		cam.pointOn = Host.Spr("ui/pointOn");
		cam.pointOff = Host.Spr("ui/pointOff");
		var points = UI(car, "Points");
		cam.allPoints = new List<Image>();
		// Ten page dots, P1 to P10, all starting on pointOff.
		for (int i = 1; i <= 10; i++)
		{
			var p = UI(points, "P" + i, typeof(Image)).GetComponent<Image>();
			p.sprite = cam.pointOff;
			cam.allPoints.Add(p);
		}
		cam.gameobjectLock = UI(car, "Lock", typeof(Image));
		cam.gameobjectLockTime = UI(car, "LockTime", typeof(Image));
		cam.txtTimeUnlock = Txt(cam.gameobjectLockTime, "Time", "");
		// PLAY calls clickBack(1), while the menu's Back button calls clickBack(0).
		cam.btPLAY = Bt(car, "Play", () => cam.clickBack(1));
		cam.btUNLOCK = Bt(car, "Unlock", cam.clickUnlockCar);
		cam.txtStarU = Txt(cam.btUNLOCK, "Price", "");

		// Menu: back, coins and the view buttons
		var menu = Panel("Menu", true);
		cam.CanvasMenu = menu;
		Bt(menu, "Back", () => cam.clickBack(0));
		cam.CoinsUI = Txt(menu, "Coins", "");
		cam.viewMoveCarBT = Bt(menu, "BtCar", cam.CustumCarBT).GetComponent<Button>();
		cam.viewMoveTireBT = Bt(menu, "BtTire", cam.CustumTireBT).GetComponent<Button>();
		cam.viewMoveSmokeBT = Bt(menu, "BtSmoke", cam.CustumSmokeBT).GetComponent<Button>();
		cam.viewMoveBuyBT = Bt(menu, "BtBuy", cam.CustumBuyBT).GetComponent<Button>();
		cam.viewMovePaintBT = Bt(menu, "BtPaint", cam.CustumPaintBT).GetComponent<Button>();

		// Tires
		var tire = Panel("TIRE", false, typeof(TireMenu));
		cam.CanvasTIRE = tire;
		var tm = tire.GetComponent<TireMenu>();
		tm.myGarage = cam;
		tm.allTires = new TireOne[TirePrice.Length];
		for (int i = 0; i < TirePrice.Length; i++)
		{
			// A copy per pass, so each tire's lambda passes its own index to OnClickTire.
			int n = i;
			var t = Bt(tire, "Tire" + i, () => tm.OnClickTire(n), typeof(TireOne)).GetComponent<TireOne>();
			// Buttons step down 50 per tire: Tire0 is at y 600 and Tire9 at y 150.
			t.transform.position = new Vector3(100f, 600f - 50f * i, 0f);
			t.ID = i;
			t.CoinNeeded = TirePrice[i];
			t.goPrice = UI(t.gameObject, "Price");
			t.txtPrice = Txt(t.goPrice, "Text", "");
			tm.allTires[i] = t;
		}
		tm.UnlockBT = Bt(tire, "Unlock", tm.OnClickUnlockBT);
		// The tire panel's Buy button calls the same CustumBuyBT as the menu's BtBuy.
		tm.BuyBT = Bt(tire, "Buy", cam.CustumBuyBT);

		// Smoke colours
		var smoke = Panel("SMOKE", false, typeof(SmokeMenu));
		cam.CanvasSMOKE = smoke;
		var sm = smoke.GetComponent<SmokeMenu>();
		sm.myGarage = cam;
		sm.allColors = new SmokeColorOne[SmokePrice.Length];
		for (int i = 0; i < SmokePrice.Length; i++)
		{
			int n = i;
			var c = Bt(smoke, "Color" + i, () => sm.OnClickColor(n), typeof(SmokeColorOne)).GetComponent<SmokeColorOne>();
			c.transform.position = new Vector3(100f, 600f - 60f * i, 0f);
			// The button's Image and its SmokeColor get the same colour; Color7 is placed at y
			// 180.
			c.GetComponent<Image>().color = SmokeColor[i];
			c.ID = i;
			c.CoinNeeded = SmokePrice[i];
			c.SmokeColor = SmokeColor[i];
			c.goPrice = UI(c.gameObject, "Price");
			c.txtPrice = Txt(c.goPrice, "Text", "");
			sm.allColors[i] = c;
		}
		sm.UnlockBT = Bt(smoke, "Unlock", sm.OnClickUnlockBT);
		sm.BuyBT = Bt(smoke, "Buy", cam.CustumBuyBT);

		// Buy coins: the store's products and the rate button
		var buy = Panel("BUY", false, typeof(BuyMenu), typeof(IAPManager));
		cam.CanvasBUY = buy;
		buy.GetComponent<BuyMenu>().RatePanel = Bt(buy, "Rate", cam.OnClickRate).GetComponent<Button>();
		var iap = buy.GetComponent<IAPManager>();
		iap.allCProducts = new List<CustomProduct>();
		int[] coins = { 10000, 50000, 150000 };
		foreach (int n in coins)
			iap.allCProducts.Add(new CustomProduct { ID = "coins" + n, Type = ProductType.Consumable, GiveCoins = n, txtPrice = Txt(Bt(buy, "Coins" + n, () => iap.OnClickBuy("coins" + n)), "Price", "") });

		cam.CanvasADS = Panel("ADS", false);
		UI(cam.CanvasADS, "Interstitial", typeof(Image));

		cam.myPainter = Paint(cam);
	}

	// The paint canvas with its tools, and the painter that draws on the body
	static PaintMenu Paint(CamGarage cam)
	{
		var paint = Panel("PAINT", false, typeof(PaintMenu));
		cam.CanvasPAINT = paint;
		var pm = paint.GetComponent<PaintMenu>();
		pm.myGarage = cam;
		var painter = Host.Child(null, "TexturePainter", typeof(TexturePainter)).GetComponent<TexturePainter>();
		painter.baseMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "PaintBase" };
		pm.myTexturePainter = painter;
		pm.allRectDecal = new List<RectTransform>();
		pm.ColorPicker = UI(paint, "ColorPicker", typeof(Image));
		// The arrows step the tool selection by -1 or +1.
		pm.flecheLeft = Bt(paint, "ToolLeft", () => pm.OnClickSelectTool(-1));
		pm.flecheRight = Bt(paint, "ToolRight", () => pm.OnClickSelectTool(1));
		pm.txtSelectTool = Txt(paint, "Tool", "");
		Bt(paint, "Undo", pm.OnUndo);
		Bt(paint, "Reset", pm.ResetTexture);
		Bt(paint, "Save", pm.SaveTexture);

		pm.toolPaint = UI(paint, "ToolPaint");
		pm.BrushColor = UI(pm.toolPaint, "BrushColor", typeof(Image)).GetComponent<Image>();
		// The slider's range is 0.1 to 1. Sld drops the float, so OnBrushSizeChanged is called
		// with no value.
		pm.BrushSize = Sld(pm.toolPaint, "BrushSize", 0.1f, 1f, pm.OnBrushSizeChanged);

		pm.toolDecal = UI(paint, "ToolDecal");
		var content = UI(pm.toolDecal, "Decals").GetComponent<RectTransform>();
		pm.ScrollContent = content;
		// Both fields point at the same Decals RectTransform.
		pm.ScrollContentSize = content;
		pm.SelectSprite = UI(pm.toolDecal, "Selected", typeof(Image)).GetComponent<RectTransform>();
		pm.DecalRotation = Sld(pm.toolDecal, "DecalRotation", 0f, 360f, pm.OnDecalRotationChanged);
		pm.DecalSize = Sld(pm.toolDecal, "DecalSize", 0.05f, 0.6f, pm.OnDecalSizeChanged);
		pm.allDecals = new Sprite[6];
		// Six decals, indices 0 to 5, one for each entry of the colour array in Decal.
		for (int i = 0; i < pm.allDecals.Length; i++) pm.allDecals[i] = Decal(i);
		pm.DecalPrefab = Engine.Prefab(null, () =>
		{
			var d = UI(null, "Decal", typeof(Image), typeof(Button), typeof(OneDecal));
			d.GetComponent<OneDecal>().imgDecal = UI(d, "Img", typeof(Image)).GetComponent<Image>();
			// Each decal copy's button calls the OneDecal on that same copy.
			d.GetComponent<Button>().onClick.AddListener(d.GetComponent<OneDecal>().OnClickDecal);
			return d;
		});

		pm.toolRender = UI(paint, "ToolEffect");
		// One effect button per cuberenderer cubemap, each passing its own index.
		for (int i = 0; i < Assets.NbRenderer; i++)
		{
			int n = i;
			Bt(pm.toolRender, "Effect" + i, () => pm.OnCickRenderMaterial(n));
		}
		pm.toolRepaint = UI(paint, "ToolRepaint");
		pm.RepaintColor = UI(pm.toolRepaint, "RepaintColor", typeof(Image)).GetComponent<Image>();
		return pm;
	}

	// Decal art: a coloured diamond, ring or bar on a clear square
	static Sprite Decal(int n)
	{
		var tex = new Texture2D(16, 16) { name = "decal" + n };
		var col = new[] { Color.red, Color.black, new Color(0f, 0.3f, 1f), Color.green, new Color(1f, 0.9f, 0f), Color.white }[n];
		for (int y = 0; y < 16; y++)
			for (int x = 0; x < 16; x++)
			{
				// Doubling and subtracting 15 measures from the square's centre in half-pixels,
				// giving odd values from 1 to 15.
				int dx = Math.Abs(2 * x - 15), dy = Math.Abs(2 * y - 15);
				// n % 3 picks the shape. 0 is a diamond (dx + dy < 15). 1 is a ring between 5 and
				// 7.5 pixels from the centre. 2 is a bar over rows 5 to 10. For example, n = 4
				// gives a yellow ring, and pixel (7, 7) is lit in the n = 0 red diamond.
				bool on = n % 3 == 0 ? dx + dy < 15 : n % 3 == 1 ? dx * dx + dy * dy < 225 && dx * dx + dy * dy > 100 : dy < 6;
				tex.SetPixel(x, y, on ? col : Color.clear);
			}
		var s = Sprite.Create(tex, new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f));
		s.name = "decal" + n;
		return s;
	}

	static GameObject UI(GameObject parent, string name, params Type[] components)
	{
		// RectTransform always comes first, followed by the caller's components.
		var types = new List<Type> { typeof(RectTransform) };
		types.AddRange(components);
		return Host.Child(parent, name, types.ToArray());
	}

	static GameObject Panel(string name, bool active, params Type[] components)
	{
		// Every panel is a Canvas under a RectTransform, and its active state is set once it has
		// been built.
		var types = new List<Type> { typeof(Canvas) };
		types.AddRange(components);
		var go = UI(null, name, types.ToArray());
		go.SetActive(active);
		return go;
	}

	static GameObject Bt(GameObject parent, string name, UnityAction onClick, params Type[] components)
	{
		// Every button has an Image and a Button. Extra scripts such as TireOne or SmokeColorOne
		// are added after them.
		var types = new List<Type> { typeof(Image), typeof(Button) };
		types.AddRange(components);
		var b = UI(parent, name, types.ToArray());
		b.GetComponent<Button>().onClick.AddListener(onClick);
		return b;
	}

	static Text Txt(GameObject parent, string name, string text)
	{
		var t = UI(parent, name, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static ProgressBarBehaviour Bar(GameObject parent, string name)
	{
		var bar = UI(parent, name, typeof(ProgressBarBehaviour));
		UI(bar, "Fill", typeof(Image));
		return bar.GetComponent<ProgressBarBehaviour>();
	}

	static Slider Sld(GameObject parent, string name, float min, float max, Action changed)
	{
		var s = UI(parent, name, typeof(Slider)).GetComponent<Slider>();
		s.minValue = min;
		s.maxValue = max;
		s.onValueChanged.AddListener(v => changed());
		return s;
	}

	static AudioSource Audio(GameObject parent, string name)
	{
		var a = Host.Child(parent, name, typeof(AudioSource)).GetComponent<AudioSource>();
		// Garage sounds use the two-second clip from Assets.Clip.
		a.clip = Assets.Clip(name);
		a.playOnAwake = false;
		return a;
	}

	static Transform Point(string name, float x, float y, float z)
	{
		// A root object placed in world space.
		var t = Host.Child(null, name).transform;
		t.position = new Vector3(x, y, z);
		return t;
	}
}

