/*
 * Builds and positions the on-screen driving controls. Awake stores this object as
 * Config.AllControl and loads the brake textures. It then sizes pads and buttons from the screen
 * ratio, or from DPI on tablets, finds each control by scene object name, tints them and calls
 * SetControlRect. SetControlRect places each control, mirrors the side controls for left-handed
 * play and calls each control's StartMe after its rect is set; UpdateLeftMode reruns it. OnGUI
 * draws the pause and garage buttons, depending on Config.Step and Config.MissionStep.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManageGUI : MonoBehaviour
{
	public GUITexture guiSteerPad;
	public GuiSteerWheel padSteerPad;

	public GUITexture guiLeftPad;
	public GuiPadVertical padLeftPad;
	
	public GUITexture guiRightPad;
	public GuiPadHorizontale padRightPad;
	
	public GUITexture guiCenterPad;
	public GuiPad padCenterPad;
	
	public Rect rectPause;
	public Rect rectCam;
	
	public GuiButton buttonBreak;
	public GUITexture guiBreak;
	public GuiButtonRect buttonMap;
	public MapGui myMap;
	
	Texture2D Break0;
	Texture2D Break1;

	float rehausseControl;
	
	public float posXTool;
	public float posYTool;
	public float size_ToolX;
	
	/// <summary>
	/// These defaults are always replaced in Awake.
	/// </summary>
	public float size_Pad = 208;
	public float size_OneBTX = 80;
	public float pad_32 = 32;

	PauseGui pauseMenu;

	PlayerMove myMove;
	
	void Awake ()
	{
		Config.AllControl = gameObject;
		
		Break0 = (Texture2D)Resources.Load("img/break0");
		Break1 = (Texture2D)Resources.Load("img/break1");

		float ratioW = Config.WidthRatio;
		float ratioH = Config.HeightRatio;
        
		// With WidthRatio 1.5 this gives size_Pad 297, size_OneBTX 144 and pad_32 48.
		size_Pad = 198 * ratioW;
		size_OneBTX = 96 * ratioW;
		pad_32 = 32 * ratioW;
		
		if (Config.Tablette)
		{
			// Tablets switch to a DPI-based ratio and keep the smaller size; at 264 DPI the ratio
			// is about 2.58, so size_Pad is capped near 374.
			ratioW = 1.6f * Config.screenDPI / 164;
			ratioH = 1.6f * Config.screenDPI / 164;
			size_Pad = Mathf.Min(size_Pad, 145 * ratioW);
			size_OneBTX = Mathf.Min(size_OneBTX, 85 * ratioW);
			pad_32 = Mathf.Min(pad_32, 32 * ratioW);
		}
		
		// The checks run in order, so when both flags are set this cap is applied after the tablet
		// one.
		if (Config.MiniTablette)
		{
			ratioW = 1.6f * Config.screenDPI / 306;
			ratioH = 1.6f * Config.screenDPI / 306;
			size_Pad = Mathf.Min(size_Pad, 192 * ratioW);
			size_OneBTX = Mathf.Min(size_OneBTX, 96 * ratioW);
			pad_32 = Mathf.Min(pad_32, 32 * ratioW);
		}
		
		// Mini sets sizes outright from whatever ratio the earlier branches left, replacing any
		// cap.
		if (Config.Mini)
		{
			ratioW *= 1.0f;
			ratioH *= 1.0f;
			size_Pad = 204 * ratioW;
			size_OneBTX = 96 * ratioW;
			pad_32 = 20 * ratioW;
		}
		
		// GameObject.Find returns null for missing or inactive objects, so each named control must
		// be active when Awake runs.
		guiLeftPad = (GUITexture)GameObject.Find("LeftPad").GetComponent(typeof(GUITexture));
		padLeftPad = (GuiPadVertical)GameObject.Find("LeftPad").GetComponent(typeof(GuiPadVertical));
		
		guiRightPad = (GUITexture)GameObject.Find("RightPad").GetComponent(typeof(GUITexture));
		padRightPad = (GuiPadHorizontale)GameObject.Find("RightPad").GetComponent(typeof(GuiPadHorizontale));
		
		guiSteerPad = (GUITexture)GameObject.Find("SteerPad").GetComponent(typeof(GUITexture));
		padSteerPad = (GuiSteerWheel)GameObject.Find("SteerPad").GetComponent(typeof(GuiSteerWheel));
		
		buttonBreak = (GuiButton)GameObject.Find("BreakButton").GetComponent(typeof(GuiButton));
		guiBreak = (GUITexture)GameObject.Find("BreakButton").GetComponent(typeof(GUITexture));
		
		guiCenterPad = (GUITexture)GameObject.Find("CenterPad").GetComponent(typeof(GUITexture));
		padCenterPad = (GuiPad)GameObject.Find("CenterPad").GetComponent(typeof(GuiPad));
		
		buttonMap = (GuiButtonRect)GameObject.Find("MapButton").GetComponent(typeof(GuiButtonRect));
		myMap = (MapGui)GameObject.Find("MapButton").GetComponent(typeof(MapGui));



        pauseMenu = (PauseGui)GameObject.Find("PauseBox").GetComponent(typeof(PauseGui));
		
		// A grey at about 39% opacity; the center pad is not tinted.
		Color padColor = new Color(0.5f, 0.5f, 0.5f, 100.0f/255.0f);
		guiLeftPad.color = padColor;
		guiRightPad.color = padColor;
		guiSteerPad.color = padColor;
		guiBreak.color = padColor;
		SetControlRect();
	}
	
	void SetControlRect()
	{
		// When the left-hand control is set (Config.leftHand == true),
		// we will swap the position of Left and Right control.		
		float size_PadWidth = size_Pad * 1.35f;
        // The horizontal pad is 1.35 pad wide and half a pad high; with size_Pad 198 that is 267.3
        // by 99.
        float size_PadHeight = size_PadWidth / 2.7f;
		float size_SmallSquare = size_OneBTX * 0.72f;

		// A quarter of the margin, used as extra spacing beside the vertical pad.
		float leftPosSpace = pad_32 / 4;
		
		// Initialize variables for right-hand control.
		float posLeft, posBottom;
		posLeft = pad_32 + leftPosSpace;		
		// Left Control
		if(Config.leftHand == true)
		{
			// Left-handed mode moves the vertical pad to the right edge with the same margin.
			posLeft = Screen.width - size_PadHeight - (pad_32 + leftPosSpace);
		}
		
		posBottom = pad_32 + rehausseControl;
		guiLeftPad.pixelInset = new Rect(posLeft, posBottom, size_PadHeight, size_Pad * 1.2f);
        // StartMe is called after pixelInset is set so the control reads its new rect.
        padLeftPad.StartMe();                
		
		// Right Control
		posLeft = Screen.width - size_PadWidth - pad_32;
		
		if(Config.leftHand == true)
		{
			posLeft = pad_32;
		}
		
		posBottom = pad_32 + rehausseControl + leftPosSpace;
		guiRightPad.pixelInset = new Rect(posLeft, posBottom, size_PadWidth, size_PadHeight);
        padRightPad.StartMe();
		
		// SteerPad
		posLeft = Screen.width - size_Pad * 1.1f - pad_32;
		
		if(Config.leftHand == true)
		{
			posLeft = pad_32;
		}
		
		posBottom = pad_32 + rehausseControl;
		guiSteerPad.pixelInset = new Rect(posLeft, posBottom, size_Pad * 1.1f, size_Pad * 1.1f);
        padSteerPad.StartMe();
		
		// Break Button
		posLeft = pad_32 + leftPosSpace + size_PadHeight + pad_32;		
		if(Config.leftHand == true)
		{
			// Mirrors the right-handed layout: the button sits one margin to the left of the moved
			// vertical pad.
			posLeft = Screen.width - size_PadHeight - pad_32 - leftPosSpace - pad_32 - size_OneBTX;
		}
		posBottom = pad_32 + rehausseControl;
		guiBreak.pixelInset = new Rect(posLeft, posBottom, size_OneBTX, size_OneBTX);
		buttonBreak.StartMe();
		
		// MapButton ( as IOS Mini)
		float sizeMini = size_Pad * 0.7f;
		// Map button is a square of 0.7 pad, set through myRect rather than pixelInset.
		buttonMap.myRect = new Rect(Screen.width - sizeMini, Screen.height - sizeMini,
									sizeMini, sizeMini);
    	buttonMap.StartMe();
		
		
		// Center Pad, it can be change from original without trouble
		float left = size_Pad * 1.1f + pad_32 * 1.5f;
		guiCenterPad.pixelInset = new Rect(left, Screen.height * 0.35f,
										   Screen.width - left * 2, Screen.height / 2f);
		padCenterPad.StartMe();
		
		
		// header button		
		rectPause = new Rect(0,0,	size_SmallSquare,size_SmallSquare);
		rectCam = new Rect(size_SmallSquare * 1.25f,0,	size_SmallSquare,size_SmallSquare);

		// Rect Sound, Cam
		posXTool = 0;
		size_ToolX = size_OneBTX;
		posYTool = 5 * Config.HeightRatio;
	}
	
	void Start ()
	{
		// false selects Break1; true selects Break0.
		RefreshBreakTexture(false);
		myMap.StartMe();
	}
	
	public void RefreshBreakTexture(bool onoff)
	{
		if (onoff)
			guiBreak.texture = Break0;
		else
			guiBreak.texture = Break1;
	}
	
	public void RefreshSecondBTTexture(bool b)
	{
	}
	
    bool initGui;
    
    void OnGUI()
	{
        GUI.skin = Config.guiskin;
		
		if (!initGui)
		{
			initGui = true;
		}
		
		// The buttons are drawn only in steps 0, 1, 3 and 5.
		if (Config.Step != 1 &&
            Config.Step != 5 &&
            Config.Step != 0 &&
            Config.Step != 3)
			return;
		
		// Pause button
		if (GUI.Button (rectPause, "", "PauseBT"))
		{
			// askForPause toggles, so the same button also resumes from pause.
			pauseMenu.askForPause();
		}
		
		// The garage button is hidden while paused and during missions.
		if (Config.Step == 3 || Config.MissionStep != 0)
			return;
		
		if (GUI.Button (rectCam, "", "GarageBT"))
		{
            // Preferences are saved through UIActive before the scene changes.
            GameObject.Find("GuiManager").GetComponent<ManageDialog>().Canvas.GetComponent<UIActive>().SavePref();
			SceneManager.LoadScene ("Garage");
		}
	}


	// Lefhab mode toggle
    public void UpdateLeftMode()
    {
		// Recomputes every rect from the current screen size and Config.leftHand.
		SetControlRect();
    }
}
