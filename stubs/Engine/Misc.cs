// Stand-in for the Unity engine: input, screen, application, PlayerPrefs, scenes, audio, rendering objects (no output) and textures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Space, Return, Backspace, Mouse0 }
	public enum SystemLanguage { English, Korean, Chinese, Japanese, Unknown }
	public enum TextureFormat { RGB24, RGBA32, ARGB32 }
	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Input
	{
		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
		/// <summary>
		/// Only button 0 is reported here; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && EngineHost.sMouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.sMouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && EngineHost.sMouseUp; }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.sKey == key; }
		/// <summary>
		/// A held mouse button counts as one touch, whereas Unity's touch count ignores the mouse.
		/// </summary>
		public static int touchCount { get { return EngineHost.sMouseHeld ? 1 : 0; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size, unlike Unity, which reports the current resolution.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Application
	{
		/// <summary>
		/// Fixed value, whereas Unity reports the real system language and platform.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string persistentDataPath { get { return EngineHost.DataPath; } }
		public static string temporaryCachePath { get { Directory.CreateDirectory(EngineHost.CachePath); return EngineHost.CachePath; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Logs and sets a flag instead of ending the program as Unity does.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Phone"; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	/// Key-value store written through to a file in Application.persistentDataPath.
	public static class PlayerPrefs
	{
		internal static string sLoadedFrom;
		static Dictionary<string, string> sData = new Dictionary<string, string>();
		static string File_ { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (sLoadedFrom != File_)
				{
					sLoadedFrom = File_;
					sData = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>();
				}
				return sData;
			}
		}
		static void Write() { Directory.CreateDirectory(EngineHost.DataPath); File.WriteAllText(File_, JsonSerializer.Serialize(sData)); }
		/// <summary>
		/// Every change rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string k, string v) { Data[k] = v; Write(); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Data.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); Write(); }
		public static void DeleteAll() { Data.Clear(); Write(); }
		public static void Save() { Write(); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// No sound plays, and isPlaying stays true until Stop or Pause; Unity clears it when the
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Material : Object { }
	public class Texture : Object { public virtual int width { get; protected set; } public virtual int height { get; protected set; } }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
		internal static Texture2D FromPng(byte[] b)
		{
			int w = b.Length >= 24 ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 0, h = b.Length >= 24 ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 0;
			return new Texture2D(w, h);
		}
		/// The screen is blank here: reading it leaves black pixels.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// Always encodes black pixels at the texture's size, whereas Unity encodes the texture's
		/// actual content.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 3], 0, width * 3); }
			var z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var o = new MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(o, "IHDR", BE(width).Concat(BE(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static byte[] BE(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static void Chunk(Stream o, string type, byte[] data)
		{
			var t = System.Text.Encoding.ASCII.GetBytes(type);
			o.Write(BE(data.Length), 0, 4); o.Write(t, 0, 4); o.Write(data, 0, data.Length);
			uint c = 0xffffffff;
			foreach (var x in t.Concat(data)) { c ^= x; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1; }
			o.Write(BE((int)~c), 0, 4);
		}
	}

	public class RenderTexture : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class Font : Object { }

	public static class Graphics
	{
		/// No renderer here: nothing to draw.
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public class Renderer : Component
	{
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns any Camera found, whereas Unity returns the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public float fieldOfView = 60f;
	}

	/// Triggers play no animation; a trigger mapped in "events" sends that method to the object one frame later, as an animation event would.
	public class Animator : Behaviour
	{
		public Dictionary<string, string> events = new Dictionary<string, string>();
		public void SetTrigger(string name)
		{
			if (events != null && events.TryGetValue(name, out var m))
				EngineHost.Later(() => { if (this && gameObject.activeInHierarchy) gameObject.SendMessage(m); });
		}
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { EngineHost.LoadScene(sceneName); return new AsyncOperation(); }
	}
}
