// A stand-in for the engine of Unity 3.x (not Unity's code), written from the game's calls: the part
// that Unity's player does by itself (scenes, the frame loop and the life cycle of scripts, messages,
// Instantiate, Destroy), driven here by a host program through EngineHost. Single-threaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	// one GUI/Graphics call of the last OnGUI pass: text for labels, texture for textures
	public class DrawnItem {
		public Rect rect;
		public string text;
		public Texture texture;
	}

	public static class EngineHost {
		public const float FrameTime = 0.02f;

		// "sound: ...", "url: ...", "log: ...", "error: ..."; null = silent
		public static System.Action<string> Output;
		// the text of each error (without the "error: " of Output)
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<DrawnItem> Drawn = new List<DrawnItem>();

		internal static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static bool building;
		static bool inGUI;
		static string pendingScene;
		static AsyncOperation pendingOp;

		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// ---------------------------------------------------------------- host API

		// a fresh engine: objects, scenes and resources dropped, time, input and output cleared
		public static void Reset() {
			foreach(GameObject g in live.ToArray())
				Kill(g);
			live.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			resources.Clear();
			pendingScene = null;
			pendingOp = null;
			building = false;
			inGUI = false;
			Drawn.Clear();
			Errors.Clear();
			Time.Reset();
			Input.Reset();
			Screen.width = 480;
			Screen.height = 320;
			Physics.Reset();
			Application.backgroundLoadingPriority = ThreadPriority.Normal;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, System.Action build) {
			scenes[name] = build;
		}

		public static void RegisterResource(string path, Object asset) {
			resources[path] = asset;
		}

		// The live scene's objects are destroyed, the build runs with Awake/OnEnable held back (so the
		// host can set fields first, as Unity's loading does), then the new active objects awake.
		public static void LoadScene(string name) {
			System.Action build;
			if(name == null || !scenes.TryGetValue(name, out build))
				throw new ArgumentException("No scene is registered as \"" + name + "\".");
			DestroyScene();
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			foreach(GameObject g in live.ToArray())
				WakeObject(g);
		}

		// root and its descendants leave the live scene for good and become a prefab: no life cycle
		public static void MakePrefab(GameObject root) {
			if(ReferenceEquals(root, null))
				throw new ArgumentNullException("root");
			root.transform.SetParentRaw(null);
			List<GameObject> all = new List<GameObject>();
			CollectTree(root, all);
			foreach(GameObject g in all) {
				g.isPrefab = true;
				live.Remove(g);
			}
		}

		/// <summary>
		/// Unity runs LateUpdate after Update, and in one frame it may call FixedUpdate several
		/// times or not at all and OnGUI several times. This stub has no LateUpdate pass and runs
		/// FixedUpdate with the physics step, and OnGUI, at most once per frame.
		/// </summary>
		public static void Step() {
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			if(Time.timeScale != 0) {
				RunPass("FixedUpdate");
				Physics.Simulate(Time.deltaTime);
			}
			RunPass("Update");
			Drawn.Clear();
			inGUI = true;
			try {
				RunPass("OnGUI");
			} finally {
				inGUI = false;
			}
			while(destroyQueue.Count > 0) {
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach(Object o in batch)
					DestroyNow(o);
			}
			if(pendingScene != null) {
				string sceneName = pendingScene;
				AsyncOperation op = pendingOp;
				pendingScene = null;
				pendingOp = null;
				LoadScene(sceneName);
				op.isDone = true;
			}
		}

		public static void Step(int frames) {
			for(int i = 0; i < frames; i++)
				Step();
		}

		// the fingers down from the next frame on; index = fingerId; Unity screen pixels, origin bottom-left
		public static void SetFingers(params Vector2[] positions) {
			Input.SetFingers(positions);
		}

		// down during the next frame only
		public static void PressKey(KeyCode key) {
			Input.PressKey(key);
		}

		// live scene objects in creation order
		public static List<GameObject> LiveObjects() {
			List<GameObject> list = new List<GameObject>();
			foreach(GameObject g in live)
				if(!g.destroyed)
					list.Add(g);
			return list;
		}

		// ---------------------------------------------------------------- output

		internal static void Write(string line) {
			if(Output != null)
				Output(line);
		}

		internal static void Error(string text) {
			Errors.Add(text);
			Write("error: " + text);
		}

		// a script's exception, caught as Unity logs it and goes on
		internal static void Report(Exception e) {
			while(e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			string text = e.GetType().Name + ": " + e.Message;
			foreach(System.Diagnostics.StackFrame f in new System.Diagnostics.StackTrace(e, true).GetFrames()) {
				MethodBase m = f.GetMethod();
				if(m == null || m.DeclaringType == null)
					continue;
				string ns = m.DeclaringType.Namespace ?? "";
				if(ns.StartsWith("UnityEngine") || ns.StartsWith("UnityScript") || ns.StartsWith("System") || ns.StartsWith("Microsoft"))
					continue;
				text += " at " + m.DeclaringType.FullName + "." + m.Name + "()";
				if(f.GetFileName() != null)
					text += " in " + System.IO.Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber();
				break;
			}
			Error(text);
		}

		internal static void Record(Rect rect, string text, Texture texture) {
			if(inGUI)
				Drawn.Add(new DrawnItem { rect = rect, text = text, texture = texture });
		}

		internal static Object LoadResource(string path) {
			Object o;
			return path != null && resources.TryGetValue(path, out o) ? o : null;
		}

		internal static AsyncOperation RequestLoad(string name) {
			if(name == null || !scenes.ContainsKey(name))
				throw new ArgumentException("Level '" + name + "' couldn't be loaded because it has not been registered.");
			pendingScene = name;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		// ---------------------------------------------------------------- objects and life cycle

		internal static void Register(GameObject g) {
			live.Add(g);
		}

		internal static void CollectTree(GameObject g, List<GameObject> into) {
			into.Add(g);
			foreach(Transform child in g.transform.children)
				CollectTree(child.go, into);
		}

		internal static Component AddComponent(GameObject g, Type type) {
			if(type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
				throw new ArgumentException("AddComponent: " + type + " cannot be added.");
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			if(g.Live && g.activeSelf && !building)
				Wake(c);
			return c;
		}

		internal static void SetActive(GameObject g, bool value) {
			if(g.activeSelf == value)
				return;
			g.activeSelf = value;
			// Deactivating only clears the flag here, so scripts get no OnDisable, which Unity
			// would call.
			if(!value || !g.Live || building)
				return;
			foreach(Component c in g.components.ToArray()) {
				if(!g.activeSelf || g.destroyed)
					break;
				if(c.destroyed)
					continue;
				if(!c.awoken)
					Wake(c);
				else {
					MonoBehaviour mb = c as MonoBehaviour;
					if(!(mb is null) && mb.enabled)
						CallBack(mb, "OnEnable");
				}
			}
		}

		// Awake then OnEnable of the components of an active object that have not awoken yet
		static void WakeObject(GameObject g) {
			foreach(Component c in g.components.ToArray()) {
				if(!g.activeSelf || !g.Live)
					break;
				if(!c.awoken && !c.destroyed)
					Wake(c);
			}
		}

		static void Wake(Component c) {
			if(c.awoken)
				return;
			c.awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb is null)
				return;
			CallBack(mb, "Awake");
			if(mb.enabled && !mb.Dead && mb.go.activeSelf)
				CallBack(mb, "OnEnable");
		}

		static void RunStarts() {
			foreach(GameObject g in live.ToArray())
				foreach(Component c in g.components.ToArray()) {
					if(!g.activeSelf || !g.Live)
						break;
					MonoBehaviour mb = c as MonoBehaviour;
					if(!(mb is null) && mb.awoken && !mb.started && mb.enabled && !mb.destroyed) {
						mb.started = true;
						CallBack(mb, "Start");
					}
				}
		}

		static void RunPass(string method) {
			foreach(GameObject g in live.ToArray())
				foreach(Component c in g.components.ToArray()) {
					// Only the object's own flag is checked, so a child under an inactive parent
					// still gets Start and every pass. In Unity such a child is inactive in the
					// hierarchy and gets none.
					if(!g.activeSelf || !g.Live)
						break;
					MonoBehaviour mb = c as MonoBehaviour;
					if(!(mb is null) && mb.started && mb.enabled && !mb.destroyed)
						CallBack(mb, method);
				}
		}

		internal static void QueueDestroy(Object o) {
			if(Object.IsNull(o) || o.queued)
				return;
			GameObject owner = o as GameObject;
			if(owner is null && o is Component)
				owner = ((Component)o).go;
			if(!(owner is null) && owner.isPrefab) {
				Error("Destroying assets is not permitted to avoid data loss (" + o.name + ").");
				return;
			}
			if(o is Transform) {
				Error("Can't destroy Transform component of '" + o.name + "'.");
				return;
			}
			o.queued = true;
			destroyQueue.Add(o);
		}

		static void DestroyNow(Object o) {
			if(o.destroyed)
				return;
			GameObject g = o as GameObject;
			if(!(g is null)) {
				List<GameObject> all = new List<GameObject>();
				CollectTree(g, all);
				foreach(GameObject each in all)
					CallOnDestroy(each);
				g.transform.SetParentRaw(null);
				foreach(GameObject each in all) {
					Kill(each);
					live.Remove(each);
				}
				return;
			}
			Component c = o as Component;
			if(!(c is null)) {
				MonoBehaviour mb = c as MonoBehaviour;
				// Only OnDestroy is called here; for an enabled script Unity calls OnDisable
				// first.
				if(!(mb is null) && mb.awoken)
					CallBack(mb, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			o.destroyed = true;
		}

		// OnDestroy reaches the scripts that have awoken (as in Unity)
		static void CallOnDestroy(GameObject g) {
			foreach(Component c in g.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if(!(mb is null) && mb.awoken && !mb.destroyed)
					CallBack(mb, "OnDestroy");
			}
		}

		static void Kill(GameObject g) {
			g.destroyed = true;
			foreach(Component c in g.components)
				c.destroyed = true;
		}

		static void DestroyScene() {
			foreach(GameObject g in live.ToArray())
				if(!g.destroyed)
					CallOnDestroy(g);
			foreach(GameObject g in live.ToArray())
				Kill(g);
			live.Clear();
			destroyQueue.Clear();
			Physics.ClearContacts();
		}

		// ---------------------------------------------------------------- calling scripts

		// Awake, Start, Update...: found by name at any access level, the most derived declaration
		internal static void CallBack(MonoBehaviour mb, string name) {
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if(m != null)
				Invoke(mb, m, null);
		}

		// argMode: 0 = a callback with no parameter; 1 = a message without a value; 2 = with a value
		static MethodInfo FindMethod(Type type, string name, int argMode) {
			string key = type.AssemblyQualifiedName + "|" + name + "|" + argMode;
			MethodInfo found;
			if(methodCache.TryGetValue(key, out found))
				return found;
			for(Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo none = null, one = null;
				foreach(MethodInfo m in t.GetMethods(Declared)) {
					if(m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int n = m.GetParameters().Length;
					if(n == 0 && none == null)
						none = m;
					else if(n == 1 && one == null)
						one = m;
				}
				found = argMode == 0 ? none : (argMode == 2 ? (one ?? none) : (none ?? one));
				if(found != null)
					break;
			}
			methodCache[key] = found;
			return found;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args) {
			try {
				m.Invoke(mb, args);
			} catch(Exception e) {
				Report(e);
			}
		}

		// SendMessage / BroadcastMessage: every script of the object (and its descendants when
		// broadcasting), active or not, with a method of that name taking 0 or 1 parameter
		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options, bool broadcast) {
			// Scripts on inactive objects receive the message too, unlike Unity, which does not
			// send messages to inactive objects.
			List<GameObject> targets = new List<GameObject>();
			if(broadcast)
				CollectTree(g, targets);
			else
				targets.Add(g);
			bool received = false;
			foreach(GameObject target in targets)
				foreach(Component c in target.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if(mb is null || mb.destroyed)
						continue;
					MethodInfo m = FindMethod(mb.GetType(), name, hasValue ? 2 : 1);
					if(m == null)
						continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					Invoke(mb, m, ps.Length == 0 ? null : new object[] { Coerce(value, ps[0].ParameterType) });
				}
			if(!received && options == SendMessageOptions.RequireReceiver)
				Error("SendMessage " + name + " has no receiver!");
		}

		static object Coerce(object value, Type type) {
			if(value == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if(type.IsInstanceOfType(value))
				return value;
			try {
				if(type.IsEnum)
					return Enum.ToObject(type, value);
				if(value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
					return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			} catch(Exception) {
			}
			return value;
		}

		// ---------------------------------------------------------------- Instantiate

		// The whole hierarchy is copied: new component instances (their initialisers run), then the
		// serialised fields (public or [SerializeField]) copied over; references into the copied
		// hierarchy point at the copies. Awake/OnEnable of the active copies run before it returns.
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			if(Object.IsNull(original))
				throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if(srcRoot is null && original is Component)
				srcRoot = ((Component)original).go;
			if(srcRoot is null) {
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(srcRoot, null, map, sources, made);
			root.name = srcRoot.name + "(Clone)";
			Transform rt = root.transform, st = srcRoot.transform;
			rt.localPosition = place ? position : st.position;
			rt.localRotation = place ? rotation : st.rotation;
			rt.localScale = st.localScale;
			foreach(Component src in sources) {
				Component copy = (Component)map[src];
				src.CopyTo(copy);
				if(src is MonoBehaviour)
					CopyFields(src, copy, typeof(MonoBehaviour), map, 0);
			}
			if(!building)
				foreach(GameObject g in made)
					WakeObject(g);
			return original is Component ? map[original] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources, List<GameObject> made) {
			GameObject g = new GameObject(src.name);
			g.activeSelf = src.activeSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			if(!(parent is null))
				g.transform.SetParentRaw(parent);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach(Component c in src.components) {
				if(c is Transform || c.destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
				sources.Add(c);
			}
			made.Add(g);
			foreach(Transform child in src.transform.children.ToArray())
				if(!child.Dead)
					CopyTree(child.go, g.transform, map, sources, made);
			return g;
		}

		static void CopyFields(object src, object dst, Type stop, Dictionary<Object, Object> map, int depth) {
			for(Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(Declared)) {
					if(f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if(typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if(!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					object v;
					if(CopyValue(f.GetValue(src), f.FieldType, map, depth, out v))
						f.SetValue(dst, v);
				}
		}

		// false: a type Unity does not copy; the new instance keeps its own value
		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result) {
			result = v;
			if(depth > 8)
				return false;
			if(typeof(Object).IsAssignableFrom(type)) {
				Object o = v as Object, mapped;
				if(!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
					result = mapped;
				return true;
			}
			if(type.IsValueType || type == typeof(string))
				return true;
			if(typeof(Delegate).IsAssignableFrom(type))
				return false;
			if(type.IsArray && type.GetArrayRank() == 1) {
				Type et = type.GetElementType();
				if(v == null || !Copyable(et))
					return v == null;
				System.Array a = (System.Array)v;
				System.Array n = System.Array.CreateInstance(et, a.Length);
				for(int i = 0; i < a.Length; i++) {
					object e;
					if(CopyValue(a.GetValue(i), et, map, depth + 1, out e))
						n.SetValue(e, i);
				}
				result = n;
				return true;
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				Type et = type.GetGenericArguments()[0];
				if(v == null || !Copyable(et))
					return v == null;
				IList n = (IList)Activator.CreateInstance(type);
				foreach(object item in (IList)v) {
					object e;
					n.Add(CopyValue(item, et, map, depth + 1, out e) ? e : null);
				}
				result = n;
				return true;
			}
			if(type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)) {
				if(v == null)
					return true;
				Type rt = v.GetType();
				object n = rt.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(rt, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(rt);
				CopyFields(v, n, typeof(object), map, depth + 1);
				result = n;
				return true;
			}
			return false;
		}

		static bool Copyable(Type t) {
			return typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string)
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}
	}
}
