/*
 * Static owner of the in-game spine list, a circular doubly linked list headed by the Entry
 * sentinel. Init creates the root GameObject that ready spines are parented under and registers a
 * task that runs Update each frame. Update calls every object's UpdateBase, then runs a touch pass
 * that taps at most one object, then a pass that taps an eligible SkillCrest without any touch.
 */
using UnityEngine;

//ゲーム背景と通常スパインの更新
public class SpineManager
{
	//カメラ座標
	public static Vector3 Camera = new Vector3(-540.0f, -384.0f, 0);
	public static GameObject RootObject;

	//Linkによる双方向の循環型リスト
	public static SpineObject Entry = new SpineObject();


	private static Garrimex.Task task_;

	//表示切り替え設定
	public static bool Visible
	{
		get { return RootObject.activeSelf; }
		set
		{
			if (RootObject != null)
			{
				if (RootObject.activeSelf != value) RootObject.SetActive(value);
			}
		}
	}

	//フロア移動時表示アイコンの破棄要求
	public static void ChangeFloor()
	{
		SpineObject work = Entry.Next, next;
		// next is read before the call because ChangeFloor may destroy the object, which nulls its
		// links.
		while(work != Entry)
		{
			next = work.Next;
			work.ChangeFloor();
			work = next;
		}
	}

	//初期化
	public static void Init()
	{
		RootObject = new GameObject("InGameSpine");
		task_ = Garrimex.Task.Create(Update, Garrimex.Priority.USER_SPINE_UPDATE);
	}

	//破棄
	public static void OnDestroy()
	{
		if (task_ != null)
		{
			task_.Clear();
			task_ = null;
		}

		// Each Destroy unlinks the head element, so the loop ends when only the sentinel remains.
		while (Entry.Next != Entry)
		{
			Entry.Next.Destroy();
		}

		if (RootObject != null)
		{
			Garrimex.UnityEx.Delete(RootObject);
			RootObject = null;
		}
	}

	private static Garrimex.Task.Func dg;

	//更新
	static void Update()
	{
		//各スパインの更新
		SpineObject work = Entry.Next, next;
		while (work != Entry)
		{
			next = work.Next;
			work.UpdateBase();
			work = next;
		}

		//タップチェック
		if (!InGame.Pause && InGame.Playing && !Event.Manager.Active && Garrimex.Touch.Edge() && Garrimex.Touch.Y() > Config.INGAME_Y)
		{
			//タップ座標
			float touch_x = Garrimex.Touch.X();
			float touch_y = Garrimex.Touch.Y();
			
			//タップ距離、優先度の初期化
			float nearest_distance = float.MaxValue;
			// The highest TapPriority wins, and among equal priorities the nearest wins. A higher
			// priority replaces the current choice even when that object is farther away. Any hit
			// must lie within SizeHalf of the object's centre: with SizeHalf 100, a touch 50 units
			// to the side gives a squared distance of 2500, within 10000, so it counts.
			int nearest_priority = -1;

			//判定対象
			SpineObject hit_object = null;

			//判定距離を計測
			work = Entry.Next;
			while (work != Entry)
			{
				//タップ可能か確認
				if (!work.TapEnable)
				{
					work = work.Next;
					continue;
				}

				//描画可能か確認
				if (!work.Ready)
				{
					work = work.Next;
					continue;
				}

				//画面内か確認
				if (!work.InCamera)
				{
					work = work.Next;
					continue;
				}

				//優先度確認
				if (work.TapPriority < nearest_priority)
				{
					work = work.Next;
					continue;
				}

				//スキルスキルストーンタップしない
				if ((typeof(global::SkillCrest).Name) == work.GetType().Name)
				{
					work = work.Next;
					continue;
				}

				//絶対座標
				Vector3 pos = work.Spine.Position;
				// Spine.Position is WorldPos plus the camera offset, which puts it in the same x
				// frame as the touch.
				pos.x -= touch_x;
				// Moves the target point up to the object's centre; the IN_GAME_CAMERA_Y offset
				// converts between spine and touch coordinates.
				pos.y += work.CenterY + Config.IN_GAME_CAMERA_Y - touch_y;

				//タップまでの距離を算出
				float distance = pos.x * pos.x + pos.y * pos.y;

				//タップまでの距離が現在のものより大きい場合はスキップ
				if (distance >= nearest_distance && work.TapPriority == nearest_priority)
				{
					work = work.Next;
					continue;
				}

				//タップまでの距離が範囲外ならスキップ
				if (distance > work.SizeHalf * work.SizeHalf)
				{
					work = work.Next;
					continue;
				}

				//情報を更新
				nearest_distance = distance;
				nearest_priority = work.TapPriority;
				hit_object = work;

				//次
				work = work.Next;
			}

			//ヒットしているか確認
			if (hit_object != null)
			{
				//タップイベント実行
				hit_object.Tap();
			}
		}

		// This pass needs no touch. The first SkillCrest that is tappable, ready, on screen and
		// below its cap is tapped and the loop stops, so at most one crest is tapped per frame.
		// The check compares exact type names, so only SkillCrest itself matches; the touch pass
		// above skips crests the same way.
		if (!InGame.Pause && !Event.Manager.Active)
		{
			//スキル紋章ほか
			work = Entry.Next;
			while (work != Entry)
			{
				//タップ可能か確認
				 if (!work.TapEnable)
				{
					work = work.Next;
					continue;
				}

				//描画可能か確認
				if (!work.Ready)
				{
					work = work.Next;
					continue;
				}

				//画面内か確認
				if (!work.InCamera)
				{
					work = work.Next;
					continue;
				}

				//スキル紋章ほか
				if ((typeof(global::SkillCrest).Name) != work.GetType().Name)
				{
					work = work.Next;
					continue;
				}

				//スキル紋章ほか上限に達せず
				if (!((SkillCrest)work).IsMax())
				{
					//タップできる
					work.Tap();
					break;
				}
				else
				{
					//タップできない
					work = work.Next;
					continue;
				}
			}
		}
	}
}
