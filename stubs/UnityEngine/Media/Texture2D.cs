// Stand-in for Unity's Texture2D and TextureFormat (pixels kept as 8-bit RGBA; real PNG encode/decode).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5,
		RGB24 = 3,
		RGBA32 = 4,
		DXT1 = 10,
		DXT5 = 12
	}

	public sealed class Texture2D : Texture
	{
		private TextureFormat _format;
		private byte[] _px; // RGBA, row 0 = bottom row, allocated on first pixel access

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// mipChain is ignored: one level is kept, where Unity allocates a full mip chain when it
		/// is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			w = Math.Max(1, width);
			h = Math.Max(1, height);
			_format = format;
			name = "";
		}

		public override int width { get { return w; } set { throw new NotSupportedException("not implemented"); } }
		public override int height { get { return h; } set { throw new NotSupportedException("not implemented"); } }

		private byte[] Pixels
		{
			get
			{
				if (_px == null)
				{
					_px = new byte[w * h * 4];
					if (!HasAlpha(_format))
						for (int i = 3; i < _px.Length; i += 4) _px[i] = 255;
				}
				return _px;
			}
		}

		private static bool HasAlpha(TextureFormat f)
		{
			return f != TextureFormat.RGB24 && f != TextureFormat.DXT1;
		}

		private static byte ToByte(float v)
		{
			if (v <= 0f) return 0;
			if (v >= 1f) return 255;
			return (byte)Math.Round(v * 255f);
		}

		private static int Wrap(int v, int n)
		{
			v %= n;
			return v < 0 ? v + n : v;
		}

		public Color GetPixel(int x, int y)
		{
			// Coordinates always wrap here, as in Repeat mode; Unity clamps or repeats by the
			// texture's wrapMode.
			int i = (Wrap(y, h) * w + Wrap(x, w)) * 4;
			byte[] p = Pixels;
			return new Color(p[i] / 255f, p[i + 1] / 255f, p[i + 2] / 255f, p[i + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color color)
		{
			int i = (Wrap(y, h) * w + Wrap(x, w)) * 4;
			byte[] p = Pixels;
			p[i] = ToByte(color.r);
			p[i + 1] = ToByte(color.g);
			p[i + 2] = ToByte(color.b);
			p[i + 3] = HasAlpha(_format) ? ToByte(color.a) : (byte)255;
		}

		public Color[] GetPixels()
		{
			Color[] c = new Color[w * h];
			for (int i = 0; i < c.Length; i++) c[i] = GetPixel(i % w, i / w);
			return c;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != w * h) throw new ArgumentException("Array size must be width*height");
			for (int i = 0; i < colors.Length; i++) SetPixel(i % w, i / w, colors[i]);
		}

		/// <summary>
		/// Does nothing: no GPU upload, and the texture stays readable even when
		/// makeNoLongerReadable is true, unlike Unity.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		public void Compress(bool highQuality)
		{
			// Only the format changes; pixels stay exact, while Unity's DXT compression loses
			// detail.
			_format = HasAlpha(_format) ? TextureFormat.DXT5 : TextureFormat.DXT1;
		}

		public byte[] EncodeToPNG()
		{
			bool alpha = HasAlpha(_format);
			int bpp = alpha ? 4 : 3;
			byte[] p = Pixels;
			byte[] raw = new byte[h * (1 + w * bpp)];
			int o = 0;
			for (int row = 0; row < h; row++)
			{
				raw[o++] = 0;
				int src = (h - 1 - row) * w * 4;
				for (int x = 0; x < w; x++, src += 4)
				{
					raw[o++] = p[src];
					raw[o++] = p[src + 1];
					raw[o++] = p[src + 2];
					if (alpha) raw[o++] = p[src + 3];
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				zs.Write(raw, 0, raw.Length);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, w);
			BigEndian(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		public bool LoadImage(byte[] data)
		{
			int pw, ph;
			byte[] rgba;
			// Only 8-bit, non-interlaced, non-palette PNGs decode; Unity's LoadImage also reads
			// JPG and other PNG kinds.
			if (!DecodePng(data, out pw, out ph, out rgba)) return false;
			w = pw;
			h = ph;
			_px = rgba;
			_format = (_format == TextureFormat.DXT1 || _format == TextureFormat.DXT5) ? TextureFormat.DXT5 : TextureFormat.ARGB32;
			return true;
		}

		private static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		private static int ReadBigEndian(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
			crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] c = new byte[4];
			BigEndian(c, 0, (int)crc);
			s.Write(c, 0, 4);
		}

		private static uint[] crcTable;

		private static uint Crc(uint crc, byte[] b, int start, int count)
		{
			if (crcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}

		// Reads 8-bit non-interlaced PNGs: greyscale, RGB, grey+alpha and RGBA.
		private static bool DecodePng(byte[] d, out int pw, out int ph, out byte[] rgba)
		{
			pw = ph = 0;
			rgba = null;
			byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (d == null || d.Length < 33) return false;
			for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
			int colorType = -1, depth = 0, interlace = 0;
			MemoryStream idat = new MemoryStream();
			int pos = 8;
			while (pos + 8 <= d.Length)
			{
				int len = ReadBigEndian(d, pos);
				string type = new string(new[] { (char)d[pos + 4], (char)d[pos + 5], (char)d[pos + 6], (char)d[pos + 7] });
				int at = pos + 8;
				if (len < 0 || at + len > d.Length) return false;
				if (type == "IHDR")
				{
					pw = ReadBigEndian(d, at);
					ph = ReadBigEndian(d, at + 4);
					depth = d[at + 8];
					colorType = d[at + 9];
					interlace = d[at + 12];
				}
				else if (type == "IDAT") idat.Write(d, at, len);
				else if (type == "IEND") break;
				pos = at + len + 4;
			}
			if (depth != 8 || interlace != 0 || pw <= 0 || ph <= 0) return false;
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (channels == 0) return false;
			int stride = pw * channels;
			byte[] raw = new byte[ph * (stride + 1)];
			try
			{
				idat.Position = 0;
				using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress))
				{
					int read = 0, n;
					while (read < raw.Length && (n = zs.Read(raw, read, raw.Length - read)) > 0) read += n;
					if (read < raw.Length) return false;
				}
			}
			catch (InvalidDataException) { return false; }

			byte[] prev = new byte[stride];
			byte[] cur = new byte[stride];
			rgba = new byte[pw * ph * 4];
			for (int row = 0; row < ph; row++)
			{
				int f = raw[row * (stride + 1)];
				Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? cur[i - channels] : 0;
					int b = prev[i];
					int c = i >= channels ? prev[i - channels] : 0;
					int add;
					switch (f)
					{
						case 0: add = 0; break;
						case 1: add = a; break;
						case 2: add = b; break;
						case 3: add = (a + b) >> 1; break;
						case 4:
							int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
							add = (pa <= pb && pa <= pc) ? a : (pb <= pc ? b : c);
							break;
						default: return false;
					}
					cur[i] = (byte)(cur[i] + add);
				}
				int dst = (ph - 1 - row) * pw * 4;
				for (int x = 0; x < pw; x++, dst += 4)
				{
					int s = x * channels;
					bool grey = channels < 3;
					rgba[dst] = cur[s];
					rgba[dst + 1] = cur[grey ? s : s + 1];
					rgba[dst + 2] = cur[grey ? s : s + 2];
					rgba[dst + 3] = channels == 2 ? cur[s + 1] : channels == 4 ? cur[s + 3] : (byte)255;
				}
				byte[] t = prev; prev = cur; cur = t;
			}
			return true;
		}
	}
}
