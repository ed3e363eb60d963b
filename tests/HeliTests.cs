/*
 * Flies the helicopter scenes through their stick components and measures each move by the change
 * in position or heading over half a second of game time. Each test starts a new game with
 * Harness.Start, or Restart then Load, finds the stick component and feeds it inputs. The first
 * input of a flight only starts the game, so most tests spend one Altitude call on that before
 * they measure anything. Moved and Turned read the Player transform before and after the input,
 * and Near compares the result with a tolerance. Config is shared static state; PadMode and other
 * fields set in one test are put back by the next Restart.
 */
using System;
using UnityEngine;
using Xunit;

public class HeliTests
{
	/// <summary>
	/// Looked up by name on every use, so it follows the Player of whichever scene was loaded last.
	/// </summary>
	static Transform Heli { get { return GameObject.Find("Player").transform; } }

	// What the heli did in half a second after the input.
	static Vector3 Moved(Action input)
	{
		Vector3 p = Heli.position;
		// The input is given after the start position is read, so the offset covers only its
		// effect. With climb = ClimbSpeed * 0.5, a full-speed climb moves exactly climb in y.
		input();
		Harness.Seconds(0.5f);
		return Heli.position - p;
	}

	static float Turned(Action input)
	{
		float y = Heli.eulerAngles.y;
		input();
		Harness.Seconds(0.5f);
		// DeltaAngle keeps the change within -180..180, so a turn that wraps past 0 or 360 degrees
		// still reads as a small signed value.
		return Mathf.DeltaAngle(y, Heli.eulerAngles.y);
	}

	static void Near(float expected, float actual)
	{
		// The band is five percent of the expected value plus 0.01 on each side: for 10 it is 9.49
		// to 10.51, and for 0 it is -0.01 to 0.01.
		Assert.InRange(actual, expected - Mathf.Abs(expected) * 0.05f - 0.01f, expected + Mathf.Abs(expected) * 0.05f + 0.01f);
	}

	[Fact]
	public void HeliFliesFromTheSticksShowsTheMapAndLowersTheRope()
	{
		Harness.Start("HeliRescue");
		var sticks = Harness.Find<PlayerMoveCopter2>();
		Vector3 start = Heli.position;
		Assert.Equal(5, Config.Step);
		// The first stick input only starts the flight: Step goes from 5 to 1 and the heli stays
		// where it is.
		Assert.Equal(Vector3.zero, Moved(() => sticks.Altitude(0.8f)));
		Assert.Equal(1, Config.Step);

		Vector3 flown = Moved(() => { sticks.Altitude(0.8f); sticks.Forward(1f); });
		Assert.True(flown.y > 3f && flown.z > 9f, flown.ToString());
		sticks.ShowMap(true);
		Engine.Frame();
		Assert.Contains(Engine.DrawnLastFrame(), l => l.Contains("\"MAP\""));

		// With the default mission type, SecondBT lowers the rope. Reset then leaves the heli
		// still, and Repair puts it back at its starting position.
		sticks.SecondBT();
		Assert.True(Heli.Find("Rope").gameObject.activeSelf);
		sticks.Reset();
		Assert.Equal(Vector3.zero, Moved(() => { }));
		sticks.Repair();
		Assert.Equal(start, Heli.position);
	}

	[Fact]
	public void FirstInputOnlyStartsAndALandedHeliTakesOnlyAClimb()
	{
		Harness.Start("Heli");
		var sticks = Harness.Find<PlayerMoveCopter>();
		var copter = Harness.Find<CopterPhysique>();
		var body = copter.GetComponent<Rigidbody>();
		// Even a turn counts as the starting input.
		sticks.Turn(1f);
		Assert.Equal(1, Config.Step);

		// Until the heli lifts off, forward, strafe and turn do nothing, and its body stays
		// kinematic.
		Assert.Equal(Vector3.zero, Moved(() => { sticks.Forward(1f); sticks.Strafe(1f); sticks.Turn(1f); }));
		Assert.Equal(0f, Heli.eulerAngles.y);
		Assert.True(body.isKinematic);

		// A small climb is enough to take off: Atterissage drops to 0 and physics takes over.
		sticks.Altitude(0.1f);
		Assert.Equal(0, copter.Atterissage);
		Assert.False(body.isKinematic);
		Harness.Seconds(0.5f);
		// Half a second of climbing, then a second of slow descent, lands it again near the
		// ground, with Atterissage back at 1 and the body kinematic.
		sticks.Altitude(-0.1f);
		Harness.Seconds(1f);
		Assert.Equal(1, copter.Atterissage);
		Assert.True(body.isKinematic);
		Assert.InRange(Heli.position.y, 0f, 0.5f);
	}

	[Fact]
	public void AltitudeIsRaisedToAQuarterScaledBy1_9AndDroppedUnderCrossTalk()
	{
		Harness.Start("Heli");
		var sticks = Harness.Find<PlayerMoveCopter>();
		float climb = Harness.Find<CopterPhysique>().ClimbSpeed * 0.5f;
		// Spent on starting the flight.
		sticks.Altitude(1f);
		// The expected fractions follow the test name. An input of 0.1 is raised to 0.25, and 0.25
		// times 1.9 gives 0.475. An input of 0.3 times 1.9 gives 0.57. An input of 0.8 times 1.9
		// is 1.52, which the test expects as the full climb.
		Near(0.475f * climb, Moved(() => sticks.Altitude(0.1f)).y);
		Near(0.57f * climb, Moved(() => sticks.Altitude(0.3f)).y);
		Near(climb, Moved(() => sticks.Altitude(0.8f)).y);
		Near(-0.475f * climb, Moved(() => sticks.Altitude(-0.1f)).y);

		// the rotor turns 600 + 200 * force degrees a second, the pitch takes the raw input
		sticks.Altitude(0.8f);
		// Pitch is 1 plus the raw input 0.8. The expected rotor step of 800/60 in one frame means
		// a force of 1 at 60 frames a second: 600 + 200 = 800 degrees a second.
		Near(1.8f, sticks.GetComponent<AudioSource>().pitch);
		Transform pale = GameObject.Find("modele_pale1").transform;
		float a = pale.localEulerAngles.y;
		Engine.Frame();
		Near(800f / 60f, Mathf.DeltaAngle(a, pale.localEulerAngles.y));

		// a weak climb is dropped while the cross axis is strong: turn in PadMode 2, strafe otherwise
		Config.PadMode = 2;
		// A turn of 0.8 counts as the strong cross axis only in PadMode 2. In PadMode 1 the same
		// turn leaves the 0.3 climb as it was.
		sticks.Turn(0.8f);
		Near(0f, Moved(() => sticks.Altitude(0.3f)).y);
		Config.PadMode = 1;
		Near(0.57f * climb, Moved(() => sticks.Altitude(0.3f)).y);
	}

	[Theory]
	[InlineData(false, 0f, 0.5106f)]
	[InlineData(true, 0.0234f, 0.4667f)]
	public void TurnHasADeadZoneByScreenKind(bool tablet, float small, float half)
	{
		// Restart keeps the saved settings but resets Config, so Tablette must be set before Load
		// for the scene to start with it.
		Harness.Restart();
		Config.Tablette = tablet;
		Harness.Load("Heli");
		var sticks = Harness.Find<PlayerMoveCopter>();
		float rate = Harness.Find<CopterPhysique>().TurnSpeed * 0.5f;
		// The first call only starts the flight, the second lifts off, and zero holds the
		// altitude, so each turn is measured on its own.
		sticks.Altitude(1f);
		sticks.Altitude(1f);
		sticks.Altitude(0f);
		// At 0.12 the desktop dead zone lets no turn through, while the tablet one lets a little
		// through. Inputs of 0.5 and -0.5 give mirrored rates.
		Near(small * rate, Turned(() => sticks.Turn(0.12f)));
		Near(half * rate, Turned(() => sticks.Turn(0.5f)));
		Near(-half * rate, Turned(() => sticks.Turn(-0.5f)));
	}

	[Fact]
	public void Copter2TakesItsCurvesWithTheSignAndGyroCurveInPadMode2()
	{
		Harness.Start("Heli");
		var sticks = Harness.Find<PlayerMoveCopter2>();
		var heli = Harness.Find<HelicopterController>();
		var c = Harness.Find<ControlSettings>();
		float climb = heli.ClimbSpeed * 0.5f, move = heli.MoveSpeed * 0.5f, turn = heli.TurnSpeed * 0.5f;
		// Spent on starting the flight.
		sticks.Altitude(1f);

		Near(c.THRUST_CURVE.Evaluate(0.6f) * climb, Moved(() => sticks.Altitude(0.6f)).y);
		Near(-c.THRUST_CURVE.Evaluate(0.6f) * climb, Moved(() => sticks.Altitude(-0.6f)).y);
		// While the climb stick is still at -0.6, strafe is ignored. It acts only once Altitude is
		// back at 0.
		Assert.Equal(0f, Moved(() => sticks.Strafe(0.5f)).x);
		sticks.Altitude(0f);
		Near(c.STRAFE_CURVE.Evaluate(0.5f) * move, Moved(() => sticks.Strafe(0.5f)).x);
		sticks.Strafe(0f);
		Near(c.FORWARD_CURVE.Evaluate(0.5f) * move, Moved(() => sticks.Forward(0.5f)).z);
		Near(-c.TURN_CURVE.Evaluate(0.5f) * turn, Turned(() => { sticks.Forward(0f); sticks.Turn(-0.5f); }));

		// In PadMode 2 both turn and forward go through GYRO_CURVE. Forward is checked by the
		// length of the move, not by one axis.
		Config.PadMode = 2;
		Near(c.GYRO_CURVE.Evaluate(0.5f) * turn, Turned(() => sticks.Turn(0.5f)));
		sticks.Turn(0f);
		Near(c.GYRO_CURVE.Evaluate(0.5f) * move, Moved(() => sticks.Forward(0.5f)).magnitude);

		// going down stops at the ground
		sticks.Forward(0f);
		sticks.Altitude(-1f);
		Harness.Seconds(3f);
		Assert.InRange(Heli.position.y, 0f, 0.5f);
	}

	[Fact]
	public void SecondButtonGoesToThePartOfTheMissionType()
	{
		Harness.Start("Heli");
		var sticks = Harness.Find<PlayerMoveCopter2>();
		Transform heli = Heli, wreck = GameObject.Find("Wreck").transform, container = GameObject.Find("DockerBoat/Container").transform;
		Transform ball = heli.Find("Ball");
		// Joins seven flags in a fixed order: rope, water and magnet shown; wreck, container and
		// ball held by the heli; a rocket spawned.
		Func<string> state = () => string.Join(",", heli.Find("Rope").gameObject.activeSelf, heli.Find("Water").gameObject.activeSelf,
			heli.Find("Magnet").gameObject.activeSelf, wreck.parent == heli, container.parent == heli, ball.parent == heli,
			GameObject.Find("Rocket(Clone)") != null);
		Action<int, string> press = (type, expected) =>
		{
			// The type is read at each press, so one SecondBT acts according to the type set just
			// before it. The state carries over from press to press.
			Config.currentMISSION.Type = type;
			sticks.SecondBT();
			Engine.Frame();
			Assert.Equal(expected, state());
		};

		// Type 0 changes nothing; the ball starts out on the heli.
		press(0, "False,False,False,False,False,True,False");
		press(34, "True,False,False,False,False,True,False");
		press(35, "True,True,False,False,False,True,False");
		press(37, "True,True,False,True,False,True,False");
		press(39, "True,True,False,True,True,True,False");
		Assert.True(container.GetComponent<Rigidbody>().isKinematic);
		// Type 30 lets the ball go, 40 fires a rocket, and 41 shows the magnet.
		press(30, "True,True,False,True,True,False,False");
		press(40, "True,True,False,True,True,False,True");
		press(41, "True,True,True,True,True,False,True");
		Harness.Seconds(2f);
		// Pressed again after the wait, 34 hides the rope and water, 37 drops the wreck, and 39
		// drops the container.
		press(34, "False,False,True,True,True,False,True");
		press(37, "False,False,True,False,True,False,True");
		press(39, "False,False,True,False,False,False,True");
		// the ball, the wreck and the container let go fall
		Assert.False(ball.GetComponent<Rigidbody>().isKinematic || wreck.GetComponent<Rigidbody>().isKinematic || container.GetComponent<Rigidbody>().isKinematic);
		// Two seconds and more after firing, the rocket has passed z 50.
		Assert.True(GameObject.Find("Rocket(Clone)").transform.position.z > 50f);
	}
}
