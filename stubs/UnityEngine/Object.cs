// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform, MonoBehaviour); not the real engine: no rendering, no physics engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if (!Dead(obj)) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.keep = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool prefab, keep;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool Live { get { return !destroyed && !prefab && activeInHierarchy; } }

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.scene.Add(this);
		}
		internal Component Attach(Component c) { c.go = this; comps.Add(c); return c; }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)comps[0]; } }
		/// <summary>
		/// This only sets the flag: no OnEnable or OnDisable is sent and running coroutines go on,
		/// whereas Unity calls OnDisable and stops the object's coroutines when it is deactivated.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type t)
		{
			Component c = Attach((Component)Activator.CreateInstance(t, true));
			if (c is MonoBehaviour mb)
			{
				// On an inactive object that is not a prefab, Awake runs at once here, while Unity
				// defers it until the object becomes active.
				if (Engine.building != null) Engine.building.Add(mb);
				else if (!prefab) Engine.Awake(mb);
			}
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type t) { foreach (Component c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type t) { return comps.FindAll(c => t.IsInstanceOfType(c)).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && Engine.Call(mb, methodName, value, value != null)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.scene.Find(g => g.Live && g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.scene.Find(g => g.Live && g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.scene.FindAll(g => g.Live && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		// Engine components deep-copy their inner state after the field copy of Instantiate.
		internal virtual void OnCloned() { }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 position
		{
			// World position is the parent's world position plus localPosition, whereas Unity also
			// applies the parents' rotation and scale.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Transform parent
		{
			get { return _parent; }
			set { Vector3 p = position; SetParent(value); position = p; }
		}
		internal void SetParent(Transform p)
		{
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so setting it sends no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Console.WriteLine(message ?? "Null"); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Inv { mb = this, method = methodName, next = Engine.now + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.mb == (object)this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.mb == (object)this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine waitFor;
		internal double until;
		internal int frame;
		internal bool done;

		internal bool Ready { get { return !done && owner && frame < Engine.frame && (waitFor == null || waitFor.done) && Engine.now + 1e-6 >= until; } }
		internal void Step()
		{
			frame = Engine.frame;
			waitFor = null;
			until = 0;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Log(e); more = false; }
			if (!more) { done = true; return; }
			object y = routine.Current;
			if (y is WaitForSeconds w) until = Engine.now + w.seconds;
			else if (y is IEnumerator e) waitFor = owner.StartCoroutine(e);
			else if (y is Coroutine c) waitFor = c;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
