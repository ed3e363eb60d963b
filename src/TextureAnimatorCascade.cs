/*
 * Scrolls the renderer's texture vertically, at the rate held in Speed.x, optionally updating only
 * every frameSkip frames.
 */
using UnityEngine;

public class TextureAnimatorCascade : MonoBehaviour
{
	public Vector2 Speed;

	public int frameSkip;

	private int frameCounter;

	private Material _material;

	private Vector2 curPos = Vector2.zero;

	private void Start()
	{
		GetComponent<Renderer>().sharedMaterial.mainTextureOffset = Vector2.zero;
		_material = GetComponent<Renderer>().material;
	}

	private void Update()
	{
		frameCounter++;
		if (frameSkip > 0)
		{
			if (frameCounter < frameSkip)
			{
				return;
			}
			frameCounter = 0;
		}
		// The vertical offset advances by Speed.x, not Speed.y, and restarts at 0 once past 1;
		// with frameSkip above 0 only every frameSkip-th frame moves it.
		curPos.y += Time.deltaTime * Speed.x;
		if (curPos.y > 1f)
		{
			curPos.y = 0f;
		}
		_material.mainTextureOffset = curPos;
	}
}
