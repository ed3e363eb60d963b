/*
 * Each time the object is enabled, RatePanel is made clickable only while the already_rate
 * preference is 0, which is also its value when unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyMenu : MonoBehaviour {
	public Button RatePanel;

	void OnEnable()
	{
		if(PlayerPrefs.GetInt("already_rate",0)==0)
		{
	    	this.RatePanel.interactable=true;
		}
		else
		{
	    	this.RatePanel.interactable=false;
		}
	}

}
