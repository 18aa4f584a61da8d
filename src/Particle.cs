using UnityEngine;
using Garrimex;

/// <summary>
/// A particle effect prefab, played on its parent toward a direction until its systems stop.
/// </summary>
public class Particle
{
	private Garrimex.Prefab prefab_;
	private readonly GameObject parent_;
	private readonly int sorting_order_;
	private GameObject object_;
	private bool play_;
	private Vector3 dir_;

	/// <summary>count is how many the effect is made for; one plays at a time here.</summary>
	public Particle(Id.Prefab id, GameObject parent, int count, int sorting_order)
	{
		prefab_ = Loader.Prefab.LoadAsync(id);
		parent_ = parent;
		sorting_order_ = sorting_order;
	}

	public Vector3 Position { get; set; }

	public bool Playing
	{
		get
		{
			if (play_) { return true; }
			if (object_ == null) { return false; }
			foreach (var p in object_.GetComponentsInChildren<ParticleSystem>()) { if (p.isPlaying) { return true; } }
			return false;
		}
	}

	/// <summary>Plays as soon as the prefab is in.</summary>
	public void Play(Vector3 dir)
	{
		dir_ = dir;
		play_ = true;
		Update();
	}

	public void Update()
	{
		if (play_ && prefab_ != null && prefab_.Ready)
		{
			play_ = false;
			if (object_ == null)
			{
				object_ = prefab_.GetObject(true);
				object_.SetParent(parent_);
				foreach (var r in object_.GetComponentsInChildren<Renderer>()) { r.sortingOrder = sorting_order_; }
			}
			object_.transform.localScale = new Vector3(dir_.x < 0 ? -1 : 1, 1, 1);
			foreach (var p in object_.GetComponentsInChildren<ParticleSystem>()) { p.Play(); }
		}
		if (object_ != null) { object_.transform.localPosition = Position; }
	}

	public void Stop()
	{
		play_ = false;
		if (object_ != null) { object_.SetActive(false); }
	}

	public void Delete()
	{
		if (object_ != null) { prefab_.ReturnObject(object_); object_ = null; }
		prefab_ = null;
	}
}
