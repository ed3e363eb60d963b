/*
 * Clicking a decal finds the object named PAINT and passes this decal's ID to its PaintMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneDecal : MonoBehaviour
{
	public int ID;
	public Image imgDecal;
	
	
	public void OnClickDecal()
	{
		var pm = GameObject.Find("PAINT").GetComponent<PaintMenu>();
		
		pm.SetCurrentDecal(this.ID);

	}
}
