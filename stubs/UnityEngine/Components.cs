// Stand-in for the Unity engine's built-in components and assets (Renderer, Collider, Rigidbody, AudioSource, Camera, legacy Animation, Texture, AudioClip); not the real engine: nothing is drawn or heard, bodies only move by velocity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name = null) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name = null) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	// A box: centred on the transform's position, size x/y used for triggers, rays and taps (z ignored).
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
		internal bool Overlaps(Collider o)
		{
			Vector3 a = transform.position, b = o.transform.position;
			return Mathf.Abs(a.x - b.x) * 2 < size.x + o.size.x && Mathf.Abs(a.y - b.y) * 2 < size.y + o.size.y;
		}
		internal bool Contains(Vector3 p)
		{
			Vector3 a = transform.position;
			return Mathf.Abs(p.x - a.x) * 2 <= size.x && Mathf.Abs(p.y - a.y) * 2 <= size.y;
		}
	}

	// Moves its object by velocity * Time.deltaTime every frame.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying;
		public List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
	}

	// Orthographic: a screen point maps to the camera position plus its offset from the screen centre divided by the tk2dCamera zoom.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); }
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			tk2dCamera tk = GetComponent<tk2dCamera>();
			float z = tk != null ? tk.zoomScale : 1;
			Vector3 o = transform.position + new Vector3((position.x - Screen.width / 2f) / z, (position.y - Screen.height / 2f) / z, 0);
			return new Ray(o, new Vector3(0, 0, 1));
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationState
	{
		public string name;
		public float time, length;
		public float speed = 1;
		internal AnimationEvent[] events;
		internal bool playing, fresh;
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	// Legacy animation: clips are a name, a length and events; playing moves the state's time and fires the events it passes.
	public class Animation : Behaviour
	{
		internal List<AnimationState> states = new List<AnimationState>();
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(string name, float length, params AnimationEvent[] events)
		{
			states.Add(new AnimationState { name = name, length = length, events = events });
		}
		public bool Play(string name)
		{
			AnimationState st = this[name];
			if (st == null) return false;
			foreach (AnimationState s in states) s.playing = false;
			st.playing = st.fresh = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0; } }
		internal override void OnCloned() { states = states.ConvertAll(s => s.Copy()); }

		internal void Step(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing) continue;
				float from = s.time, to = from + dt * s.speed;
				bool fresh = s.fresh, fwd = s.speed >= 0;
				if (to > s.length || to < 0) { to = to < 0 ? 0 : s.length; s.playing = false; }
				s.time = to;
				s.fresh = false;
				List<AnimationEvent> hits = new List<AnimationEvent>();
				foreach (AnimationEvent e in s.events)
					if (fwd ? (e.time > from || fresh && e.time == from) && e.time <= to : (e.time < from || fresh && e.time == from) && e.time >= to)
						hits.Add(e);
				hits.Sort((a, b) => fwd ? a.time.CompareTo(b.time) : b.time.CompareTo(a.time));
				foreach (AnimationEvent e in hits) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
