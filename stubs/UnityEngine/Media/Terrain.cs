// Stand-in for Unity's Terrain and TerrainData (size and splat alphamaps kept in memory).
using System;

namespace UnityEngine
{
	public sealed class TerrainData : Object
	{
		private int _res = 512;
		private float[,,] _maps; // [y, x, layer]

		public TerrainData() { name = ""; }

		public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);

		public int alphamapResolution
		{
			get { return _res; }
			set
			{
				int r = Math.Max(16, Math.Min(4096, value));
				if (r == _res) return;
				_res = r;
				_maps = null;
			}
		}

		public int alphamapWidth { get { return _res; } }
		public int alphamapHeight { get { return _res; } }

		private float[,,] Maps
		{
			get
			{
				if (_maps == null) _maps = NewMaps(1);
				return _maps;
			}
		}

		// Like a terrain with one layer painted everywhere.
		private float[,,] NewMaps(int layers)
		{
			float[,,] m = new float[_res, _res, layers];
			if (layers > 0)
				for (int y = 0; y < _res; y++)
					for (int x = 0; x < _res; x++) m[y, x, 0] = 1f;
			return m;
		}

		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			if (x < 0 || y < 0 || width < 0 || height < 0 || x + width > _res || y + height > _res)
				throw new ArgumentException("Trying to access out-of-bounds terrain alphamap information.");
			float[,,] src = Maps;
			int layers = src.GetLength(2);
			float[,,] r = new float[height, width, layers];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int l = 0; l < layers; l++) r[j, i, l] = src[y + j, x + i, l];
			return r;
		}

		// A map with another layer count than the terrain's replaces the layers (a stand-in has no layer assets).
		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			if (map == null) throw new ArgumentNullException("map");
			int height = map.GetLength(0), width = map.GetLength(1), layers = map.GetLength(2);
			if (x < 0 || y < 0 || x + width > _res || y + height > _res)
				throw new ArgumentException("Trying to access out-of-bounds terrain alphamap information.");
			// Unity throws when the map's layer count differs from the terrain's layers, which
			// come from its terrain layers; this stub instead resets to that count, so the
			// three-layer map of the Effects scene is kept.
			if (Maps.GetLength(2) != layers) _maps = NewMaps(layers);
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int l = 0; l < layers; l++) _maps[y + j, x + i, l] = map[j, i, l];
		}
	}

	public sealed class Terrain : Behaviour
	{
		public TerrainData terrainData;

		public static Terrain activeTerrain { get { return FindObjectOfType<Terrain>(); } }
	}
}
