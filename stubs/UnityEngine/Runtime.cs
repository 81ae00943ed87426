// Stand-in for the rest of the Unity engine that the game calls (UnityEngine namespace): time,
// input, application, camera, rendering, audio, text, web loading and resources. A plain
// stand-in: what would reach a screen, a speaker or a browser is written as a line to Engine.Lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		internal static int frameCount;
	}

	public enum KeyCode { None, Escape, Menu }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer, WP8Player }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host sets each frame's input; the engine clears it after the frame.</summary>
	public static class Input
	{
		static readonly bool[] s_down = new bool[3], s_up = new bool[3];
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		static readonly List<Touch> s_touches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButtonDown(int button) { return s_down[button]; }

		public static bool GetMouseButtonUp(int button) { return s_up[button]; }

		public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }

		public static int touchCount { get { return s_touches.Count; } }

		public static Touch GetTouch(int index) { return s_touches[index]; }

		/// <summary>For the host: the left mouse button goes down (true) or up (false) at x, y this frame.</summary>
		public static void SetMouseButton(bool down, float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			(down ? s_down : s_up)[0] = true;
		}

		/// <summary>For the host: the key goes down this frame.</summary>
		public static void SetKeyDown(KeyCode key) { s_keys.Add(key); }

		/// <summary>For the host: a finger's touch this frame.</summary>
		public static void AddTouch(Touch touch) { s_touches.Add(touch); }

		internal static void Clear()
		{
			Array.Clear(s_down, 0, 3);
			Array.Clear(s_up, 0, 3);
			s_keys.Clear();
			s_touches.Clear();
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; }

		/// <summary>A setting: the game's package name, from which its store page is made.</summary>
		public static string bundleIdentifier { get; set; } = "com.example.archery";

		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void Quit() { Engine.Quit(); }

		public static void OpenURL(string url) { Engine.Write("url opened: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write("log: " + message); }
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 800;
		public int pixelHeight = 480;

		/// <summary>The first active camera of the scene.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = Engine.Live().Find(g => g.GetComponent<Camera>() != null);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		Vector3 HalfSize { get { return new Vector3(orthographicSize * pixelWidth / pixelHeight, orthographicSize, 0); } }

		/// <summary>z of the point is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 h = HalfSize, c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * h.x, c.y + (p.y / pixelHeight * 2 - 1) * h.y, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 h = HalfSize, c = transform.position;
			return new Vector3(((p.x - c.x) / h.x + 1) / 2 * pixelWidth, ((p.y - c.y) / h.y + 1) / 2 * pixelHeight, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_scales = new Dictionary<string, Vector2>(source.m_scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }

		public void SetTextureScale(string propertyName, Vector2 scale) { m_scales[propertyName] = scale; }

		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; m_offsets.TryGetValue(propertyName, out v); return v; }

		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return m_scales.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1); }
	}

	/// <summary>As in Unity, material makes this renderer's own copy of the shared material on first use.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;
		[NonSerialized] bool m_ownMaterial;

		public Material sharedMaterial { get { return m_material; } set { m_material = value; } }

		public Material material
		{
			get
			{
				if (!m_ownMaterial)
					m_material = m_material == null ? new Material(name) : new Material(m_material);
				m_ownMaterial = true;
				return m_material;
			}
			set { m_material = value; m_ownMaterial = true; }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.Write("sound: " + (clip == null ? "none" : clip.name)); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>A setting: the folder that stands for the game's Resources folder.</summary>
		public static string folder = "Resources";

		/// <summary>The file at path, with any extension, as a TextAsset; null when there is none.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	/// <summary>Reads file links and paths from disk at once; other links fail.</summary>
	public class WWW
	{
		readonly byte[] m_bytes;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				m_bytes = File.ReadAllBytes(url.StartsWith("file:") ? new Uri(url).LocalPath : url);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return m_bytes == null ? "" : System.Text.Encoding.UTF8.GetString(m_bytes); } }
		public Texture2D texture { get { return m_bytes == null ? null : new Texture2D(Path.GetFileName(url)); } }
	}
}
