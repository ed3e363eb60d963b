using UnityEngine;
using System.Collections.Generic;
using System.IO;

public enum Painter_BrushMode { PAINT, DECAL, RENDER, REPAINT }

public class TexturePainter : MonoBehaviour
{
	public Material baseMaterial;
	public Texture2D canvasTexture;
	public bool isPainting;
	public int CanvasSize = 512;

	private Painter_BrushMode mode;
	private Color brushColor = Color.white;
	private float brushSize = 0.35f;
	private float decalRotation;
	private float decalSize = 0.2f;
	private Sprite decalSprite;

	// brush strokes not yet baked into baseMaterial: uv (x, y), radius (z), color
	private List<Vector3> strokes = new List<Vector3>();
	private List<Color> strokeColors = new List<Color>();
	private Texture drawnBase;
	private bool dirty = true;

	public void Init()
	{
		if (baseMaterial == null)
			baseMaterial = new Material(Shader.Find("Unlit/Texture"));
		if (canvasTexture == null)
			canvasTexture = new Texture2D(CanvasSize, CanvasSize, TextureFormat.RGB24, false);
		isPainting = false;
		ClearBrushes();
	}

	public void SetBrushMode(Painter_BrushMode m) { mode = m; }
	public void SetBrushColor(Color c) { brushColor = c; }
	public void SetBrushSize(float s) { brushSize = s; }
	public void SetDecalRotation(float r) { decalRotation = r; }
	public void SetDecalSize(float s) { decalSize = s; }
	public void SetDecalSprite(Sprite s) { decalSprite = s; }

	public void UndoLastBrush()
	{
		if (strokes.Count == 0)
			return;
		strokes.RemoveAt(strokes.Count - 1);
		strokeColors.RemoveAt(strokeColors.Count - 1);
		dirty = true;
	}

	public void ClearBrushes()
	{
		strokes.Clear();
		strokeColors.Clear();
		dirty = true;
	}

	// bakes the strokes into the base texture
	public void SaveTexture(bool b)
	{
		if (baseMaterial == null || canvasTexture == null)
			return;
		Redraw();
		Texture2D baked = new Texture2D(canvasTexture.width, canvasTexture.height, TextureFormat.RGB24, false);
		baked.SetPixels(canvasTexture.GetPixels());
		baked.Apply();
		strokes.Clear();
		strokeColors.Clear();
		baseMaterial.mainTexture = baked;
		dirty = true;
	}

	public void SaveTextureOnHDD(string path)
	{
		if (canvasTexture == null)
			return;
		Redraw();
		File.WriteAllBytes(path, canvasTexture.EncodeToPNG());
		if (Config.DEBUG) Debug.Log("Texture saved : " + path);
	}

	// one stroke at a texture coordinate of the body, for the pointer painting
	private void PaintAt(Vector2 uv)
	{
		if (mode == Painter_BrushMode.RENDER)
			return;
		float radius = mode == Painter_BrushMode.DECAL ? decalSize * 0.25f : brushSize * 0.1f;
		strokes.Add(new Vector3(uv.x, uv.y, radius));
		strokeColors.Add(brushColor);
		dirty = true;
	}

	void LateUpdate()
	{
		if (baseMaterial != null && baseMaterial.mainTexture != drawnBase)
			dirty = true;
		if (dirty)
			Redraw();
	}

	// canvas = base texture + strokes
	private void Redraw()
	{
		if (canvasTexture == null)
			return;
		int w = canvasTexture.width, h = canvasTexture.height;
		drawnBase = baseMaterial != null ? baseMaterial.mainTexture : null;
		Texture2D src = drawnBase as Texture2D;
		Color[] px = new Color[w * h];
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
				px[y * w + x] = src != null ? src.GetPixel(x * src.width / w, y * src.height / h) : Color.white;
		for (int i = 0; i < strokes.Count; i++)
		{
			Vector3 s = strokes[i];
			int r = Mathf.Max(1, Mathf.RoundToInt(s.z * w));
			int cx = Mathf.RoundToInt(s.x * w), cy = Mathf.RoundToInt(s.y * h);
			for (int y = Mathf.Max(0, cy - r); y < Mathf.Min(h, cy + r); y++)
				for (int x = Mathf.Max(0, cx - r); x < Mathf.Min(w, cx + r); x++)
					if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= r * r)
						px[y * w + x] = strokeColors[i];
		}
		canvasTexture.SetPixels(px);
		canvasTexture.Apply();
		dirty = false;
	}
}
