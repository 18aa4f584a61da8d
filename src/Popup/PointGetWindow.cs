/*
 * Shows a popup announcing points gained. Once the animation data is ready and touch 0 is not
 * pushed, it fills the texts with the current popularity and the total after adding get_, and
 * plays the animation once. It waits for the last frame, then sets Done when layer 10 is tapped.
 * Every Update draws the layers on the front layer and then restores the main layer.
 */
using System;

namespace Popup
{
	public class PointGetWindow : PauseWindow
	{
		private State state_ = State.NONE;

		private long get_ = 0;

		private enum State
		{
			// 処理準備
			START = 0,
			// 生成
			CREATE,
			// 初期待機
			WAIT,
			// データを受け取る
			RECV,
			// 通常動作
			MAIN,
			// 終了
			END,
			// なにもしない
			NONE = -1
		}

		public PointGetWindow(long get)
			: base(Id.Atlas.DIALOG, Id.Ae.POINT)
		{
			// Setup starts directly in CREATE.
			state_ = State.CREATE;
			get_ = get;
		}

		public override void Update()
		{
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
							ae_[11].String = OriginSysText.GetData("DIALOG_QUEST_CHECK").Text;
							ae_[17].String = OriginSysText.GetData("DIALOG_ADV_POINT_GET").Text;

							ae_[16].String = get_ + OriginSysText.GetData("DIALOG_ADV_POINT").Text;

							ae_[14].Number = CommonData.Popular;
							// Layer 14 gets the popularity before the gain and layer 13 the
							// popularity after it, e.g. Popular 1200 and get_ 300 show 1200 and
							// 1500.
							ae_[13].Number = CommonData.Popular + get_;

							ae_.Loop = false;
							ae_.Play();

							state_ = State.WAIT;
						}
					}
					break;

				case State.WAIT:
					{
						// MAIN, and with it the tap check, is only entered after the non-looping
						// animation reaches its end frame.
						if (ae_.EndFrame)
						{
							state_ = State.MAIN;
						}
					}
					break;

				case State.MAIN:
					{
						if (ae_[10].Tap)
						{
							ae_.Stop();
							state_ = State.END;
							this.Done = true;
						}
					}
					break;

				case State.RECV:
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
