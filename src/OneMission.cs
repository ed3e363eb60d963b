/*
 * Plain data for one mission: its id and type, the star thresholds with their comparison strings
 * and units, option values, coin reward, spawn id, traffic flag, intro camera strings and two text
 * lines.
 */
using UnityEngine;

public class OneMission
{
		public int Id = 1;
		public int Type;
		public string strType = string.Empty;
		public bool HasSB;
		public int TypeSB;
		public float star3;
		public float star2;
		public float star1;
		public float opt1;
		public float opt2;
		public float opt3;
		public int coin;
		public int spotId;
		public string starmsg = string.Empty;
		public string starunite = string.Empty;
		public string starsigne3 = "<=";
		public string starsigne2 = "<=";
		public bool traffic;
		public string introCam1 = string.Empty;
		public string introCam2 = string.Empty;
		public string introCam3 = string.Empty;
		public string line1 = string.Empty;
		public string line2 = string.Empty;
}
