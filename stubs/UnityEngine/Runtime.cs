// Stand-in for Unity's runtime services and built-in components (Time, Input, Screen, Application,
// Debug, PlayerPrefs, Resources, colliders, renderers, camera, audio, particles): written for this
// project, not Unity's code. Simulated time runs at a fixed 60 frames a second.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English }

	public static class Time
	{
		static float scale = 1f;
		internal static bool inFixedStep;
		internal static float levelLoadTime;
		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float deltaTime { get { return inFixedStep ? Engine.FixedStep : frameDelta; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }
		static float frameDelta;

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameTime;
			frameDelta = Engine.FrameTime * scale;
			time += frameDelta;
			realtimeSinceStartup += Engine.FrameTime;
		}
		internal static void Reset() { scale = 1f; frameCount = 0; time = 0f; levelLoadTime = 0f; frameDelta = 0f; unscaledDeltaTime = 0f; realtimeSinceStartup = 0f; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Touches and keys come from the host: one finger, and keys held for one frame.
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		// A key is held for one frame only, so the frame it goes down is the frame it is held.
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static void Press(Vector2 position) { touches.Clear(); touches.Add(new Touch { position = position, phase = TouchPhase.Began }); }
		public static void Move(Vector2 position)
		{
			if (touches.Count == 0) { Press(position); return; }
			Touch t = touches[0];
			t.position = position; t.phase = TouchPhase.Moved;
			touches[0] = t;
		}
		public static void Release()
		{
			if (touches.Count == 0) return;
			Touch t = touches[0]; t.phase = TouchPhase.Ended; touches[0] = t;
		}
		public static void PressKey(KeyCode key) { keys.Add(key); }
		internal static void EndFrame()
		{
			keys.Clear();
			if (touches.Count == 0) return;
			Touch t = touches[0];
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touches.Clear(); return; }
			t.phase = TouchPhase.Stationary; touches[0] = t;
		}
		internal static void Clear() { touches.Clear(); keys.Clear(); }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 420f;
	}

	public static class Application
	{
		public static int targetFrameRate = 60;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> openedURLs = new List<string>();

		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		/// <summary>
		/// Only records and logs the URL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("[open url] " + url); }
		/// <summary>
		/// Unlike a Unity player, the process never exits here: a second call does nothing, and the
		/// first only sends OnApplicationQuit, saves the prefs and logs.
		/// </summary>
		public static void Quit()
		{
			if (Engine.quitRequested) return;
			Engine.quitRequested = true;
			Engine.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
			Debug.Log("[application quit]");
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Engine.errors.Add(Convert.ToString(message)); Console.Error.WriteLine(message); }
	}

	public static class Handheld
	{
		public static int vibrations;
		/// <summary>
		/// Only counts the call; nothing vibrates, unlike on a Unity device.
		/// </summary>
		public static void Vibrate() { vibrations++; }
	}

	// Kept in a JSON file: the path comes from GAME_PREFS, default playerprefs.json in the working folder.
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
		static Store store;

		public static string FilePath { get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json"); } }
		static Store Data
		{
			get
			{
				if (store == null) store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}
		// Forgets what is in memory, so the next read comes from the file (as a new launch would).
		public static void Reload() { store = null; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void DeleteKey(string key) { Data.ints.Remove(key); Data.strings.Remove(key); }
		public static void DeleteAll() { store = new Store(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// Reads the Resources folder beside the program (a copy of the project's Resources/).
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
			return file == null ? null : Asset(file, type);
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, typeof(T))).OfType<T>().ToArray();
		}
		static Object Asset(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			bool text = ext == ".csv" || ext == ".txt" || ext == ".json" || ext == ".bytes";
			if (text && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset { name = name, text = File.ReadAllText(file) };
			if (!text && type.IsAssignableFrom(typeof(Sprite))) return new Sprite { name = name };
			if (!text && type.IsAssignableFrom(typeof(Texture))) return new Texture { name = name };
			return null;
		}
	}

	public class Texture : Object { }
	/// <summary>
	/// Every sprite here has a fixed 100 by 100 rect, unlike Unity, where the rect is the sprite's
	/// area in its texture.
	/// </summary>
	public class Sprite : Object { public Rect rect = new Rect(0f, 0f, 100f, 100f); }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetColor(string property, Color value) { colors[property] = value; if (property == "_Color") color = value; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
	}

	public class Collider : Component
	{
		internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		internal virtual void WorldSphere(out Vector3 centre, out float r) { centre = transform.position; r = 0f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override void WorldSphere(out Vector3 centre, out float r)
		{
			centre = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material shared;
		bool instanced;
		public Material material
		{
			get
			{
				// The first read copies the shared material as Unity does, but the copy keeps only
				// name, color and main texture, and its name gets no " (Instance)" suffix as it
				// does in Unity.
				if (!instanced) { shared = shared == null ? new Material() : new Material { name = shared.name, color = shared.color, mainTexture = shared.mainTexture }; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float far = 1000f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (halfH == 0f) halfH = 1e-6f;
			return new Vector3((v.x / (halfH * aspect) + 1f) * 0.5f * Screen.width, (v.y / halfH + 1f) * 0.5f * Screen.height, v.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying;
		public int playCount;
		/// <summary>
		/// No sound plays, and isPlaying stays true until Stop, unlike Unity, where it turns false
		/// once the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; playCount++; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSize = 1f;
		public bool loop = true;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<string> recorded = new List<string>();
		/// <summary>
		/// Only records and logs the product, amount and currency; receipt and signature are
		/// ignored, and nothing is sent as Unity Analytics would send it.
		/// </summary>
		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			string line = "transaction " + productId + " " + amount + " " + currency;
			recorded.Add(line);
			Debug.Log("[unity analytics] " + line);
		}
	}
}

namespace UnityEngine.UI
{
	// Unity's uGUI is not used by the scripts beyond their using directive.
	internal static class Placeholder { }
}
