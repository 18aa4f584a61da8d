/*
 * Tappable spine object that vanishes when tapped. Tap disables further taps and starts the
 * controller's vanish effect, and Update destroys the object once that effect ends. It builds its
 * collider body once the spine has loaded.
 */
using UnityEngine;

public class TapDestroyObject : SpineObject
{
	//tap後の消滅演出終了判定
	protected bool tap_enable_ = true;

	//コンストラクタ
	public TapDestroyObject(float size)
		: base(size * 2)
	{
		// The base receives twice the size, so a size of 100 gives a tap radius of 100. CenterY is
		// zeroed so the tap centre sits at the spine position.
		center_y_ = 0;
		TapPriority = 2;
		init_flg_ = false;
		coll_body_ = new Collider2d(this);
	}

	//coll_body_のGetter
	public Collider2d CollBody
	{ get { return coll_body_; } }

	//box位置調整用
	protected bool init_flg_;


	private Collider2d coll_body_ = null;


	//更新
	protected override void Update()
	{
		base.Update();
		if (!init_flg_ && spine_.Ready)
		{
			SetCollider();
			init_flg_ = true;
		}

		if (!tap_enable_ && spine_.IsEndExtinction)
		{
			Destroy();
		}
	}

	//タップイベント
	public override void Tap()
	{
		tap_enable_ = false;
		spine_.Extinction();
	}

	//タップ可能か
	public override bool TapEnable
	{ get { return tap_enable_; } }

	//colliderセット
	protected void SetCollider()
	{
		coll_body_.SetBody();
	}
}
