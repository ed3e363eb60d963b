/*
 * Keyboard and mouse driver for PlayerMove, called once per frame through UpdateMe after StartMe
 * has found the centre pad and the map button. The Horizontal and Vertical axes drive turning and
 * throttle, and the Brake button brakes. A left click either toggles the map or, inside the centre
 * pad's zone, starts a drag that rotates the view.
 */
using UnityEngine;

public class InputClavier : MonoBehaviour
{
	private float TOUCH_SCALE_FACTOR = 0.2f;
	private float previousX;
	private float previousY;
	
	private float demiTourOldY;
	private float demiTourOldX;
	private bool leftClick;
	
	private GuiPad padCenterPad;
	private GuiButton buttonCamera;
	private GuiButtonRect buttonMap;
	private bool goingMap;
	
	public void StartMe()
	{
		this.padCenterPad=(GuiPad)GameObject.Find("CenterPad").GetComponent(typeof(GuiPad));
		this.buttonMap=(GuiButtonRect)GameObject.Find("MapButton").GetComponent(typeof(GuiButtonRect));
	}
	
	public void UpdateMe(PlayerMove playerMove)
	{
		float turn = Input.GetAxis("Horizontal");
		float forward = Input.GetAxis("Vertical");
		
		playerMove.Forward(forward);
		playerMove.Turn(turn);
		
		// While the map is shown, any left click closes it before other clicks are checked.
		if(Input.GetMouseButtonDown(0) && this.goingMap)
		{
			playerMove.ShowMap(false);
			this.goingMap=false;
		}
		else if(Input.GetMouseButtonDown(0) && this.buttonMap.touchZone.Contains(Input.mousePosition))
		{
			playerMove.ShowMap(true);
			this.goingMap=true;
		}
		else
		{
			if(Input.GetMouseButtonDown(0) && this.padCenterPad.touchZone.Contains(Input.mousePosition))
			{
		  		this.demiTourOldX=Input.mousePosition.x;
		  		this.demiTourOldY=Input.mousePosition.y;
		  		this.previousX=demiTourOldX;
		  		this.previousY=demiTourOldY;
		  		this.leftClick=true;
		  		playerMove.ResetView(false);
		  	}
		  	else if(Input.GetMouseButtonUp(0))
		  	{
		  		this.leftClick=false;
		  		playerMove.ResetView(true);
		  	}
		  	
		  	if(this.leftClick)
		  	{
				float xDiff,yDiff;
				
				xDiff=Input.mousePosition.x-this.previousX;
				yDiff=Input.mousePosition.y-this.previousY;
				
		  		// Drag deltas are scaled by 0.2. A 10-pixel move right passes 2 as the second
		  		// RotateView argument, and a 10-pixel move up passes -2 as the first.
		  		if(this.previousY!=0)
				{
					playerMove.RotateView(-yDiff*TOUCH_SCALE_FACTOR,xDiff*TOUCH_SCALE_FACTOR);
				}
		  				
				this.previousX=Input.mousePosition.x;
				this.previousY=Input.mousePosition.y;
		  	}
		}
		
		
		if(Input.GetButtonDown("Brake"))
		{
			playerMove.Breaks();
		}
	}

}
