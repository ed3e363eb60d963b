/*
 * Drives the police city scene through its 911 calls and each mission kind, checking the win and
 * lost screens, coins, rank and the retry paths. Accept starts a new FreeFlight game, shortens the
 * wait for a call and accepts it. Go presses the loading screen's Go and gives one frame of
 * throttle, which moves Config.Step from 5 to 1, and returns the Mission object. The tests then
 * place the car directly with DriveTo, or on every frame through Until's action, and wait for
 * WinGui or LostGui to show their text. Config and PlayerPrefs are shared across these steps, so
 * each retry carries on from the coins, rank and positions left by the one before.
 */
using System;
using UnityEngine;
using Xunit;

// F9–F11: the 911 calls of the city, the five mission kinds won and lost, the win and lost screens.
public class MissionTests
{
	static PoliceCity Police { get { return Harness.Find<PoliceCity>(); } }
	static ManageMission Manager { get { return Config.myMissionManager; } }
	static WinGui Win { get { return Harness.Find<WinGui>(); } }
	static LostGui Lost { get { return Harness.Find<LostGui>(); } }
	static Transform Car { get { return Config.MyPlayer.transform; } }

	// free driving until the call of MissionOrderID[order] is analysed, then accepted; no ads, so Go shows at once
	static OneRMission Accept(int order)
	{
		Harness.Start("FreeFlight");
		Config.NOADS = true;
		PlayerPrefs.SetInt("currentmission", order);
		Police.TimeBeforeMission = 0.1f;
		// A 0.1 s wait plus the 2.1 s played leaves time for the call to arrive and be analysed
		// before it is accepted.
		Harness.Seconds(2.1f);
		Police.OnClickAcceptMission();
		// Step 2 is the loading screen; the accepted mission is held in Config.currentRMISSION.
		Assert.Equal(2, Config.Step);
		return Config.currentRMISSION;
	}

	// the loading screen's Go, then the first throttle
	static GameObject Go(float timeleft = 0f)
	{
		Engine.Frame();
		Assert.True(Harness.Find<LoadingMissionGui>().BtGo.activeInHierarchy);
		// The override of the time left is written before Go, so the mission starts with it.
		if (timeleft > 0f)
			Config.currentRMISSION.Timeleft = timeleft;
		Manager.onClickGoMission();
		Assert.Equal(5, Config.Step);
		// One frame of throttle starts the mission, moving Step from 5 to 1. The axis is put back
		// to 0 afterwards so the car is not driven on.
		Engine.SetAxis("Vertical", 1f);
		Engine.Frame();
		Engine.SetAxis("Vertical", 0f);
		Assert.Equal(1, Config.Step);
		return GameObject.Find("Mission");
	}

	// there, for two frames: at least one physics step
	static void DriveTo(Vector3 p)
	{
		Car.position = p;
		// 0.03 s rounds up to two frames when each frame is a sixtieth of a second.
		Harness.Seconds(0.03f);
	}

	static void Until(Func<bool> done, float seconds, Action eachFrame = null)
	{
		// Plays at most seconds * 60 frames, checking done before each one, so 3 s means up to 180
		// frames. eachFrame runs before every frame. The final assert fails the test on a timeout.
		for (int i = 0; i < seconds * 60f && !done(); i++)
		{
			if (eachFrame != null)
				eachFrame();
			Engine.Frame();
		}
		Assert.True(done());
	}

	static void Won(int coins)
	{
		Until(() => Win.txtEarn.gameObject.activeInHierarchy, 3f);
		Assert.Equal("+" + coins, Win.txtEarn.text);
	}

	static void LostFor(string why, float seconds)
	{
		Until(() => Lost.textFailedExplication.gameObject.activeInHierarchy, seconds);
		Assert.Equal(why, Lost.textFailedExplication.text);
	}

	[Fact]
	public void Call911_AnalysedTypedOut_RefusedOrLeftToTimeOut()
	{
		Harness.Start("FreeFlight");
		CanvasMission ui = Police.myMissionUI;
		// The first call comes between 9.8 and 10.1 s of free driving.
		Harness.Seconds(9.8f);
		Assert.False(ui.Instruction.activeSelf);
		Harness.Seconds(0.3f);
		Assert.True(ui.Instruction.activeSelf);
		Assert.Equal("ANALYSE DATA...", ui.call911AnalyseData.text);
		Harness.Seconds(2.5f);
		Assert.Equal("ROBBERY IN PROGRESS", ui.call911Title.text);
		Assert.Equal("REWARD : <color=lime>$500</color>", ui.call911CashPrice.text);
		Assert.StartsWith("The bank", ui.call911Explication.text);
		Assert.True(ui.btAccept.activeSelf && ui.btRefuse.activeSelf);
		// The accept countdown starts at 15.
		Assert.Equal("ACCEPT <size=20>(15)</size>", ui.txtAccept.text);

		Police.OnClickRefuseMission();
		Assert.False(ui.Instruction.activeSelf);
		Assert.Null(Config.currentRMISSION);
		// Refusing clears the mission and resets the wait for the next call to 10 s.
		Assert.Equal(10f, Police.TimeBeforeMission);

		// the next call, an arrest, is left unanswered: refused when the 17 s end
		Police.TimeBeforeMission = 0.1f;
		Harness.Seconds(0.2f);
		// The arrest call marks its suspect car as waiting, with the beacon on.
		TSSimpleCar suspect = Config.currentRMISSION.ArrestCar;
		Assert.Equal(Config.ArrestStatusType.Wait, suspect.GetArrestStatus());
		Assert.True(suspect.ArrestBeacon.activeSelf);
		// At 16.5 s the call still shows. By 17.1 s it has been refused on its own, and the
		// suspect is back to no status with the beacon off.
		Harness.Seconds(16.5f);
		Assert.True(ui.Instruction.activeSelf);
		Harness.Seconds(0.6f);
		Assert.False(ui.Instruction.activeSelf);
		Assert.Null(Config.currentRMISSION);
		Assert.Equal(Config.ArrestStatusType.None, suspect.GetArrestStatus());
		Assert.False(suspect.ArrestBeacon.activeSelf);
	}

	[Fact]
	public void GoA_WonAtTheBank_RetriedAndLostTooSlow_WithThePenalty()
	{
		OneRMission bank = Accept(0);
		Assert.Equal(Config.MissionType.GoA, bank.Type);
		// Moved off its spawn, so the retries' return to this spot can be seen.
		Car.position += Vector3.left * 10f;
		Vector3 start = Car.position;
		Assert.NotNull(Go().GetComponent<GoAMain>());
		Assert.Equal(2, Config.MissionStep);
		DriveTo(bank.transform.position);
		Won(500);
		// New settings start at 0 coins and rank 0, so the 500 reward is the whole total, and it
		// is saved as well.
		Assert.Equal(500, Config.COINS);
		Assert.Equal(500, Config.RANK);
		Assert.Equal(500, PlayerPrefs.GetInt("coins"));

		Win.OnClickRetryMission();
		Assert.Equal(start, Car.position);
		// 1.5 s is too short to reach the bank, so the mission is lost and the rank drops from 500
		// by 250.
		Go(1.5f);
		LostFor("You were too <color=orange>slow</color>...", 2f);
		Assert.Equal("-250", Lost.textLostPoint.text);
		Assert.Equal(250, Config.RANK);
		Assert.Equal(250, PlayerPrefs.GetInt("rank"));

		// lost in the lake: the mission's own failure, out of the lake; RETRY from the start, CONTINUE on the road
		for (int retry = 1; retry >= 0; retry--)
		{
			// Both passes do the same retry, so the lake failure repeats cleanly from the start
			// position.
			Lost.OnClickRetryMission();
			Assert.Equal(start, Car.position);
			GoAMain goa = Go().GetComponent<GoAMain>();
			// This point is in the lake. The mission hides its UI, turns off the car's gyro and
			// saves -985 as z.
			DriveTo(new Vector3(-319f, 41f, -900f));
			LostFor("Your car fell into the <color=orange>water</color>", 2f);
			Assert.False(goa.GoaUI.activeSelf || Config.MyPlayer.myGyro.isActive);
			Assert.Equal(-985f, PlayerPrefs.GetFloat("lastposZ"));
		}
		// Ending from the lost screen drops the mission and puts the car at the saved lake-side
		// position, back in free driving.
		Manager.onClickEndMission();
		Engine.Frame();
		Assert.Equal(new Vector3(-319f, 41f, -985f), Car.position);
		Assert.Null(GameObject.Find("Mission"));
		Assert.Equal(0, Config.MissionStep);
		Assert.Equal(5, Config.Step);
		Assert.True(Police.myMissionUI.FreeFlight.activeSelf);
	}

	[Fact]
	public void Arrest_SuspectFleesAndIsRammed_RetriedAndLostWithRankClampedAtNone()
	{
		OneRMission call = Accept(1);
		TSSimpleCar suspect = call.ArrestCar;
		// the traffic waits during the loading, and drives on once the mission starts
		Transform other = Array.Find(Police.myFTS.trafficCars, c => c.mySimpleCar != suspect).transform;
		Vector3 waiting = other.position;
		Harness.Seconds(0.5f);
		Assert.Equal(waiting, other.position);
		Go();
		Assert.NotEqual(waiting, other.position);
		// 30 m behind the suspect is close enough to set it running.
		Car.position = suspect.transform.position - suspect.transform.forward * 30f;
		Engine.Frame();
		Assert.Equal(Config.ArrestStatusType.Run, suspect.GetArrestStatus());
		Vector3 from = suspect.transform.position;
		Harness.Seconds(1f);
		Assert.True(Vector3.Distance(from, suspect.transform.position) > 10f);
		// brief stops on the way do not add up to a reverse
		for (int stop = 0; stop < 2; stop++)
		{
			// Each stop lasts 0.6 s, and the suspect's gas must stay at or above 0 through it.
			suspect.SetPause(true, false);
			Harness.Seconds(0.6f);
			Assert.True(suspect.arrestAI.rccGas >= 0f);
			suspect.SetPause(false, false);
			Harness.Seconds(0.5f);
		}
		// The car is put 2 m behind the suspect on every frame until the arrest is won, which
		// leaves the suspect stopped.
		Until(() => Win.txtEarn.gameObject.activeInHierarchy, 9f, () => Car.position = suspect.transform.position - suspect.transform.forward * 2f);
		Assert.Equal("+" + call.EarnCoin, Win.txtEarn.text);
		Assert.Equal(0f, suspect.GetComponent<Rigidbody>().velocity.magnitude);

		Win.OnClickRetryMission();
		Assert.Equal(Config.ArrestStatusType.Wait, suspect.GetArrestStatus());
		// From rank 100, the loss leaves RANK at -1, not lower.
		Config.RANK = 100;
		Go(1.5f);
		LostFor("You were too <color=orange>slow</color>...", 2f);
		Assert.Equal(-1, Config.RANK);
	}

	[Fact]
	public void Checkpoint_ConeAndGrassFail_RetriedAndWonThroughRingsAndStars()
	{
		Accept(2);
		CheckMain check = Go().GetComponent<CheckMain>();
		// The checkpoint mission starts the car at its own SpawnStart.
		Assert.Equal(check.SpawnStart.position, Car.position);
		DriveTo(check.transform.Find("Cone0").position);
		LostFor("You have touched a cone", 2f);

		Lost.OnClickRetryMission();
		check = Go().GetComponent<CheckMain>();
		// The grass verge fails with the same message as a cone.
		DriveTo(check.transform.Find("GrassR").position);
		LostFor("You have touched a cone", 2f);

		Lost.OnClickRetryMission();
		check = Go().GetComponent<CheckMain>();
		Clignote end = check.myEndWarn;
		// Touching the end marker before the rings does nothing; the mission is still running.
		DriveTo(end.transform.position);
		Assert.Equal(1, Config.Step);
		foreach (string mark in new[] { "Check1", "Star1", "Check2", "Star2", "Check3" })
			DriveTo(check.transform.Find(mark).position);
		// The two stars among the marks give a score of 2, and only then does the end marker warn.
		Assert.Equal(2f, Config.currentScore);
		Assert.True(end.isWarning);
		// past the last ring the needle turns to the end marker
		Car.rotation = Quaternion.Euler(0f, Car.eulerAngles.y + 90f, 0f);
		Harness.Seconds(1f);
		var toEnd = new Param2Point();
		// Param2Point gives the angle from the car to the end marker relative to the car's
		// heading. The radar needle must be within 10 degrees of its negative.
		toEnd.calculParam(Car.position, end.transform.position, Car.eulerAngles.y);
		Assert.InRange(Mathf.DeltaAngle(check.CheckRadar.localEulerAngles.z, -toEnd.angleXZ), -10f, 10f);
		Vector3 parking = check.SpawnEnd.position;
		DriveTo(end.transform.position);
		Won(600);
		Manager.onClickEndMission();
		// Ending a won checkpoint mission parks the car at SpawnEnd.
		Assert.Equal(parking, Car.position);
	}

	[Fact]
	public void ReachSpeed_250Reached_RetriedAndLostInTime()
	{
		Accept(3);
		ReachSpeed speed = Go().GetComponent<ReachSpeed>();
		Assert.Equal(speed.SpawnStart.position, Car.position);
		Engine.SetAxis("Vertical", 1f);
		// Full throttle for up to 12 s, until the 250 km/h marker shows. Speed times SpeedAdjust
		// is the km/h figure.
		Until(() => speed.kmh250.activeInHierarchy, 12f);
		Engine.SetAxis("Vertical", 0f);
		Assert.True(Config.MyPlayer.carPhysics.Speed * Config.SpeedAdjust >= 250f);
		Until(() => Win.txtEarn.gameObject.activeInHierarchy, 5f);

		Win.OnClickRetryMission();
		Engine.Frame();
		// After the retry the car's real max speed reads 200.
		Assert.Equal(200f, Config.MyPlayer.carPhysics.GetRealMaxspeed());
		// One second is not enough to reach 250.
		Go(1f);
		LostFor("You didn't reach 250 km/h", 2.5f);

		// reached with a second left: won, and not lost meanwhile
		Lost.OnClickRetryMission();
		Go();
		Engine.TakeLog();
		// Speed is set to 260 km/h for one frame and then zeroed. Reaching it once is enough to
		// win, and no failure is logged in between.
		Config.MyPlayer.carPhysics.Speed = 260f / Config.SpeedAdjust;
		Engine.Frame();
		Config.MyPlayer.carPhysics.Speed = 0f;
		Until(() => Win.txtEarn.gameObject.activeInHierarchy, 5f);
		Assert.DoesNotContain(Engine.TakeLog(), l => l.Contains("Mission Failed"));

		// retried, then aborted from the pause screen: free driving
		Win.OnClickRetryMission();
		Go();
		// Retry on the pause screen ends the mission and returns to free driving.
		Pause().onClick_Retry();
		Engine.Frame();
		Assert.Null(GameObject.Find("Mission"));
		Assert.Equal(0, Config.MissionStep);
		Assert.Equal(5, Config.Step);
		Assert.True(Harness.Find<PoliceCity>().myMissionUI.FreeFlight.activeSelf);
	}

	static PauseGui Pause()
	{
		// The pause screen is Step 3.
		Engine.ClickGui("PauseBT");
		Engine.Frame();
		Assert.Equal(3, Config.Step);
		return Harness.Find<PauseGui>();
	}

	[Fact]
	public void Escort_FollowedToItsGoal_RetriedAndLostWhenOutrun()
	{
		Accept(4);
		AICarController vip = Go().GetComponent<FollowCar>().aiCar;
		// Kept 8 m behind the VIP on every frame until it reaches its goal.
		Until(() => Win.txtEarn.gameObject.activeInHierarchy, 10f, () => Car.position = vip.transform.position - vip.transform.forward * 8f);
		Assert.True(vip.IsFinnished);
		Assert.Equal("+700", Win.txtEarn.text);

		// retried, started again from the pause screen, then outrun
		Win.OnClickRetryMission();
		Go();
		Harness.Seconds(1f);
		// RetryingMission from the pause screen goes back to the loading screen, Step 2.
		Pause().onClick_RetryingMission();
		Assert.Equal(2, Config.Step);
		Go();
		// Standing still, the car is outrun within 6 s.
		LostFor("You have been outrun...", 6f);
	}

	[Fact]
	public void WinScreen_RankUp_RankClamp_AndAchievementByCoins()
	{
		OneRMission bank = Accept(0);
		// With 1000 coins and rank 1700 before the 500 win, the rank becomes 2200 and passes from
		// Ranks[1] to Ranks[2].
		Config.COINS = 1000;
		Config.RANK = 1700;
		Go();
		DriveTo(bank.transform.position);
		Won(500);
		Assert.Equal(2200, Config.RANK);
		Assert.Equal(Manager.Ranks[1], Win.imgYourRank.sprite);
		Assert.Equal(Manager.Ranks[2], Win.imgNewRank.sprite);
		Assert.Equal("$1800", Win.txtNextRank.text);
		Harness.Seconds(0.6f);
		// The new-rank animation shows after 0.6 s, and the coin achievement flag is saved.
		Assert.True(Win.animNewRank.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("achiev1"));

		// closing the screen shows the achievement 3 s later
		Win.OnClickRetryMission();
		// The achievement appears 3 s after the screen closes and is gone 2 s later.
		Harness.Seconds(3.1f);
		Assert.NotNull(GameObject.Find("Achievement(Clone)"));
		Harness.Seconds(2f);
		Assert.Null(GameObject.Find("Achievement(Clone)"));
		Assert.False(Harness.Find<ManageDialog>().activeAchievement);

		Config.RANK = 19800;
		Go();
		DriveTo(bank.transform.position);
		Won(500);
		// 19800 + 500 would be 20300, but the rank stops at 19999, where congratulations replace
		// the next-rank line.
		Assert.Equal(19999, Config.RANK);
		Assert.True(Win.goCongrats.activeSelf);
		Assert.False(Win.goNextRank.activeSelf);
	}
}
