// The city (FreeFlight): the player's car, driving by keyboard, mouse, touch and tilt, camera, HUD, pause, water and flips.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityTests
{
	/// <summary>
	/// Each test starts here. Held axes, mouse, tilt and touches are released first, then a fresh
	/// game starts at the menu on the given platform and FreeFlight loads. After a Relaunch, tests
	/// read Config.MyPlayer again instead of this returned value.
	/// </summary>
	static PlayerCar City(string platform = "desktop")
	{
		// the engine's reset keeps held input: release what an earlier test held
		Engine.SetAxis("Vertical", 0f);
		Engine.SetAxis("Horizontal", 0f);
		Engine.SetTilt(0f, 0f, -1f);
		Engine.SetMouse("up", 0f, 0f);
		// Each touch id from 1 to 5 is ended. An ArgumentException from ending one is swallowed so
		// the loop still reaches the remaining ids.
		for (int i = 1; i <= 5; i++) try { Engine.SetTouch(i, 0f, 0f, "ended"); } catch (System.ArgumentException) { }
		Harness.Start("Menu", platform);
		Harness.Load("FreeFlight");
		return Config.MyPlayer;
	}

	/// <summary>
	/// Goes through Menu into FreeFlight again, for the checks that values saved during the run
	/// come back on the next start.
	/// </summary>
	static void Relaunch()
	{
		Harness.Restart();
		Harness.Load("Menu");
		Harness.Load("FreeFlight");
	}

	static T Find<T>() where T : Object { return Harness.Find<T>(); }

	/// <summary>
	/// These input helpers set a value and advance exactly one frame, so the game has read the
	/// change once before the next assertion.
	/// </summary>
	static void Throttle(float v) { Engine.SetAxis("Vertical", v); Engine.Frame(); }

	static void Mouse(string action, float x, float y) { Engine.SetMouse(action, x, y); Engine.Frame(); }

	static void Touch(int id, float x, float y, string phase) { Engine.SetTouch(id, x, y, phase); Engine.Frame(); }

	/// <summary>
	/// Matches a substring of last frame's GuiDrawn.ToString lines. A label with text 36 km/h reads
	/// Label "36 km/h" ..., and a drawn texture adds tex= and its name.
	/// </summary>
	static bool Drawn(string what) { return Engine.DrawnLastFrame().Any(l => l.Contains(what)); }

	/// <summary>
	/// Unity's eulerAngles.y lies in 0 to 360, so yaw ranges here only fit turns that raise the
	/// yaw; changes are compared with Mathf.DeltaAngle so they survive the wrap past 360.
	/// </summary>
	static float Yaw(PlayerCar car) { return car.transform.eulerAngles.y; }

	/// <summary>
	/// After two seconds of full throttle the GarageBT click saves lastposZ. Throttle is still held
	/// on that click frame, so the saved z may lead the position read just before by up to one
	/// unit. The axis is released before Relaunch, and the car must come back at that z with its
	/// fuel kept to 3 decimals.
	/// </summary>
	[Fact]
	public void CarAppearsAtDefaultPlaceThenWhereTheGarageButtonSavedIt()
	{
		var car = City();
		Assert.Equal(new Vector3(-319f, 41f, -985f), car.transform.position);
		Assert.Equal("Player", car.name);
		Assert.Equal(RCC_Settings.BehaviorType.Custom, RCC_Settings.Instance.behaviorType);
		Throttle(1f);
		Harness.Seconds(2f);
		Vector3 at = car.transform.position;
		float fuel = Find<ToolBoard>().FillFuelCL;
		Engine.ClickGui("GarageBT");
		Engine.Frame();
		float z = PlayerPrefs.GetFloat("lastposZ");
		Assert.InRange(z - at.z, 0f, 1f);
		Engine.SetAxis("Vertical", 0f);
		Relaunch();
		Assert.Equal(z, Config.MyPlayer.transform.position.z);
		Assert.Equal(fuel, Find<ToolBoard>().FillFuelCL, 3);
		Assert.True(Config.DistanceKM > 0f);
	}

	/// <summary>
	/// Config.Step is 5 on arrival. The first throttled frame must already show step 1, and one
	/// more second must cover over 2 units at a Speed above 7.
	/// </summary>
	[Fact]
	public void StepFiveHoldsTheBrakeUntilTheFirstThrottle()
	{
		var car = City();
		Assert.Equal(5, Config.Step);
		Harness.Seconds(0.5f);
		Throttle(1f);
		Assert.Equal(1, Config.Step);
		Vector3 at = car.transform.position;
		Harness.Seconds(1f);
		Assert.True(car.transform.position.z - at.z > 2f);
		Assert.True(car.carPhysics.Speed > 7f);
	}

	/// <summary>
	/// Full throttle with full right steer for 2 s. The first Brake press switches on myGyro, its
	/// gyro1 object and the siren AudioSource, and the second press switches all three off. A click
	/// at (1200, 650) opens the minimap with the player mark, and a click at (640, 400) closes it.
	/// </summary>
	[Fact]
	public void KeyboardDrivesBrakeKeyTogglesLightsAndSirenMapButtonShowsTheMap()
	{
		var car = City();
		Throttle(1f);
		Engine.SetAxis("Horizontal", 1f);
		Harness.Seconds(2f);
		Assert.True(car.carPhysics.Speed * Config.SpeedAdjust > 50f);
		Assert.InRange(Yaw(car), 10f, 90f);
		var siren = car.GetComponentInChildren<AudioSource>();
		Engine.PressKey("Brake");
		Engine.Frame();
		Assert.True(car.myGyro.isActive && car.myGyro.gyro1.gameObject.activeSelf && siren.isPlaying);
		Engine.PressKey("Brake");
		Engine.Frame();
		Assert.False(car.myGyro.isActive || car.myGyro.gyro1.gameObject.activeSelf || siren.isPlaying);
		Mouse("down", 1200f, 650f);
		Mouse("up", 1200f, 650f);
		Assert.True(Drawn("img/minimap") && Drawn("tex=img/playermark"));
		Mouse("down", 640f, 400f);
		Mouse("up", 640f, 400f);
		Assert.False(Drawn("img/minimap"));
	}

	/// <summary>
	/// Signed angle in degrees between the car's backward direction and the flat car-to-camera
	/// offset, taken as atan2 of their 2D cross and dot products; 0 means straight behind. For
	/// example, back (0,0,-1) with offset (0,0,-5) gives atan2(0, 5) = 0, and offset (5,0,0) gives
	/// atan2(5, 0) = 90.
	/// </summary>
	static float ViewAngle(PlayerCar car)
	{
		Vector3 d = Find<CameraMove>().transform.position - car.transform.position;
		d.y = 0f;
		Vector3 back = -car.transform.forward;
		return Mathf.Atan2(back.x * d.z - back.z * d.x, back.x * d.x + back.z * d.z) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// While turning with Horizontal at -1, the camera must stay within 15 degrees of straight
	/// behind, at 5 to 10 units. A drag of ten 20-pixel steps (200 pixels) must swing it 25 to 60
	/// degrees, and 2 s after release it must be back within 3 degrees.
	/// </summary>
	[Fact]
	public void CameraFollowsBehindTurnsByDragAndComesBack()
	{
		var car = City();
		Throttle(1f);
		Engine.SetAxis("Horizontal", -1f);
		Harness.Seconds(2f);
		Assert.InRange(Mathf.Abs(ViewAngle(car)), 0f, 15f);
		Assert.InRange(Vector3.Distance(Find<CameraMove>().transform.position, car.transform.position), 5f, 10f);
		Engine.SetAxis("Horizontal", 0f);
		Mouse("down", 640f, 400f);
		for (int i = 1; i <= 10; i++) Mouse("drag", 640f + 20f * i, 400f);
		Harness.Seconds(0.5f);
		Assert.InRange(Mathf.Abs(ViewAngle(car)), 25f, 60f);
		Mouse("up", 840f, 400f);
		Harness.Seconds(2f);
		Assert.InRange(Mathf.Abs(ViewAngle(car)), 0f, 3f);
	}

	/// <summary>
	/// Touch 1 at (1130, 300) is never ended and acts as the throttle, as the step moving to 1
	/// shows. Touch 2 at (400, 140) steers the yaw up. Touch 3 at (930, 120) turns myGyro on, and
	/// it stays on after the finger lifts.
	/// </summary>
	[Fact]
	public void TouchPedalsButtonsBrakeWheelAndDrag()
	{
		var car = City("android");
		Touch(1, 1130f, 300f, "began");
		Assert.Equal(1, Config.Step);
		Touch(2, 400f, 140f, "began");
		Harness.Seconds(1.5f);
		Assert.True(car.carPhysics.Speed > 8f);
		Assert.InRange(Yaw(car), 5f, 90f);
		Touch(2, 400f, 140f, "ended");
		Touch(3, 930f, 120f, "began");
		Assert.True(car.myGyro.isActive);
		Touch(3, 930f, 120f, "ended");
		Assert.True(car.myGyro.isActive);
		Config.PadMode = 2;
		var wheel = Find<GuiSteerWheel>();
		// In PadMode 2 the wheel is grabbed at the bottom centre of its touch zone, then moved 25
		// px right and 10 px up six times (150 by 60). That must push wheel.position past 0.2 and
		// turn the car by over 3 degrees in half a second. Touch 5 then drags 100 px to swing the
		// camera.
		Touch(4, (wheel.touchZone.x + wheel.touchZone.width / 2f), wheel.touchZone.yMax - 5f, "began");
		float yaw = Yaw(car);
		for (int i = 1; i <= 6; i++) Touch(4, (wheel.touchZone.x + wheel.touchZone.width / 2f) + 25f * i, wheel.touchZone.yMax - 10f * i, "moved");
		Assert.True(wheel.position > 0.2f);
		Harness.Seconds(0.5f);
		Assert.True(Mathf.DeltaAngle(yaw, Yaw(car)) > 3f);
		Touch(5, 640f, 400f, "began");
		Touch(5, 740f, 400f, "moved");
		Harness.Seconds(0.2f);
		Assert.InRange(Mathf.Abs(ViewAngle(car)), 10f, 40f);
	}

	/// <summary>
	/// Gyro mode (PadMode 0) with the throttle held by touch 1. A tilt x of 0.3 must give
	/// InputGyro.pitch between 0.77 and 0.78 and a yaw of 15 to 90, and -0.3 must turn the car back
	/// by over 10 degrees in half a second.
	/// </summary>
	[Fact]
	public void TiltSteersInGyroMode()
	{
		var car = City("android");
		Config.PadMode = 0;
		Touch(1, 1130f, 300f, "began");
		Harness.Seconds(1f);
		Engine.SetTilt(0.3f, 0f, -1f);
		Harness.Seconds(1f);
		Assert.InRange(Find<InputGyro>().pitch, 0.77f, 0.78f);
		Assert.InRange(Yaw(car), 15f, 90f);
		float yaw = Yaw(car);
		Engine.SetTilt(-0.3f, 0f, -1f);
		Harness.Seconds(0.5f);
		Assert.True(Mathf.DeltaAngle(yaw, Yaw(car)) < -10f);
	}

	[Fact]
	public void TurnGainByPadModeAndTheWheelAndTiltCurves()
	{
		var car = City();
		var curves = Find<ControlSettings>();
		Throttle(1f);
		// The first throttle moves Config.Step from 5 to 1 and ends the brake hold. It is then let
		// go, because each case sets the speed by hand.
		Throttle(0f);
		// Expected steer for each pad mode. Keyboard mode 1 scales full input to 0.7. Wheel mode
		// reads TURN_CURVE_WHEEL at the input. Tilt mode reads TURN_CURVE_TILT at the input's size
		// and restores the sign, so -0.6 gives minus the curve at 0.6.
		var cases = new[] { (mode: 1, input: 1f, steer: 0.7f), (mode: 2, input: 0.5f, steer: curves.TURN_CURVE_WHEEL.Evaluate(0.5f)),
			(mode: 0, input: -0.6f, steer: -curves.TURN_CURVE_TILT.Evaluate(0.6f)) };
		foreach (var c in cases)
		{
			Config.PadMode = c.mode;
			// Speed is reset to 20 in each case so all three turn at the same speed.
			car.carPhysics.Speed = 20f;
			Engine.SetAxis("Horizontal", c.input);
			Engine.Frame();
			float yaw = Yaw(car), t = Time.fixedTime;
			Harness.Seconds(0.5f);
			// The yaw change over the elapsed fixed time, divided by TurnSpeed, must equal the
			// steer to 2 decimals. With steer 0.7, for example, 0.5 s must turn the car 0.35 times
			// TurnSpeed degrees.
			Assert.Equal(c.steer, Mathf.DeltaAngle(yaw, Yaw(car)) / (car.carPhysics.TurnSpeed * (Time.fixedTime - t)), 2);
		}
	}

	/// <summary>
	/// With top speed capped at 36, the HUD must show 36 km/h. One more second must add 0.03 to
	/// DistanceKM and take 0.0015 from the fuel, that is 0.05 fuel per km. After 6 s without
	/// throttle neither changes, so both follow motion. MissionsBT opens a panel containing Next
	/// Rank in.
	/// </summary>
	[Fact]
	public void HudShowsSpeedAddsDistanceDrainsFuelWithSpeedAndOpensMissions()
	{
		var car = City();
		var tool = Find<ToolBoard>();
		car.carPhysics.SetRealMaxspeed(36f);
		Throttle(1f);
		Harness.Seconds(2f);
		Assert.True(Drawn("Label \"36 km/h\""));
		float km = Config.DistanceKM, fuel = tool.FillFuelCL;
		Harness.Seconds(1f);
		Assert.Equal(0.03f, Config.DistanceKM - km, 3);
		Assert.Equal(0.0015f, fuel - tool.FillFuelCL, 4);
		Throttle(0f);
		Harness.Seconds(6f);
		km = Config.DistanceKM;
		fuel = tool.FillFuelCL;
		Harness.Seconds(1f);
		Assert.Equal(km, Config.DistanceKM);
		Assert.Equal(fuel, tool.FillFuelCL);
		Assert.True(Drawn("tex=rank/0"));
		Engine.ClickGui("MissionsBT");
		Harness.Seconds(0.1f);
		Assert.Contains(Engine.ShownUi(), l => l.Contains("Next Rank in"));
	}

	/// <summary>
	/// Fuel set to 0.00001 while driving must, within one frame, refill the tank to 1, save fuel 1
	/// and show UIRefuel. The go button appears after 4 s, and onClickGoRefuel closes
	/// LoadingMission and returns to step 5 with the tank still full.
	/// </summary>
	[Fact]
	public void AnEmptyTankOpensTheRefuelScreenWithAFullTank()
	{
		City();
		var tool = Find<ToolBoard>();
		Throttle(1f);
		Harness.Seconds(0.5f);
		tool.FillFuelCL = 0.00001f;
		Engine.Frame();
		Assert.Equal(1f, tool.FillFuelCL);
		Assert.Equal(1f, PlayerPrefs.GetFloat("fuel"));
		Assert.True(Find<LoadingMissionGui>().UIRefuel.activeInHierarchy);
		Harness.Seconds(4f);
		Assert.True(Find<LoadingMissionGui>().BtGoFUEL.activeInHierarchy);
		Engine.SetAxis("Vertical", 0f);
		Config.myMissionManager.onClickGoRefuel();
		Engine.Frame();
		Assert.False(Find<ManageDialog>().LoadingMission.activeInHierarchy);
		Assert.Equal(5, Config.Step);
		Assert.Equal(1f, tool.FillFuelCL);
	}

	/// <summary>
	/// PauseBT gives step 3 and timeScale 0, saves the position, and keeps the retry button hidden
	/// in free driving. The car must not move during a paused second.
	/// </summary>
	[Fact]
	public void PauseStopsTimeAndResumeRestoresStepAndTime()
	{
		var car = City();
		Throttle(1f);
		Harness.Seconds(1f);
		Engine.ClickGui("PauseBT");
		Engine.Frame();
		Assert.Equal(3, Config.Step);
		Assert.Equal(0f, Time.timeScale);
		// GameObject.Find returns only active objects, so null means AllControls is inactive or
		// gone while paused.
		Assert.Null(GameObject.Find("AllControls"));
		Assert.Contains(Engine.ShownUi(), l => l.Contains("\"RESPAWN\""));
		Assert.False(Find<PauseGui>().btRetryingMission.activeInHierarchy);
		Assert.Equal(car.transform.position.z, PlayerPrefs.GetFloat("lastposZ"), 2);
		Vector3 at = car.transform.position;
		Harness.Seconds(1f);
		Assert.Equal(at, car.transform.position);
		// Resume must give step 1 and timeScale 1. Retry and Home also restore timeScale 1: Retry
		// puts the car back at the default spawn, and Home loads Menu.
		Find<PauseGui>().onClick_Resume();
		Engine.Frame();
		Assert.Equal(1, Config.Step);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("AllControls"));
		Assert.False(Find<ManageDialog>().PauseUI.activeInHierarchy);
		Engine.ClickGui("PauseBT");
		Engine.Frame();
		Find<PauseGui>().onClick_Retry();
		Engine.Frame();
		Assert.Equal(new Vector3(-319f, 41f, -985f), car.transform.position);
		Assert.Equal(1f, Time.timeScale);
		Engine.ClickGui("PauseBT");
		Engine.Frame();
		Find<PauseGui>().onClick_Home();
		Engine.Frame();
		Assert.Equal("Menu", Engine.SceneName);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// The gyro control hides both pads, and the wheel control shows guiSteerPad and hides
	/// guiRightPad. Slider value 0.1 gives Low and level 0; value 1 gives level 2 while quality is
	/// saved as 1. After Relaunch both PadMode 2 and level 2 come back.
	/// </summary>
	[Fact]
	public void ControlModeAndQualityAreSavedAndUsedByTheNextStart()
	{
		City();
		Engine.ClickGui("PauseBT");
		Engine.Frame();
		var pause = Find<PauseGui>();
		var gui = Find<ManageGUI>();
		pause.onClick_ControlGyro();
		Assert.False(gui.guiSteerPad.gameObject.activeSelf || gui.guiRightPad.gameObject.activeSelf);
		pause.onClick_ControlWheel();
		Assert.True(gui.guiSteerPad.gameObject.activeSelf && !gui.guiRightPad.gameObject.activeSelf);
		Assert.Equal("Control : Wheel", pause.textControl.text);
		pause.sliderQuality.value = 0.1f;
		Assert.Equal("Quality : Low", pause.textQuality.text);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		pause.sliderQuality.value = 1f;
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(1, PlayerPrefs.GetInt("quality"));
		Relaunch();
		Assert.Equal(2, Config.PadMode);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	/// <summary>
	/// Android starts left-handed, with the left pad on the right half. Setting isOn to false
	/// changes the value, so onValueChanged fires, saves lefthand 0 and mirrors the pads; the pad's
	/// touch zone must match its pixelInset. A touch near the bottom of the moved left pad must
	/// then start driving (step 1).
	/// </summary>
	[Fact]
	public void LeftHandToggleMirrorsTheLayout()
	{
		City("android");
		var gui = Find<ManageGUI>();
		Assert.True(Config.leftHand);
		Assert.True(gui.guiLeftPad.pixelInset.x > Screen.width / 2);
		Engine.ClickGui("PauseBT");
		Engine.Frame();
		Find<PauseGui>().optLefthand.isOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("lefthand"));
		Assert.True(gui.guiLeftPad.pixelInset.x < Screen.width / 2 && gui.guiRightPad.pixelInset.x > Screen.width / 2);
		Assert.Equal(gui.guiLeftPad.pixelInset, gui.padLeftPad.touchZone);
		Find<PauseGui>().onClick_Resume();
		Touch(1, gui.guiLeftPad.pixelInset.x + 60f, gui.guiLeftPad.pixelInset.yMax - 10f, "began");
		Assert.Equal(1, Config.Step);
	}

	[Fact]
	public void LowFrameRateForTenSecondsOffersLowerQuality()
	{
		City();
		Throttle(1f);
		Throttle(0f);
		// Frames of 0.1 s: 110 of them (11 s) leave step 1, and 20 more (13 s) must bring the
		// low-fps prompt. That means step 33, PauseLowFpsUI up, PauseBT no longer drawn, timeScale
		// 0 and checklowfps saved as 1.
		for (int i = 0; i < 110; i++) Engine.Frame(0.1f);
		Assert.Equal(1, Config.Step);
		for (int i = 0; i < 20; i++) Engine.Frame(0.1f);
		Assert.Equal(33, Config.Step);
		Assert.True(Find<ManageDialog>().PauseLowFpsUI.activeInHierarchy);
		Assert.DoesNotContain(Engine.DrawnLastFrame(), l => l.Contains("PauseBT"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("checklowfps"));
		// Choosing more performance sets Config.Quality to -1 and the quality level to 0, then
		// returns step 5 with time running and controls active.
		Find<Fps>().onClick_FpsIncreasePerf();
		Engine.Frame();
		Assert.Equal(-1, Config.Quality);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(5, Config.Step);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Config.AllControl.activeInHierarchy);
	}

	/// <summary>
	/// A roll of 170 degrees leaves transform.up.y at cos 170, about -0.98. The car must still be
	/// upside down at 1.4 s and upright by 1.6 s with its 30 degree yaw kept. It is lifted over a
	/// unit and must settle at the starting height within the next 1.2 s.
	/// </summary>
	[Fact]
	public void ACarOnItsRoofIsPutBackAfterOneAndAHalfSeconds()
	{
		var car = City();
		Throttle(1f);
		Throttle(0f);
		car.transform.rotation = Quaternion.Euler(0f, 30f, 170f);
		float y = car.transform.position.y;
		Harness.Seconds(1.4f);
		Assert.True(car.transform.up.y < 0f);
		Harness.Seconds(0.2f);
		Assert.True(car.transform.up.y > 0.99f);
		Assert.Equal(30f, Yaw(car), 1);
		// lifted, it falls back onto the road
		Assert.True(car.transform.position.y > y + 1f);
		Harness.Seconds(1.2f);
		Assert.Equal(y, car.transform.position.y, 2);
	}

	/// <summary>
	/// Three seconds of throttle reach shallow water, where every SlipWater spray emits. Three more
	/// seconds of coasting end in the lake with the lost screen at step 9, which shows no rank
	/// points.
	/// </summary>
	[Fact]
	public void ShallowWaterSpraysDeepWaterLosesOutOfTheLakeAndContinueLeavesTheCarOnTheRoad()
	{
		var car = City();
		var sprays = car.GetComponent<Ombre>().SlipWater;
		Throttle(1f);
		Harness.Seconds(3f);
		Assert.True(sprays.All(s => s.emission.enabled));
		Throttle(0f);
		Harness.Seconds(3f);
		// free driving: the lost screen, with no rank points to lose
		var lost = Find<LostGui>();
		Assert.Equal(9, Config.Step);
		Assert.Contains("water", lost.textFailedExplication.text);
		Assert.Equal("", lost.textLostPoint.text);
		// the place saved is the road's respawn point, not the lake
		Assert.Equal(-985f, PlayerPrefs.GetFloat("lastposZ"));
		// Ending the mission returns the car to the default spawn at step 5 with the sprays off.
		Find<ManageMission>().onClickEndMission();
		Engine.Frame();
		Assert.Equal(new Vector3(-319f, 41f, -985f), car.transform.position);
		Assert.Equal(5, Config.Step);
		Assert.DoesNotContain(sprays, s => s.emission.enabled);
		// After being placed at z -925 for one frame and then at -900, the car must stay at -900
		// with step 5, so that spot is road and not lake.
		car.transform.position = new Vector3(-340f, 41f, -925f);
		Engine.Frame();
		car.transform.position = new Vector3(-340f, 41f, -900f);
		Harness.Seconds(0.2f);
		Assert.Equal(-900f, car.transform.position.z, 0);
		Assert.Equal(5, Config.Step);
	}
}
