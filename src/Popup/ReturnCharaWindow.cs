/*
 * Confirms returning one hero, showing the hero's name and the popularity total before and after
 * adding the hero's Popular value. After the one-shot intro animation ends, it creates the hero's
 * Spine icon, waits for it to load and places it beside layer 28. A Yes or No tap sets Result,
 * destroys the icon and sets Done. Main.Pause is forced on every Update until END clears it.
 */
using System;

namespace Popup
{
	public class ReturnCharaWindow : PauseWindow
	{
		private State state_ = State.NONE;

		public bool Result
		{
			get;
			private set;
		}

		private HeroData unit_;

		private SpineController icon_;

		private enum State
		{
			// 処理準備
			START = 0,
			// 生成
			CREATE,
			// 初期待機
			WAIT,
			// アイコン読み込み
			LOAD_ICON,
			// 通常動作
			MAIN,
			// 終了
			END,
			// なにもしない
			NONE = -1
		}

		public ReturnCharaWindow(HeroData data)
			: base(Id.Atlas.UNIT, Id.Ae.UNSUMMON_DIALOG)
		{
			unit_ = data;
			// Layer 26 is wrapped in AeLayerNumberAbbr before it receives the formatted popularity
			// string.
			ae_[26] = new AeLayerNumberAbbr(ae_[26]);
			state_ = State.CREATE;
		}

		public override void Update()
		{
			// Set on every Update, so pausing holds while the window is updated; only the END case
			// clears it.
			Main.Pause = true;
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
						if (ae_.Ready && !Garrimex.Touch.Push(0))
						{
							ae_[29].String = OriginSysText.GetData("DIALOG_HERO_RETURN").Text;
							ae_[24].String = OriginSysText.GetData("DIALOG_RETURN_CAUTION").Text;
							ae_[23].String = OriginSysText.GetData("DIALOG_RETURN_TEXT").Text;

							ae_[27].String = unit_.Name;
							ae_[26].String = GameCalc.NumLimitCheckConversion(5, CommonData.Popular);

							// The new total is the current popularity plus the hero's Popular
							// value, e.g. 1200 and 80 give 1280 followed by "(+80)".
							long p = CommonData.Popular + unit_.Popular;
							ae_[22].String = GameCalc.NumLimitCheckConversion(5, p) + "(+" + unit_.Popular.ToString() + ")";

							ae_[17].String = UserText.YES;
							ae_[19].String = UserText.NO;

							Result = false;

							ae_.Loop = false;
							ae_.Play();


							state_ = State.WAIT;
						}
					}
					break;

				case State.WAIT:
					{
						if (ae_.EndFrame)
						{
							// アイコンを作成します
							icon_ = SpineController.Create(unit_, Garrimex.Layer.DIALOG, unit_, ID.MOTION.IDLE);

							state_ = State.LOAD_ICON;
						}
					}
					break;

				case State.LOAD_ICON:
					{
						// Buttons are not checked until the icon is ready, because MAIN is reached
						// only from here.
						if (icon_.Ready)
						{
							icon_.Visible = true;
							// The icon is placed 70 right of and 20 off layer 28's position, at
							// scale 0.75.
							UnityEngine.Vector3 adjust_val = new UnityEngine.Vector3(ae_[28].X + 70, ae_[28].Y + 20);
							icon_.SetInit(adjust_val, 0.75f);
							state_ = State.MAIN;
						}
					}
					break;

				case State.MAIN:
					{
						if (ae_[18].Tap)
						{
							Result = false;

							// Both answers destroy the icon and null it before Done is set, so the
							// Spine object does not outlive the window.
							icon_.Destroy();
							icon_ = null;
							ae_.Stop();
							state_ = State.END;
							this.Done = true;
						}
						else if (ae_[16].Tap)
						{
							Result = true;

							icon_.Destroy();
							icon_ = null;
							ae_.Stop();
							state_ = State.END;
							this.Done = true;
						}
					}
					break;

				case State.END:
					{
						Main.Pause = false;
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
