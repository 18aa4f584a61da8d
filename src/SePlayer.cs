/*
 * Keeps one GameObject, kept across scene loads, with a ring of AudioSources that Init makes and
 * Destroy drops. Play takes the next source in the ring, sets its clip, volume, pitch and loop,
 * and starts it.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects on Define.SOUND_SE_MAX channels, taking them in turn.
/// </summary>
public static class SePlayer
{
	private static GameObject object_;
	private static AudioSource[] sources_;
	private static int next_;

	public static void Init()
	{
		object_ = new GameObject("SePlayer");
		Object.DontDestroyOnLoad(object_);
		sources_ = new AudioSource[Garrimex.Define.SOUND_SE_MAX];
		for (int i = 0; i < sources_.Length; i++) { sources_[i] = object_.AddComponent<AudioSource>(); }
		next_ = 0;
	}

	public static void Destroy()
	{
		if (object_ != null)
		{
			Object.Destroy(object_);
			object_ = null;
			sources_ = null;
		}
	}

	public static void Play(Id.Se id)
	{
		Play(id, 1, 1, false);
	}

	public static void Play(Id.Se id, float volume, float pitch, bool loop)
	{
		if (sources_ == null) { return; }
		AudioSource src = sources_[next_];
		// The ring wraps around. Once every channel has been used, the next call takes the oldest
		// one again and cuts off whatever it still plays, looping sounds included.
		next_ = (next_ + 1) % sources_.Length;
		src.clip = AudioClip.Create(OriginSe.GetData((int)id).Label);
		src.volume = volume * Garrimex.Se.Volume;
		src.pitch = pitch;
		src.loop = loop;
		src.Play();
	}
}
