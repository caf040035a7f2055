// Stand-in for the Unity engine (UnityEngine), written for this game's scripts: the frame loop and the engine's services.
// Engine is the host's side (not Unity's): it plays the part of the editor's scenes and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Builders for the scenes Application.LoadLevel may load, by name.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Every line Debug.Log wrote.</summary>
		public static List<string> log = new List<string>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static List<Routine> routines = new List<Routine>();
		static string pendingLevel;
		internal static double now, levelStart;
		/// <summary>True while AddComponent runs a component's constructor.</summary>
		internal static bool constructing;
		static int frameCount;

		class Routine { public MonoBehaviour owner; public IEnumerator body; public double wakeAt; public int wakeFrame; }

		public static void Reset()
		{
			ClearScene();
			scenes.Clear();
			log.Clear();
			Resources.added.Clear();
			PlayerPrefs.prefs.Clear();
			Input.Reset();
			pendingLevel = null;
			Application.loadedLevelName = "";
			now = levelStart = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Screen.width = 800;
			Screen.height = 480;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 50); i++) Frame();
		}

		/// <summary>One frame of 0.02 s of scaled time: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, OnGUI, then destroys and a level load.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = 0.02f * Time.timeScale;
			now += Time.deltaTime;
			Input.NextFrame();
			GUI.drawn.Clear();
			Broadcast("Start");
			if (Time.deltaTime > 0)
			{
				Broadcast("FixedUpdate");
				foreach (var body in Active<Rigidbody>())
					if (!body.isKinematic) body.transform.position += body.velocity * Time.deltaTime;
			}
			Broadcast("Update");
			foreach (var r in routines.ToArray())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (frameCount >= r.wakeFrame && now + 1e-6 >= r.wakeAt) Step(r);
			}
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= now + 1e-6) { destroyQueue.Remove(d); d.Key.DestroyNow(); }
			if (pendingLevel != null) LoadNow();
		}

		static void LoadNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			ClearScene();
			Application.loadedLevelName = level;
			levelStart = now;
			Action build;
			if (scenes.TryGetValue(level, out build)) build();
		}

		static void ClearScene()
		{
			foreach (var go in objects.ToArray()) go.DestroyNow();
			destroyQueue.Clear();
			routines.Clear();
		}

		internal static void LoadLevel(string name) { pendingLevel = name; }

		/// <summary>The components of the active objects, taken before a step runs them.</summary>
		internal static T[] Active<T>() where T : Component
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		static void Broadcast(string message)
		{
			foreach (var b in Active<MonoBehaviour>())
			{
				if (!b || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				// Start comes once, before a behaviour's first other message.
				if (b.started == (message == "Start")) continue;
				b.started = true;
				Send(b, message, null);
			}
		}

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour) Send(c, "Awake", null);
		}

		/// <summary>Calls the named method of the component's class or its base classes, private ones included.</summary>
		internal static bool Send(Component c, string message, object value)
		{
			var method = FindMessage(c.GetType(), message);
			if (method == null) return false;
			try
			{
				var result = method.Invoke(c, method.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log("Exception in " + c.GetType().Name + "." + message + ": " + e.InnerException);
			}
			return true;
		}

		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMessage(Type type, string name)
		{
			MethodInfo found;
			string key = type.FullName + ":" + name;
			if (messages.TryGetValue(key, out found)) return found;
			for (var t = type; found == null && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return messages[key] = found;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			if (!r.body.MoveNext()) { routines.Remove(r); return; }
			var wait = r.body.Current as WaitForSeconds;
			r.wakeFrame = frameCount + 1;
			r.wakeAt = wait != null ? now + wait.seconds : 0;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time { get { return (float)Engine.now; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.now - Engine.levelStart); } }
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Vector3 mouse;
		static bool held, wasHeld, down, up;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Host side: the state holds until the host changes it; Down and Up last the one frame of the change.
		public static void SetMouse(Vector3 position, bool pressed) { mouse = position; held = pressed; }
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) keys.Add(key); else keys.Remove(key); }
		public static void SetTouches(params Touch[] current) { touches = current; }

		internal static void NextFrame()
		{
			down = held && !wasHeld;
			up = !held && wasHeld;
			wasHeld = held;
			keysDown = new HashSet<KeyCode>(keys.Except(keysBefore));
			keysBefore = new HashSet<KeyCode>(keys);
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			held = wasHeld = down = up = false;
			keys.Clear();
			keysDown.Clear();
			keysBefore.Clear();
			touches = new Touch[0];
		}
	}

	public enum ScreenOrientation { Landscape }

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static ScreenOrientation orientation;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		/// <summary>Logged, then OnApplicationQuit is sent to the active behaviours.</summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			foreach (var b in Engine.Active<MonoBehaviour>()) Engine.Send(b, "OnApplicationQuit", null);
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Engine.log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		/// <summary>The prefs live in memory for the run, so there is nothing to write.</summary>
		public static void Save() { }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> added = new Dictionary<string, Object>();

		/// <summary>Host side: an asset that only the engine's editor could make, such as a prefab.</summary>
		public static void Add(string path, Object asset) { added[path] = asset; }

		public static Object Load(string path) { return Load(path, null); }

		/// <summary>Reads the placeholder files under Resources/: a PNG as a texture or sprite of its size, a WAV as a clip.</summary>
		public static Object Load(string path, Type type)
		{
			// As in Unity, no asset loads from a component's constructor.
			if (Engine.constructing)
				throw new InvalidOperationException("Load is not allowed to be called from a MonoBehaviour constructor");
			Object asset;
			if (added.TryGetValue(path, out asset) && (type == null || type.IsInstanceOfType(asset))) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".png") && (type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type)))
			{
				byte[] png = File.ReadAllBytes(file + ".png");
				int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
				int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
				var texture = new Texture2D { name = name, width = width, height = height };
				if (type != typeof(Sprite)) return texture;
				return new Sprite { name = name, rect = new Rect(0, 0, width, height) };
			}
			if (File.Exists(file + ".wav") && (type == null || type == typeof(AudioClip))) return new AudioClip { name = name };
			return null;
		}
	}
}
