// Stand-in for the Unity engine's static services (Application, PlayerPrefs, Time, Input, Screen, GUI, Physics, Debug); not the real engine: prefs live in memory, input is set by the host, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum ScaleMode { StretchToFill }
	public enum KeyCode { None, Escape }

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		// Host: what OpenURL and Quit asked for.
		public static string lastOpenedURL;
		public static bool quitRequested;

		public static void LoadLevel(string name) { Engine.Load(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.Load(name, true); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.loadQueue.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}
		public static void DontDestroyOnLoad(Object target) { Object.DontDestroyOnLoad(target); }
		/// <summary>
		/// This stub only prints and records the URL; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); lastOpenedURL = url; }
		/// <summary>
		/// This stub only sets quitRequested; Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("Quit"); quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static IEnumerable<KeyValuePair<string, object>> All { get { return prefs.OrderBy(p => p.Key, StringComparer.Ordinal).ToList(); } }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static bool fire1;
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Vector2[] touches = new Vector2[0];
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Only "Fire1" is known here, and any other name reads false. Unity reads any button its
		/// input manager defines and throws for an unknown name.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && fire1; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return new Touch { position = touches[index] }; }
		// Host setters.
		public static void SetButton(bool fire1) { Input.fire1 = fire1; }
		public static void PressKey(KeyCode key) { pending.Add(key); }
		public static void SetTouches(params Vector2[] positions) { touches = (Vector2[])positions.Clone(); }
		internal static void BeginFrame() { down = pending; pending = new HashSet<KeyCode>(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { fire1 = false; pending.Clear(); down.Clear(); touches = new Vector2[0]; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
	}

	public static class Physics
	{
		// The enabled collider of an active scene object whose x/y box holds origin, nearest to origin in z.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			// This stub ignores direction and distance, whereas Unity casts along direction up to
			// distance. hitInfo holds only the collider, with no point or distance.
			hitInfo = default(RaycastHit);
			Collider best = null;
			foreach (GameObject go in Engine.scene)
				if (go.Live)
					foreach (Component c in go.comps)
						if (c is Collider col && col.enabled && col.Contains(origin)
							&& (best == null || Mathf.Abs(col.transform.position.z - origin.z) < Mathf.Abs(best.transform.position.z - origin.z)))
							best = col;
			if (best == null) return false;
			hitInfo = new RaycastHit { collider = best };
			return true;
		}
	}
}
