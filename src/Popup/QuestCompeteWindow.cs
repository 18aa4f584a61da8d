/*
 * Shows a quest-completed popup for one QuestData. It waits for the animation data and a non-null
 * quest, then fills name and text. Point-gain rows are filled only for one quest type. The
 * animation is played once and the window sets Done when layer 20 is tapped.
 */
using System;

namespace Popup
{
	public class QuestCompeteWindow : PauseWindow
	{
		private State state_ = State.NONE;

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

		private QuestData data_;

		public QuestCompeteWindow(QuestData data)
			: base(Id.Atlas.QUEST, Id.Ae.QUEST_DIALOG)
		{
			data_ = data;
			state_ = State.START;
		}

		public override void Update()
		{
			switch (state_)
			{
				case State.START:
					{
						// アニメーションデータの読み込みが完了しているか？
						if (ae_.Ready && data_ != null)
						{
							state_ = State.CREATE;
						}
					}
					break;

				case State.CREATE:
					{
						ae_[24].String = OriginSysText.GetData("DIALOG_QUEST_COMP").Text;
						ae_[23].String = data_.Name;
						// クエストのタイプ
						ID.QUEST_TYPE type = data_.Origin.Type;
						// Only QTYP_0100 shows the popularity rows (layers 16 to 19); every other
						// type hides them and clears their strings.
						switch (type)
						{
							// ポイント獲得
							case ID.QUEST_TYPE.QTYP_0100:
								{
									ae_[19].Visible = true;
									ae_[17].Visible = true;

									ae_[18].String = GameCalc.NumLimitCheckConversion(5, CommonData.Popular);

									// The new total is the current popularity plus the quest
									// effect, e.g. Popular 1200 and effect 50 give the total 1250
									// followed by "(+50)". Both numbers pass through
									// NumLimitCheckConversion with 5.
									long p = CommonData.Popular + data_.Effect.Value;
									ae_[16].String = GameCalc.NumLimitCheckConversion(5, p) + "(+" + data_.Effect.Value.ToString() + ")";
								}
								break;

							default:
								{
									ae_[19].Visible = false;
									ae_[17].Visible = false;
									ae_[18].String = string.Empty;
									ae_[16].String = string.Empty;
								}
								break;

						}



						ae_[22].String = data_.Text;
						ae_[21].String = OriginSysText.GetData("DIALOG_QUEST_CHECK").Text;

						state_ = State.WAIT;
					}
					break;

				case State.WAIT:
					{
						// WAIT starts playback at once, with no wait for an end frame, and moves
						// to MAIN on the same Update.
						ae_.Loop = false;
						ae_.Play();

						state_ = State.MAIN;

					}
					break;

				case State.MAIN:
					{
						if (ae_[20].Tap)
						{
							ae_.Stop();
							state_ = State.END;
							this.Done = true;
						}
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
