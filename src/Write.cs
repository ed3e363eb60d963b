/*
 * Draws the in-game HUD with immediate-mode GUI, plus a typewriter instruction box on a separate
 * canvas. Other scripts set messages and flags through the ecrire methods, Clear and the
 * Instruction methods. Update counts down the intro, aims the beacon arrow, runs the wrong-way
 * check and types instructions. OnGUI draws by priority: pause, then a timed intro, then the
 * mission message, each hiding everything else, then the wrong-way banner and the regular HUD.
 * Label layouts are measured once behind init flags, which the setters reset, and shared styles
 * are resized by each branch before measuring.
 */
using UnityEngine;

using UnityEngine.UI; // pour canvas

public class Write : MonoBehaviour
{
	private int sizeTitre = 0;
	private string msgTopLeft;
	private string msgIntro;
	private string msgMission;
	private Color colorTopLeft;
	private bool isPause;

	private Rect labelRectTopLeft;
	private Rect labelRectIntro;
	private Rect labelRectMission;
	private Rect labelRectPause;
	public Rect labelRectLeft;
	private Rect radarRectTopLeft;
	public bool hasFailedExplication = false;
	public string failedExplication = string.Empty;

	/// <summary>
	/// Extra vertical offset, set from outside, added below the left mission labels before the
	/// damage gauge is drawn.
	/// </summary>
	public float nextAvailableLeftY;
			
	/// <summary>
	/// Each init flag marks that its label's style and rect are computed; clearing it makes OnGUI
	/// re-measure on its next pass.
	/// </summary>
	private bool labelTopLeft;
	private bool initLabelTopLeft;
	private bool initLabelLeft;
	private bool initPause;

	private bool labelIntro;
	private bool initLabelIntro;

	private bool labelMission;
	private bool initLabelMission;
	private Color colorMission;

	private Color colorRouge;
	private Color colorVert;

	private Texture RadarTexture;
	/// <summary>
	/// hasRadar draws the beacon arrow beside the top-left label; radarCenter is the arrow's
	/// rotation pivot relative to its rect.
	/// </summary>
	private bool hasRadar;
	private Vector2 radarCenter;
	private Transform radarTarget;
	private Transform radarFrom;
	
	private Param2Point myParam2Point;
	/// <summary>
	/// Seconds the intro label stays visible; Update counts it down to zero.
	/// </summary>
	private float deltaIntro;

	private bool labelLimit;
	private string msgLimit;


	/// <summary>
	/// Wrong-way state: beginCountAlert accumulates seconds spent facing away from the beacon, and
	/// activeAlert is set once it exceeds two.
	/// </summary>
	private bool radarAlert;
	private float beginCountAlert;
	private bool activeAlert;

	public bool isInstruction;
	public AudioSource audioTypeWriter;
	public GameObject InstructionCanvas;
	public Text InstructionText;
	private string msgInstruction;
	private int countLettreInstruction;
	/// <summary>
	/// Instruction timing in seconds: countDelayInstruction runs from the message start and is
	/// compared with delayInstruction, before which no letter appears, and with
	/// countTotalInstruction, after which the box closes; countTimeInstruction paces the letters.
	/// </summary>
	private float countTotalInstruction;
	private float countDelayInstruction;
	private float countTimeInstruction;
	private float delayInstruction;

	public Texture2D JaugeDamage;
	public Texture2D JaugeArrest;
	public Texture2D JaugeFill;

	/// <summary>
	/// Gauge frame drawn over the damage fill; starts as JaugeDamage.
	/// </summary>
	public Texture2D JaugeRightCurrent;
	
	// gauge dégat
	private float filldamageMax;
	/// <summary>
	/// Fill bounds in pixels: the bar spans from 58/256 to 247/256 of the gauge width, measured in
	/// from its right edge.
	/// </summary>
	private float filldamageMin;	
	private Rect rectTextureD;
	private Rect rectTextureFillD;
	
	void Awake()
	{
		colorRouge=new Color(0.88f,0,0);
		colorVert=new Color(0,0.88f,0);
		hasFailedExplication=false;
		RadarTexture = (Texture)Resources.Load("img/fleche");
		
		labelRectTopLeft = new Rect(0,0,0,0);
		
		labelRectIntro = new Rect(0,0,0,0);
		labelRectMission = new Rect(0,0,0,0);
		
		labelRectPause = new Rect(0,0,0,0);
		labelRectLeft = new Rect(0,0,0,0);

		float radarWidth = 54 * Config.WidthRatio;
		radarRectTopLeft = new Rect(0,2 * Config.WidthRatio,radarWidth,radarWidth);
		
		
		radarCenter = new Vector2(radarWidth/2, radarWidth/2);


		// Requires an object named Player; its transform is the origin for the beacon direction.
		radarFrom = GameObject.Find("Player").transform;
		myParam2Point = new Param2Point();
		colorTopLeft = Color.white;
		
		isPause = false;

		isInstruction=false;
		// The instruction canvas stays hidden until InstructionMsg shows it.
		InstructionCanvas.SetActive(false);



		// Example: with WidthRatio 1 the gauge is 145.92 by 27 pixels, so filldamageMin is about
		// 33.06 and filldamageMax about 140.79.
		float textWidthD = 256 * Config.WidthRatio*0.57f;
		float textHeightD = 50 * Config.WidthRatio*0.54f;
		
		
		filldamageMax = textWidthD * 247.0f / 256.0f;
		filldamageMin = textWidthD * 58.0f / 256.0f;
		
		rectTextureD = new Rect(Screen.width-textWidthD , 0, textWidthD, textHeightD);
		rectTextureFillD = new Rect(rectTextureD.x + filldamageMin, rectTextureD.y, 0, textHeightD);
		JaugeRightCurrent = JaugeDamage;
	}

	public void changeBeacon( Transform t)
	{
		radarTarget = t;
	}

	/// <summary>
	/// Resets the mission and top-left init flags because the pause label changed the shared
	/// GameLabelTopLeft style, so those labels must reapply their own size and color.
	/// </summary>
	public void clearPause()
	{
		isPause = false;
		initLabelMission  =false;
		initLabelTopLeft = false;
	}

	public void ecrirePause ()
	{
		isPause = true;
		initPause = false;	
	}

	/// <summary>
	/// Color codes are 0 white, 1 red and 2 green; any other value keeps the previous color. A
	/// Beacon object in the scene replaces any target set by changeBeacon, and mission type 24
	/// turns on the wrong-way check.
	/// </summary>
	public void ecrireTopLeft(string msg,int color,bool  radar=false )
	{
		hasRadar=radar;
		radarAlert=false;
		if(Config.currentMISSION.Type==24)
		{
			radarAlert=true;
		}
		if(GameObject.Find("Beacon"))
		{
			radarTarget=GameObject.Find("Beacon").transform;
		}

		msgTopLeft = msg;
		if (color == 0)
			colorTopLeft = Color.white;
		else if (color == 1)
			colorTopLeft = colorRouge;
		else  if (color == 2)
			colorTopLeft = colorVert;

		labelTopLeft = true;
		initLabelTopLeft = false;
	}
	
	
	/// <summary>
	/// Hides every message and the wrong-way banner and closes the instruction box; the pause state
	/// is left as is.
	/// </summary>
	public void Clear()
	{
		labelTopLeft = false;

		labelIntro=false;

		labelMission=false;


		labelLimit=false;
		deltaIntro=0;
		ecrireLimit(false,string.Empty);

		radarAlert=false;


		InstructionEnd();

	}
	void Update()
	{
		if(deltaIntro >0)
		{
			deltaIntro -= Time.deltaTime;
			if (deltaIntro <= 0) {
					deltaIntro = 0;
			}
		}
		if(hasRadar && radarTarget !=null)
		{
			// The angleXZ from this call rotates the arrow in OnGUI and drives the wrong-way
			// check.
			myParam2Point.calculParam(radarFrom.position, radarTarget.position, radarFrom.eulerAngles.y );
			if(radarAlert && Config.Step==1)
			{
				// Facing more than 90 degrees away for over two seconds in total raises the alert;
				// turning back drains the count 1.5 times faster, e.g. a count of 2 clears in
				// about 1.33 seconds. An angle of exactly 90 changes nothing.
				if(Mathf.Abs(myParam2Point.angleXZ) > 90 && !activeAlert)
				{
					beginCountAlert+=Time.deltaTime;
					if(beginCountAlert >2)
					{
						activeAlert=true;
					}
				}
				else if(Mathf.Abs(myParam2Point.angleXZ) < 90 && beginCountAlert >0)
				{
					beginCountAlert-=Time.deltaTime*1.5f;
					if(beginCountAlert <=0)
					{
						activeAlert=false;
					}
				}
				// Called every frame during the check, so the banner follows activeAlert.
				ecrireLimit(activeAlert,"!! Wrong Way !!");
			}
		}

		if(isInstruction)
		{
			InstructionTypeWriter();
		}


	}
	void OnGUI()
	{
		// Skin and depth are set on every call because OnGUI runs several times per frame.
		GUI.skin =Config.guiskin;
		GUI.depth =1;






		// Each of the first three branches returns, so pause, intro and mission messages hide the
		// rest of the HUD.
		if (isPause)
		{

			string displayPause = "Pause";
			if(Config.MissionStep!=0)
			{
				displayPause="Pause : Mission "+Config.currentMISSION.Id;
			}

			if (!initPause)
			{
				initPause = true;

				GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(22 * Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10*Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor=  Color.white;
				Vector2 labelSize = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(displayPause));
				// The label is right-aligned: its width is the text width plus 10*WidthRatio, and
				// x puts its right edge at the screen edge.
				float widthLabel = labelSize.x + Mathf.RoundToInt(10 * Config.WidthRatio);
				float heightLabel = labelSize.y + 4 * Config.WidthRatio;
				
				
				labelRectPause.x = Screen.width - widthLabel;
				labelRectPause.y = 12*Config.HeightRatio;
				labelRectPause.width = widthLabel;
				labelRectPause.height = heightLabel;
				
			}
			GUI.Label(labelRectPause,displayPause, "GameLabelTopLeft");
			return;

			

		}
		else if(labelIntro && deltaIntro>0)
		{
			// Drawn only while deltaIntro is positive; once it runs out, lower-priority labels
			// show even though labelIntro stays true.
			if (!initLabelIntro)
			{
				initLabelIntro = true;
				
				GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(22 * Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10*Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor=  Color.white;
				Vector2 labelSize = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(msgIntro));
				float widthLabel = labelSize.x + Mathf.RoundToInt(10 * Config.WidthRatio);
				float heightLabel = labelSize.y + 4 * Config.WidthRatio;
				
				
				labelRectIntro.x = Screen.width - widthLabel;
				labelRectIntro.y = 12*Config.HeightRatio;
				labelRectIntro.width = widthLabel;
				labelRectIntro.height = heightLabel;
				
			}
			GUI.Label(labelRectIntro,msgIntro, "GameLabelTopLeft");
			return;
		}
		else if(labelMission)
		{
			if (!initLabelMission)
			{
				initLabelMission = true;
				
				// Mission messages use a larger font, 30 scaled by WidthRatio.
				GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(30 * Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10*Config.WidthRatio);
				GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor=  colorMission;
				Vector2 labelSize = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(msgMission));
				float widthLabel = labelSize.x + Mathf.RoundToInt(10 * Config.WidthRatio);
				float heightLabel = labelSize.y + 4 * Config.WidthRatio;
				
				
				labelRectMission.x = Screen.width - widthLabel;
				labelRectMission.y = 12*Config.HeightRatio;
				labelRectMission.width = widthLabel;
				labelRectMission.height = heightLabel;
				
			}
			GUI.Label(labelRectMission,msgMission, "GameLabelTopLeft");
			return;
		}

		else if (labelLimit)
		{
			// This banner does not return, so the HUD below still draws under it.
			GUI.skin.GetStyle("GameLabelLimit").fontSize = Mathf.RoundToInt(32 * Config.WidthRatio);
			GUI.Label(new Rect(0,Screen.height *0.15f,Screen.width,50*Config.WidthRatio), msgLimit, "GameLabelLimit");
				 
		}

		// The regular HUD is hidden while an instruction is active, including after
		// InstructionBegin with no message, and when Config.Step is 7.
		if(!isInstruction && Config.Step!=7)
		{




			if (Config.showGUI)
			{
				if(Config.ShowCarDamage)
				{
					// Stacks the gauge under the left mission labels using labelRectLeft from the
					// previous pass; after a two-line label that rect already points at the second
					// line.
					rectTextureD.y = labelRectLeft.y + labelRectLeft.height + 4 * Config.WidthRatio + nextAvailableLeftY + 4 * Config.WidthRatio;
					rectTextureFillD.y = rectTextureD.y;
					// The fill grows leftward from filldamageMin in from the right edge; at
					// CarDamage 1 its left end reaches filldamageMax in, about 107.7 pixels wide
					// at WidthRatio 1. The frame is drawn after it so it sits on top.
					rectTextureFillD.width = (filldamageMax - filldamageMin) * Config.CarDamage;
					rectTextureFillD.x=Screen.width-filldamageMin-rectTextureFillD.width;
					
					
					GUI.DrawTexture(rectTextureFillD,JaugeFill);
					
					
					GUI.DrawTexture(rectTextureD, JaugeRightCurrent);
				}
				
				
				if (labelTopLeft)
				{
					if (!initLabelTopLeft)
					{
						initLabelTopLeft = true;

						GUI.skin.GetStyle("GameLabelTopLeft").fontSize = Mathf.RoundToInt(19 * Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelTopLeft").padding.right = Mathf.RoundToInt(10*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelTopLeft").normal.textColor=  colorTopLeft;
						Vector2 labelSize = GUI.skin.GetStyle("GameLabelTopLeft").CalcSize(new GUIContent(msgTopLeft));
						float widthLabel = labelSize.x + Mathf.RoundToInt(10 * Config.WidthRatio);
						float heightLabel = labelSize.y + 4 * Config.WidthRatio;
						
						
						labelRectTopLeft.x = Screen.width - widthLabel;
						labelRectTopLeft.y = 12*Config.HeightRatio;
						labelRectTopLeft.width = widthLabel;
						labelRectTopLeft.height = heightLabel;

						if(hasRadar)
						{
							// The arrow sits left of the label, overlapping it by a tenth of its
							// width; this runs only on init, so hasRadar must be set before the
							// flag is cleared, as ecrireTopLeft does.
							radarRectTopLeft.x = labelRectTopLeft.x - radarRectTopLeft.width * 0.9f;
						}


					}
					GUI.Label(labelRectTopLeft,msgTopLeft, "GameLabelTopLeft");
					if(hasRadar && radarTarget!=null)
					{
						// Rotates the GUI matrix around the arrow's centre for this texture only,
						// then restores it so later GUI calls are not rotated.
						Matrix4x4 tempMatrix = GUI.matrix;
						GUIUtility.RotateAroundPivot(myParam2Point.angleXZ,new Vector2(radarRectTopLeft.x + radarCenter.x ,radarRectTopLeft.y + radarCenter.y));
						GUI.DrawTexture(radarRectTopLeft, RadarTexture);
						GUI.matrix = tempMatrix;
					}

				}
				if(Config.MissionStep==2)
				{
					if (!initLabelLeft)
					{
						initLabelLeft = true;

						GUI.skin.GetStyle("GameLabelLeft").fontSize = Mathf.RoundToInt(15*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft").padding.right = Mathf.RoundToInt(10*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft").normal.textColor= Color.white ;
						GUI.skin.GetStyle("GameLabelLeft2").fontSize = Mathf.RoundToInt(13*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft2").padding.right = Mathf.RoundToInt(10*Config.WidthRatio);
						GUI.skin.GetStyle("GameLabelLeft2").normal.textColor= Color.white;
					}
					string sA=string.Empty;
					string sB=string.Empty;
					Color colorA=Color.white;
					Color colorB=Color.white;
					
					// Each mission type fills up to two lines, sA in GameLabelLeft and sB in
					// GameLabelLeft2; types not listed leave both empty and nothing is drawn.
					switch(Config.currentMISSION.Type)
					{
					case 5:
						sA="Time : "+Config.winScore+ " sec";
						// opt1 picks which condition line is shown; a nonzero currentScore reads
						// as YES, tinted red for touches and green for reaching the speed.
						if(Config.currentMISSION.opt1==0 )
						{
							if(Config.currentScore!=0 )
							{
								colorB=colorRouge;
								sB="Touched Cone : YES";
							}
							else
							{
								sB="Touched Cone : NO";
							}
						}
						else if(Config.currentMISSION.opt1==1 )
						{
							if(Config.currentScore!=0 )
							{
								colorB=colorVert;
								sB="Reach 240 km/h : YES";
							}
							else
							{
								sB="Reach 240 km/h : NO";
							}
						}
						else if(Config.currentMISSION.opt1==2 )
						{
							if(Config.currentScore!=0 )
							{
								colorB=colorRouge;
								sB="Touched Border : YES";
							}
							else
							{
								sB="Touched Border : NO";
							}
						}
							
						break;
						
					case 8:
						// A currentScore of -1 shows dashes. Otherwise winScore must hold a
						// number, parsed to pick the tint: at or above opt2 red, at or above opt1
						// orange, e.g. opt1 50, opt2 100 and a value of 75 gives orange.
						if(Config.currentScore!=-1)
						{
							float valeur= System.Single.Parse(Config.winScore);
							if(valeur >=Config.currentMISSION.opt2)
							{
								colorA=new Color(0.9f,0.18f,0.18f);
							}
							else if (valeur >=Config.currentMISSION.opt1)
							{
								colorA=new Color(0.9f,0.46f,0.17f);
							}
							sA="Max Distance : "+Config.currentScore.ToString("F1")+" m";
						}
						else
						{
							sA="Max Distance : -- m";
						}

						
						break;
					case 22:
						sA="Stars collected: "+Config.currentScore+" / 2";
						
						break;
					case 24:
						sA="Position : "+ Utils.NbToPos(Mathf.FloorToInt(Config.currentScore2));
						
						break;
					case 26:
						sB="Timeleft : "+Config.winScore+ " sec";
						sA="Destroyed Cars : "+Config.currentScore;
						
						break;
					case 42:
						sA="Timeleft : "+Config.winScore+ " sec";
						sB="Distance : "+Config.currentScore+" m";
						
						break;
					case 43:
						sA="Arrest : "+(Config.CarDamage*100).ToString("F0")+ " %";
						break;
						
					case 44:
						
						sA="Timeleft : "+Config.winScore+ " sec";
						
						
						
						break;
						
						
						
					case 45:
						if(Config.currentScore!=-1)
						{
							
							// Same thresholds as type 8, but here winScore is also shown as the
							// current distance.
							float value= System.Single.Parse(Config.winScore);
							if(value >=Config.currentMISSION.opt2)
							{
								colorA=new Color(0.9f,0.18f,0.18f);
							}
							else if (value >=Config.currentMISSION.opt1)
							{
								colorA=new Color(0.9f,0.46f,0.17f);
							}
							
							sA="Distance : "+Config.winScore+" m";
							sB="Max Distance : "+Config.currentScore.ToString("F1")+" m";
							
						}
						else
						{
							sA="Distance : -- m";
							sB="Max Distance : -- m";
						}

						break;
					case 46:
						sA="Violations : "+Config.currentScore;
						sB="Maxspeed : "+Config.currentScore2+" km/h";
						break;
					}
					
					if(sA.Length >0)
					{
						Vector2 labelSize;
						if(sB.Length>0)
						{
							Vector2 sizeA = GUI.skin.GetStyle("GameLabelLeft").CalcSize(new GUIContent(sA));
							Vector2 sizeB = GUI.skin.GetStyle("GameLabelLeft2").CalcSize(new GUIContent(sB));
							// Width comes from the wider line, and both lines use that line's
							// height.
							if(sizeA.x < sizeB.x)
							{
								labelSize=sizeB;
							}
							else
							{
								labelSize=sizeA;
							}

						}
						else
						{
							labelSize = GUI.skin.GetStyle("GameLabelLeft").CalcSize(new GUIContent(sA));
						}


						float widthLabel = labelSize.x + Mathf.RoundToInt(10 * Config.WidthRatio);
						float heightLabel = labelSize.y + 6 * Config.WidthRatio;
						
						
						labelRectLeft.x = Screen.width - widthLabel;
						// Placed 6*HeightRatio below the top-left label's cached rect.
						labelRectLeft.y = 6*Config.HeightRatio+labelRectTopLeft.y+labelRectTopLeft.height;
						labelRectLeft.width = widthLabel;
						labelRectLeft.height = heightLabel;

						
						GUI.color=colorA;

						GUI.Label(labelRectLeft,sA, "GameLabelLeft");
						if(sB.Length>0)
						{
							// The second line reuses the rect one line plus 1*WidthRatio lower,
							// which leaves labelRectLeft on the second line for the gauge.
							labelRectLeft.y+=labelRectLeft.height+1*Config.WidthRatio;

							GUI.color= colorB;

							GUI.Label(labelRectLeft,sB, "GameLabelLeft2");
						}
						// Restores the tint so later GUI drawing is not colored.
						GUI.color=Color.white;
					}
						
				}

	
		     }





		}


	}

	/// <summary>
	/// time is the number of seconds the intro stays on screen, counted down in Update.
	/// </summary>
	public void ecrireIntro(string msg, float time)
	{
		deltaIntro = time;
		labelIntro = true;
		initLabelIntro = false;
		msgIntro = msg;
	}


	/// <summary>
	/// Update also calls this every frame during the wrong-way check, which then overwrites any
	/// other limit text.
	/// </summary>
	public void ecrireLimit(bool write, string msg)
	{
		msgLimit =msg;
		labelLimit=write;
		

	}


	/// <summary>
	/// Closes any instruction first, since an active instruction hides the HUD. Color 0 gives white
	/// and any other value red. The failure explanation is added on a new line when
	/// hasFailedExplication is set.
	/// </summary>
	public void ecrireMission(string msg,int color)
	{
		InstructionEnd();
		if(color==0)
		{
			colorMission=Color.white;
		}
		else
		{
			colorMission=colorRouge;
		}
		labelMission = true;
		initLabelMission = false;
		msgMission = msg;
		if(hasFailedExplication)
		{
			msgMission=msgMission+"\n"+failedExplication;
		}
		
	}
	/// <summary>
	/// Marks an instruction as active with no text, which hides the HUD without typing anything or
	/// showing the canvas.
	/// </summary>
	public void InstructionBegin()
	{
		isInstruction=true;
		msgInstruction=string.Empty;
	}
	/// <summary>
	/// time is the total seconds, counted from this call and including delay, before the box
	/// closes, and 0 sets 99999 seconds; delay is the wait before the first letter, e.g. time 5 and
	/// delay 1 types from 1 second and closes after 5.
	/// </summary>
	public void InstructionMsg(string msg,float time,float delay)
	{
		isInstruction=true;
		countLettreInstruction=0;
		countTimeInstruction =0;
		countDelayInstruction=0;
		delayInstruction=delay;
		if(time==0)
		{
			countTotalInstruction=99999;
		}
		else
		{
			countTotalInstruction=time;
		}
		msgInstruction =msg;
		InstructionText.text="";
		InstructionCanvas.SetActive(true);
		
	}
	public void InstructionEnd()
	{
		isInstruction=false;
		InstructionCanvas.SetActive(false);
	}
	/// <summary>
	/// Runs from Update while an instruction is active and does nothing for an empty message.
	/// </summary>
	void InstructionTypeWriter()
	{
		if(msgInstruction.Length>0)
		{
			if (countDelayInstruction < countTotalInstruction)
			{
				countDelayInstruction+=Time.deltaTime;
				if(countDelayInstruction < delayInstruction)
				{
					return;
				}
				if(countDelayInstruction > countTotalInstruction)
				{
					InstructionEnd();
					return;
				}
			}  
			// The count runs up to Length inclusive so Substring can show the whole text; one step
			// past that stops the typing sound.
			if( countLettreInstruction <= msgInstruction.Length )
			{
				countTimeInstruction += Time.deltaTime;
				
				InstructionText.text=msgInstruction.Substring(0,countLettreInstruction);
				if(countTimeInstruction > 0.06f)
				{
					// Subtracting 0.06 instead of resetting keeps the leftover time, so letters
					// come about one per 0.06 seconds, at most one per frame; a 5-letter text is
					// complete after about 0.30 seconds.
					countTimeInstruction-=0.06f;
					countLettreInstruction++;  
					if(!audioTypeWriter.isPlaying)
					{
						audioTypeWriter.Play();
					}
				}
			}
			else
			{
					if(audioTypeWriter.isPlaying)
					audioTypeWriter.Stop();
			}
		}
	}
}
