// A stand-in for the engine of Unity 3.x (not Unity's code): time, input, screen, saved settings,
// application, resources, log and the iPhone device classes, written from the game's calls. Time
// and input are fed by the host's frame loop (EngineHost).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	// each frame: realtimeSinceStartup += 0.02; deltaTime = 0.02 * timeScale; time += deltaTime
	public static class Time {
		static float scale = 1;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale {
			get { return scale; }
			set { scale = value; }
		}

		internal static void Advance() {
			frameCount++;
			realtimeSinceStartup += EngineHost.FrameTime;
			deltaTime = EngineHost.FrameTime * scale;
			time += deltaTime;
		}

		internal static void Reset() {
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			scale = 1;
		}
	}

	public static class Screen {
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 320;
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId { get; internal set; }
		// Unity screen pixels, origin bottom-left
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode {
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	// Fed by the host (EngineHost.SetFingers, PressKey). As on a phone, finger 0 also acts as the mouse.
	public static class Input {
		static Touch[] current = new Touch[0];
		static Vector2[] wanted = new Vector2[0];
		static Dictionary<int, Vector2> down = new Dictionary<int, Vector2>();
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
		static Vector3 mouse;

		public static bool multiTouchEnabled { get; set; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Vector3 mousePosition { get { return mouse; } }

		static bool Finger0(out Touch touch) {
			foreach(Touch t in current)
				if(t.fingerId == 0) {
					touch = t;
					return true;
				}
			touch = new Touch();
			return false;
		}

		// finger 0 down this frame (just began or held)
		public static bool GetMouseButton(int button) {
			Touch t;
			return button == 0 && Finger0(out t) && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
		}

		public static bool GetMouseButtonDown(int button) {
			Touch t;
			return button == 0 && Finger0(out t) && t.phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button) {
			Touch t;
			return button == 0 && Finger0(out t) && t.phase == TouchPhase.Ended;
		}

		public static bool GetKey(KeyCode key) {
			return frameKeys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return frameKeys.Contains(key);
		}

		internal static void SetFingers(Vector2[] positions) {
			wanted = positions == null ? new Vector2[0] : (Vector2[])positions.Clone();
		}

		internal static void PressKey(KeyCode key) {
			pendingKeys.Add(key);
		}

		// a finger newly down has Began, one held Moved or Stationary, one lifted Ended for one frame
		internal static void BeginFrame() {
			List<Touch> list = new List<Touch>();
			Dictionary<int, Vector2> now = new Dictionary<int, Vector2>();
			for(int i = 0; i < wanted.Length; i++) {
				Vector2 p = wanted[i], old;
				Touch t = new Touch();
				t.fingerId = i;
				t.position = p;
				if(down.TryGetValue(i, out old)) {
					t.deltaPosition = p - old;
					t.phase = p == old ? TouchPhase.Stationary : TouchPhase.Moved;
				} else
					t.phase = TouchPhase.Began;
				list.Add(t);
				now[i] = p;
			}
			foreach(KeyValuePair<int, Vector2> kv in down)
				if(!now.ContainsKey(kv.Key)) {
					Touch t = new Touch();
					t.fingerId = kv.Key;
					t.position = kv.Value;
					t.phase = TouchPhase.Ended;
					list.Add(t);
				}
			list.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
			down = now;
			current = list.ToArray();
			Touch first;
			if(Finger0(out first))
				mouse = new Vector3(first.position.x, first.position.y, 0);
			frameKeys = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
		}

		internal static void Reset() {
			current = new Touch[0];
			wanted = new Vector2[0];
			down = new Dictionary<int, Vector2>();
			pendingKeys = new HashSet<KeyCode>();
			frameKeys = new HashSet<KeyCode>();
			mouse = Vector3.zero;
			multiTouchEnabled = false;
		}
	}

	// Kept in a plain text file (one "int|float<TAB>key<TAB>value" a line) whose path is the environment
	// variable PLAYERPREFS_FILE, else "playerprefs.prefs" in the working folder; written through on
	// every Set, read on first use and on EngineHost.Reset.
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string file;

		internal static void Load() {
			values = new Dictionary<string, object>();
			file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if(string.IsNullOrEmpty(file))
				file = "playerprefs.prefs";
			if(!File.Exists(file))
				return;
			foreach(string line in File.ReadAllLines(file)) {
				string[] part = line.Split('\t');
				if(part.Length != 3)
					continue;
				int i;
				float f;
				if(part[0] == "int" && int.TryParse(part[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					values[part[1]] = i;
				else if(part[0] == "float" && float.TryParse(part[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					values[part[1]] = f;
			}
		}

		static void Ensure() {
			if(values == null)
				Load();
		}

		static void Write() {
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> kv in values) {
				if(kv.Value is int)
					lines.Add("int\t" + kv.Key + "\t" + ((int)kv.Value).ToString(CultureInfo.InvariantCulture));
				else
					lines.Add("float\t" + kv.Key + "\t" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture));
			}
			try {
				File.WriteAllLines(file, lines);
			} catch(Exception e) {
				EngineHost.Error("PlayerPrefs could not be saved to " + file + ": " + e.Message);
			}
		}

		public static int GetInt(string key, int defaultValue) {
			Ensure();
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Ensure();
			values[key] = value;
			Write();
		}

		public static float GetFloat(string key, float defaultValue) {
			Ensure();
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetFloat(string key, float value) {
			Ensure();
			values[key] = value;
			Write();
		}

		public static bool HasKey(string key) {
			Ensure();
			return values.ContainsKey(key);
		}

		public static void DeleteAll() {
			Ensure();
			values.Clear();
			Write();
		}

		public static void Save() {
			Ensure();
			Write();
		}
	}

	public enum ThreadPriority {
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }

		internal AsyncOperation() {
		}
	}

	public static class Application {
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		// the load is carried out at the end of the frame
		public static AsyncOperation LoadLevelAsync(string levelName) {
			return EngineHost.RequestLoad(levelName);
		}

		// writes "url: <url>"
		public static void OpenURL(string url) {
			EngineHost.Write("url: " + url);
		}
	}

	public static class Resources {
		// what the host registered (EngineHost.RegisterResource), else null
		public static Object Load(string path) {
			return EngineHost.LoadResource(path);
		}
	}

	public static class Debug {
		// writes "log: <text>"
		public static void Log(object message) {
			EngineHost.Write("log: " + (message == null ? "Null" : message.ToString()));
		}
	}

	public static class iPhoneKeyboard {
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public static class iPhoneSettings {
		public static bool screenCanDarken { get; set; }
	}

	// The licence (genuine copy) check. This stand-in ALWAYS refuses: the check is reported as
	// available and the copy as not genuine. Both are read-only; nothing can set or bypass them.
	public static class iPhoneUtils {
		public static bool isApplicationGenuineAvailable { get { return true; } }
		public static bool isApplicationGenuine { get { return false; } }
	}
}
