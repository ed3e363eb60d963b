/*
 * Blinks this object's renderer while isWarning is set, showing it for Period seconds and then
 * hiding it for Period. setWarning restarts the cycle from visible.
 */
using UnityEngine;

public class Clignote : MonoBehaviour
{
	public bool isWarning;
	public float Period = 0.5f;
	private Renderer myRenderer;
	private float count;

	void Awake()
	{
		myRenderer = GetComponent<Renderer>();
	}

	public void setWarning(bool b)
	{
		isWarning = b;
		count = 0f;
		if (myRenderer != null)
			myRenderer.enabled = true;
	}

	void Update()
	{
		if (!isWarning || myRenderer == null)
			return;
		count += Time.deltaTime;
		myRenderer.enabled = Mathf.Repeat(count, Period * 2f) < Period;
	}
}
