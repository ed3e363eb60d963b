using UnityEngine;

// On the pop-ups that end themselves (achievement, coins, fade): after its display time the object
// is destroyed; the achievement first gives the camera back to the player.
public class AutoDestroy : MonoBehaviour
{
	public float DisplayTime = 2f;
	public bool isAchievement;

	void Start()
	{
		Invoke("EndDisplay", DisplayTime);
	}

	void EndDisplay()
	{
		if (isAchievement)
			GameObject.Find("GuiManager").GetComponent<ManageDialog>().hideAchievment();
		Destroy(gameObject);
	}
}
