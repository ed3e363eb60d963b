/*
 * Sways the renderer's texture back and forth on both axes by driving the offset with the cosine
 * of two independently advancing phases.
 */
using UnityEngine;

public class TextureAnimatorLac : MonoBehaviour
{
	public Vector2 Speed;

	public Vector2 Amplitude;

	public int frameSkip;

	private int frameCounter;

	private Material _material;

	private Vector2 curPos = Vector2.zero;

	public Vector2 curCount = Vector2.zero;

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
		// Each phase advances at its own Speed component and drops back to 0 once past
		// Config.TwoPi.
		curCount.x += Time.deltaTime * Speed.x;
		if (curCount.x > Config.TwoPi)
		{
			curCount.x = 0f;
		}
		curCount.y += Time.deltaTime * Speed.y;
		if (curCount.y > Config.TwoPi)
		{
			curCount.y = 0f;
		}
		// The offset swings between minus and plus Amplitude; with Amplitude.x 0.1 it ranges over
		// -0.1 to 0.1.
		curPos.x = Mathf.Cos(curCount.x) * Amplitude.x;
		curPos.y = Mathf.Cos(curCount.y) * Amplitude.y;
		_material.mainTextureOffset = curPos;
	}
}
