// Builds the Menu scene as it holds its objects: StartUp, the canvas whose screens, texts, toggles and buttons
// Menu46 drives (buttons and toggles joined to its methods), its music, the "IASi6" banner and the car stand
// (CarMenu with its two smoke particle systems).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MenuScene
{
	public static void Build()
	{
		// FromInGame is set false on the StartUp component.
		new GameObject("StartUp", typeof(StartUp)).GetComponent<StartUp>().FromInGame = false;
		var go = new GameObject("Menu", typeof(Menu46), typeof(AudioSource));
		var m = go.GetComponent<Menu46>();
		var music = go.GetComponent<AudioSource>();
		// 44100 × 120 samples at 44100 Hz make a 120-second stereo clip, created without
		// streaming.
		music.clip = AudioClip.Create("menu_music", 44100 * 120, 2, 44100, false);
		music.loop = true;

		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		// The Background Image is created here but given neither sprite; background1 and
		// background2 are only handed to Menu46.
		m.background = Ui(canvas, "Background", typeof(Image)).GetComponent<Image>();
		m.background1 = Spr("menu_background1");
		m.background2 = Spr("menu_background2");

		m.uiMenu = Ui(canvas, "MENU");
		// The statistic texts start empty.
		m.KMtext = Txt(m.uiMenu, "Distance", "");
		m.Speedtext = Txt(m.uiMenu, "MaxSpeed", "");
		m.Startext = Txt(m.uiMenu, "Bonus", "");
		m.StarNbLabel = Txt(m.uiMenu, "Coins", "");
		m.Rank = Ui(m.uiMenu, "Rank", typeof(Image)).GetComponent<Image>();
		Btn(m.uiMenu, "BtPlay", m.onClickLoading);
		Btn(m.uiMenu, "BtGarage", m.onClickGarage);
		Btn(m.uiMenu, "BtOption", m.onClickOption);
		Btn(m.uiMenu, "BtAbout", m.onClickAbout);
		Btn(m.uiMenu, "BtStoryMode", m.onClickStoryMode);
		Btn(m.uiMenu, "BtMoreGames", m.onClickPub);
		Btn(m.uiMenu, "BtFacebook", m.onClickFB);

		// Page adds a BtBack joined to onClickBack. OPTION, ABOUT, STORYMODE and IAS each get one;
		// MENU, PUB, QUIT and LOADING do not.
		m.uiOption = Page(canvas, "OPTION", m);
		m.optSound = Tog(m.uiOption, "Mute", m.onClickOptionSound);
		m.optLefthand = Tog(m.uiOption, "LeftHand", m.onClickOptionLefthand);
		m.uiAbout = Page(canvas, "ABOUT", m);
		Txt(m.uiAbout, "Text", "Police Car Driving - drive the city, answer the 911 calls.");
		m.uiStoryMode = Page(canvas, "STORYMODE", m);
		Txt(m.uiStoryMode, "Text", "Story mode: get Police Drift Car Driving!");
		Btn(m.uiStoryMode, "BtGetIt", m.onClickStoryLink);

		m.uiPub = Ui(canvas, "PUB");
		m.uiPubIas = Page(m.uiPub, "IAS", m);
		m.uiPubQuit = Ui(m.uiPub, "QUIT");
		Txt(m.uiPubQuit, "Text", "Quit the game?");
		m.uiPubQuitYN = Ui(m.uiPubQuit, "YN");
		m.uiPubQuitYNR = Ui(m.uiPubQuit, "YNR");
		// Both the YN and YNR rows get Yes and No buttons joined to the same handlers; only YNR
		// also gets Rate.
		foreach (var yn in new[] { m.uiPubQuitYN, m.uiPubQuitYNR })
		{
			Btn(yn, "BtYes", m.onClickQuitYes);
			Btn(yn, "BtNo", m.onClickQuitNo);
		}
		Btn(m.uiPubQuitYNR, "BtRate", m.onClickQuitRate);

		m.uiLoading = Ui(canvas, "LOADING");
		m.Loading = Txt(m.uiLoading, "Label", "LOADING");
		m.BtGo = Btn(m.uiLoading, "BtGo", m.onClickPlay);
		// BtLoading and BtPleasewait are plain texts, not buttons, and are stored as their
		// GameObjects.
		m.BtLoading = Txt(m.uiLoading, "BtLoading", "Please wait while loading").gameObject;
		m.BtHome = Btn(m.uiLoading, "BtHome", m.onClickPlayAbort);
		m.BtPleasewait = Txt(m.uiLoading, "BtPleasewait", "Please wait...").gameObject;
		m.uiAds = Ui(canvas, "ADS");
		Txt(m.uiAds, "Text", "Thanks!");
		m.FPS = Txt(canvas, "FPS", "FPS").gameObject;
		// Every screen except MENU starts hidden. QUIT, YN, YNR and IAS stay hidden with their PUB
		// parent, while FPS and Background stay shown.
		foreach (var s in new[] { m.uiPub, m.uiLoading, m.uiAds, m.uiOption, m.uiAbout, m.uiStoryMode }) s.SetActive(false);

		m.IASi6 = new GameObject("IASi6", typeof(GUITexture));
		m.LargeIcon = new Texture2D(4, 4) { name = "icon_large" };

		m.my3DModel = new GameObject("CarStand", typeof(MeshRenderer));
		// One material both draws the stand and is the only entry of MatTransparent.
		var glass = new Material(Shader.Find("Mobile/Diffuse")) { name = "StandGlass" };
		m.my3DModel.GetComponent<MeshRenderer>().sharedMaterial = glass;
		m.MatTransparent = new[] { glass };
		var carMenu = Host.Child(m.my3DModel, "CarMenu", typeof(CarMenu)).GetComponent<CarMenu>();
		carMenu.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		// SmokeL and SmokeR are created as children of CarMenu and handed over as a two-element
		// array.
		carMenu.SmokeParticles = new[] { Host.Child(carMenu.gameObject, "SmokeL", typeof(ParticleSystem)).GetComponent<ParticleSystem>(), Host.Child(carMenu.gameObject, "SmokeR", typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
	}

	static GameObject Ui(GameObject parent, string name, Type type = null)
	{
		// Every UI element gets a RectTransform; when a type is given, that component is added
		// next to it.
		return type == null ? Host.Child(parent, name, typeof(RectTransform)) : Host.Child(parent, name, typeof(RectTransform), type);
	}

	static Text Txt(GameObject parent, string name, string text)
	{
		var t = Ui(parent, name, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject Btn(GameObject parent, string name, UnityAction onClick)
	{
		var b = Ui(parent, name, typeof(Button));
		b.GetComponent<Button>().onClick.AddListener(onClick);
		return b;
	}

	static Toggle Tog(GameObject parent, string name, UnityAction onChange)
	{
		var t = Ui(parent, name, typeof(Toggle)).GetComponent<Toggle>();
		// The toggle's new bool value is dropped, and the handler runs with no argument on every
		// change.
		t.onValueChanged.AddListener(v => onChange());
		return t;
	}

	// A screen with its Back button.
	static GameObject Page(GameObject parent, string name, Menu46 m)
	{
		var s = Ui(parent, name);
		Btn(s, "BtBack", m.onClickBack);
		return s;
	}

	/// <summary>
	/// Unlike Host.Spr, these sprites are not filed with Engine.AddResource.
	/// </summary>
	static Sprite Spr(string name) { return Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)); }
}
