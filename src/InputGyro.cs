/*
 * Turns the device accelerometer into steering values. UpdateMe scales acceleration by 90, wraps
 * roll relative to defaultRoll into -180..180, clamps pitch to plus or minus 35 and roll to plus
 * or minus 20, then divides so both end in -1..1. ResetRoll, which also runs whenever Config.Step
 * is 5, makes the current roll the new zero.
 */
using UnityEngine;

public class InputGyro : MonoBehaviour
{
	public float defaultRoll=0;
	public float pitch=0;
	public float roll=0;
	
	private float pitchReal=0;
	private float rollReal=0;
	
	private float maxPitch = 35f;
	private float maxRoll = 20f;
	
	public void StartMe()
	{
	}
	
	public void UpdateMe()
	{
		this.getNormalizeGyroValue();
		if(Config.Step==5)
		{
			this.ResetRoll();
		}
		this.roll = (this.rollReal-this.defaultRoll);
		if(roll>180)
		{
			roll=-360+roll;
		}
		else if(roll<-180)
		{
			roll=360+roll;
		}
		this.pitch=this.pitchReal;
		
		pitch = Mathf.Clamp(pitch,-maxPitch,maxPitch);
		
		roll = Mathf.Clamp(roll, -maxRoll,maxRoll);
		
		pitch /= maxPitch;
		roll /= maxRoll;
	}
	
	private void getNormalizeGyroValue()
	{
		Vector3 accl=Input.acceleration*90f;

		this.pitchReal=accl.x;
		this.rollReal=-accl.y;
		if(rollReal>0 && accl.z>0)
		{
			// When z acceleration is positive, roll is mirrored about plus or minus 180; a raw 30,
			// for example, becomes 150.
			rollReal=180-rollReal;
		}
		else if(rollReal<0 && accl.z>0)
		{
			rollReal=-180-rollReal;
		}
	}
	
	public void ResetRoll()
	{
		this.defaultRoll=this.rollReal;
	}

}
