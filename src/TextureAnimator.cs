/*
 * Scrolls the renderer's texture horizontally, optionally updating only every frameSkip frames.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour
{
	public Vector2 Speed;

	public int frameSkip;

	private int frameCounter;

	private Material _material;

	private Vector2 curPos = Vector2.zero;

	private void Start()
	{
		GetComponent<Renderer>().sharedMaterial.mainTextureOffset = Vector2.zero;
		// Renderer.material gives this object its own material instance, so the scrolling below
		// leaves other users of the shared material untouched.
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
		// Only one frame's deltaTime is added per update, so with frameSkip 3 the scroll runs at a
		// third of Speed.x.
		curPos.x += Time.deltaTime * Speed.x;
		if (curPos.x > 1f)
		{
			curPos.x = 0f;
		}
		_material.mainTextureOffset = curPos;
	}
}
