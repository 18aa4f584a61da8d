/*
 * Treasure chest that opens through a chain of spine motions and grants its drop. ReadySpine sets
 * the state to BOX_A. Update then either plays BOX_A, BOX_B and BOX_C in turn, grants the drop,
 * vanishes and deletes itself, or, when the inventory is full, loops BOX_A and shows a full
 * message above the chest until it scrolls off screen, granting nothing. TapEnable stays false, so
 * the manager only updates it.
 */
using UnityEngine;

//宝箱イベント
//引数の落としたアイテムの情報から
//入手できるアイテムか判定してアイテム入手、入手アイテムが所持数の上限値に達していた場合は「アイテムの持ちきれません」と音声付きテキストを表示する
public class TreasureChest : SpineObject
{
	//宝箱の演出状態
	enum State
	{
		BOX_A,
		BOX_B,
		BOX_C,
		BOX_D,

		BOX_OVER_INIT,
		BOX_OVER_PLAY,

		END,
		NONE,
	}

	//落としたアイテムのデータ
	private OriginDropItem drop_;
	//フォントデータ
	private Garrimex.Text.Environment env_;
	//エアプレイヤー
	private Garrimex.AePlayer ae_;
	//再生終了
	private bool end_;

	//再生状態
	TreasureChest.State state_ = TreasureChest.State.NONE;

	private TreasureChest(Vector3 world_pos, OriginDropItem drop)
		: base(100)
	{
		//表示位置指定
		WorldPos = world_pos;

		//spine生成
		CreateSpine(Id.Prefab.SPINE_BOX, Color.grey, Color.grey);

		//落としたアイテムのデータ保存
		drop_ = drop;
	}

	//生成
	public static TreasureChest Create(Vector3 world_pos, OriginDropItem drop)
	{
		// A null drop creates nothing and returns null.
		if (drop == null) return null;
		return new TreasureChest(world_pos, drop);
	}

	//更新
	protected override void Update()
	{
		//準備が出来ているか
		if (Ready)
		{
			//演出状態別更新処理
			switch (state_)
			{
				case State.BOX_A:
					// Capacity is checked once on entering BOX_A, and the result decides between
					// the grant path and the full-message path.
					if (MaxCheck())
					{
						//最上位オブジェクト上にテキスト出す
						env_ = new Garrimex.Text.Environment(Garrimex.Define.TEXT_SIZE, TextAlignment.Center, 0, 0, true);
						env_.FontSize = 40;
						env_.SetEdge(4, Garrimex.ColorEx.White);
						ae_ = Loader.AePlayer.Load(Id.Ae.ITEMOVER, null, false);

						//アイテム数満杯なら繰り返し
						Spine.SetMotion(ID.MOTION.BOX_A, true);
						state_ = State.BOX_OVER_INIT;
					}
					else
					{
						//1回だけ再生
						Spine.SetMotion(ID.MOTION.BOX_A, false);
						state_ = State.BOX_B;
					}
					break;
				case State.BOX_B:
					//アニメーション終了まで待機
					if (!Spine.IsEndAnimation) break;
					Spine.SetMotion(ID.MOTION.BOX_B, false);

					state_ = State.BOX_C;
					break;
				case State.BOX_C:
					//アニメーション終了まで待機
					if (!Spine.IsEndAnimation) break;
					Spine.SetMotion(ID.MOTION.BOX_C, false);

					state_ = State.BOX_D;
					break;
				case State.BOX_D:
					//アニメーション終了まで待機
					if (!Spine.IsEndAnimation) break;

					//完了
					Complete();

					//最後にspine側に消滅通知
					Spine.Extinction();
					state_ = State.END;
					break;


				case State.BOX_OVER_INIT:
					//文字表示初期化
					if (!ae_.Ready) break;

					//終了判定初期化
					end_ = false;

					//最上位オブジェクト上に「満杯」文字表示
					ae_[0].Environment = env_;
					// Type 0 shows the item-full text; any other type shows the weapon-full text.
					ae_[0].String = drop_.Type == 0 ? OriginSysText.GetData("INGAME_ITEM_FULL").Text : OriginSysText.GetData("INGAME_WEAPON_FULL").Text;

					ae_.Play();
					state_ = State.BOX_OVER_PLAY;
					break;
				case State.BOX_OVER_PLAY:
					//文字表示更新
					OverFontDisp();
					// OverFontDisp sets end_ only once the chest passes local x -640, so the
					// message keeps playing until then.
					if (!end_) break;

					// Delete clears Ready, so Update stops running; NONE keeps the switch idle in
					// the meantime.
					Delete();
					state_ = State.NONE;
					break;
				case State.END:
					//アニメーション終了まで待機
					if (!Spine.IsEndExtinction) break;
					Delete();
					state_ = State.NONE;
					break;
				default:
					break;
			}
		}
	}

	//表示更新
	public void OverFontDisp()
	{
		if (ae_ != null)
		{
			//アイテム枚数が上限に達しているならテキストを表示
			Vector3 p = WorldPos + SpineManager.Camera;

			//画面外への再生開始を禁止
			if (!end_ && p.x < -640) end_ = true;

			//再生終了済 or イベント中は再生しない
			if (end_ || Event.Manager.Active) return;

			//前面表示
			Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			// The text is drawn 640 units above the chest's local position.
			ae_.X = p.x;
			ae_.Y = p.y + 640;
			ae_.Disp();
			Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
		}
	}

	//取得可能判定
	public bool MaxCheck()
	{
		//アイテムの場合
		if (drop_.Type == 0)
		{
			//取り得ないなら
            if (ItemData.GetList().Count >= CommonData.ItemMax)
			{
				return true;
			}
		}
		//武器の場合
		else if (drop_.Type == 1)
		{
			if (WeaponData.GetList().Count >= CommonData.WeaponMax)
			{
				return true;
			}
		}
		// Types other than 0 and 1 never count as full.
		return false;
	}

	//取得処理
	public void Complete()
	{
		// Items report local id 0; a kept weapon reports the new weapon's LocalId.
		int local_id = 0;

		//アイテムの場合
		if (drop_.Type == 0)
		{
			//アイテム追加
            ItemData.AddData(drop_.Item, 1);
            UnsentData.DropItem(drop_.Label, CommonData.Floor, local_id);
		}
		//武器の場合
		else if (drop_.Type == 1)
		{
            //自動売却対象ならお金に換える
            if (AutoSellSetting.GetInstance().IsAutoSell(WeaponData.GetOrigin(drop_.Item).Rank))
            {
                // An auto-sold weapon becomes its sell price and is reported as dropped money; it
                // is never added to the weapon list.
                int price = WeaponData.GetOrigin(drop_.Item).SellPrice;
                CommonData.Money += price;
                UnsentData.DropMoney(price, CommonData.Floor);
            }
            else
            {
                local_id = WeaponData.AddWeapon(drop_.Item).LocalId;

                //武器欄の情報更新
                if (WeaponTab.Instance_ != null) WeaponTab.Instance_.Sort();
                UnsentData.DropItem(drop_.Label, CommonData.Floor, local_id);
            }
		}
	}

	//破棄処理
	public void Delete()
	{
		// Destroy unlinks the chest, then the AE player and text settings are released. The base
		// ChangeFloor, which only destroys, would skip that release, so this class overrides it.
		Destroy();
		
		if (ae_ != null)
		{
			ae_.Delete();
			ae_ = null;
		}
		
		env_ = null;
	}

	//フロアアイコン破棄処理
	public override void ChangeFloor()
	{
		Delete();
	}

	//スパインの初期化
	protected override void ReadySpine()
	{
		base.ReadySpine();
		state_ = State.BOX_A;
	}
}
