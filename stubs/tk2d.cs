// Stand-in for the 2D Toolkit (tk2d) plug-in classes the scripts use; not the real plug-in: sprites are names only, nothing is drawn.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float zoomScale = 1;
}

public class tk2dSprite : MonoBehaviour
{
	// Host: the last sprite name set.
	public string spriteName;
	public void SetSprite(string name) { spriteName = name; }
	// By sprite id: there is no sprite collection, so the id's text stands for the name.
	public void SetSprite(int spriteId) { spriteName = spriteId.ToString(); }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public void Commit() { }
}

// A press on the item (Engine.Press) sends SendMessageOnDownMethodName to sendMessageTarget; letting go of the button and
// of every touch then sends SendMessageOnReleaseMethodName, and SendMessageOnClickMethodName when the finger (the mouse
// position) is let go over this same item.
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName;
	public string SendMessageOnReleaseMethodName;
	public string SendMessageOnClickMethodName;
	internal bool held;

	internal void Send(string method)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(method)) sendMessageTarget.SendMessage(method);
	}

	internal void CheckRelease()
	{
		if (!held || Input.GetButton("Fire1") || Input.touchCount > 0) return;
		held = false;
		Collider over = Engine.HitAt(Input.mousePosition);
		Send(SendMessageOnReleaseMethodName);
		if (over != null && over.gameObject == gameObject) Send(SendMessageOnClickMethodName);
	}
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float length; // seconds of frames
	public bool loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
	public tk2dSpriteAnimationClip GetClipByName(string name) { return Array.Find(clips, c => c.name == name); }
}

// A playing clip advances by Time.deltaTime; a non-looping one stops at its length and calls AnimationCompleted.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public bool playAutomatically;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	tk2dSpriteAnimationClip current;
	float clipTime;
	bool playing;

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
	public bool Playing { get { return playing; } }

	void Start() { if (playAutomatically && Library != null && Library.clips.Length > 0) Play(Library.clips[0]); }

	public void Play() { Play(current ?? (Library != null && Library.clips.Length > 0 ? Library.clips[0] : null)); }
	public void Play(string name) { Play(Library != null ? Library.GetClipByName(name) : null); }
	void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null) { Debug.Log("tk2dSpriteAnimator: no clip to play on " + name); return; }
		if (clip == current && playing) return; // a clip already playing goes on
		current = clip;
		clipTime = 0;
		playing = true;
	}
	public void Stop() { playing = false; }
	public void StopAndResetFrame() { playing = false; clipTime = 0; }

	internal void Step(float dt)
	{
		if (!playing || current.loop) return;
		clipTime += dt;
		if (clipTime + 1e-6f < current.length) return;
		playing = false;
		if (AnimationCompleted != null) AnimationCompleted(this, current);
	}
}
