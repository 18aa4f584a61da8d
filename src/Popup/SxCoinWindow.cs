/*
 * Confirms an S-coin purchase (GET, with a PayShopData) or an S-coin spend (USE, with a ShopData).
 * Setup fills the product name, the coin count before and after, and in GET mode any bonus coins.
 * In USE mode the product icon is loaded asynchronously and attached by the check at the top of
 * Update once it is ready. A Yes or No tap sets Result, and END then stops the animation and sets
 * Done.
 */
using System;

namespace Popup
{
	public class SxCoinWindow : PauseWindow
	{
		public enum Mode
		{
			//Sｺｲﾝを購入する
			GET = 0,
			//Sｺｲﾝを消費する
			USE,

			NONE = -1,
		}

		private Mode mode_ = Mode.NONE;

		private State state_ = State.NONE;

		public bool Result
		{
			get;
			private set;
		}

		private enum State
		{
			// 処理準備
			START = 0,
			// 生成
			CREATE,
			// 初期待機
			WAIT,
			// 通常動作
			MAIN,
			// 送出
			SEND,
			// 受信
			RECV,
			// 終了
			END,
			// なにもしない
			NONE = -1
		}

		private PayShopData pay_data_;

		private ShopData shop_data_;

		private bool purchase_ = false;

		private Garrimex.Atlas icon_atlas_;

		public SxCoinWindow(Mode mode, object product_data)
			: base(Id.Atlas.SHOP, Id.Ae.SXCOIN_DIALOG)
		{
			state_ = State.CREATE;
			mode_ = mode;
			// Only the field matching the mode is filled and the other stays null; a product_data
			// of the wrong type makes the cast throw InvalidCastException.
			pay_data_ = mode == Mode.GET ? (PayShopData)product_data : null;
			shop_data_ = mode == Mode.USE ? (ShopData)product_data : null;
			bonus_env_ = new Garrimex.Text.Environment(Garrimex.Define.TEXT_SIZE, UnityEngine.TextAlignment.Center, 0, 0, true);
		}

		Garrimex.Text.Environment bonus_env_;

		public override void Update()
		{
			// Runs before the state switch on every Update; it attaches the USE-mode icon once its
			// atlas has loaded, and only while layer 28 has no texture.
			if(ae_ != null && ae_.Ready && ae_[28].Texture == null && icon_atlas_ != null && icon_atlas_.Ready)
			{
				ae_[28].Texture = icon_atlas_[0];
			}

			switch (state_)
			{
				case State.START:
					{
						state_ = State.CREATE;
					}
					break;

				case State.CREATE:
					{
						// アニメーションデータの読み込みが完了しているか？
						if (ae_ != null && ae_.Ready && !Garrimex.Touch.Push(0))
						{
							//購入無理の場合、ここに来る前にストアの関数で弾かれているので以下は大丈夫です
							ae_[29].String = OriginSysText.GetData(mode_ == Mode.GET ? "DIALOG_SHOP_SX_BUY_COIN" : "DIALOG_COM_USE_SX_COIN").Text;
							if (mode_ == Mode.GET)
							{
								ae_[28].Texture = atlas_[31];
							}
							else
							{
								var icon = OriginShop.GetData(shop_data_.Label).Icon;
								icon_atlas_ = Loader.Atlas.LoadAsync(icon);
								// Clearing the texture lets the check at the top of Update fill it
								// in once the icon atlas is ready.
								ae_[28].Texture = null;
							}

                            ae_[27].String = mode_ == Mode.GET ? pay_data_.Name : shop_data_.Name;

							// The bonus line appears only when the product has bonus coins
							// (Opt1BInt not zero), e.g. Opt1AInt 100 and Opt1BInt 20 give "100 +
							// 20" and the bonus label after the color prefix.
							if(mode_ == Mode.GET && OriginShop.GetData(pay_data_.Label).Opt1BInt != 0)
							{
								var shop = OriginShop.GetData(pay_data_.Label);
								ae_[26].Environment = bonus_env_;
								bonus_env_.FontSize = Config.BONUS_FONT_SIZE;
								ae_[26].String = Config.BONUS_TEXT_COLOR + shop.Opt1AInt + " + "+ shop.Opt1BInt +" "+ OriginSysText.GetData("DIALOG_SHOP_SXBONUS").Text;
							}
							else
							{
								ae_[26].String = string.Empty;
							}

                            ae_[25].Number = CommonData.SmileCoin;

							if(mode_ == Mode.GET)
							{
								// GET shows coins after purchase as base plus bonus, e.g. 50 + 100
								// + 20 = 170; USE subtracts the cost, e.g. 50 - 30 = 20.
								ae_[22].Number = CommonData.SmileCoin + OriginShop.GetData(pay_data_.Label).Opt1AInt + OriginShop.GetData(pay_data_.Label).Opt1BInt;
							}
							else
							{
								ae_[22].Number = CommonData.SmileCoin - shop_data_.Cost;
							}

							if (mode_ == Mode.GET)
							{
								ae_[23].String = OriginSysText.GetData("DIALOG_SHOP_BUY_SX_COIN").Text;
							}
							else
							{
								ae_[23].String = OriginSysText.GetData("DIALOG_SHOP_USE_SX_COIN").Text;
							}

							ae_[19].String = UserText.NO;
                            ae_[17].String = UserText.YES;

							state_ = State.WAIT;
						}
					}
					break;

				case State.WAIT:
					{
						ae_.Loop = false;
						ae_.Play();

						state_ = State.MAIN;
					}
					break;

				case State.MAIN:
					{
						// Layer 18 is No and layer 16 is Yes; Done follows on the next Update
						// through END.
						if (ae_[18].Tap)
						{
							Result = false;
							state_ = State.END;
						}
						else if (ae_[16].Tap)
						{
							//購入
							Result = true;
							state_ = State.END;
						}
					}
					break;

				case State.RECV:
					{
						//データ受け取ったらごり押しでMAINへ
						state_ = State.MAIN;
					}
					break;

				case State.END:
					{
						ae_.Stop();
						state_ = State.END;
						this.Done = true;
					}
					break;
			}

			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}
		}
	}
}
