using UnityEngine;

public class CarInfo : MonoBehaviour
{
	public string ID = "car1";
	// 0..100 bars
	public float Acc100 = 50f;
	public float Speed100 = 50f;
	public float Hand100 = 50f;
	public int StarToUnlock;
	public bool TimeToUnlock;
	public int TimeToUnlockDay;
	// 0 front left, 1 front right, 2 rear left, 3 rear right
	public Transform[] wheels = new Transform[0];
	public Renderer BodyRenderer;
	public int matIndex;
	public Material MainTexture;
}
