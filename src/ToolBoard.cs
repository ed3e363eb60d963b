/*
 * Draws the driving HUD and tracks distance and fuel. The HUD is a speed readout, fuel gauge,
 * missions button and rank icon, stacked under ManageGUI's pause rect. Awake loads fuel, distance
 * and top speed from PlayerPrefs, and Start builds the rects. Update blinks the missions button,
 * adds distance in step 1 and drains fuel outside missions. An empty tank refills to full and,
 * unless NOADS, calls the mission manager's LoadingRefuel. OnGUI draws with immediate-mode GUI and
 * shows the gauge, missions button and rank only outside missions.
 */
using UnityEngine;

public class ToolBoard : MonoBehaviour {
	
	ManageGUI myGui;
	
	public Texture2D JaugeFuel;
	public Texture2D JaugeFill;
	public Texture2D SpeedTxt;
	public Texture2D DistTxt;
	
	
	Rect rectLabelSpeed;
	Rect rectImgSpeed;
	
	Rect rectMissions;
	Rect rectRank;
	
	Rect rectTexture;
	Rect rectTextureFill;
	float fillFuelMax;
	float fillFuelMin;
	/// <summary>
	/// Fuel as a fraction from 0 to 1 of a full tank.
	/// </summary>
	public float FillFuelCL;
	
	CarPhysics myCar;
	bool initFont;
			
	int tailleTexte;
	

	public Texture2D missionNormal;
	public Texture2D missionActive;
	public bool warnMission = true;
	public bool warnMissionGUI = true;
	float countM;
	public bool mActive;

	/// <summary>
	/// Starts at -1, so blinking stops only from the second OnDisable on.
	/// </summary>
	int countDisable = -1;
	
	int curPalierRank;

	GUIStyle missionBTStyle;
	
	void Awake()
	{
		initFont = false;
		myGui = (ManageGUI)GameObject.Find("GuiControl").GetComponent(typeof(ManageGUI));
		myCar = (CarPhysics)GameObject.Find("Player").GetComponent(typeof(CarPhysics));
		
		FillFuelCL = PlayerPrefs.GetFloat("fuel", 1f);
        // A saved level of zero or less resets to a full tank.
        if (FillFuelCL <= 0)
        {
            FillFuelCL = 1f;
            PlayerPrefs.SetFloat("fuel", 1f);
        }

		Config.DistanceKM = PlayerPrefs.GetFloat("distancekm",0f);
		Config.MaxSpeed = PlayerPrefs.GetFloat("maxspeed",0f);
	}
	
	void Start()
	{
		// SpeedBox
		float speedBoxY = myGui.rectPause.y + myGui.rectPause.height - 2 * Config.WidthRatio;
		
		float dimX = 256 * Config.WidthRatio * 0.45f;
		float dimY = 50 * Config.WidthRatio * 0.45f;		
		rectImgSpeed = new Rect(0, speedBoxY, dimX, dimY);
				
		tailleTexte = Mathf.RoundToInt(16 * Config.WidthRatio);
		float labelWidth = tailleTexte * 6;
		rectLabelSpeed = new Rect(dimX * 0.296875f, rectImgSpeed.y, labelWidth, dimY);
		
		// fuel
		fillFuelMax =  dimX * .95703125f;
		fillFuelMin  = dimX * .2265625f;
				
		rectTexture = new Rect(0, rectImgSpeed.y + rectImgSpeed.height + 4 * Config.WidthRatio, dimX , dimY);
		rectTextureFill = new Rect(rectTexture.x + fillFuelMin, rectTexture.y, 0, dimY);
		
		// Mission Bt
		rectMissions = new Rect(0, rectTexture.y + rectTexture.height + 4 * Config.WidthRatio, dimX, dimX * 0.5f);
		
		// Rank
		float dimRank = dimX*0.44f;
		rectRank = new Rect(rectMissions.x + rectMissions.width/2 - dimRank/2, rectMissions.y + rectMissions.height/2 - dimRank/2, dimRank, dimRank);
	}

	void OnDisable(){
		if (countDisable < 1)
			countDisable++;
	}

	void Update()
	{
		curPalierRank = Mathf.FloorToInt((float)Config.RANK / Config.myMissionManager.PALIER_RANK);

		if(warnMission){
			// countM grows by 2 per second, so the state flips every half second; the blinking
			// ends once countM reaches 40, after 20 seconds.
			if (Mathf.FloorToInt(countM) % 2 == 0){
				mActive = false;
			}else{
				mActive = true;
			}
			countM += Time.deltaTime * 2f;
			if (countDisable > 0 || countM >= 40f){
				warnMission = false;
				mActive = false;
			}
		}

        if (Config.Step != 1)
            return;
			
        // Distance counts reverse speed too and is not saved here.
        Config.DistanceKM += Mathf.Abs(myCar.Speed) * Time.deltaTime * 0.003f;

        if (Config.MissionStep != 0)
            return;
			
		// For example, speed 100 for one second drains 0.015 of the tank.
		FillFuelCL -= Mathf.Abs(myCar.Speed) * Time.deltaTime * 0.00015f;
		if (FillFuelCL <= 0)
        {
            FillFuelCL = 1f;
            PlayerPrefs.SetFloat("fuel", 1f);
            if (!Config.NOADS)
            {
                Config.myMissionManager.LoadingRefuel();
            }
        }
	}

	void OnGUI()
	{
		GUI.depth = 2;
		
        GUI.skin = Config.guiskin;

		// Font sizes are set once on shared skin styles, so every user of Config.guiskin sees
		// them.
		if (!initFont)
		{
			initFont = true;
            GUI.skin.GetStyle("GameLabelSpeed").fontSize = tailleTexte;
            GUI.skin.GetStyle("GameLabelDist").fontSize = Mathf.RoundToInt(tailleTexte * 0.8f);
            GUI.skin.GetStyle("MissionsBT").fontSize = Mathf.RoundToInt(tailleTexte * 1.1f);
		}
		
		if(warnMissionGUI){
			if(missionBTStyle==null)
				missionBTStyle = GUI.skin.GetStyle("MissionsBT");

			if(mActive){
				missionBTStyle.normal.background = missionActive;
			}else{
				missionBTStyle.normal.background = missionNormal;
			}
			// The flag is cleared one frame after blinking stops, so the last frame sets the
			// normal background.
			if (!warnMission)
				warnMissionGUI = false;
		}
		
		// Speed box
		GUI.DrawTexture(rectImgSpeed, SpeedTxt);
		GUI.Label(rectLabelSpeed, (myCar.Speed*Config.SpeedAdjust).ToString("F0") + " km/h", "GameLabelSpeed");
	
		//fuel
		if(Config.MissionStep == 0)
		{
			// The fill width scales with fuel and is drawn before the frame so the frame covers
			// its edges.
			rectTextureFill.width = (fillFuelMax - fillFuelMin) * FillFuelCL;
			GUI.DrawTexture(rectTextureFill, JaugeFill);
			GUI.DrawTexture(rectTexture, JaugeFuel);
			
			// Missions
			if (GUI.Button (rectMissions, "", "MissionsBT"))
			{
				Config.myMissionManager.onClickMissionsShow();
				GoogleAnalytics.Instance.LogEvent("MissionUI", "Click on mission button", "");
			}
			

			// Tier+1 index, so rank -1 shows the first sprite.
			GUI.DrawTexture(rectRank, Config.myMissionManager.Ranks[curPalierRank+1].texture);
		}
	}
}
