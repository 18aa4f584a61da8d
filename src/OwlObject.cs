/*
 * Owl event sprite placed at a random x between 1.2 and 1.8 times DISP_W that drifts left at 80
 * units per second. When tapped, it starts its vanish effect, sets Main.Pause and plays an ad,
 * then polls through a task until the ad finishes.
 */
using UnityEngine;

//フクロウイベント
public class OwlObject : TapDestroyObject
{
	//コンストラクタ
	private OwlObject()
		: base(100)
	{
		//表示位置をランダム化
		WorldPos = new Vector3(Garrimex.Define.DISP_W * Random.Range(1.2f, 1.8f), 480, 0);

		//スパイン生成
		CreateSpine(Id.Prefab.SPINE_OWL, Color.cyan, Color.cyan);
		spine_.SetMotion(ID.MOTION.IDLE, true);
	}

	//生成
	public static OwlObject Create()
	{
		return new OwlObject();
	}

	//更新
	protected override void Update()
	{
		// This override does not call the base Update, so it repeats the one-time collider setup
		// and the destroy-after-vanish check itself. It also clears InGame.Owl. Movement and
		// removal wait for Ready and an unpaused game.
		if (!init_flg_ && spine_.Ready)
		{
			SetCollider();
			init_flg_ = true;
		}

		if (!Ready || InGame.Pause) return;

		//移動
		WorldPos += Vector3.left * 80 * Time.deltaTime;

		if (!tap_enable_ && spine_.IsEndExtinction)
		{
			if (InGame.Owl != null) InGame.Owl = null;
			Destroy();
		}
	}

	//タップイベント
	public override void Tap()
	{
		base.Tap();
		Main.Pause = true;
		Ads.PlayOwl();
		Garrimex.Task.Create(CheckFinish, Garrimex.Priority.SYSTEM_SCENE_MAIN);
	}

	//広告再生終了待ち
	void CheckFinish()
	{
		Ads.Update();
		if (Ads.Finish)
		{
			Main.Pause = false;
			Garrimex.Task.ClearSelf();
		}
	}
}
