/*
 * Wraps one Spine skeleton built from a prefab that may load asynchronously. Until the prefab is
 * ready, the motion, weapon attachment, parent, visibility, layer and sorting order that callers
 * set are stored in fields. CreateObject then builds the GameObject, applies them and sets Ready,
 * after which the same setters act on the skeleton directly. A task running Load polls for the
 * prefab, and a Destroy during loading is recorded so that CreateObject builds nothing. The class
 * also sorts skeleton slots into weapon and head groups for attachment swaps and drives a
 * one-second vertical squash used as a vanish effect.
 */
using System.Collections.Generic;
using UnityEngine;


public class SpineController
{
	public static class MotionData
	{
		/// <summary>
		/// Animation names indexed by ID.MOTION value. Entry i is the name of the enum member whose
		/// value is i, so SetMotion passes Table[(int)name] as the Spine animation name. Only
		/// values 0 to 11 are covered.
		/// </summary>
		public static string[] Table;

		static MotionData()
		{
			Table = new string[12];
			for (int i = 0; i < Table.Length; i++)
			{
				Table[i] = ((ID.MOTION)i).ToString();
			}
		}
	}

	static readonly int COLOR1 = Shader.PropertyToID("_Color1");
	static readonly int COLOR2 = Shader.PropertyToID("_Color2");

	GameObject gameObject_;
	Garrimex.Prefab prefab_;
	Color color1_;
	Color color2_;
	MeshRenderer mesh_renderer_;
	Spine.Unity.SkeletonAnimation animation_;
	Spine.TrackEntry track_entry_;
	bool extinction_;
	float frame_;
	List<Spine.Slot> sub_slots_;
	List<Spine.Slot> sub_slots_head_;
	List<Spine.Slot> sub_slots_c1_head_;
	List<Spine.Slot> sub_slots_c2_hair_;
	bool visible_;
	Garrimex.Layer layer_;
	/// <summary>
	/// LENGTH means no motion has been requested yet; CreateObject replays a stored motion only
	/// when this field differs from it.
	/// </summary>
	ID.MOTION motion_id_ = ID.MOTION.LENGTH;
	bool motion_loop_;
	int motion_track_;
	bool attach_;
	string attach_slot_;
	string attach_name_;
	GameObject parent_;
	bool destroy_;
	int sorting_order_;
	int rare_ = 0;
	readonly string[] SLOT_AND_ATTACH_NAME_TBL = { "Head", "C1_Head", "C2_Hair" };

	private SpineController()
	{
		gameObject_ = new GameObject();
		gameObject_.name = "Spine";
	}

	private SpineController(Id.Prefab id, Color color1, Color color2, HeroData hero_data)
	{
		color1_ = color1;
		color2_ = color2;
		if (hero_data != null)
			rare_ = (int)hero_data.Origin.Job < 5 ? hero_data.Rare : 0;
		Ready = false;
		prefab_ = Loader.Prefab.LoadAsync(id);
		// An already loaded prefab builds the object at once; otherwise Load polls each frame.
		if (prefab_.Ready) 
		{
			CreateObject();
		}
		else
		{
			Garrimex.Task.Create(Load, Garrimex.Priority.SYSTEM_SCENE_MAIN);
		}
	}

	//インスタンスを生成する
	public static SpineController Create(Id.Prefab id, Color color1, Color color2, HeroData hero_data = null)
	{
		return new SpineController(id, color1, color2, hero_data);
	}

	//インスタンスを生成する
	public static SpineController Create(OriginChara origin, Garrimex.Layer layer = Garrimex.Layer.DEFAULT, HeroData hero_data = null, ID.MOTION animation = ID.MOTION.IDLE)
	{
		SpineController controller = new SpineController(origin.Prefabs[0], origin.Color, origin.Color2, hero_data);
		controller.SetMotion(animation, true);
		controller.Layer = layer;
		return controller;
	}

	//インスタンスを生成する
	public static SpineController Create(CharaData chara, Garrimex.Layer layer = Garrimex.Layer.DEFAULT, HeroData hero_data = null, ID.MOTION animation = ID.MOTION.IDLE)
	{
		OriginChara origin = chara.OriginBase;
		SpineController controller = new SpineController(chara.Prefab, origin.Color, origin.Color2, hero_data);
		// The weapon image name serves as both the slot name and the attachment name.
		if (chara.Weapon != null) controller.SetAttachment(chara.Weapon.Origin.Image, chara.Weapon.Origin.Image);
		controller.SetMotion(animation, true);
		controller.Layer = layer;
		return controller;
	}

	//破棄
	public void Destroy()
	{
		// Before Ready there is no GameObject to delete, so the request is flagged and honoured
		// when loading completes.
		if (Ready)
		{
			SubWeaponAttachment();
			Garrimex.UnityEx.Delete(gameObject_);
			gameObject_ = null;
			prefab_ = null;
			extinction_ = false;
		}
		else
		{
			destroy_ = true;
		}
	}
	
	public GameObject GameObject
	{
		get
		{ return gameObject_; }
	}

	public Vector3 Scale
	{
		get
		{ return (Ready ? gameObject_.transform.localScale : Vector3.zero); }
		set
		{ if (Ready) gameObject_.transform.localScale = value; }
	}

    public Vector3 Position
    {
		get
		{ return gameObject_.transform.localPosition; }
		set
		{ gameObject_.transform.localPosition = value; }
    }

	//アニメーション
	public Spine.Unity.SkeletonAnimation Animation
	{ get { return animation_; } }

	//プレハブの読み込みが完了しているか
	public bool Ready { get; private set; }

	//トラック時間
	public float TrackTime
	{ set { if (track_entry_ != null) track_entry_.TrackTime = value; } }

	//アニメーションの経過
	public float AnimationTime
	{ get { return (track_entry_ != null ? track_entry_.AnimationTime : 0.0f); } }

	//アニメーションの終了時間
	public float AnimationEnd
	{ get { return (track_entry_ != null ? track_entry_.AnimationEnd : 0.0f); } }

	//アニメーションの終了判定
	public bool IsEndAnimation
	{ get { return AnimationTime >= AnimationEnd; } }

	//アニメーションの再生速度を設定する
	public float TimeScale
	{
		get { return (animation_ != null ? animation_.AnimationState.TimeScale : 0.0f); }
		set { if (animation_ != null) animation_.AnimationState.TimeScale = value; }
	}

	//表示切り替え設定
	public bool Visible
	{
		get { return visible_; }
		set {
			visible_ = value;
			if (gameObject_ != null) gameObject_.SetActive(value);
		}
	}

	//消滅演出終了判定
	public bool IsEndExtinction
	{ get { return !extinction_; } }


	//ソート優先度を設定する
	public int SortingOrder
	{
		get { return sorting_order_; }
		set
		{
			if (sorting_order_ != value)
			{
				sorting_order_ = value;
				if (Ready) mesh_renderer_.sortingOrder = sorting_order_;
			}
		}
	}

 	//レイヤーを設定する
	public Garrimex.Layer Layer
	{
		get { return layer_; }
		set
		{
			layer_ = value;
			if (gameObject_ != null) 
			{
				if(gameObject_.layer != (int)layer_)
				{
					gameObject_.layer = (int)layer_;
				}
			}
		}
	}

	//モーション番号取得
	public ID.MOTION MotionId
	{ get { return motion_id_; } }

	//初期化
	public void SetInit(Vector3 pos, float scale = 1.0f)
	{
		gameObject_.transform.localPosition = pos;
		gameObject_.transform.localScale = new Vector3(scale, scale, scale);
	}

	//LocalScaleを元に戻す
	public void ResetScale()
	{
		gameObject_.transform.localScale = Vector3.one;
	}

	//アニメーションを設定する
	public void SetMotion(ID.MOTION name, bool loop, int track_index = 0)
	{
		// The id is always recorded. Before Ready, the loop flag and track are stored as well, for
		// CreateObject to replay.
		motion_id_ = name;
		if(Ready)
		{
			track_entry_= animation_.state.SetAnimation(track_index, MotionData.Table[(int)name], loop);
		}
		else
		{
			motion_loop_ = loop;
			motion_track_ = track_index;
		}
	}

	//アニメーションを追加する
	public void AddMotion(ID.MOTION name, bool loop, float delay = 0.0f, int track_index = 0)
	{
		// This works on the skeleton directly, so it requires Ready.
		track_entry_ = animation_.state.AddAnimation(track_index, MotionData.Table[(int)name], loop, delay);
	}

	//武器の設定をする
	public void SetAttachment(string slot_name, string attach_name)
	{
		if (Ready)
		{
			SubWeaponAttachment();
			// Every weapon slot is emptied first. If the skeleton lacks the named slot, all weapon
			// slots stay empty.
			if (animation_.skeleton.FindSlot(slot_name) != null) animation_.skeleton.SetAttachment(slot_name, attach_name);
		}
		else
		{
			attach_ = true;
			attach_slot_ = slot_name;
			attach_name_ = attach_name;
		}
	}

	//オブジェクトを登録する
	public void SetParent(GameObject parent)
	{
		if (Ready)
		{
			Garrimex.UnityEx.SetParent(gameObject_, parent);
		}
		else
		{
			parent_ = parent;
		}
	}

	//移動
	public void Move(Vector3 move)
	{
		gameObject_.transform.position += move;
	}

	//サブWeaponAttachment破棄
	public void SubWeaponAttachment()
	{
		if (Ready)
		{
			foreach(Spine.Slot slot in sub_slots_)
			{
				slot.Attachment = null;
			}
		}
	}

	//消失演出開始
	public void Extinction()
	{
		extinction_ = true;
		frame_ = 0;
	}
	
	/// <summary>
	/// Ready is set before the stored motion and attachment are replayed, because SetMotion and
	/// SetAttachment check it and would otherwise only store the values again.
	/// </summary>
	void CreateObject()
	{
		if (destroy_)
		{
			// Destroy was called while loading, so nothing is created and Ready stays false: later
			// calls only store their values.
			destroy_ = false;
			prefab_ = null;
			return;
		}

		gameObject_ = prefab_.GetObject(true);
		if (parent_ != null)
		{
			Garrimex.UnityEx.SetParent(gameObject_, parent_);
			parent_ = null;
		}
		gameObject_.transform.localScale = Vector3.one;
		gameObject_.SetActive(visible_);
		gameObject_.layer = (int)layer_;
		animation_ = gameObject_.GetComponent<Spine.Unity.SkeletonAnimation>();
		animation_.UpdateComplete += AnimationUpdateEvent;
		sub_slots_ = new List<Spine.Slot>();
		sub_slots_head_ = new List<Spine.Slot>();
		sub_slots_c1_head_ = new List<Spine.Slot>();
		sub_slots_c2_hair_ = new List<Spine.Slot>();
		var slots = animation_.skeleton.Slots;
		// Each slot joins the first group whose test it passes, checked in order. Names starting
		// with WPI_ or Weapon, or ending with _first, form the weapon group, so Head_first goes to
		// the weapon group rather than the head group. Names matching no test are left out.
		foreach(var slot in slots)
		{
			if(slot.ToString().StartsWith("WPI_"))
			{
				sub_slots_.Add(slot);
			}
			else if(slot.ToString().StartsWith("Weapon"))
			{
				sub_slots_.Add(slot);
			}
			else if(slot.ToString().EndsWith("_first"))
			{
				sub_slots_.Add(slot);
			}
			else if(slot.ToString().StartsWith("Head"))
			{
				sub_slots_head_.Add(slot);
			}
			else if(slot.ToString().StartsWith("C1_Head"))
			{
				sub_slots_c1_head_.Add(slot);
			}
			else if(slot.ToString().StartsWith("C2_Hair"))
			{
				sub_slots_c2_hair_.Add(slot);
			}
		}
		mesh_renderer_ = gameObject_.GetComponent<MeshRenderer>();

		// The property block sets the two colours on this renderer only, leaving the shared
		// material unchanged.
		var props = new MaterialPropertyBlock();
		props.SetColor(COLOR1, color1_);
		props.SetColor(COLOR2, color2_);
		mesh_renderer_.SetPropertyBlock(props);
		mesh_renderer_.sortingOrder = sorting_order_;
		Ready = true;

		SubWeaponAttachment();
		if(motion_id_ != ID.MOTION.LENGTH)
		{
			SetMotion(motion_id_, motion_loop_, motion_track_);
		}
		SetHeadAttachment();
		if(attach_)
		{
			attach_ = false;
			SetAttachment(attach_slot_, attach_name_);
			attach_slot_ = null;
			attach_name_ = null;
		}
	}

	//アニメーション更新を呼び出された時に実行される
	void AnimationUpdateEvent(Spine.Unity.ISkeletonAnimation animated)
	{
		// Hooked to UpdateComplete, so the vanish effect advances once per skeleton update.
		if (extinction_) UpdateExtinction();
	}
	
	//読み込み開始
	void Load()
    {
		// A null prefab means loading was abandoned, so the task removes itself.
		if(prefab_ == null)
		{
			Garrimex.Task.ClearSelf();
			return;
		}

		if (prefab_.Ready)
		{
			CreateObject();
			Garrimex.Task.ClearSelf();
		}
	}

	//消失演出更新
	void UpdateExtinction()
	{
		// frame_ counts seconds through Time.deltaTime. scale.y follows a sine curve until frame_
		// reaches 1; it is then pinned at 0 and extinction_ clears, which IsEndExtinction reports.
		frame_+= Time.deltaTime;
		Vector3 scale = gameObject_.transform.localScale;
		scale.y = 1.0f - Garrimex.Math.Sin(16384.0f * frame_);
		if(frame_ >= 1.0f)
		{
			frame_ = 0.0f;
			scale.y = 0.0f;
			extinction_ = false;
		}
		gameObject_.transform.localScale = scale;
	}

	void SetHeadAttachment()
	{
		if(rare_ <= 0 || rare_ > 6)
		{
			return;
		}

		if(Ready)
		{
			// Rarity 3 gives the names Head3, C1_Head3 and C2_Hair3, each used as both slot and
			// attachment name. If Head3 or its attachment is absent, nothing changes. Otherwise
			// all three head groups are emptied and each of the three variants that exists is
			// attached.
			string rare_name = string.Format("{0:0}", rare_);
			string attach_name = SLOT_AND_ATTACH_NAME_TBL[0] + rare_name;
			if(animation_.skeleton.FindSlot(attach_name) == null || animation_.skeleton.GetAttachment(attach_name, attach_name) == null)
			{
				return;
			}

			foreach(Spine.Slot slot in sub_slots_head_)
			{
				slot.Attachment = null;
			}
			foreach(Spine.Slot slot in sub_slots_c1_head_)
			{
				slot.Attachment = null;
			}
			foreach(Spine.Slot slot in sub_slots_c2_hair_)
			{
				slot.Attachment = null;
			}

			for(int i=0; i<SLOT_AND_ATTACH_NAME_TBL.Length;i++)
			{
				attach_name = SLOT_AND_ATTACH_NAME_TBL[i] + rare_name;
				if(animation_.skeleton.FindSlot(attach_name) != null && animation_.skeleton.GetAttachment(attach_name, attach_name) != null)
				{
					animation_.skeleton.SetAttachment(attach_name, attach_name);
				}
			}
		}
	}
}
