/*
 * Asks whether to return to the first floor, showing kills, play time, escapes, skill uses and the
 * return bonus. After setup it loops the animation and waits for a Yes or No tap, which sets
 * Result. The frame after the choice, END stops the animation and sets Done, so callers read
 * Result once Done is true.
 */
using System;

namespace Popup
{
	public class Return1FWindow : OutGameWindow
	{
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
			// 終了
			END,
			// なにもしない
			NONE = -1
		}

		private const int TIME = 60;
		private const float PERCENT = 100.0f;

		public Return1FWindow()
			: base(Id.Atlas.FLOORBACK, Id.Ae.DIALOG)
		{
			state_ = State.CREATE;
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
							ae_[38].String = OriginSysText.GetData("MENU_1F_RETURN").Text;
							ae_[37].String = OriginSysText.GetData("DIALOG_RESTART_BONUS").Text;
							ae_[36].String = OriginSysText.GetData("DIALOG_MUSOU").Text;
							ae_[33].String = OriginSysText.GetData("DIALOG_TIMER").Text;
							ae_[30].String = OriginSysText.GetData("DIALOG_ESCAPE").Text;
							ae_[27].String = OriginSysText.GetData("DIALOG_SKILL_COUNT").Text;
							ae_[20].String = OriginSysText.GetData("DIALOG_ASK_RETURN").Text;


							ae_[35].String = CommonData.Kill + OriginSysText.GetData("OG_COM_DOWN_COUNT").Text;

							// PlaySec is truncated to whole seconds before splitting, e.g. 3725.4
							// gives 62 and 5, shown as "62:05". Minutes are not capped at 59.
							int min = (int)SaveData.PlaySec / TIME;
							int sec = (int)SaveData.PlaySec % TIME;
							ae_[32].String = min.ToString("00") + ":" + sec.ToString("00");

							ae_[29].String = CommonData.Escape + OriginSysText.GetData("OG_COM_DOWN_COUNT").Text;
							ae_[26].String = CommonData.UseSkill + OriginSysText.GetData("OG_COM_COUNT").Text;


							// Each bonus rate loses 0.999 and is truncated after scaling to
							// percent, e.g. ContinueBonusRate 1.2 gives about 20.1, so 20; a rate
							// of 1.0 gives 0. The two results are summed.
							int rate = (int)((CommonData.ContinueBonusRate - 0.999f) * PERCENT);
							rate += (int)((CommonData.PopularBonusRate - 0.999f) * PERCENT);
							// The bonus label is written only when the sum is positive; otherwise
							// layer 24 keeps whatever it already holds.
							if (rate > 0)
							{
								ae_[24].String = "ボーナス  +" + rate.ToString() + "%";
							}


							ae_[22].String = "+" + GameCalc.GetReturn1fBonus().ToString();
							ae_[19].String = UserText.NO;
							ae_[17].String = UserText.YES;

							// Result starts as false, so No is the answer until Yes is tapped.
							Result = false;

							state_ = State.WAIT;
						}
					}
					break;

				case State.WAIT:
					{
						ae_.Loop = true;
						ae_.Play();

						state_ = State.MAIN;

					}
					break;

				case State.MAIN:
					{
						// Layer 18 is No and layer 16 is Yes; when both are tapped, No wins
						// because it is checked first.
						if (ae_[18].Tap)
						{
							Result = false;
							//No.
							state_ = State.END;
						}
						else if(ae_[16].Tap)
						{
							Result = true;
							//Yes.
							state_ = State.END;
						}
					}
					break;

				case State.END:
					// 再生をストップ
					ae_.Stop();
					// Done is set one Update after the choice, in END.
					this.Done = true;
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
