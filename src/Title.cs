/*
 * Runs the title scene. Start loads the title atlas and animation, and the per-frame step machine
 * in UpdateMain fades in, then waits for taps on animation layers to start, create a user, open
 * the inquiry page or change language. Login is driven through the Login object. A positive
 * logout-time bonus is shown in a popup before the fade-out, after which the Main scene loads. A
 * confirmed language change is saved and then loads the Restart scene. The On* methods handle a
 * separate debug language panel and share the same step field.
 */
using UnityEngine;
using System;
using Garrimex;
using Popup;

public class Title : BaseScene
{
	/// <summary>
	/// Passed to CreateUser in Start.
	/// </summary>
	public InputText input_text_;

	private const int PACKAGE_VER_H = 140;
	private const int RESOURCE_VER_H = 100;

	/// <summary>
	/// Names of the Chinese language layers; each use is guarded by CheckLayerName because the
	/// animation may not contain them.
	/// </summary>
	private const string LANG_CS = "Text_Cs";
	private const string LANG_CT = "Text_Ct";
	private const string LANG_CS_ON = "Plate_Cs_on";
	private const string LANG_CT_ON = "Plate_Ct_on";
	private const string LANG_CS_OFF = "Plate_Cs_off";
	private const string LANG_CT_OFF = "Plate_Ct_off";

	private enum Step
	{
		NONE,
		INIT,
		FADE_IN,
		SELECT,
		LANG_CHANGE,
		LANG_CHANGE_POPUP,
		CREATE_USER,
		LOGIN,
		BONUS_POPUP,
		END,
		FADE_OUT,
		QUIT,
	}

	/* メンバ変数 */

	private AePlayer ae_;
	private Atlas atlas_;
	private Step step_;
    private CreateUser create_user_;
    private Login login_;
	private Inquiry inquiry_;
	private OkWindow ok_window_;
    private TwoWindow check_window_;

	private string lang_;
	/// <summary>
	/// Recomputed in the INIT step from the stored user id.
	/// </summary>
	private bool is_new_user_ = true;
	/// <summary>
	/// Set to Main only after login completes; QUIT loads whatever it holds.
	/// </summary>
	private string next_scene_ = string.Empty;
	private string user_id_ = string.Empty;

	[SerializeField]
	private GameObject debug_canvas;
	[SerializeField]
	private GameObject debug_langbutton;
	[SerializeField]
	private GameObject debug_panel;
	[SerializeField]
	private UnityEngine.UI.Text debug_lang;

	/*===========================================================*/
	// Unityイベント
	private void Start()
	{
		// UpdateMain's switch acts on nothing until this INIT step is set.
		step_ = Step.INIT;

		// アトラス＆アニメ読み込み
		atlas_ = Loader.Atlas.Load(Id.Atlas.TITLE);
		ae_ = Loader.AePlayer.Load(Id.Ae.TITLE, atlas_, false);
		ae_.Loop = false;

		// Read again in INIT, which decides between a new and a returning user.
		user_id_ = PlayerPrefs.GetString( "UserId" );
        create_user_ = new CreateUser( input_text_ );
        login_ = new Login();
		inquiry_ = new Inquiry();

		// The debug canvas is shown on every start.
		debug_canvas.SetActive(true);
	}

	private void OnDestroy()
	{
		// データなどの削除
		if(ae_ != null)
		{
			// The null checks cover a destroy that happens before Start has loaded these.
			ae_.Delete();
		}
		if(atlas_ != null)
		{
			atlas_.Delete();
		}
	}

	// メインの更新処理
	public override void UpdateMain()
	{
		// アニメ表示
		if(ae_ != null)
		{
			ae_.Disp();
		}

		switch(step_)
		{
			case Step.INIT:
				user_id_ = PlayerPrefs.GetString( "UserId" );
                // An empty stored id means no account exists yet, so a start tap creates one.
                if ( user_id_.Equals( string.Empty ) )
                {
                    is_new_user_ = true;
                }
                else
                {
                    is_new_user_ = false;
                }

				// Animation layers are addressed by index; these set the version, id and menu text
				// strings.
				ae_[50].String = OriginSysText.GetData("TITLE_VER").Text;
				ae_[52].String = "1.2";
				ae_[49].String = OriginSysText.GetData("TITLE_SMILE_ID").Text;
				ae_[51].String = PlayerPrefs.GetString("SmileId");
				
				ae_[56].String = OriginSysText.GetData("TITLE_TAKEOVER").Text;
				ae_[57].String = OriginSysText.GetData("TITLE_INQUIRY").Text;
				ae_[58].String = OriginSysText.GetData("TITLE_LANGUAGE_SETTING").Text;
				ae_[48].String = OriginSysText.GetData("TITLE_TAP_START").Text;
				ae_[44].String = OriginSysText.GetData("TITLE_COPY_RIGHT").Text;

				// 開始アニメ
				ae_.Loop = true;
				ae_.Play(4, 3);

				Fade.In(Config.FADE_SPEED);
                step_ = Step.FADE_IN;
				break;

			case Step.FADE_IN:
				// Once Fade.Check reports false, the fade is over and the menu accepts taps.
				if(!Fade.Check())
				{
					step_ = Step.SELECT;
				}
				break;

			case Step.SELECT:
				// Only one tap is handled per frame, checked in this order: start, layer 53,
				// inquiry, language.
				if(ae_[45].Tap)
				{
					SePlayer.Play(Id.Se.YOUTOBE_SE_01);
                    if( is_new_user_ )
                    {
                        // If CreateUserData returns false the step stays at SELECT and the tap is
                        // dropped.
                        if ( !create_user_.CreateUserData( false ) ) break;
                        step_ = Step.CREATE_USER;
                    }
                    else
                    {
                        login_.LoginStart( user_id_, is_new_user_ );
                        step_ = Step.LOGIN;                        
                    }
				}
				else if(ae_[53].Tap)
				{
					SePlayer.Play(Id.Se.YOUTOBE_SE_01);

                    if ( !create_user_.CreateUserData( true ) ) break;
                    step_ = Step.CREATE_USER;
				}
				else if(ae_[54].Tap)
				{
					SePlayer.Play(Id.Se.YOUTOBE_SE_01);
					inquiry_.OpenInquiryPage();
				}
				else if(ae_[55].Tap)
				{
					SePlayer.Play(Id.Se.YOUTOBE_SE_01);
					ae_.Loop = true;
					ae_.Play(2, 1);

					// 言語変更
					ae_[66].String = OriginSysText.GetData("TITLE_BACK").Text;
					ae_[64].String = OriginSysText.GetData("TITLE_LANGUAGE_JP").Text;
					// Only the plate of the current language is made visible; plain Chinese counts
					// as Simplified.
					ae_[62].Visible = CommonData.Language == SystemLanguage.Japanese;
					ae_[63].String = OriginSysText.GetData("TITLE_LANGUAGE_EN").Text;
					ae_[61].Visible = CommonData.Language == SystemLanguage.English;

					if(ae_.CheckLayerName(LANG_CS))
					{
						ae_[LANG_CS].String = OriginSysText.GetData("TITLE_LANGUAGE_CS").Text;
						ae_[LANG_CS_ON].Visible = CommonData.Language == SystemLanguage.ChineseSimplified ||
                                                                   CommonData.Language == SystemLanguage.Chinese;
					}

					if(ae_.CheckLayerName(LANG_CT))
					{
						ae_[LANG_CT].String = OriginSysText.GetData("TITLE_LANGUAGE_CT").Text;
						ae_[LANG_CT_ON].Visible = CommonData.Language == SystemLanguage.ChineseTraditional;
					}

					step_ = Step.LANG_CHANGE;

				}
				break;

			case Step.LANG_CHANGE:
				bool change = false;
				if(ae_[65].Tap)
				{
					SePlayer.Play(Id.Se.YOUTOBE_SE_01);
					ae_.Loop = true;
					// Returns the animation to the menu after the panel was opened with Play(2,
					// 1).
					ae_.Play(0, 3);

					step_ = Step.SELECT;
				}
				else if(CommonData.Language != SystemLanguage.Japanese && ae_[60].Tap)
				{
					// Each branch first excludes the current language, so tapping the active one
					// does nothing.
					change = true;
					lang_ = "Japanese";
				}
				else if(CommonData.Language != SystemLanguage.English && ae_[59].Tap)
				{
					change = true;
					lang_ = "English";
				}
				else if(CommonData.Language != SystemLanguage.ChineseSimplified && 
                        CommonData.Language != SystemLanguage.Chinese && 
                        ae_.CheckLayerName(LANG_CS) && ae_[LANG_CS_OFF].Tap)
				{
					change = true;
					lang_ = "ChineseSimplified";
				}
				else if(CommonData.Language != SystemLanguage.ChineseTraditional && ae_.CheckLayerName(LANG_CT) && ae_[LANG_CT_OFF].Tap)
				{
					change = true;
					lang_ = "ChineseTraditional";
				}

				if(change)
				{
					// NO and YES are passed in that order; a true Result is taken as confirmation.
					check_window_ = new TwoWindow(OriginSysText.GetData("DIALOG_LANGUAGE_SELECT").Text, UserText.NO, UserText.YES);
					SePlayer.Play(Id.Se.YOUTOBE_SE_01);

					step_ = Step.LANG_CHANGE_POPUP;
				}
				break;

			case Step.LANG_CHANGE_POPUP:
				if(check_window_.Done)
				{
					if(check_window_.Result)
					{
						CommonData.SetLanguage(lang_);
						
						// Step NONE stops further handling while the Restart scene loads.
						step_ = Step.NONE;

						SaveData.SaveOption();
						GameManager.LoadScene("Restart");
					}
					else
					{
						// Declining returns to the language panel; lang_ keeps the last pick until
						// it is overwritten.
						step_ = Step.LANG_CHANGE;
					}

					// The dialog is deleted after either answer.
					check_window_.Delete();
					check_window_ = null;
				}
				break;

			case Step.CREATE_USER:
                // CreateUser is updated every frame until it reports Done.
                if ( !create_user_.Done )
                {
                    create_user_.Update();
                    break;
                }
				else if(!create_user_.CreateComplete)
				{
					// Creation that finished without completing returns to the menu.
					step_ = Step.SELECT;
				}
				else
				{
                    user_id_ = create_user_.UserId;
					// Login receives the current is_new_user_, which is true only when no id was
					// stored, and when it is true Login fills the default party.
					InGame.StartOpening();
					login_.LoginStart( user_id_, is_new_user_);
					step_ = Step.LOGIN;
				}
					
				break;

			case Step.LOGIN:
				if(!login_.Done)
				{
					login_.Update();
					break;
				}
				else
				{
					next_scene_ = "Main";

					// A bonus of 120, for example, shows the dialog text, a newline, then 120.
					if(login_.LogoutTimeBonus > 0)
					{
						ok_window_ = new OkWindow(OriginSysText.GetData("DIALOG_LOGIN_BONUS").Text + "\n" + login_.LogoutTimeBonus);
						step_ = Step.BONUS_POPUP;
					}
					else
					{
						step_ = Step.END; 
					}
				}
				break;

			case Step.BONUS_POPUP:
				if(ok_window_.Done)
				{
					ok_window_ = null;
					step_ = Step.END;
				}
				break;

			// END starts the fade once; FADE_OUT then waits for it before QUIT loads next_scene_.
			case Step.END:
				Fade.Out(Config.FADE_SPEED);
				step_ = Step.FADE_OUT;
				break;

			case Step.FADE_OUT:

				// シーンの切り替え待ち
				if(!Fade.Check()) step_ = Step.QUIT;
				break;

			case Step.QUIT:
				GameManager.LoadScene(next_scene_);
				// Step NONE makes every later frame a no-op.
				step_ = Step.NONE;
				break;
		}
	}

	///////////////////////////////////////////////////////////////
	// 言語切り替え UIイベント
	public void OnLangChange()
	{
		// Acts only from SELECT; touch input stays disabled until cancel or a language change.
		if(step_ == Step.SELECT)
		{
			Touch.Enable = false;
			step_ = Step.LANG_CHANGE;
			debug_langbutton.SetActive(false);
			debug_panel.SetActive(true);
			debug_lang.text = "Lang=" + CommonData.Language;
		}
	}

	public void OnCancelLangChange()
	{
		debug_panel.SetActive(false);
		debug_langbutton.SetActive(true);
		Touch.Enable = true;
		step_ = Step.SELECT;
	}

	public void OnLangChangeButton(string lang)
	{
		bool change = false;

		// An unknown code leaves change false; SetLanguage's return value decides whether to save
		// and restart.
		if("ja" == lang)
		{
			change = CommonData.SetLanguage("Japanese");
		}
		else if("en" == lang)
		{
			change = CommonData.SetLanguage("English");
		}
		else if("cs" == lang)
		{
			change = CommonData.SetLanguage("ChineseSimplified");
		}
		else if("ct" == lang)
		{
			change = CommonData.SetLanguage("ChineseTraditional");
		}

		if(change)
		{
			step_ = Step.NONE;
			debug_panel.SetActive(false);
			debug_langbutton.SetActive(true);
			SaveData.SaveOption();
			GameManager.LoadScene("Restart");
		}
	}
}
