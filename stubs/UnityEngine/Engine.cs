// Stand-in for the Unity engine's player loop and scene manager, plus the host API (Engine) that example/ and tests/ drive; not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Inv { public MonoBehaviour mb; public string method; public double next; public float rate; }

		internal static List<GameObject> scene = new List<GameObject>();
		static List<GameObject> prefabs = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<KeyValuePair<string, AsyncOperation>> loadQueue = new List<KeyValuePair<string, AsyncOperation>>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<MonoBehaviour> building; // MonoBehaviours waiting for Awake while a scene is built
		internal static double now; // scaled time
		internal static int frame;
		static Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		static List<Collider[]> contacts = new List<Collider[]>();
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static IReadOnlyList<GameObject> SceneObjects { get { return scene.ToArray(); } }

		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) DestroyNow(go);
			foreach (GameObject go in prefabs) Kill(go);
			prefabs.Clear(); scenes.Clear(); destroyQueue.Clear(); loadQueue.Clear(); invokes.Clear(); coroutines.Clear(); contacts.Clear();
			building = null; now = 0; frame = 0; Errors.Clear();
			Time.deltaTime = 0; Time.timeScale = 1;
			PlayerPrefs.prefs.Clear(); Input.Reset();
			Screen.width = 640; Screen.height = 960;
			Random.rng = new System.Random(0);
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			Application.lastOpenedURL = null; Application.quitRequested = false;
		}

		public static void RegisterScene(string name, int index, Action build) { scenes[name] = new KeyValuePair<int, Action>(index, build); }

		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform) MakePrefab(t.gameObject);
			go.prefab = true;
			scene.RemoveAll(g => (object)g == go);
			prefabs.Add(go);
			return go;
		}

		public static void StartAt(string sceneName)
		{
			Application.loadedLevelName = sceneName;
			Application.loadedLevel = scenes[sceneName].Key;
			Build(scenes[sceneName].Value);
		}

		public static void Frame(float dt = 1f / 60)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			now += Time.deltaTime;
			Input.BeginFrame();
			for (bool more = true; more;)
			{
				more = false;
				foreach (MonoBehaviour mb in Live<MonoBehaviour>())
					if (!mb.started && mb.enabled && Alive(mb)) { Awake(mb); mb.started = more = true; Call(mb, "Start"); }
			}
			foreach (tk2dUIItem ui in Live<tk2dUIItem>()) if (Alive(ui)) ui.CheckRelease();
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (mb.started && mb.enabled && Alive(mb)) Call(mb, "Update");
			RunInvokes();
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready) c.Step();
			coroutines.RemoveAll(c => c.done || !c.owner);
			// Bodies move and trigger messages go out after Update, invokes and coroutines,
			// whereas in Unity the physics step and its trigger messages run before Update in each
			// frame.
			foreach (Rigidbody rb in Live<Rigidbody>()) rb.transform.position += rb.velocity * Time.deltaTime;
			Triggers();
			foreach (Animation a in Live<Animation>()) if (a.enabled && Alive(a)) a.Step(Time.deltaTime);
			foreach (tk2dSpriteAnimator a in Live<tk2dSpriteAnimator>()) if (a.enabled && Alive(a)) a.Step(Time.deltaTime);
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (mb.started && mb.enabled && Alive(mb)) Call(mb, "OnGUI");
			FlushDestroys();
			KeyValuePair<string, AsyncOperation>[] loads = loadQueue.ToArray();
			loadQueue.Clear();
			foreach (KeyValuePair<string, AsyncOperation> l in loads) { Load(l.Key, false); l.Value.isDone = true; }
			Input.EndFrame();
		}

		public static void Run(float seconds, float dt = 1f / 60)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--) Frame(dt);
		}

		// A touch at a screen point reaches only the front-most enabled collider that the main camera's ray hits there
		// (none off screen): it gets OnMouseDown and, as a tk2d UI item, its down message. Returns what was hit.
		public static GameObject Press(Vector3 screenPoint)
		{
			Collider hit = HitAt(screenPoint);
			if (hit == null) return null;
			GameObject go = hit.gameObject;
			foreach (Component c in go.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, "OnMouseDown");
			tk2dUIItem ui = go.GetComponent<tk2dUIItem>();
			if (ui != null) { ui.held = true; ui.Send(ui.SendMessageOnDownMethodName); }
			return go;
		}

		internal static Collider HitAt(Vector3 screenPoint)
		{
			Camera cam = Camera.main;
			if (cam == null || screenPoint.x < 0 || screenPoint.y < 0 || screenPoint.x > Screen.width || screenPoint.y > Screen.height) return null;
			Ray ray = cam.ScreenPointToRay(screenPoint);
			return Physics.Raycast(ray.origin, ray.direction, out RaycastHit hit, float.PositiveInfinity) ? hit.collider : null;
		}

		// ---- internals ----

		static bool Alive(Component c) { return !c.destroyed && c.go.Live; }

		static List<T> Live<T>()
		{
			List<T> l = new List<T>();
			foreach (GameObject go in scene.ToArray())
				if (go.Live) foreach (Component c in go.comps.ToArray()) if (c is T t) l.Add(t);
			return l;
		}

		static void Build(Action build)
		{
			List<MonoBehaviour> outer = building, made = building = new List<MonoBehaviour>();
			try { build(); }
			finally { building = outer; }
			// Awake runs here even on objects that were built inactive, whereas Unity waits to
			// call Awake until such an object becomes active.
			foreach (MonoBehaviour mb in made) if (!mb.destroyed && !mb.go.destroyed && !mb.go.prefab) Awake(mb);
		}

		internal static void Load(string name, bool additive)
		{
			if (name == null || !scenes.TryGetValue(name, out KeyValuePair<int, Action> s))
			{
				Console.WriteLine("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (additive) { Build(s.Value); return; }
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = s.Key;
			Build(s.Value);
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.comps.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && !go.destroyed) Call(mb, "OnLevelWasLoaded", s.Key, true);
			FlushDestroys();
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		// Calls a message method found by reflection (public or not, 0 or 1 parameter); false when there is none.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
			if (m == null) return false;
			object r = null;
			try { r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null); }
			catch (Exception e) { Log(e); }
			if (r is IEnumerator e2) mb.StartCoroutine(e2);
			return true;
		}

		// As the engine does, an exception in a script is logged and the frame goes on; the host can read the list.
		public static List<string> Errors = new List<string>();

		internal static void Log(Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim();
			Errors.Add(line);
			Console.WriteLine(line);
		}

		static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			if (methods.TryGetValue((type, name, hasArg), out MethodInfo best)) return best;
			for (Type t = type; best == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& (best == null || m.GetParameters().Length == (hasArg ? 1 : 0)))
						best = m;
			return methods[(type, name, hasArg)] = best;
		}

		static void RunInvokes()
		{
			while (true)
			{
				Inv due = null;
				foreach (Inv i in invokes) if (i.next <= now + 1e-6 && (due == null || i.next < due.next)) due = i;
				if (due == null) return;
				if (due.rate > 0) due.next += due.rate;
				else invokes.Remove(due);
				if (!due.mb) { invokes.Remove(due); continue; }
				if (!Call(due.mb, due.method))
					Console.WriteLine("Trying to Invoke method: " + due.mb.GetType().Name + "." + due.method + " couldn't be called.");
			}
		}

		static bool Valid(Collider c) { return c.enabled && Alive(c); }

		/// <summary>
		/// Any two enabled, overlapping colliders on different objects, with a Rigidbody on at
		/// least one of them, get OnTriggerEnter and OnTriggerExit. There is no trigger flag to
		/// check and no OnTriggerStay. In Unity, a pair with no trigger collider gets collision
		/// messages instead, and OnTriggerStay is sent while the two stay overlapping.
		/// </summary>
		static void Triggers()
		{
			List<Collider> cols = Live<Collider>().FindAll(c => c.enabled);
			List<bool> bodies = cols.ConvertAll(c => c.go.rigidbody != null);
			List<Collider[]> current = new List<Collider[]>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if ((bodies[i] || bodies[j]) && (object)cols[i].go != cols[j].go && cols[i].Overlaps(cols[j]))
						current.Add(new[] { cols[i], cols[j] });
			List<Collider[]> old = contacts;
			contacts = current;
			foreach (Collider[] p in old)
				if (!current.Exists(q => Same(p, q)) && Valid(p[0]) && Valid(p[1])) SendPair(p, "OnTriggerExit");
			foreach (Collider[] p in current)
				if (!old.Exists(q => Same(p, q)) && Valid(p[0]) && Valid(p[1])) SendPair(p, "OnTriggerEnter");
		}

		static bool Same(Collider[] p, Collider[] q) { return (object)p[0] == q[0] && (object)p[1] == q[1]; }

		static void SendPair(Collider[] p, string message)
		{
			for (int k = 0; k < 2; k++)
				foreach (Component c in p[k].go.comps.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, p[1 - k], true);
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] q = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in q) DestroyNow(o);
			}
			invokes.RemoveAll(i => !i.mb);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go) { go.transform.SetParent(null); Kill(go); }
			else if (o is Component c) { if (!(c is Transform)) { c.go.comps.RemoveAll(x => (object)x == c); c.destroyed = true; } }
			else o.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
			foreach (Component c in go.comps) c.destroyed = true;
			go.destroyed = true;
			scene.RemoveAll(g => (object)g == go);
		}

		// Instantiate: clones the hierarchy, copies serialized fields with references inside it remapped, then Awakes the clones.
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("Instantiate: only GameObjects and Components can be cloned");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position;
			root.transform.rotation = rotation;
			foreach (Component s in made) CopyFields(s, (Component)map[s], map);
			// Clones of an inactive original are awoken too, while Unity would delay their Awake
			// until they are activated.
			foreach (Component s in made)
				if (map[s] is MonoBehaviour mb)
				{
					if (building != null) building.Add(mb);
					else Awake(mb);
				}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			GameObject g = new GameObject(s.name) { tag = s.tag };
			g.SetActive(s.activeSelf);
			Transform t = g.transform, st = s.transform;
			map[s] = g; map[st] = t;
			t.SetParent(parent);
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.rotation = st.rotation;
			foreach (Component c in s.comps)
				if (!(c is Transform)) { map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true)); made.Add(c); }
			foreach (Transform ch in st.children) CloneTree(ch.gameObject, t, map, made);
			return g;
		}

		// Scripts: public (not [NonSerialized]) and [SerializeField] fields; engine components: all their state. Delegates are not copied.
		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			bool engine = s.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)
						&& (engine || f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))))
						f.SetValue(d, Remap(f.GetValue(s), map));
			if (s is Behaviour b) ((Behaviour)d).enabled = b.enabled;
			d.OnCloned();
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out object c) ? c : v;
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			// Any other reference, such as an instance of a plain serializable class, is shared
			// with the original here, whereas Unity's Instantiate gives the clone its own copy of
			// such serialized data.
			return v;
		}
	}
}
