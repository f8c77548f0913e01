/*
 * Creates game objects and their components in code, each helper returning what it made so calls
 * nest: Sprite builds on Obj, Box adds or resizes a collider on whatever it is given, and Button
 * wraps Box(Sprite(...)). Taps are routed by a tk2dUIItem that holds a target object and the
 * method names to send on down, click or release. TopKerkere and WinMenu assemble larger pieces
 * from these helpers, and Prefab hands a finished object to Engine.MakePrefab. A sprite name is
 * set only when one is passed, so a sprite made without one is left for its scripts to fill.
 */
using UnityEngine;

// Scene building helpers for the host: what a scene file would hold, made in code, with blank art (sprite names only).
public static class Build
{
	public static GameObject Obj(string name, Vector3 pos, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		// The parent is set before the position, and pos is a world position: callers pass the
		// parent's position plus an offset, as LevelScenes does for the LevelSelection button on
		// the top shutter.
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
		// An existing collider is reused, so a second Box call, or setting size afterwards as
		// CustomerScenes does for the intro message, resizes the one box rather than adding
		// another.
		Collider c = go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
		c.size = new Vector3(w, h, 1);
		return go;
	}

	public static GameObject Button(string name, Vector3 pos, GameObject target, string method, GameObject parent = null)
	{
		// Every button is 100 x 60 and shows the sprite that shares its name.
		GameObject go = Box(Sprite(name, pos, name, parent), 100, 60);
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return go;
	}

	// A button whose tap goes to a component of type T on the button itself.
	public static T Button<T>(string name, Vector3 pos, string method, GameObject parent = null) where T : Component
	{
		// The target is passed as null and set on the next line, because the button object does
		// not exist until Button returns.
		GameObject go = Button(name, pos, null, method, parent);
		go.GetComponent<tk2dUIItem>().sendMessageTarget = go;
		return go.AddComponent<T>();
	}

	// The top shutter: its clip carries the events TopKerkere is written for, and a press on it starts its drag.
	public static TopKerkere TopKerkere(Vector3 pos, float height)
	{
		GameObject go = Box(Sprite("TopKerkere", pos, "TopKerkere"), 640, height);
		// One 0.5 s clip fires StartGoingDown as it starts and EndGoingDown as it ends.
		go.AddComponent<Animation>().AddClip("TopKerkere", 0.5f,
			new AnimationEvent { time = 0, functionName = "StartGoingDown" }, new AnimationEvent { time = 0.5f, functionName = "EndGoingDown" });
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = go;
		item.SendMessageOnDownMethodName = "ToolkitButtonDown";
		return go.AddComponent<TopKerkere>();
	}

	// A win menu at pos (off screen until a level is won), with its score place, three stars and the star animation.
	public static WinManagerScript WinMenu(Vector3 pos, GameObject textPrefab)
	{
		GameObject menu = Sprite("WinMenu", pos, "WinMenu");
		WinManagerScript win = menu.AddComponent<WinManagerScript>();
		win.countInterval = 50;
		win.textPrefab = textPrefab;
		// The score place and the stars sit at z -1 relative to the menu, so they draw in front of
		// it; the three stars are 100 apart and start as EmptyStar.
		win.textLoc = Obj("WinScoreLoc", pos + new Vector3(0, 80, -1), menu);
		win.Star1 = Sprite("Star1", pos + new Vector3(-100, -20, -1), "EmptyStar", menu);
		win.Star2 = Sprite("Star2", pos + new Vector3(0, -20, -1), "EmptyStar", menu);
		win.Star3 = Sprite("Star3", pos + new Vector3(100, -20, -1), "EmptyStar", menu);
		win.fullStarSpriteName = "FullStar";
		// The star animation is built unparented at the origin and kept only as a prefab for the
		// win menu to spawn.
		GameObject starAnim = Sprite("StarAnim", Vector3.zero, "StarAnim");
		Animator(starAnim, ("Star", 0.3f, false));
		win.starAnimPrefab = Prefab(starAnim);
		win.oneStarAudio = Clip("OneStar");
		win.twoStarAudio = Clip("TwoStars");
		win.threeStarAudio = Clip("ThreeStars");
		return win;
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
		// Clips keep the order of the arguments, so the first tuple becomes clips[0].
		library.clips = new tk2dSpriteAnimationClip[clips.Length];
		for (int i = 0; i < clips.Length; i++)
			library.clips[i] = new tk2dSpriteAnimationClip { name = clips[i].name, length = clips[i].length, loop = clips[i].loop };
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = library;
		return animator;
	}

	/// <summary>
	/// Same as AddComponent, but it returns the typed component, so fields can be set on the result
	/// in a single expression.
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}
}
