/*
 * Touch-driven on-screen steering wheel. StartMe copies the GUITexture's pixel inset as the touch
 * zone and hides the GUITexture, and OnGUI draws its texture rotated by wheelAngle instead.
 * UpdateMe is fed one touch at a time and follows a single finger, setting status (1 for a touch
 * that began in the zone, 2 while moving or stationary, 5 for any other phase) and position, which
 * is the angle as a fraction of maximumAngle in -1..1. While status is 0, Update unwinds the angle
 * toward zero at wheelFreeSpeed degrees per second. StartMe must run before UpdateMe or OnGUI.
 */
using UnityEngine;

public class GuiSteerWheel : MonoBehaviour
{
	public float maximumAngle = 200.0f;
	public float wheelFreeSpeed = 800;
	private Texture wheelTexture;
	private float wheelAngle;
	private Rect wheelPosition;
	private float wheelTempAngle;
	
	private GUITexture myGui;
	private Vector2 guiCenter;
	private Vector2 wheelCenter;
	
	public float position;
	public Rect touchZone;
	public int status;
	
	private int lastFingerId = -1;
	public bool Normalize;
	private bool isActive;
	
	private float touchZoneHDiv2;
	private float touchZoneWDiv2;
	
	private Color colorAlpha;
	
	private void Awake()
	{
		this.colorAlpha=new Color(1,1,1,0.8627451f);
	}
	
	public void StartMe()
	{
		this.isActive=true;
		this.myGui=(GUITexture)GetComponent(typeof(GUITexture));
		this.touchZone=this.myGui.pixelInset;
		this.touchZoneWDiv2=this.touchZone.width*0.5f;
		this.touchZoneHDiv2=this.touchZone.height*0.5f;
		this.guiCenter=new Vector2(this.touchZone.x+this.touchZoneWDiv2,this.touchZone.y+this.touchZoneHDiv2);
		// guiCenter uses touch coordinates, whose origin is bottom-left, while wheelCenter and
		// wheelPosition flip Y for GUI space, whose origin is top-left.
		this.wheelCenter=new Vector2(this.touchZone.x+this.touchZoneWDiv2,Screen.height-this.touchZone.y-this.touchZoneHDiv2);
		this.wheelPosition=this.touchZone;
		this.wheelPosition.y=Screen.height-this.touchZone.y-this.touchZone.height;
		this.wheelAngle=0;
		this.wheelTexture=this.myGui.texture;
		this.myGui.enabled=false;
	}
	
	public void ResetPad()
	{
		this.lastFingerId=-1;
		this.status=0;
		this.position=0;
	}
	
	public void setActive(bool b)
	{
		this.isActive=b;
		if(!b)
		{
			this.ResetPad();
		}
	}
	
	public void UpdateMe(Touch touch)
	{
		if(!this.isActive)
		{
			return;
		}
		
		if(touch.phase==TouchPhase.Began && this.touchZone.Contains(touch.position))
		{
			this.status=1;
			this.lastFingerId=touch.fingerId;
			// The starting angle is stored so turnWheel adds only the change between touches.
			// Vector2.Angle returns an unsigned 0 to 180, which is why turnWheel tests which side
			// the touch is on.
			this.wheelTempAngle=Vector2.Angle(Vector2.up,touch.position-this.guiCenter);
		}
		else if(this.lastFingerId==touch.fingerId)
		{
			if(touch.phase==TouchPhase.Moved || touch.phase==TouchPhase.Stationary)
			{
				this.status=2;
				this.turnWheel(touch.position);
			}
			else
			{
				this.status=5;
			}
		}
		else
		{
			return;
		}
		
		// This also runs after status 5, so position keeps the last angle until ResetPad sets it
		// to zero.
		this.position=(wheelAngle/maximumAngle);
	}
	
	private void Update()
	{
		if(this.status==0 && !Mathf.Approximately(0f,this.wheelAngle))
		{
			float unwindSpeed=this.wheelFreeSpeed*Time.deltaTime;
			
			// The angle snaps to zero instead of overshooting. At speed 800 and 60 fps the step is
			// about 13.3 degrees, so any smaller remaining angle is set to zero.
			if(Mathf.Abs(unwindSpeed)>Mathf.Abs(this.wheelAngle))
			{
				this.wheelAngle=0;
				return;
			}
			
			if(this.wheelAngle>0)
			{
				this.wheelAngle-=unwindSpeed;
			}
			else
			{
				this.wheelAngle+=unwindSpeed;
			}
		}
	}
	
	private void turnWheel(Vector2 touchPosition)
	{
		float touchAngle=Vector2.Angle(Vector2.up,touchPosition-this.guiCenter);
		
		// Touches closer to the centre than 10% of the zone width change no angle, though
		// wheelTempAngle is still updated below.
		if(Vector2.Distance(touchPosition,this.guiCenter)>(this.touchZone.width*0.1f))
		{
			// On the right half, a growing angle from up means clockwise motion; on the left half
			// it means the opposite, so the sign of the change is flipped there.
			if(touchPosition.x>this.guiCenter.x)
			{
				this.wheelAngle+=(touchAngle-this.wheelTempAngle);
			}
			else
			{
				this.wheelAngle-=(touchAngle-this.wheelTempAngle);
			}
		}
		
		if(this.wheelAngle>this.maximumAngle)
		{
			this.wheelAngle=this.maximumAngle;
		}
		else if(this.wheelAngle<-this.maximumAngle)
		{
			this.wheelAngle=-this.maximumAngle;
		}
		
		this.wheelTempAngle=touchAngle;
	}

	private void OnGUI()
	{
		Matrix4x4 currentMatrix=GUI.matrix;
		
		GUIUtility.RotateAroundPivot(this.wheelAngle,this.wheelCenter);
		GUI.color=this.colorAlpha;
		GUI.DrawTexture(this.wheelPosition,this.wheelTexture);
		// The GUI matrix is restored so the rotation does not apply to GUI drawn afterwards.
		GUI.matrix=currentMatrix;
	}
}
