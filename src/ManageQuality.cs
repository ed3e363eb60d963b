using UnityEngine;

public class ManageQuality : MonoBehaviour
{
	// 0 low, 0.5 normal, 1 high
	public void SetQuality(float q)
	{
		int level = Mathf.RoundToInt(Mathf.Clamp01(q) * 2f);
		QualitySettings.SetQualityLevel(level, true);
	}
}
