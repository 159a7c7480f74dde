// Stand-in for Unity's rendering types. Nothing is drawn: renderers keep what is set on them, and
// a renderer is visible while it touches the 640x480 screen around the camera. Screenshots and the
// sprite sheets in Resources are plain PNG files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored, whereas Unity's Texture2D keeps them and reports them
		/// back.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; } = new Texture();
	}

	public class Sprite : Object
	{
		Rect rect;
		float pixelsPerUnit;

		public Bounds bounds => new Bounds(new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

		/// <summary>
		/// The texture and pivot are dropped, so bounds has only a size from rect and
		/// pixelsPerUnit; Unity's sprite keeps both, and its bounds center follows the pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		[SerializeField] int m_SortingOrder;
		[SerializeField] string m_SortingLayerName = "Default";

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Hands back the stored material, making a blank one when none is set, whereas Unity's
		/// material getter gives this renderer its own copy of the shared material.
		/// </summary>
		public Material material { get { return m_Material ??= new Material(); } set { m_Material = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingLayerID {
			get { return SortingLayer.NameToID(m_SortingLayerName); }
			set { m_SortingLayerName = SortingLayer.IDToName(value); }
		}

		public bool isVisible {
			get {
				Vector3 size = Size();
				if (!m_Enabled || !gameObject.activeInHierarchy || size.magnitude == 0) return false;
				Vector3 scale = transform.lossyScale;
				float w = Math.Abs(size.x * scale.x) / 2, h = Math.Abs(size.y * scale.y) / 2;
				if (transform.rotation.eulerAngles.z != 0) w = h = MathF.Sqrt(w * w + h * h);
				Vector3 pos = transform.position - Camera.ScreenCenter();
				return pos.x + w >= -Screen.width / 2 && pos.x - w <= Screen.width / 2 &&
					pos.y + h >= -Screen.height / 2 && pos.y - h <= Screen.height / 2;
			}
		}

		internal virtual Vector3 Size() => Vector3.zero;
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_FlipX;
		[SerializeField] bool m_FlipY;
		[SerializeField] Vector2 m_Size;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
		public bool flipY { get { return m_FlipY; } set { m_FlipY = value; } }
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Vector3 Size() => m_Sprite ? m_Sprite.bounds.size : Vector3.zero;
	}

	public class Camera : Behaviour
	{
		// The screen shows 640x480 units around the first active camera.
		static Camera current;

		internal static Vector3 ScreenCenter()
		{
			if (!current || !current.gameObject.activeInHierarchy) current = (Camera)FindObjectOfType(typeof(Camera));
			return current ? current.transform.position : Vector3.zero;
		}
	}

	public struct SortingLayer
	{
		static readonly List<string> names = new List<string> { "Default" };

		public static int NameToID(string name)
		{
			// An unknown name becomes a new layer here, with list positions as IDs; Unity knows
			// only the project's layers and gives them IDs apart from their order.
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}

		internal static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "Default";
	}

	public static class Resources
	{
		const int Cell = 16;

		/// <summary>
		/// Sprites of a sheet in the build's Resources folder, cut into 16-pixel cells from the top
		/// left, row by row, as the game's glyph sheet is imported.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return new T[0];
			byte[] png = File.ReadAllBytes(file);
			int width = ReadInt(png, 16), height = ReadInt(png, 20);
			var texture = new Texture2D(width, height);
			var sprites = new List<Sprite>();
			for (int y = height - Cell; y >= 0; y -= Cell) {
				for (int x = 0; x + Cell <= width; x += Cell) {
					Sprite s = Sprite.Create(texture, new Rect(x, y, Cell, Cell), new Vector2(0.5f, 0.5f), 1);
					s.name = path + "_" + sprites.Count;
					sprites.Add(s);
				}
			}
			return sprites.Cast<T>().ToArray();
		}

		static int ReadInt(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
	}

	public static class ScreenCapture
	{
		/// <summary>Writes a blank PNG of the screen's size.</summary>
		public static void CaptureScreenshot(string filename)
		{
			using var file = File.Create(filename);
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			foreach (int v in new[] { Screen.width, Screen.height }) header.Write(BigEndian(v));
			header.Write(new byte[] { 8, 2, 0, 0, 0 });
			WriteChunk(file, "IHDR", header.ToArray());
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) {
				z.Write(new byte[Screen.height * (1 + Screen.width * 3)]);
			}
			WriteChunk(file, "IDAT", pixels.ToArray());
			WriteChunk(file, "IEND", new byte[0]);
		}

		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
			s.Write(BigEndian(data.Length));
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian((int)~crc));
		}
	}
}

namespace UnityEngine.Rendering
{
	public class SortingGroup : Behaviour
	{
	}
}
