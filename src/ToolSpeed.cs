/*
 * Draws the player car's speed, multiplied by Config.SpeedAdjust and shown with one decimal, as an
 * OnGUI label centred near the bottom of the screen. Awake needs objects named Player and
 * GuiControl.
 */
using UnityEngine;

public class ToolSpeed : MonoBehaviour
{
	private ManageGUI myGui;

	private CarPhysics myCar;

	private bool initFont;

	private Rect rectLabel;

	private int tailleTexte;

	private void Awake()
	{
		myCar = (CarPhysics)GameObject.Find("Player").GetComponent(typeof(CarPhysics));
		myGui = (ManageGUI)GameObject.Find("GuiControl").GetComponent(typeof(ManageGUI));
		initFont = false;
	}

	private void Start()
	{
		tailleTexte = Mathf.RoundToInt(20f * Config.WidthRatio);
		float labelWidth = tailleTexte * 10;
		// OnGUI y grows downward; with WidthRatio 1.5 the text is 30 px and the label 300 px wide,
		// raised a quarter of pad_32 above the bottom.
		rectLabel = new Rect(Screen.width / 2f - labelWidth / 2f, Screen.height - tailleTexte - myGui.pad_32 / 4f, labelWidth, tailleTexte);
	}

	private void OnGUI()
	{
		GUI.skin = Config.guiskin;
		if (!initFont)
		{
			// The style belongs to the shared skin, so its size is set once for every user of that
			// style.
			initFont = true;
			GUI.skin.GetStyle("GameLabelSpeed").fontSize = tailleTexte;
		}
		GUI.Label(rectLabel, (myCar.Speed * Config.SpeedAdjust).ToString("F1"), "GameLabelSpeed");
	}
}
