// Stand-in for Unity's Renderer, MeshRenderer, Material, Shader, Texture, Cubemap and Sprite.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stores renderer materials, material properties, textures and sprites as plain data; nothing
	/// is drawn.
	/// </summary>
	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material[] _shared = new Material[0];
		private bool _instanced;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public Material sharedMaterial
		{
			get { return _shared.Length > 0 ? _shared[0] : null; }
			set
			{
				Material[] a = (Material[])_shared.Clone();
				if (a.Length == 0) a = new Material[1];
				a[0] = value;
				_shared = a;
				_instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_shared.Clone(); }
			set { _shared = value == null ? new Material[0] : (Material[])value.Clone(); _instanced = false; }
		}

		// Like Unity, the first read of material(s) gives this renderer its own copies of the shared materials.
		public Material material
		{
			get { Instance(); return _shared.Length > 0 ? _shared[0] : null; }
			set { sharedMaterial = value; _instanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])_shared.Clone(); }
			set { sharedMaterials = value; _instanced = true; }
		}

		private void Instance()
		{
			if (_instanced) return;
			Material[] a = new Material[_shared.Length];
			for (int i = 0; i < a.Length; i++)
			{
				if (_shared[i] == null) continue;
				a[i] = new Material(_shared[i]);
				a[i].name = _shared[i].name + " (Instance)";
			}
			_shared = a;
			_instanced = true;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		/// <summary>
		/// Any non-null name yields a shader, made on first request and reused for that name,
		/// unlike Unity, which returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!known.TryGetValue(name, out s) || !s)
			{
				s = new Shader();
				s.name = name;
				known[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		private Shader _shader;
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			_shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			name = source.name;
			_shader = source._shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Shader shader { get { return _shader; } set { _shader = value; } }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : default(Color); }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : default(Vector4); }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
	}

	public class Texture : Object
	{
		internal int w, h;

		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public sealed class Cubemap : Texture
	{
		public Cubemap(int width, TextureFormat format, bool mipChain)
		{
			w = h = width;
			name = "";
		}
	}

	public sealed class Sprite : Object
	{
		private Texture2D _texture;
		private Rect _rect;

		private Sprite() { }

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return _rect; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			s._texture = texture;
			s._rect = rect;
			s.name = texture != null ? texture.name : "";
			return s;
		}
	}
}
