/*
 * Plain data holder for one promoted entry: an ID, Android and iOS links, two image references and
 * three text lines. showString joins all eight fields with spaced dashes.
 */
using UnityEngine;
public class IASOne
{
	public string ID;
	public string LinkAndroid;
	public string LinkIos;
	public string ImagePub;
	public string ImageIcon;
	public string txt1;
	public string txt2;
	public string txt3;
	public IASOne()
	{
		
	}
	
	public string showString()
	{
		return( this.ID+" - "+this.LinkAndroid+" - "+this.LinkIos+" - "+this.ImagePub+" - "+this.ImageIcon+" - "+this.txt1+" - "+this.txt2+" - "+this.txt3);
	}
}
