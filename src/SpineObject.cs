/*
 * Base for scene objects drawn by a SpineController, each linked into SpineManager's list when
 * constructed with a size. CreateSpine starts the controller and, if the prefab is still loading,
 * polls through a task until it is ready. ReadySpine then parents the object under the manager's
 * root and places it. UpdateBase runs the subclass Update, then sets depth, position and the
 * on-screen flag, and calls Disp.
 */
using UnityEngine;

//スパインの基準クラス
public class SpineObject
{
	public Vector3 WorldPos;

	//描画に成功しているか
	public bool Ready { get; protected set; }

	//画面内か
	public bool InCamera { get; private set; }

	//スパイン情報を取得する
	public SpineController Spine
	{ get { return spine_; } }

	//スパインが読み込み中か
	public bool Loading { get; protected set; }

	//表示切り替え設定
	public bool Visible
	{
		get { return Ready ? spine_.Visible : false; }
		set { if (Ready) { spine_.Visible = value; } }
	}

	//タップの優先度、大きいほど優先度が高い
	public int TapPriority;

	//正面か、向きを設定する
	public float Front
	{
		get { return front_; }
		protected set
		{
			front_ = value;
			if (Ready) spine_.Scale = new Vector3(front_, 1, 1);
		}
	}

	//オブジェクトのサイズを設定する
	public float Size
	{
		get { return size_; }
		protected set
		{
			size_ = value;
			size_half_ = size_ * 0.5f;
			// Size 200 gives SizeHalf 100, which is the tap radius, and CenterY 150, which is the
			// upward offset of the tap centre.
			center_y_ = size_ * 0.75f;
		}
	}

	//オブジェクトのサイズを1/2する
	public float SizeHalf
	{ get { return size_half_; } }

	//センター位置
	public float CenterY
	{ get { return center_y_; } }

	//タップ可能か
	public virtual bool TapEnable
	{ get { return false; } }

	public SpineObject Prev;
	public SpineObject Next;


	protected SpineController spine_;
	private Garrimex.Task load_task_;
	private float size_;
	private float size_half_;
	protected float center_y_;
	private float front_ = 1;




	//描画にサイズ必要
	public SpineObject(float size)
	{
		Ready = false;
		Loading = false;
		Size = size;
		Front = 1;

		//Linkのつなぎ変え
		Prev = SpineManager.Entry.Prev;
		// Inserting before the sentinel puts the object at the tail, so objects update in creation
		// order.
		Next = SpineManager.Entry;
		Next.Prev = this;
		Prev.Next = this;
	}

	//描画はしない用
	public SpineObject()
	{
		Ready = false;
		Loading = false;
		Size = 0;
		// A self-linked node is an empty circular list; SpineManager.Entry is built this way.
		Prev = Next = this;
	}

	//情報破棄
	public void Destroy()
	{
		DeleteSpine();
		Ready = false;

		//リストから外す
		Prev.Next = Next;
		Next.Prev = Prev;
		// Links are nulled after unlinking, so list walkers must read Next before any call that
		// may destroy the object.
		Next = null;
		Prev = null;
	}

	//描画するスパインクラスの生成
	public void CreateSpine(Id.Prefab id, Color color1, Color color2, HeroData hero_data = null)
	{
		spine_ = SpineController.Create(id, color1, color2, hero_data);
		spine_.Visible = true;
		if (spine_.Ready)
		{
			Ready = true;
			ReadySpine();
		}
		else
		{
			Loading = true;

			//読み込み開始
			load_task_ = Garrimex.Task.Create(LoadSpine, Garrimex.Priority.USER_READY);
		}
	}

	//破壊
	public void DeleteSpine()
	{
		// A spine still loading takes its polling task with it.
		if (Loading)
		{
			load_task_.Clear();
			Loading = false;
		}
		if (spine_ != null)
		{
			spine_.Destroy();
			spine_ = null;
		}
		Ready = false;
	}

	//アイコン読み込み待ち
	private void LoadSpine()
	{
		if (spine_.Ready)
		{
			Loading = false;
			Ready = true;
			ReadySpine();
			Garrimex.Task.ClearSelf();
		}
	}

	//スパインの初期化
	protected virtual void ReadySpine()
	{
		Garrimex.UnityEx.SetParent(spine_.GameObject, SpineManager.RootObject);
		spine_.GameObject.transform.localPosition = WorldPos + SpineManager.Camera;
		spine_.Scale = new Vector3(front_, 1, 1);
	}

	//更新
	public void UpdateBase()
	{
		//描画していない場合はスキップ
		if (!Ready)
		{
			// InCamera is cleared so that an object which is not ready never enters tap selection.
			InCamera = false;
			return;
		}

		//独自更新
		Update();

		//描画しているか確認、独自更新で消えることがあるため
		if (Ready)
		{
			//深度更新
			spine_.SortingOrder = 900 - (int)WorldPos.y;

			//絶対座標
			Vector3 pos = WorldPos + SpineManager.Camera;
			// Depth is 900 minus y, so lower objects draw in front: y 100 gives order 800 and y
			// 480 gives 420. The on-screen test widens the ±540 range by SizeHalf, so with
			// SizeHalf 100 any local x between -640 and 640 counts.
			spine_.GameObject.transform.localPosition = pos;

			//画面内か更新
			InCamera = (pos.x > -540.0f - size_half_ && pos.x < 540.0f + size_half_);


			//アクティブか確認
			if (spine_.GameObject.activeInHierarchy)
			{
				//描画処理
				Disp();
			}
		}
	}
	

	//描画処理
	protected virtual void Disp()
	{
	}

	//独自更新
	protected virtual void Update()
	{
	}

	//タップイベント
	public virtual void Tap()
	{
	}

	//フロアアイコン破棄処理
	public virtual void ChangeFloor()
	{
		Destroy();
	}
}
