using UnityEngine;

public class ManageQuality : MonoBehaviour
{
	// the saved setting: -1 low, 0 normal, 1 high
	void Start()
	{
		SetQuality((Config.Quality + 1) / 2f);
	}

	// 0 low, 0.5 normal, 1 high
	public void SetQuality(float q)
	{
		int level = Mathf.RoundToInt(Mathf.Clamp01(q) * 2f);
		QualitySettings.SetQualityLevel(level, true);
	}
}
