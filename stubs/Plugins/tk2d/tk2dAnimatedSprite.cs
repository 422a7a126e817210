// Stand-in for the tk2d plugin's animated sprite: clips of frames (sprite ids) that play over time
// in Update at their fps; a clip that does not loop stops on its last frame and calls
// animationCompleteDelegate. The host fills `clips` (e.g. new tk2dSpriteAnimationClip("pour", 12, 24f, Once)).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public int spriteId;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name;
	public float fps;
	public tk2dSpriteAnimationFrame[] frames;
	public WrapMode wrapMode;

	/// <summary>A clip of frameCount frames showing sprite ids 0 .. frameCount-1.</summary>
	public tk2dSpriteAnimationClip(string name, int frameCount, float fps, WrapMode wrapMode)
	{
		this.name = name;
		this.fps = fps;
		this.wrapMode = wrapMode;
		frames = new tk2dSpriteAnimationFrame[frameCount];
		for (int i = 0; i < frameCount; i++) {
			frames[i] = new tk2dSpriteAnimationFrame { spriteId = i };
		}
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
	public int clipId;
	public AnimationCompleteDelegate animationCompleteDelegate;

	private tk2dSpriteAnimationClip currentClip;
	private float clipTime;
	private int frame;
	private bool playing;
	private bool paused;

	public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }
	/// <summary>Host-side: the frame shown (also kept without clips, as SetFrame set it).</summary>
	public int CurrentFrame { get { return frame; } }

	public void Play() { Play(clipId); }

	public void Play(string name)
	{
		int id = clips.FindIndex(c => c != null && c.name == name);
		if (id >= 0) {
			Play(id);
		}
	}

	/// <summary>Starts the clip from its first frame, also when it is already playing.</summary>
	private void Play(int id)
	{
		clipId = id;
		currentClip = id >= 0 && id < clips.Count ? clips[id] : null;
		clipTime = 0f;
		paused = false;
		playing = currentClip != null && currentClip.frames.Length > 0;
		if (playing) {
			ShowFrame(0);
		}
	}

	public void Stop() { playing = false; }
	public void Pause() { paused = true; }

	public void SetFrame(int currFrame)
	{
		if (currentClip != null && currentClip.frames.Length > 0) {
			currFrame %= currentClip.frames.Length;
			clipTime = currFrame;
			ShowFrame(currFrame);
		} else {
			frame = currFrame;
		}
	}

	private void ShowFrame(int f)
	{
		frame = f;
		spriteId = currentClip.frames[f].spriteId;
	}

	private void Update()
	{
		if (!playing || paused) {
			return;
		}
		clipTime += Time.deltaTime * currentClip.fps;
		int n = currentClip.frames.Length;
		int f = (int)clipTime;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop) {
			ShowFrame(f % n);
		} else if (f < n) {
			ShowFrame(f);
		} else {
			ShowFrame(n - 1);
			playing = false;
			if (animationCompleteDelegate != null) {
				animationCompleteDelegate(this, clipId);
			}
		}
	}
}
