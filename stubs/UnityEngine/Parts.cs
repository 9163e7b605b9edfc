// A stand-in for the engine of Unity 3.x (not Unity's code): plain render, sound, animation, GUI,
// camera and physics parts, written from the game's calls. Nothing is drawn or heard: each part
// remembers what it shows or plays so that a host can print the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class ScriptableObject : Object {
	}

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }

		public Texture() {
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color { get; set; }
		public Texture mainTexture { get; set; }

		public Material() {
			color = Color.white;
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			foreach(KeyValuePair<string, Color> kv in source.colors)
				colors[kv.Key] = kv.Value;
		}

		// "_Color" is color; other names are kept apart (white until set)
		public Color GetColor(string propertyName) {
			if(propertyName == "_Color")
				return color;
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color c) {
			if(propertyName == "_Color")
				color = c;
			else
				colors[propertyName] = c;
		}

		internal override Object CloneAsset() {
			return new Material(this);
		}
	}

	public class Renderer : Component {
		Material shared;
		bool own;
		public bool enabled = true;

		public Material sharedMaterial {
			get { return shared; }
			set {
				shared = value;
				own = false;
			}
		}

		// this renderer's own material, copied from the shared one on first use
		public Material material {
			get {
				if(!own) {
					shared = ReferenceEquals(shared, null) ? new Material() : new Material(shared);
					own = true;
				}
				return shared;
			}
			set {
				shared = value;
				own = !ReferenceEquals(value, null);
			}
		}

		internal override void CopyTo(Component copy) {
			Renderer r = (Renderer)copy;
			r.enabled = enabled;
			if(!ReferenceEquals(shared, null)) {
				r.shared = own ? new Material(shared) : shared;	// a shared material stays shared
				r.own = own;
			}
		}
	}

	public class GUIText : Behaviour {
		public string text;

		internal override void CopyTo(Component copy) {
			base.CopyTo(copy);
			((GUIText)copy).text = text;
		}
	}

	public class TextMesh : Component {
		public string text;

		internal override void CopyTo(Component copy) {
			((TextMesh)copy).text = text;
		}
	}

	// ---------------------------------------------------------------- sound

	public class AudioClip : Object {
		public float length { get; set; }

		public AudioClip() {
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		AudioClip playing;

		// true from Play() until Stop() or until another clip is set
		public bool isPlaying { get { return !ReferenceEquals(playing, null) && ReferenceEquals(playing, clip); } }

		// writes "sound: <clip name>"; as in Unity, a source that is disabled or not active is silent
		public void Play() {
			if(ReferenceEquals(clip, null) || !enabled || !go.activeSelf || !go.Live)
				return;
			playing = clip;
			EngineHost.Write("sound: " + clip.name);
		}

		public void Stop() {
			playing = null;
		}

		internal override void CopyTo(Component copy) {
			base.CopyTo(copy);
			((AudioSource)copy).clip = clip;
		}
	}

	// ---------------------------------------------------------------- animation

	public enum WrapMode {
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class TrackedReference {
		public static implicit operator bool(TrackedReference r) {
			return !ReferenceEquals(r, null);
		}
	}

	public class AnimationState : TrackedReference {
		public string name;
		public float speed = 1;
		public float time;
		public WrapMode wrapMode;
	}

	// remembers the clip it plays (clipName, IsPlaying); no motion is computed
	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		public WrapMode wrapMode;

		// created on demand
		public AnimationState this[string name] {
			get {
				AnimationState s;
				if(!states.TryGetValue(name, out s)) {
					s = new AnimationState();
					s.name = name;
					states[name] = s;
				}
				return s;
			}
		}

		// the name of the clip playing, null when stopped
		public string clipName { get { return playing; } }
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing != null && playing == name; }

		public bool Play(string name) {
			playing = this[name].name;
			return true;
		}

		public void CrossFade(string name) {
			CrossFade(name, 0.3f);
		}

		public void CrossFade(string name, float fadeLength) {
			playing = this[name].name;
		}

		public void Stop() {
			playing = null;
		}

		public void Rewind(string name) {
			this[name].time = 0;
		}

		internal override void CopyTo(Component copy) {
			base.CopyTo(copy);
			Animation a = (Animation)copy;
			a.wrapMode = wrapMode;
			foreach(AnimationState s in states.Values) {
				AnimationState n = a[s.name];
				n.speed = s.speed;
				n.wrapMode = s.wrapMode;
			}
		}
	}

	// ---------------------------------------------------------------- GUI

	public class GUIContent {
		public string text;

		public GUIContent() {
		}

		public GUIContent(string text) {
			this.text = text;
		}
	}

	// sizes are a plain estimate: about 7 pixels a character and 16 pixels a line
	public class GUIStyle {
		const float CharWidth = 7;
		const float LineHeight = 16;
		public string name = "";

		public GUIStyle() {
		}

		public float CalcHeight(GUIContent content, float width) {
			int perLine = Math.Max(1, (int)(width / CharWidth));
			int lines = 0;
			foreach(string line in Lines(content))
				lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
			return lines * LineHeight;
		}

		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth) {
			int longestLine = 0, longestWord = 0;
			foreach(string line in Lines(content)) {
				longestLine = Math.Max(longestLine, line.Length);
				foreach(string word in line.Split(' '))
					longestWord = Math.Max(longestWord, word.Length);
			}
			minWidth = longestWord * CharWidth;
			maxWidth = longestLine * CharWidth;
		}

		static string[] Lines(GUIContent content) {
			string text = content == null || content.text == null ? "" : content.text;
			return text.Split('\n');
		}
	}

	public class GUISkin : ScriptableObject {
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin() {
		}

		// created on demand
		public GUIStyle GetStyle(string styleName) {
			GUIStyle s;
			if(!styles.TryGetValue(styleName, out s)) {
				s = new GUIStyle();
				s.name = styleName;
				styles[styleName] = s;
			}
			return s;
		}
	}

	// each call made during the OnGUI pass is recorded in EngineHost.Drawn
	public static class GUI {
		public static void Label(Rect position, string text, GUIStyle style) {
			EngineHost.Record(position, text, null);
		}

		public static void DrawTexture(Rect position, Texture image) {
			EngineHost.Record(position, null, image);
		}
	}

	public static class Graphics {
		public static void DrawTexture(Rect screenRect, Texture texture) {
			EngineHost.Record(screenRect, null, texture);
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) {
			EngineHost.Record(screenRect, null, texture);
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) {
			EngineHost.Record(screenRect, null, texture);
		}
	}

	// ---------------------------------------------------------------- camera

	// always an orthographic view looking along +z
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// the first enabled Camera in the live scene
		public static Camera main {
			get {
				foreach(GameObject g in EngineHost.live)
					if(!g.destroyed)
						foreach(Component c in g.components) {
							Camera cam = c as Camera;
							if(!(cam is null) && cam.enabled && !cam.destroyed)
								return cam;
						}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float h = orthographicSize;
			Vector3 offset = new Vector3((position.x / Screen.width - 0.5f) * 2 * h * aspect, (position.y / Screen.height - 0.5f) * 2 * h, 0);
			return new Ray(transform.position + offset, new Vector3(0, 0, 1));
		}

		internal override void CopyTo(Component copy) {
			base.CopyTo(copy);
			Camera c = (Camera)copy;
			c.orthographic = orthographic;
			c.orthographicSize = orthographicSize;
		}
	}

	// ---------------------------------------------------------------- physics

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;

		internal override void CopyTo(Component copy) {
			Rigidbody r = (Rigidbody)copy;
			r.velocity = velocity;
			r.useGravity = useGravity;
			r.isKinematic = isKinematic;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// the world box; false for a collider without one
		internal virtual bool GetBox(out Vector3 min, out Vector3 max) {
			min = max = Vector3.zero;
			return false;
		}

		internal override void CopyTo(Component copy) {
			Collider c = (Collider)copy;
			c.enabled = enabled;
			c.isTrigger = isTrigger;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// centre through the transform; half extents |lossyScale| * size / 2 (the game only turns
		// objects about y by 0 or 180 degrees, which leaves the extents as they are)
		internal override bool GetBox(out Vector3 min, out Vector3 max) {
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(s.x) * size.x, Math.Abs(s.y) * size.y, Math.Abs(s.z) * size.z) * 0.5f;
			min = c - half;
			max = c + half;
			return true;
		}

		internal override void CopyTo(Component copy) {
			base.CopyTo(copy);
			BoxCollider b = (BoxCollider)copy;
			b.center = center;
			b.size = size;
		}
	}

	// what the other side of a contact is
	public class Collision {
		readonly Collider other;

		internal Collision(Collider other) {
			this.other = other;
		}

		public GameObject gameObject { get { return other.gameObject; } }
		public Collider collider { get { return other; } }
		public Transform transform { get { return other.transform; } }
		public Rigidbody rigidbody { get { return (Rigidbody)other.GetComponent(typeof(Rigidbody)); } }
	}

	public struct RaycastHit {
		Collider hitCollider;
		Vector3 hitPoint;
		float hitDistance;

		internal RaycastHit(Collider c, Vector3 point, float distance) {
			hitCollider = c;
			hitPoint = point;
			hitDistance = distance;
		}

		public Collider collider { get { return hitCollider; } }
		public Vector3 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
		public Transform transform { get { return ReferenceEquals(hitCollider, null) ? null : hitCollider.transform; } }
	}

	// Plain physics: rigid bodies fall and move, boxes report contacts; no collision response.
	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(long, long)> touching = new HashSet<(long, long)>();

		struct Box {
			public Collider collider;
			public Vector3 min, max;
			public bool body;
		}

		internal static void Reset() {
			gravity = new Vector3(0, -9.81f, 0);
			touching.Clear();
		}

		internal static void ClearContacts() {
			touching.Clear();
		}

		static List<Box> Boxes() {
			List<Box> boxes = new List<Box>();
			foreach(GameObject g in EngineHost.live) {
				if(g.destroyed || !g.activeSelf)
					continue;
				bool body = g.GetComponent(typeof(Rigidbody)) != null;
				foreach(Component c in g.components) {
					Collider col = c as Collider;
					Box b = new Box();
					if(col is null || !col.enabled || col.destroyed || !col.GetBox(out b.min, out b.max))
						continue;
					b.collider = col;
					b.body = body;
					boxes.Add(b);
				}
			}
			return boxes;
		}

		// one step: integrate the bodies, then report contacts. The game is side-on and sets its
		// objects at different depths on purpose, so boxes meet when they overlap in x and y; z is
		// ignored.
		internal static void Simulate(float dt) {
			foreach(GameObject g in EngineHost.live.ToArray()) {
				if(g.destroyed || !g.activeSelf)
					continue;
				foreach(Component c in g.components.ToArray()) {
					Rigidbody rb = c as Rigidbody;
					if(rb is null || rb.destroyed || rb.isKinematic)
						continue;
					if(rb.useGravity)
						rb.velocity += gravity * dt;
					g.transform.position += rb.velocity * dt;
				}
			}
			List<Box> boxes = Boxes();
			HashSet<(long, long)> now = new HashSet<(long, long)>();
			for(int i = 0; i < boxes.Count; i++)
				for(int j = i + 1; j < boxes.Count; j++) {
					Box a = boxes[i], b = boxes[j];
					if(ReferenceEquals(a.collider.go, b.collider.go) || (!a.body && !b.body))
						continue;
					if(a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y)
						continue;
					(long, long) key = (Math.Min(a.collider.id, b.collider.id), Math.Max(a.collider.id, b.collider.id));
					now.Add(key);
					bool first = !touching.Contains(key);
					GameObject ga = a.collider.go, gb = b.collider.go;
					if(a.collider.isTrigger || b.collider.isTrigger) {
						if(first) {
							Tell(ga, "OnTriggerEnter", b.collider);
							Tell(gb, "OnTriggerEnter", a.collider);
						}
					} else {
						string message = first ? "OnCollisionEnter" : "OnCollisionStay";
						Tell(ga, message, new Collision(b.collider));
						Tell(gb, message, new Collision(a.collider));
					}
				}
			touching = now;
		}

		static void Tell(GameObject g, string message, object value) {
			if(!g.destroyed && g.activeSelf)
				EngineHost.Send(g, message, value, true, SendMessageOptions.DontRequireReceiver, false);
		}

		// the nearest box along the ray (trigger or not) of the live active colliders
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			bool hit = false;
			foreach(Box b in Boxes()) {
				float t;
				if(Enter(ray, b.min, b.max, out t) && t < best) {
					best = t;
					hitInfo = new RaycastHit(b.collider, ray.GetPoint(t), t);
					hit = true;
				}
			}
			return hit;
		}

		// where the ray enters the box (0 when it starts inside); false when it misses or the box is behind
		static bool Enter(Ray ray, Vector3 min, Vector3 max, out float t) {
			double near = 0, far = double.MaxValue;
			t = 0;
			for(int axis = 0; axis < 3; axis++) {
				double o = Axis(ray.origin, axis), d = Axis(ray.direction, axis);
				double lo = Axis(min, axis), hi = Axis(max, axis);
				if(Math.Abs(d) < 1e-9) {
					if(o < lo || o > hi)
						return false;
					continue;
				}
				double t1 = (lo - o) / d, t2 = (hi - o) / d;
				if(t1 > t2) {
					double swap = t1;
					t1 = t2;
					t2 = swap;
				}
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if(near > far)
					return false;
			}
			t = (float)near;
			return true;
		}

		static double Axis(Vector3 v, int axis) {
			return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
		}
	}
}
