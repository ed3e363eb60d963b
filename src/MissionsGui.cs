/*
 * Fills the rank icons from the mission manager's sprites and, when the missions panel opens,
 * shows the points left to the next tier and moves two markers onto the current tier's icon. The
 * markers are moved at the end of the frame, after the panel has become active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MissionsGui : MonoBehaviour {
	public Image[] AllRank;
	public RectTransform rankSelect;
	public RectTransform rankEffect;
	public Text nextRank;

	int curPalierRank;

	void Start(){
		// Ranks needs at least as many entries as AllRank.
		for (int i = 0; i < AllRank.Length; i++) {
			AllRank[i].sprite = Config.myMissionManager.Ranks[i];
		}
	}

	public void showMissions(bool isShow) {
		GetComponentInParent<ManageDialog>().showMissions(isShow);
		
		if (isShow)
		{	
			curPalierRank = Mathf.FloorToInt((float)Config.RANK / Config.myMissionManager.PALIER_RANK);

			// With RANK 2300 and PALIER_RANK 1000, tier 2 gives 3000 - 2300 = 700; RANK -1 gives
			// tier -1 and 1.
			float diff = (curPalierRank+1)*Config.myMissionManager.PALIER_RANK - Config.RANK;

			nextRank.text = "Next Rank in <color=orange>$"+diff.ToString("F0")+"</color>";
			StartCoroutine(CoWaitForPosition());
		}
	}

	IEnumerator CoWaitForPosition()
	{
		yield return new WaitForEndOfFrame();
		// Same tier+1 index as the lost dialog and HUD, so tier -1 selects the first icon.
		rankSelect.position = AllRank[curPalierRank+1].rectTransform.position;
		rankEffect.position = AllRank[curPalierRank+1].rectTransform.position;
	}
}
