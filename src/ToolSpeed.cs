using UnityEngine;

public class ToolSpeed : MonoBehaviour
{
	private ManageGUI myGui;

	private CarPhysics myAircraft;

	private bool initFont;

	private Rect rectLabel;

	private int tailleTexte;

	private void Awake()
	{
		myAircraft = (CarPhysics)GameObject.Find("Player").GetComponent(typeof(CarPhysics));
		myGui = (ManageGUI)GameObject.Find("GuiControl").GetComponent(typeof(ManageGUI));
		initFont = false;
	}

	private void Start()
	{
		tailleTexte = Mathf.RoundToInt(20f * Config.WidthRatio);
		float num = tailleTexte * 10;
		rectLabel = new Rect((float)Screen.width / 2f - num / 2f, (float)Screen.height - (float)tailleTexte - myGui.pad_32 / 4f, num, tailleTexte);
	}

	private void OnGUI()
	{
		GUI.skin = Config.guiskin;
		if (!initFont)
		{
			initFont = true;
			GUI.skin.GetStyle("GameLabelSpeed").fontSize = tailleTexte;
		}
		GUI.Label(rectLabel, (myAircraft.Speed * Config.SpeedAdjust).ToString("F1"), "GameLabelSpeed");
	}
}
