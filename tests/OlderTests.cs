// The older game's missions in their scenes: Write's HUD, parcours, parking, radar chase, race, wolves, sheep and birds.
using System.Linq;
using UnityEngine;
using Xunit;

public class OlderTests
{
	// the first throttle starts the mission (Step 5 to 1); the car then rolls to a stop
	static void Go()
	{
		Engine.SetAxis("Vertical", 1f);
		Engine.Frame();
		Engine.SetAxis("Vertical", 0f);
		Engine.Frame();
	}

	/// <summary>
	/// Moves the player's car to (x, 0, z) without changing its rotation, then runs three frames so
	/// the scene can react to the new position before the caller asserts.
	/// </summary>
	static void Put(float x, float z)
	{
		Config.MyPlayer.transform.position = new Vector3(x, 0f, z);
		Engine.Frames(3);
	}

	/// <summary>
	/// True if any line recorded as drawn in the last frame contains s. Drawn labels quote their
	/// text, so callers wrap s in quotes to match a whole label rather than part of one.
	/// </summary>
	static bool Drawn(string s) { return Engine.DrawnLastFrame().Any(l => l.Contains(s)); }

	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void WriteShowsTheRaceWithItsArrowPositionAndTheWrongWayAfterTwoSeconds()
	{
		Harness.Start("Race");
		Go();
		Assert.True(Drawn("\"Don't miss the checkpoints\"") && Drawn("tex=img/fleche") && Drawn("\"Position : 1st\""));
		// The car now faces -z. The two checks that follow place the wrong-way delay between 1.5 s
		// and 2.2 s after the turn.
		Config.MyPlayer.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Harness.Seconds(1.5f);
		Assert.False(Drawn("Wrong Way"));
		Harness.Seconds(0.7f);
		Assert.True(Drawn("\"!! Wrong Way !!\""));
		// aborted from the pause screen: free driving without the mission's labels
		Harness.Find<PauseGui>().onClick_Retry();
		Engine.Frame();
		Assert.False(Drawn("Wrong Way") || Drawn("checkpoints"));
	}

	[Fact]
	public void ParcoursIntroTypesTheInstructionThenStarsAndTheEndWin()
	{
		Harness.Start("Parcours");
		var cam = GameObject.Find("Main Camera").transform;
		var view = At("CameraFirstPos");
		// This is the camera's distance from CameraFirstPos as the intro begins; 3.2 s later it
		// must have covered more than half of it.
		float far = Vector3.Distance(cam.position, view);
		Harness.Seconds(3.2f);
		Assert.True(Vector3.Distance(cam.position, view) < far / 2f);
		Assert.False(Config.AllControl.activeSelf || GameObject.Find("EndMission"));
		Assert.StartsWith("Hello", GameObject.Find("InstructionText").GetComponent<UnityEngine.UI.Text>().text);
		Harness.Seconds(2f);
		// A press and release anywhere, 5.2 s into the scene, dismisses the instruction and hands
		// the controls over.
		Engine.SetMouse("down", 100f, 100f);
		Engine.Frame();
		Engine.SetMouse("up", 100f, 100f);
		Engine.Frame();
		Assert.True(Config.AllControl.activeSelf && GameObject.Find("EndMission") && !GameObject.Find("InstructionCanvas"));
		Go();
		Put(0f, 20f);
		Put(6f, 40f);
		Assert.True(Drawn("\"Stars collected: 2 / 2\""));
		Put(0f, 60f);
		Harness.Seconds(1f);
		// Step 8 goes with the Mission Complete label wherever both are checked here. This win
		// awards 3 stars, while the label shows a score of 2.
		Assert.Equal(8, Config.Step);
		Assert.Equal(3, Config.winNbStar);
		Assert.True(Drawn("\"Mission Complete\nStars : 3 / 3 - Score : 2\""));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void ParkingStarsCollectedGiveOneTwoOrThreeStars(int stars)
	{
		Harness.Start("Parking");
		Go();
		Assert.True(Drawn("\"Follow your friend\""));
		// These are flattened (x, z) pairs for the three stars: (0,25), (0,40) and (25,50). The
		// loop drives through the first stars of them, in order, before the finish at (40,60).
		float[] xz = { 0, 25, 0, 40, 25, 50 };
		for (int i = 0; i < stars; i++)
			Put(xz[i * 2], xz[i * 2 + 1]);
		Put(40f, 60f);
		Harness.Seconds(1f);
		Assert.True(At("Friend").z > 12f);
		Assert.Equal(stars, Config.winNbStar);
		Assert.True(Drawn("\"Mission Complete\nStars : "));
	}

	[Fact]
	public void RadarFlashesThenArrestProgressGoesToHundredAndWins()
	{
		Harness.Start("Radar");
		Harness.Seconds(2.1f);
		Assert.True(GameObject.Find("Flash"));
		Harness.Seconds(0.5f);
		Assert.False(GameObject.Find("Flash"));
		Go();
		var criminal = GameObject.Find("Criminal").transform;
		for (int i = 0; i < 20; i++)
		{
			// Holding the car 3 units behind the criminal on every frame is what fills the arrest
			// gauge.
			Config.MyPlayer.transform.position = criminal.position - criminal.forward * 3f;
			Engine.Frame();
		}
		Assert.InRange(Config.currentScore2, 1f, 99f);
		Assert.True(Drawn("\"Arrest : " + Config.currentScore2.ToString("F0") + " %\"") && Drawn("tex=JaugeArrest"));
		// Runs up to 320 more frames and stops as soon as Step leaves 1, the running state, which
		// happens when the arrest completes.
		for (int i = 0; i < 320 && Config.Step == 1; i++)
		{
			Config.MyPlayer.transform.position = criminal.position - criminal.forward * 3f;
			Engine.Frame();
		}
		Assert.Equal(100f, Config.currentScore2);
		Assert.True(criminal.GetComponent<AICarController>().IsFinnished);
		Assert.Equal(8, Config.Step);
		Assert.True(Drawn("\"Mission Complete\nStars : "));
	}

	[Fact]
	public void RaceCountsLapsAndPositionThenWins()
	{
		Harness.Start("Race");
		Go();
		// currentScore2 starts at 1, matching the Position : 1st label seen right after Go. After
		// 1.5 s with the car idle, the label reads 3rd.
		Assert.Equal(1f, Config.currentScore2);
		Harness.Seconds(1.5f);
		Assert.True(Drawn("\"Position : 3rd\""));
		// These three points make one lap. After them the lap count in currentScore is 1, and a
		// second round wins the race.
		Put(0f, 20f);
		Put(20f, 20f);
		Put(20f, 0f);
		Assert.Equal(1f, Config.currentScore);
		Put(0f, 20f);
		Put(20f, 20f);
		Put(20f, 0f);
		Assert.Equal(8, Config.Step);
		Assert.Equal(3, Config.winNbStar);
		Engine.Frame();
		Assert.True(Drawn("\"Mission Complete\nStars : "));
	}

	[Fact]
	public void RaceIsLostWhenEveryAiCarHasFinished()
	{
		Harness.Start("Race");
		Go();
		// The car stays idle for at most 1800 frames while Step is 1, leaving the AI cars to
		// finish; the extra frame afterwards lets the failure label be drawn.
		for (int i = 0; i < 1800 && Config.Step == 1; i++)
			Engine.Frame();
		Engine.Frame();
		Assert.Equal(9, Config.Step);
		Assert.True(Drawn("Mission Failed\nYou lost the race"));
		Assert.Equal(0f, Config.MyPlayer.carPhysics.Speed);
		// the pause screen's retry plays the race again from the scene's start
		Harness.Find<PauseGui>().onClick_RetryingMission();
		Engine.Frames(2);
		// Step is back at 5, the state before the first throttle, and MissionStep is 2.
		Assert.Equal(5, Config.Step);
		Assert.Equal(2, Config.MissionStep);
	}

	[Fact]
	public void WolvesRunOffTheFieldAndTheMissionIsWon()
	{
		Harness.Start("Wolves");
		Go();
		Assert.True(Drawn("\"Find and frightens the 5 wolves : 0 / 5\""));
		Put(0f, 33f);
		Harness.Seconds(4f);
		Assert.True(Drawn("\"Good !! The Wolfs have left the property\""));
		Harness.Seconds(3.5f);
		Assert.Equal(3, Config.winNbStar);
		Assert.True(Drawn("\"Mission Complete\nStars : "));
	}

	[Fact]
	public void SheepStopAtEachCheckUntilTheCarComesAgain()
	{
		Harness.Start("Sheep");
		Go();
		Put(0f, 33f);
		Harness.Seconds(4f);
		var sheep = Object.FindObjectsOfType<WolfOne>();
		// After the first approach the sheep stop beyond z = 42 with neither flag set. Only the
		// car coming again, at (0,38), sends them all out.
		Assert.True(sheep.All(s => !s.isOut && !s.isAlmostOut && s.transform.position.z > 42f));
		Assert.True(Drawn("\"Find and bring back the 5 sheep : 0 / 5\""));
		Put(0f, 38f);
		Harness.Seconds(4f);
		Assert.True(sheep.All(s => s.isOut));
		Assert.True(Drawn("\"Good !! The Sheep are in the farm\""));
	}

	[Fact]
	public void BirdsFlyOffAsTheCarComesAndTheMissionIsWon()
	{
		Harness.Start("Birds");
		Go();
		// one bird off: the mission goes on
		Put(-10f, 40f);
		Assert.Equal(1, Object.FindObjectsOfType<BirdExtOne>().Count(b => b.isOut));
		Assert.False(Harness.Find<BirdExt>().isFinished);
		// Near the rest of the flock at (0,35), every bird goes out and is above the ground within
		// a second.
		Put(0f, 35f);
		Harness.Seconds(1f);
		var birds = Object.FindObjectsOfType<BirdExtOne>();
		Assert.True(birds.All(b => b.isOut && b.transform.position.y > 0f));
		Harness.Seconds(3.5f);
		Assert.True(Drawn("\"Mission Complete\nStars : "));
	}
}
