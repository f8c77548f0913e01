using UnityEngine;

// Scene building helpers for the host: what a scene file would hold, made in code, with blank art (sprite names only).
public static class Build
{
	public static GameObject Obj(string name, Vector3 pos, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = pos;
		return go;
	}

	public static GameObject Sprite(string name, Vector3 pos, string sprite = null, GameObject parent = null, string tag = null)
	{
		GameObject go = Obj(name, pos, parent, tag);
		go.AddComponent<Renderer>();
		tk2dSprite s = go.AddComponent<tk2dSprite>();
		if (sprite != null) s.SetSprite(sprite);
		return go;
	}

	public static GameObject Box(GameObject go, float w, float h)
	{
		Collider c = go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
		c.size = new Vector3(w, h, 1);
		return go;
	}

	public static GameObject Button(string name, Vector3 pos, GameObject target, string method, GameObject parent = null)
	{
		GameObject go = Box(Sprite(name, pos, name, parent), 100, 60);
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return go;
	}

	public static GameObject Text(string name, Vector3 pos, string text = "", GameObject parent = null)
	{
		GameObject go = Obj(name, pos, parent);
		go.AddComponent<Renderer>();
		go.AddComponent<tk2dTextMesh>().text = text;
		return go;
	}

	public static GameObject Prefab(GameObject go)
	{
		return Engine.MakePrefab(go);
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip(name);
	}

	public static tk2dSpriteAnimator Animator(GameObject go, params (string name, float length, bool loop)[] clips)
	{
		tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
		library.clips = new tk2dSpriteAnimationClip[clips.Length];
		for (int i = 0; i < clips.Length; i++)
			library.clips[i] = new tk2dSpriteAnimationClip { name = clips[i].name, length = clips[i].length, loop = clips[i].loop };
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = library;
		return animator;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}
}
