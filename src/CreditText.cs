/*
 * Draws a centred credits screen with immediate-mode GUI, scaling the title and text font sizes
 * from Config.WidthRatio once in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditText : MonoBehaviour
{
	private int sizeTitre;
	private int sizeText;
	
	private void Start()
	{
		this.sizeTitre=Mathf.RoundToInt(30f*Config.WidthRatio);
		this.sizeText=Mathf.RoundToInt(20f*Config.WidthRatio);
	}
	
	public void OnGUI()
	{
		GUI.skin=Config.guiskin;
		// Font sizes are written into the styles of the shared Config.guiskin every frame, so
		// anything else drawn with those styles gets the same sizes.
		GUI.skin.GetStyle("CreditTitre").fontSize=this.sizeTitre;
		GUI.skin.GetStyle("CreditText").fontSize=this.sizeText;
		
		float posY=20f*Config.HeightRealRatio;
		// Rows are spaced at 0.9 times the title font size and placed relative to the vertical
		// centre of the screen. With WidthRatio 1, the title size is 30 and the spacing 27, so the
		// first title sits 189 pixels above centre.
		float marge=this.sizeTitre*0.9f;
		
		Rect r=new Rect(0,posY,Screen.width,this.sizeTitre);

		//title
		r.y=(Screen.height/2f)-marge*7;
		GUI.Label(r,"Car RC","CreditTitre");
		r.y=(Screen.height/2f)-marge*6;
		GUI.Label(r,"Studio Sample © 2016","CreditText");
		r.y=(Screen.height/2f)-marge*5;
		GUI.Label(r,"contact@studio-sample.example","CreditText");

		//title
		r.y=(Screen.height/2f)-marge*3;
		GUI.Label(r,"Music","CreditTitre");
		r.y=(Screen.height/2f)-marge*2;
		GUI.Label(r,"Alex Martin","CreditText");
		
		r.y=Screen.height/2f;
		r.y=(Screen.height/2f)+marge*1;
		GUI.Label(r,"Copyright","CreditTitre");
		r.y=(Screen.height/2f)+marge*2;
		GUI.Label(r,"Parking sign : Greenleaf","CreditText");
		
		//thank
		r.y=(Screen.height/2f)+marge*5;
		GUI.Label(r,"Thank you for playing","CreditTitre");
	}
}
