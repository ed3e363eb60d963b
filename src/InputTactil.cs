/*
 * Touch input driver for PlayerMove. StartMe finds the pads and buttons by name, and UpdateMe
 * passes every touch to each control, then reads their status and position to drive throttle,
 * steering, braking, the map and view rotation. Steering depends on Config.PadMode: 1 uses the
 * horizontal pad, 2 the steering wheel, and any other value the accelerometer through InputGyro. A
 * status of 5 on a control is handled here by resetting it, so StartMe must run first and UpdateMe
 * once per frame.
 */
using UnityEngine;

public class InputTactil : MonoBehaviour
{
	private float TOUCH_SCALE_FACTOR = 0.2f;
	private GuiPadVertical padLeftPad;
	private GuiPadHorizontale padRightPad;
	private GuiSteerWheel padSteerPad;
	private GuiPad padCenterPad;
	private GuiButton buttonBreak;
	private GuiButtonRect buttonMap;
	
	private float demiTourOldY;
	private float demiTourOldX;
	private float previousX;
	private float previousY;
	private GuiButton buttonAction;
	
	private InputGyro inGyro;
	
	private bool MapActive;
	
	public void StartMe()
	{
		this.padCenterPad=(GuiPad)GameObject.Find("CenterPad").GetComponent(typeof(GuiPad));
		this.buttonBreak=(GuiButton)GameObject.Find("BreakButton").GetComponent(typeof(GuiButton));
		this.padLeftPad=(GuiPadVertical)GameObject.Find("LeftPad").GetComponent(typeof(GuiPadVertical));
		this.padRightPad=(GuiPadHorizontale)GameObject.Find("RightPad").GetComponent(typeof(GuiPadHorizontale));
		this.padSteerPad=(GuiSteerWheel)GameObject.Find("SteerPad").GetComponent(typeof(GuiSteerWheel));
		
		this.inGyro=(InputGyro)gameObject.GetComponent(typeof(InputGyro));
		this.inGyro.StartMe();
		this.buttonMap=(GuiButtonRect)GameObject.Find("MapButton").GetComponent(typeof(GuiButtonRect));
	}

	public void UpdateMe(PlayerMove playerMove)
	{
		int touchCount=Input.touchCount;
		if(touchCount > 0)
		{
			for(int i=0; i<touchCount; i++)
			{
				var touch=Input.GetTouch(i);
        
				// With the map open, a new touch closes it and is not passed to the map button, so
				// the same touch cannot reopen it at once.
				if(this.MapActive && touch.phase==TouchPhase.Began)
				{
					playerMove.ShowMap(false);
					this.MapActive=false;
				}
				else
				{
					this.buttonMap.UpdateMe(touch);
                }
				this.padLeftPad.UpdateMe(touch);
				if(Config.PadMode==1)
				{
					this.padRightPad.UpdateMe(touch);
				}
				else if(Config.PadMode==2)
				{
					this.padSteerPad.UpdateMe(touch);
				}
				this.buttonBreak.UpdateMe(touch);
				this.padCenterPad.UpdateMe(touch);
			}
		}
		
		if(Config.PadMode==0)
		{
			this.inGyro.UpdateMe();
		}
		
		if(this.padLeftPad.status!=0)
		{
			// A released pad is reset before its value is read, so Forward then receives whatever
			// ResetPad leaves in position.
			if(this.padLeftPad.status==5)
			{
				this.padLeftPad.ResetPad();
			}
			
			playerMove.Forward(this.padLeftPad.position.y);
		}
		
		if(Config.PadMode==1)
		{
			if(this.padRightPad.status==5)
			{
				this.padRightPad.ResetPad();
			}
			playerMove.Turn(this.padRightPad.position.x);
		}
		else if(Config.PadMode==2)
		{
			// The steering wheel sends a turn only while it has a status; when idle, no Turn call
			// is made that frame.
			if(this.padSteerPad.status!=0)
			{
				if(this.padSteerPad.status==5)
				{
					this.padSteerPad.ResetPad();
				}
				playerMove.Turn(this.padSteerPad.position);
			}
		}
		else
		{
			playerMove.Turn(this.inGyro.pitch);
		}

		if(this.buttonBreak.status!=0)
		{
			// Breaks is called only while the button reports status 1; status 5 resets the button
			// without braking.
			if(this.buttonBreak.status==1)
			{
				playerMove.Breaks();
			}
			else if(this.buttonBreak.status==5)
			{
				this.buttonBreak.ResetButton();
			}
		}

		if(this.buttonMap.status!=0)
		{
			if(this.buttonMap.status==1)
			{
				playerMove.ShowMap(true);
				this.MapActive=true;
			}
			else if(this.buttonMap.status==5)
			{
				this.buttonMap.ResetButton();
        	}
		}
		
		// Centre pad status 1 records the start point and holds the view, 2 rotates the view by
		// the scaled drag since the last frame, and 5 releases the view and resets the pad.
		if(this.padCenterPad.status==1)
		{
			this.demiTourOldX=this.padCenterPad.position.x;
			this.demiTourOldY=this.padCenterPad.position.y;
			this.previousX=demiTourOldX;
			this.previousY=demiTourOldY;
			playerMove.ResetView(false);
		}
		else if(this.padCenterPad.status==5)
		{
			playerMove.ResetView(true);
			this.padCenterPad.ResetPad();
		}
		else if(this.padCenterPad.status==2)
		{
			float xDiff=this.padCenterPad.position.x-this.previousX;
			float yDiff=this.padCenterPad.position.y-this.previousY;
			// A previousY of exactly 0 skips rotation for that frame. Otherwise a move of 10 units
			// right since the last frame passes 2 as the second RotateView argument.
			if(this.previousY!=0)
			{
				playerMove.RotateView(-yDiff*TOUCH_SCALE_FACTOR,xDiff*TOUCH_SCALE_FACTOR);
			}
			this.previousX=this.padCenterPad.position.x;
			this.previousY=this.padCenterPad.position.y;
		}
	}
}
