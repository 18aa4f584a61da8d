/*
 * Keeps one AudioSource on an object that survives scene loads, driven by a task that runs Update
 * each frame. Play and Stop only set a fade, which Update steps by Time.deltaTime. The source's
 * volume is the fade level times Garrimex.Bgm.Volume. Until Init has run, and after Destroy, Play
 * and Stop do nothing.
 */
using UnityEngine;

/// <summary>
/// Plays one piece of music at a time, fading in and out over the given seconds.
/// </summary>
public static class BgmPlayer
{
	private static GameObject object_;
	private static AudioSource source_;
	private static float volume_, fade_from_, fade_to_, fade_time_, fade_left_;
	private static Garrimex.Task task_;

	public static void Init()
	{
		object_ = new GameObject("BgmPlayer");
		Object.DontDestroyOnLoad(object_);
		source_ = object_.AddComponent<AudioSource>();
		task_ = new Garrimex.Task(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
	}

	public static void Destroy()
	{
		if (task_ != null)
		{
			task_.Clear();
			task_ = null;
		}
		if (object_ != null)
		{
			Object.Destroy(object_);
			object_ = null;
			source_ = null;
		}
	}

	public static void Play(Id.Bgm id, float fade, bool loop)
	{
		if (source_ == null) { return; }
		source_.clip = AudioClip.Create(OriginBgm.GetData((int)id).Label);
		source_.loop = loop;
		source_.Play();
		Fade(0, 1, fade);
	}

	public static void Stop()
	{
		Stop(0);
	}

	public static void Stop(float fade)
	{
		if (source_ == null || !source_.isPlaying) { return; }
		Fade(volume_, 0, fade);
	}

	internal static void UpdateVolume()
	{
		if (source_ != null) { source_.volume = volume_ * Garrimex.Bgm.Volume; }
	}

	private static void Fade(float from, float to, float time)
	{
		fade_from_ = from;
		fade_to_ = to;
		fade_time_ = fade_left_ = time;
		// With no fade time the level jumps straight to the target, and a fade to zero stops the
		// clip at once.
		volume_ = time > 0 ? from : to;
		UpdateVolume();
		if (time <= 0 && to == 0) { source_.Stop(); }
	}

	/// <summary>The fade goes on, and the volume follows the options' (Garrimex.Bgm.Volume) each frame.</summary>
	private static void Update()
	{
		if (source_ == null) { return; }
		if (fade_left_ > 0)
		{
			fade_left_ -= Time.deltaTime;
			// The level moves in a straight line: for Fade(0, 1, 2), after 0.5 s fade_left_ is 1.5
			// and volume_ is 1 + (0 - 1) * 1.5 / 2 = 0.25.
			volume_ = fade_left_ <= 0 ? fade_to_ : fade_to_ + (fade_from_ - fade_to_) * fade_left_ / fade_time_;
			if (fade_left_ <= 0 && fade_to_ == 0) { source_.Stop(); }
		}
		UpdateVolume();
	}
}
