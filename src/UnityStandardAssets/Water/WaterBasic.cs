/*
 * Animates the wave offset of a water material, in edit mode as well as play mode.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
	[ExecuteInEditMode]
	public class WaterBasic : MonoBehaviour
	{
		// Update is called once per frame
		void Update()
		{
			Renderer r = GetComponent<Renderer>();
			if(!r) return;
			Material mat = r.sharedMaterial;
			if(!mat) return;
			
			// Writing to sharedMaterial changes every object using this material.
			Vector4 waveSpeed = mat.GetVector("WaveSpeed");
			float scale = mat.GetFloat("_WaveScale");
			
			float t = (Time.time / 20.0f);
			
			Vector4 offset = waveSpeed * (t * scale);
			// Mathf.Repeat wraps each component into 0 to 1; with WaveSpeed.x 10, _WaveScale 0.02
			// and 40 seconds, t is 2 and x is 10 * 0.04 = 0.4.
			Vector4 offsetClamped = new Vector4(Mathf.Repeat(offset.x, 1.0f), Mathf.Repeat(offset.y, 1.0f), Mathf.Repeat(offset.z, 1.0f), Mathf.Repeat(offset.w, 1.0f));
			mat.SetVector("_WaveOffset", offsetClamped);
		}
	}
}
