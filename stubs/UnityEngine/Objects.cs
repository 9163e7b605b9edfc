// A stand-in for the engine of Unity 3.x (not Unity's code): the object model (Object, GameObject,
// Component, Transform, Behaviour, MonoBehaviour), written from the game's calls. The life cycle,
// messages and copying are carried out by EngineHost (EngineHost.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum SendMessageOptions {
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	// marks a non-public field that Instantiate copies like a public one
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	public class Object {
		static long lastId;
		internal readonly long id = ++lastId;
		internal bool destroyed;
		internal bool queued;	// Destroy was called; carried out at the end of the frame
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// false once destroyed (a component also dies with its GameObject)
		internal virtual bool Dead { get { return destroyed; } }

		internal static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.Dead;
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		// destroyed objects compare equal to null, as in Unity
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if(an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Equals compares references only, so a destroyed object is not Equals(null) here, whereas
		/// in Unity Equals goes through the same null check as ==, so a destroyed object does equal
		/// null.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// a copy of an asset (Material, Texture...) for Instantiate
		internal virtual Object CloneAsset() {
			Object o = (Object)MemberwiseClone();
			o.destroyed = false;
			o.queued = false;
			return o;
		}

		public static Object Instantiate(Object original) {
			return EngineHost.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return EngineHost.Clone(original, true, position, rotation);
		}

		// carried out at the end of the frame; twice is harmless
		public static void Destroy(Object obj) {
			EngineHost.QueueDestroy(obj);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		readonly Transform tf;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			tf = new Transform();
			tf.go = this;
			tf.awoken = true;
			components.Add(tf);
			EngineHost.Register(this);
		}

		internal bool Live { get { return !destroyed && !isPrefab; } }

		public Transform transform { get { return tf; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		// Unity 3: an object's own flag; children keep theirs
		public bool active {
			get { return activeSelf; }
			set { EngineHost.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state) {
			EngineHost.SetActive(this, state);
			foreach(Transform child in tf.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type) {
			foreach(Component c in components)
				if(!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		/// <summary>
		/// T has no Component constraint in this stub, so an interface type also works, whereas in
		/// Unity 3 GetComponent&lt;T&gt; requires T to be a Component.
		/// </summary>
		public T GetComponent<T>() {
			foreach(Component c in components)
				if(!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component AddComponent(Type componentType) {
			return EngineHost.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component {
			return (T)EngineHost.AddComponent(this, typeof(T));
		}

		public void SendMessage(string methodName) {
			EngineHost.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value) {
			EngineHost.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			EngineHost.Send(this, methodName, null, false, options, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			EngineHost.Send(this, methodName, value, true, options, false);
		}

		// to this object and all its descendants
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			EngineHost.Send(this, methodName, parameter, true, options, true);
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		internal override bool Dead { get { return destroyed || ReferenceEquals(go, null) || go.destroyed; } }

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }

		// this object and its descendants, active ones only
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>();
			List<GameObject> all = new List<GameObject>();
			EngineHost.CollectTree(go, all);
			foreach(GameObject g in all)
				if(g.activeSelf)
					foreach(Component c in g.components)
						if(!c.destroyed && type.IsInstanceOfType(c))
							found.Add(c);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		// Instantiate: copy the settings of a built-in component into its new copy
		internal virtual void CopyTo(Component copy) {
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;

		internal override void CopyTo(Component copy) {
			((Behaviour)copy).enabled = enabled;
		}
	}

	// Declares no Awake/Start/Update/...: the engine finds a script's methods by name.
	public class MonoBehaviour : Behaviour {
		public bool useGUILayout = true;

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	// World values are combined through the parents: position = parent.position +
	// parent.rotation * Scale(parent.lossyScale, localPosition).
	public sealed class Transform : Component {
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() {
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles {
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return parentTf is null ? localPos : parentTf.TransformPoint(localPos); }
			set { localPos = parentTf is null ? value : parentTf.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTf is null ? localRot : parentTf.rotation * localRot; }
			set { localRot = parentTf is null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parentTf is null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl); }
		}

		public Vector3 TransformPoint(Vector3 p) {
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		static float Div(float a, float b) {
			return b == 0 ? 0 : a / b;
		}

		// setting it keeps the world position, rotation and scale, as Unity does
		public Transform parent {
			get { return parentTf; }
			set {
				Transform p = value;
				if(ReferenceEquals(p, parentTf))
					return;
				Vector3 wp = position;
				Quaternion wr = rotation;
				Vector3 ws = lossyScale;
				SetParentRaw(p);
				position = wp;
				rotation = wr;
				if(!(p is null)) {
					// The world scale is divided by the new parent's lossyScale axis by axis,
					// ignoring the parent's rotation, whereas Unity works the local scale out
					// through the parent's rotation and scale together. For example, with a parent
					// turned 90 degrees about z with scale (2,1,1), this stub gives a unit child
					// the local scale (0.5,1,1), but Unity gives about (1,0.5,1).
					Vector3 ps = p.lossyScale;
					ws = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				}
				localScl = ws;
			}
		}

		internal void SetParentRaw(Transform p) {
			if(!(parentTf is null))
				parentTf.children.Remove(this);
			parentTf = p;
			if(!(p is null))
				p.children.Add(this);
		}


		// a child by name, or a path of names such as "a/b"
		public Transform Find(string name) {
			Transform t = this;
			foreach(string part in name.Split('/')) {
				Transform next = null;
				foreach(Transform c in t.children)
					if(!c.Dead && c.go.name == part) {
						next = c;
						break;
					}
				if(next is null)
					return null;
				t = next;
			}
			return t;
		}
	}
}
