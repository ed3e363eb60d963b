/*
 * Holds the game's shared static state: screen scaling, settings, ad counters, player progress and
 * the current mission, read and written directly by the other scripts. Some fields are filled by
 * components in their Awake, such as MyPlayer by PlayerCar and myMissionManager by ManageMission,
 * so they are null before those run.
 */
using UnityEngine;

public static class Config
{
	public enum MissionType { Arrested, GoA, Checkpoint, ReachSpeed, Escort }

	public enum ProfileType { Cautious, Novice, Quiet, Excited, Normal, Drunk }

	public enum ArrestStatusType { None, Wait, Run }

	public static bool DEBUG = false;
	public static string BundleID = "com.examplestudio.PoliceCarDriving";
	public static float TwoPi = Mathf.PI * 2f;

	// Screen
	public static bool isInitailzed;
	public static float screenDPI;
	public static bool Mini;
	public static bool MiniTablette;
	public static bool Tablette;
	public static float FictifWidth = 800f;
	public static float FictifHeight = 480f;
	public static float WidthRatio = 1f;
	public static float HeightRatio = 1f;
	public static float WidthRealRatio = 1f;
	public static float HeightRealRatio = 1f;
	public static GUISkin guiskin;
	public static bool showGUI = true;
	public static GameObject AllControl;

	// Settings
	public static bool leftHand;
	public static bool muteAll;
	public static bool muteMusic;
	public static float AudioTime;
	public static int Quality;
	public static bool checkLowFps;
	public static int constLowFps = 20;
	public static int PadMode = 1;
	public static bool DirectStartGame;
	public static bool MODE_DRIFT;

	// Ads
	public static bool NOADS;
	public static int PubProvider;
	public static int PubHz = 3;
	public static bool StatOnce;
	public static bool PauseBecauseInterstitial;
	public static int nbMissionMenu;
	public static int nbMissionJouer;
	public static int nbMissionRefuel;

	// Player
	public static int COINS;
	public static int RANK = -1;
	public static int CAR = 1;
	public static int TIRE;
	public static int RENDERER;
	public static Color COLORSMOKE = Color.white;
	/// <summary>
	/// Highest CarPhysics.Speed reached, stored in m/s rather than km/h.
	/// </summary>
	public static float MaxSpeed;
	public static float DistanceKM;
	/// <summary>
	/// Multiplier from m/s to km/h.
	/// </summary>
	public static float SpeedAdjust = 3.6f;
	public static PlayerCar MyPlayer;
	public static Toast myToast;

	// Missions
	public static int Step;
	public static int LastStep;
	/// <summary>
	/// 0 when no mission runs; ManageMission sets 2 when one starts.
	/// </summary>
	public static int MissionStep;
	public static int nbMissionFinished;
	public static OneMission currentMISSION = new OneMission();
	public static OneRMission currentRMISSION;
	public static ManageMission myMissionManager;
	public static PoliceCity myPoliceDrift;
	public static float currentScore;
	public static float currentScore2;
	public static string winScore = "0";
	public static int winNbStar;
	public static string failedExplication = string.Empty;
	public static float CarDamage;
	public static bool ShowCarDamage;
	/// <summary>
	/// Vector3.zero means unset: HelicopterController and ManageMission use it, with
	/// ForceRotationCopter, only when it is nonzero.
	/// </summary>
	public static Vector3 ForcePositionCopter;
	public static Quaternion ForceRotationCopter = Quaternion.identity;
}
