/*
 * Shows one tutorial page, chosen by Type, and pauses the game while it is open. START picks the
 * illustration for the current language and loads it asynchronously. LOAD waits for loading, the
 * animation data and touch release, then fills title, body and picture and loops the animation. A
 * tap on layer 19 leads to END, which records the tutorial as seen, saves it and sets Done.
 */
using System;

namespace Popup
{
	public class TutorialWindow : OutGameWindow
	{
		/// <summary>
		/// Values up to SHOP are row indexes into text_list and ILLUST_TBL, so the order must match
		/// both tables; MAX has no row.
		/// </summary>
		public enum Type
		{
			// 基礎
			FOOTER = 0,
			// クエスト
			QUEST,
			// 英雄パーティ
			HERO,
			// アイテム
			ITEM,
			// ショップ
			SHOP,
			// 最大数
			MAX
		}

		private enum State
		{
			// 初期化
			START = 0,
			// 読み込み
			LOAD,
			// メイン
			MAIN,
			// 終了
			END
		}

		private State state_;
		private Type type_;

		/// <summary>
		/// Used as the column index into ILLUST_TBL, so the order must match that table's columns.
		/// </summary>
		private enum LANG
		{
			JA = 0,
			EN,
			CS,
			CT
		}

		private Garrimex.Atlas illust_atlas_;
		/// <summary>
		/// Column 0 is the title text key and column 1 the body text key.
		/// </summary>
		private readonly string[,] text_list =
		{
			{"TUT_TITLE_BEGIN", "TUT_BEGIN"},
			{"TUT_TITLE_QUEST", "TUT_QUEST"},
			{"TUT_TITLE_HERO", "TUT_HERO"},
			{"TUT_TITLE_ITEM", "TUT_ITEM"},
			{"TUT_TITLE_SHOP", "TUT_SHOP"},
		};

		// 説明画像テーブル
		private readonly Id.Atlas[,] ILLUST_TBL =
		{
			{Id.Atlas.TUTORIAL_DESCRIPTION1_JA,Id.Atlas.TUTORIAL_DESCRIPTION1_EN,Id.Atlas.TUTORIAL_DESCRIPTION1_CS,Id.Atlas.TUTORIAL_DESCRIPTION1_CT},
			{Id.Atlas.TUTORIAL_DESCRIPTION2_JA,Id.Atlas.TUTORIAL_DESCRIPTION2_EN,Id.Atlas.TUTORIAL_DESCRIPTION2_CS,Id.Atlas.TUTORIAL_DESCRIPTION2_CT},
			{Id.Atlas.TUTORIAL_DESCRIPTION3_JA,Id.Atlas.TUTORIAL_DESCRIPTION3_EN,Id.Atlas.TUTORIAL_DESCRIPTION3_CS,Id.Atlas.TUTORIAL_DESCRIPTION3_CT},
			{Id.Atlas.TUTORIAL_DESCRIPTION4_JA,Id.Atlas.TUTORIAL_DESCRIPTION4_EN,Id.Atlas.TUTORIAL_DESCRIPTION4_CS,Id.Atlas.TUTORIAL_DESCRIPTION4_CT},
			{Id.Atlas.TUTORIAL_DESCRIPTION5_JA,Id.Atlas.TUTORIAL_DESCRIPTION5_EN,Id.Atlas.TUTORIAL_DESCRIPTION5_CS,Id.Atlas.TUTORIAL_DESCRIPTION5_CT},
		};

		public TutorialWindow(Type type)
			: base(Id.Atlas.TUTORIAL, Id.Ae.TUTORIAL)
		{
			this.type_ = type;
			this.state_ = State.START;
		}

		public override void Update()
		{
			// チュートリアル表示中は、全体をポーズにします
			Main.Pause = state_ != State.END;

			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}

			switch (state_)
			{
				case State.START:
					{
						// Any language not listed falls back to EN; Chinese and ChineseSimplified
						// both map to CS.
						LANG lang = LANG.EN;
						if(CommonData.Language == UnityEngine.SystemLanguage.Japanese)
						{
							lang = LANG.JA;
						}
						else if(CommonData.Language == UnityEngine.SystemLanguage.Chinese)
						{
							lang = LANG.CS;
						}
						else if(CommonData.Language == UnityEngine.SystemLanguage.ChineseSimplified)
						{
							lang = LANG.CS;
						}
						else if (CommonData.Language == UnityEngine.SystemLanguage.ChineseTraditional)
						{
							lang = LANG.CT;
						}

						// e.g. Type HERO (2) with Japanese (0) loads TUTORIAL_DESCRIPTION3_JA.
						illust_atlas_ = Loader.Atlas.LoadAsync(ILLUST_TBL[(int)type_, (int)lang]);

						state_ = State.LOAD;
					}
					break;

				case State.LOAD:
					{
						// アニメーションデータの読み込みが完了しているか？
						if (!Loader.System.Loading && ae_.Ready && !Garrimex.Touch.Push(0))
						{
							ae_[15].String = OriginSysText.GetData(text_list[(int)type_, 0]).Text;
							ae_[16].String = OriginSysText.GetData(text_list[(int)type_, 1]).Text;
							ae_[20].String = UserText.YES;

							ae_[18].Texture = illust_atlas_[0];

							ae_.Loop = true;
							ae_.Play();

							state_ = State.MAIN;
						}
					}
					break;

				case State.MAIN:
					{
						if (ae_[19].Tap)
						{
							state_ = State.END;
						}
					}
					break;

				case State.END:
					{
						if (ae_ != null)
						{
							ae_.Stop();
						}

						// The tutorial is recorded and saved before Done is set.
						FBase.Tutorial(type_);
						SaveData.SaveTutorial(type_);
						this.Done = true;
					}
					break;
			}
		}
	}
}
