/*
 * Holds the controls' response curves as AnimationCurves editable in the inspector, each mapping
 * an input magnitude to an output, with no code of its own.
 */
using UnityEngine;

public class ControlSettings : MonoBehaviour
{
	// each curve maps an input magnitude 0..1 to an output 0..1
	public AnimationCurve TURN_CURVE_WHEEL = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, 1f));
	/// <summary>
	/// The zero up to 0.1 gives tilt a dead zone, so tilts below a tenth of the range do nothing,
	/// while 0.6 maps to 0.5.
	/// </summary>
	public AnimationCurve TURN_CURVE_TILT = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 0f), new Keyframe(0.6f, 0.5f), new Keyframe(1f, 1f));
	public AnimationCurve FORWARD_CURVE = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public AnimationCurve GYRO_CURVE = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 0f), new Keyframe(1f, 1f));
	public AnimationCurve TURN_CURVE = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.35f), new Keyframe(1f, 1f));
	public AnimationCurve STRAFE_CURVE = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public AnimationCurve THRUST_CURVE = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.4f), new Keyframe(1f, 1f));
}
