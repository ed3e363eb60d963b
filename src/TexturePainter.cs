/*
 * Paints on a car body texture. Each press over CarScreenArea starts a Brush record, and while the
 * button is held its points are painted into a pixel buffer and uploaded to canvasTexture. Redraw
 * rebuilds the picture from the material's texture plus every stored brush, so undo and clear just
 * drop brushes and redraw. Refresh redraws whenever the material's texture has changed. Init must
 * run first, because Redraw does nothing without a canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public enum Painter_BrushMode { PAINT, DECAL, RENDER, REPAINT }

// Paints on the body's texture: the pointer held inside the car's screen area maps onto the whole texture.
public class TexturePainter : MonoBehaviour
{
	public Material baseMaterial;
	public Texture2D canvasTexture;
	public bool isPainting;
	public int CanvasSize = 256;
	// where the body stands on the screen, in fractions of the screen
	public Rect CarScreenArea = new Rect(0.25f, 0.2f, 0.5f, 0.6f);

	class Brush
	{
		public Painter_BrushMode mode;
		public Color color;
		public float size, rotation;
		public Sprite sprite;
		public List<Vector2> points = new List<Vector2>();
	}

	private Painter_BrushMode mode;
	private Color brushColor = Color.white;
	/// <summary>
	/// brushSize is scaled by 0.1 when a stroke starts, while decalSize is used as is; both are
	/// fractions of the canvas side.
	/// </summary>
	private float brushSize = 0.35f, decalRotation, decalSize = 0.2f;
	private Sprite decalSprite;
	private List<Brush> brushes = new List<Brush>();
	private Color[] pixels;
	private Texture drawnBase;

	public void Init()
	{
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
		if (brushes.Count > 0)
			brushes.RemoveAt(brushes.Count - 1);
		Redraw();
	}

	public void ClearBrushes()
	{
		brushes.Clear();
		Redraw();
	}

	// the strokes become part of the base texture
	public void SaveTexture(bool b)
	{
		if (canvasTexture == null)
			return;
		Refresh();
		Texture2D baked = new Texture2D(CanvasSize, CanvasSize, TextureFormat.RGB24, false);
		baked.SetPixels(pixels);
		// Recording the baked texture as drawnBase keeps Refresh from redrawing over it.
		baseMaterial.mainTexture = drawnBase = baked;
		brushes.Clear();
	}

	public void SaveTextureOnHDD(string path)
	{
		Refresh();
		File.WriteAllBytes(path, canvasTexture.EncodeToPNG());
		if (Config.DEBUG) Debug.Log("Texture saved : " + path);
	}

	void Update()
	{
		Vector2 p = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
		bool onCar = CarScreenArea.Contains(p);
		if (Input.GetMouseButtonDown(0) && onCar && mode != Painter_BrushMode.RENDER)
		{
			isPainting = true;
			brushes.Add(new Brush { mode = mode, color = brushColor, size = mode == Painter_BrushMode.DECAL ? decalSize : brushSize * 0.1f, rotation = decalRotation, sprite = decalSprite });
		}
		else if (!Input.GetMouseButton(0))
			isPainting = false;
		if (!isPainting || !onCar)
			return;
		Brush b = brushes[brushes.Count - 1];
		Vector2 uv = new Vector2((p.x - CarScreenArea.x) / CarScreenArea.width, (p.y - CarScreenArea.y) / CarScreenArea.height);
		// DECAL and REPAINT brushes keep only their first point, and a PAINT stroke skips a point
		// equal to its last one.
		if (b.points.Count > 0 && (b.mode != Painter_BrushMode.PAINT || b.points[b.points.Count - 1] == uv))
			return;
		b.points.Add(uv);
		// Only the new segment is drawn, from the previous point to this one.
		Draw(b, b.points.Count - 1);
		canvasTexture.SetPixels(pixels);
		canvasTexture.Apply();
	}

	void LateUpdate()
	{
		Refresh();
	}

	private void Refresh()
	{
		if (baseMaterial.mainTexture != drawnBase)
			Redraw();
	}

	// canvas = base texture, then every brush
	private void Redraw()
	{
		if (canvasTexture == null)
			return;
		int n = CanvasSize;
		drawnBase = baseMaterial.mainTexture;
		Texture2D src = drawnBase as Texture2D;
		Color[] basePixels = src != null ? src.GetPixels() : null;
		pixels = new Color[n * n];
		for (int i = 0; i < pixels.Length; i++)
			pixels[i] = basePixels != null ? basePixels[(i / n) * src.height / n * src.width + (i % n) * src.width / n] : Color.white;
		foreach (Brush b in brushes)
			Draw(b, 0);
		canvasTexture.SetPixels(pixels);
		canvasTexture.Apply();
	}

	private void Draw(Brush b, int from)
	{
		int n = CanvasSize;
		if (b.mode == Painter_BrushMode.REPAINT)
		{
			// REPAINT fills the whole canvas with its colour, covering every brush before it in
			// the list.
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = b.color;
			return;
		}
		if (b.mode == Painter_BrushMode.DECAL)
		{
			if (b.sprite != null)
				Stamp(b.points[0] * n, b.size * n * 0.71f, b, true);
			return;
		}
		// round dabs along the stroke, half a radius apart
		for (int i = from; i < b.points.Count; i++)
		{
			Vector2 a = b.points[Mathf.Max(0, i - 1)] * n, c = b.points[i] * n;
			float r = Mathf.Max(1f, b.size * n);
			// Places a dab every half radius: r = 4 and a 10-pixel segment give steps = 5 and six
			// dabs. On a stroke's first point the segment has zero length, so it gets a single
			// dab.
			int steps = Mathf.CeilToInt(Vector2.Distance(a, c) / (r * 0.5f));
			for (int s = 0; s <= steps; s++)
				Stamp(steps == 0 ? c : a + (c - a) * ((float)s / steps), r, b, false);
		}
	}

	// a round dab of radius r, or the decal sprite turned and scaled inside that radius
	private void Stamp(Vector2 c, float r, Brush b, bool decal)
	{
		int n = CanvasSize;
		float side = r / 0.71f, cs = Mathf.Cos(b.rotation * Mathf.Deg2Rad), sn = Mathf.Sin(b.rotation * Mathf.Deg2Rad);
		for (int y = Mathf.Max(0, (int)(c.y - r)); y < Mathf.Min(n, c.y + r + 1); y++)
			for (int x = Mathf.Max(0, (int)(c.x - r)); x < Mathf.Min(n, c.x + r + 1); x++)
			{
				float dx = x - c.x, dy = y - c.y;
				if (!decal)
				{
					if (dx * dx + dy * dy <= r * r)
						pixels[y * n + x] = b.color;
					continue;
				}
				// Rotates the offset by the brush rotation and scales it to 0..1 across the sprite
				// square.
				float u = (cs * dx + sn * dy) / side + 0.5f, v = (cs * dy - sn * dx) / side + 0.5f;
				if (u < 0f || u >= 1f || v < 0f || v >= 1f)
					continue;
				Rect sr = b.sprite.rect;
				Color d = b.sprite.texture.GetPixel((int)(sr.x + u * sr.width), (int)(sr.y + v * sr.height)), o = pixels[y * n + x];
				// Blends the sprite over the canvas by the sprite's alpha, and the result keeps
				// alpha 1.
				pixels[y * n + x] = new Color(o.r + (d.r - o.r) * d.a, o.g + (d.g - o.g) * d.a, o.b + (d.b - o.b) * d.a);
			}
	}
}
