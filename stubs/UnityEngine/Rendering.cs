// Stands in for the Unity engine: textures, fonts, materials, shaders, renderers, cameras, particles,
// LayerMask, Gizmos and GL - state holders; nothing is drawn. Camera projection math is real
// (screen <-> world).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color32[] m_pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color32[width * height]; }
		/// <summary>
		/// The format and mipmap arguments are ignored, so the texture always holds a single level
		/// of 32-bit RGBA pixels, whereas Unity builds a mip chain when mipmap is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Nothing is rendered, so the pixels read from the screen are blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		// A real PNG (8-bit RGBA, rows bottom-up as Unity stores them).
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { var p = m_pixels[y * width + x]; raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Be(ihdr, 0, (uint)width); Be(ihdr, 4, (uint)height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Be(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Be(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4];
			Be(c, 0, ~crc);
			s.Write(c, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int antiAliasing { get; set; } = 1;
		bool m_created;
		/// <summary>
		/// depth is ignored here, while Unity uses it for the depth buffer's bit count.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		/// <summary>
		/// Create only sets a flag and always reports success; Unity allocates the render target on
		/// the GPU and can fail.
		/// </summary>
		public bool Create() { return m_created = true; }
		public bool IsCreated() { return m_created; }
	}

	public class Font : Object { }

	public class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		/// <summary>
		/// The shader text in contents is ignored, and a blank Shader is made instead of one
		/// compiled from it as Unity does.
		/// </summary>
		public Material(string contents) { shader = new Shader(); }
		public Shader shader { get; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return m_props.TryGetValue("_MainTex", out var t) ? (Texture)t : null; } set { m_props["_MainTex"] = value; } }
		public void SetColor(string name, Color color) { m_props[name] = color; }
		Color GetColor(string name) { return m_props.TryGetValue(name, out var c) ? (Color)c : Color.white; }
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public void SetVector(string name, Vector4 value) { m_props[name] = value; }
		/// <summary>
		/// Only names set through this class count as properties here, while Unity answers from the
		/// properties that the shader declares.
		/// </summary>
		public bool HasProperty(string name) { return m_props.ContainsKey(name); }
		/// <summary>
		/// Always true in this stub; in Unity, SetPass activates a shader pass for drawing and can
		/// return false.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = (Material[])value.Clone(); } }
		Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		/// <summary>
		/// This returns the shared material itself, or makes a blank one when there is none, unlike
		/// Unity, which gives this renderer its own copy of the shared material on access;
		/// materials below likewise returns the shared ones.
		/// </summary>
		public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material("")); } set { sharedMaterial = value; } }
		public Material[] materials { get { return sharedMaterials; } }
		/// <summary>
		/// The bounds here are a zero-size box at the transform's position, unlike Unity, which
		/// gives the world-space box around the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.ActiveComponents(typeof(Camera))) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Camera c in EngineHost.ActiveComponents(typeof(Camera))) if (c.enabled) list.Add(c);
				return list.ToArray();
			}
		}
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		/// <summary>
		/// These values are fixed here (Unity's defaults), whereas in Unity they are settable per
		/// camera.
		/// </summary>
		const float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public void Render() { }

		Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		// Half size of the view at distance z along the camera's forward axis.
		Vector2 HalfSize(float z)
		{
			float hh = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z;
			return new Vector2(hh * aspect, hh);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var half = HalfSize(l.z);
			var r = pixelRect;
			return new Vector3(r.x + (l.x / half.x + 1f) / 2f * r.width, r.y + (l.y / half.y + 1f) / 2f * r.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var r = pixelRect;
			var half = HalfSize(position.z);
			var l = new Vector3(((position.x - r.x) / r.width * 2f - 1f) * half.x, ((position.y - r.y) / r.height * 2f - 1f) * half.y, position.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var s = WorldToScreenPoint(position);
			var r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			var far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, far - near);
		}
	}

	public enum ParticleSystemSimulationSpace { Local = 0 }

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
				public float constantMax { get; set; }
		}
		public struct VelocityOverLifetimeModule
		{
			public MinMaxCurve y { get; set; }
		}
		public struct MainModule
		{
			public float duration { get; set; }
		}
		bool m_playing;
		public bool playOnAwake { get; set; } = true;
		public bool enableEmission { get; set; } = true;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		/// <summary>
		/// Module structs here are plain values, so changing a copy of main or velocityOverLifetime
		/// has no effect on the system, unlike Unity, whose module structs write through to it.
		/// </summary>
		public VelocityOverLifetimeModule velocityOverLifetime { get; }
		public bool isPaused { get { return false; } }
		/// <summary>
		/// isPaused is always false and particleCount always 0 in this stub, whereas Unity reports
		/// the live state; Clear and Simulate below also do nothing.
		/// </summary>
		public int particleCount { get { return 0; } }
		public float playbackSpeed { get; set; } = 1f;
		public MainModule main { get; } = new MainModule { duration = 5f };
		// Alive while playing (a system here loops).
		public bool IsAlive(bool withChildren)
		{
			if (m_playing) return true;
			if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this && p.IsAlive(false)) return true;
			return false;
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
		public void Stop() { m_playing = false; foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.m_playing = false; }
		public void Clear() { }
		public void Simulate(float t, bool withChildren, bool restart) { }
	}

	public struct LayerMask
	{
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		/// <summary>
		/// Only the built-in layer names are known, so project-defined layers give -1 here, and
		/// LayerToName gives "" from index 6 upward, whereas Unity reads them from the project
		/// settings.
		/// </summary>
		public static int NameToLayer(string layerName) { int i = Array.IndexOf(s_names, layerName); return string.IsNullOrEmpty(layerName) ? -1 : i; }
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_names.Length ? s_names[layer] : ""; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GL
	{
		public const int LINES = 1;
		public const int QUADS = 7;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
	}
}
