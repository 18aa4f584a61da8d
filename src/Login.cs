/*
 * Runs the login sequence as a state machine that the caller drives by calling Update once per
 * frame after LoginStart. It first checks the account status: a ban dialog ends in the Restart
 * scene, while a warning or a normal result moves on to the login request. The login result is
 * then copied into the shared static data stores over three states. After that come the mail and
 * enemy list requests, upload of any unsent local data, and in-app purchase setup. Each web
 * request is created on one frame and polled on later frames until its Done flag is set.
 */
using UnityEngine;
using Garrimex;
using Popup;
using Firebase.Analytics;

public class Login
{
	private enum State
	{
		START,					// 開始
		DIALOG_WARNING,			// RMT警告
		DIALOG_BAN,				// RMTBAN
		LOGIN,					// ログイン
		UPDATE_COMMONDATA,		// 共通情報の更新
		UPDATE_HERODATA,		// ヒーロー情報の更新
		UPDATE_OTHERDATA,		// その他の情報の更新
		GET_MAIL_LIST,			// メールリスト取得
		GET_ENEMY_LIST,			// エネミーリスト取得
		UNSENT,					// 未送信データ処理
		INIT_IAP,
		END,					// 終了
		/// <summary>
		/// NONE is idle: Update does nothing until LoginStart sets START.
		/// </summary>
		NONE,
	}

    /* メンバ変数 */
    private State state_ = State.NONE;
	private string user_id_;
	private bool is_new_user_;
	private OneWindow win_;
    private Web.ApiCheckHack api_check_hack_;
    private Web.ApiLogin api_login_;
    /// <summary>
    /// Kept from the LOGIN state through UPDATE_OTHERDATA, which read it on successive frames.
    /// </summary>
    private Web.ApiLogin.ResultData login_result_;
    private Web.ApiUnsendDataPreLogin api_unsend_;
    private Web.ApiGetEnemyList	 api_get_enemy_list_;
	private Web.ApiGetMailList api_get_mail_list_;

	/* プロパティ */
	public bool Done { get; private set; }
	/// <summary>
	/// Parsed from the login result; Title shows a popup when it is above zero.
	/// </summary>
	public long LogoutTimeBonus { get; private set; }

	/*===========================================================*/
	// メンバ関数

	// コンストラクタ
	public Login()
	{
		Done = false;
		LogoutTimeBonus = 0;
		win_ = null;
	}

    // ログイン開始
    public bool LoginStart( string user_id, bool is_new_user )
    {
		// Always returns true; Done is not cleared here.
		user_id_ = user_id;
		is_new_user_ = is_new_user;
		state_ = State.START;

        return true;
    }

    // 更新
    public void Update()
    {
        switch ( state_ )
        {
			case State.START:
                // The first frame creates the request and later frames poll it, so this state
                // takes at least two Update calls.
                if ( api_check_hack_ == null )
                {
                    api_check_hack_ = new Web.ApiCheckHack( user_id_ );
                }
                else if ( api_check_hack_.Done )
                {
                    // Any check code other than warning or ban goes straight to login.
                    if ( api_check_hack_.Result.check == (int)Web.ResultCode.USER_WARNNING )
                    {
                        win_ = new OkWindow( UserText.WEB_USER_WARNNING_TEXT );
                        state_ = State.DIALOG_WARNING;
                    }
                    else if ( api_check_hack_.Result.check == (int)Web.ResultCode.USER_BAN )
                    {
                        win_ = new OkWindow( UserText.WEB_USER_BAN_TEXT );
                        state_ = State.DIALOG_BAN;
                    }
                    else
                    {
                        state_ = State.LOGIN;
                    }

                    // Cleared so that a later START creates a fresh request.
                    api_check_hack_ = null;
                }
                break;

            case State.DIALOG_WARNING:
                if ( win_.Done )
                {
                    state_ = State.LOGIN;
					win_ = null;
                }
                break;

            case State.DIALOG_BAN:
                if ( win_.Done )
                {
                    // A ban ends the sequence without setting Done; loading the Restart scene
                    // takes over.
                    state_ = State.NONE;
					win_ = null;
					GameManager.LoadScene("Restart");
                }
                break;

            case State.LOGIN:
                if ( api_login_ == null )
                {
					api_login_ = new Web.ApiLogin( user_id_, is_new_user_ );
                }
                else if ( api_login_.Done )
                {
                    login_result_ = api_login_.Result;
                    api_login_ = null;

                    state_ = State.UPDATE_COMMONDATA;
                }
                break;

            case State.UPDATE_COMMONDATA:
                // 共通情報の更新
                CommonData.Name               = login_result_.name;
                CommonData.Lv                 = login_result_.lv;
                // money, popular and logout_time_bonus arrive as strings and go through
                // long.Parse, which throws on text that is not a number.
                CommonData.Money              = long.Parse( login_result_.money );
                CommonData.Popular            = long.Parse( login_result_.popular );
                CommonData.SkillCrest         = login_result_.skill_crest;
                CommonData.MaxSkillCrest      = login_result_.skill_crest_max;
                CommonData.Floor              = login_result_.floor;
                CommonData.HeroMax            = login_result_.hero_max;
                CommonData.ItemMax            = login_result_.item_max;
                CommonData.WeaponMax          = login_result_.weapon_max;
                CommonData.UpdateSmileCoin( login_result_.sx_coin );
                LogoutTimeBonus               = long.Parse( login_result_.logout_time_bonus );

                // Each data-copy state finishes in one frame and advances, so the three update
                // states take three Update calls.
                state_ = State.UPDATE_HERODATA;
                break;

            case State.UPDATE_HERODATA:
                // ヒーロー情報の更新
                foreach ( Web.StructHeroData data in login_result_.unit )
                {
                    // Null entries in the unit list are skipped.
                    if ( data == null ) continue;
                    HeroData.AddData( data );
                }
                // Sorted before the new-user party setup below, which takes heroes from the front
                // of this order.
                HeroData.Sort();

				// 新規登録
				if(is_new_user_)
				{
					var list = HeroData.GetList();
					// Fills PLAYER_MAX party slots from the first heroes and sets the rest to 0;
					// with 2 heroes and a PLAYER_MAX of 4, the slots become the two hero ids
					// followed by 0, 0.
					for(int i=0; i<Config.PLAYER_MAX; ++i)
					{
						if(i < list.Count)
							SaveData.PartyId[i] = list[i].Id; 
						else
							SaveData.PartyId[i] = 0; 
					}
					SaveData.Save();
				}

                state_ = State.UPDATE_OTHERDATA;
                break;

            case State.UPDATE_OTHERDATA:
                // 武器情報の更新
                foreach( Web.StructWeaponData data in login_result_.weapon )
                {
                    WeaponData.AddWeapon( data );

                    // 装備している場合は紐づけを行う
                    if( data.equip_hero_id > 0 )
                    {
                        // Only a positive equip_hero_id links the weapon to a hero; any other
                        // value leaves it unlinked.
                        EquipData.UpdateEquip( data.equip_hero_id, data.server_id );
                    }
                }

				// アイテム情報の更新
				foreach(Web.StructItemData data in login_result_.item)
				{
					ItemData.UpdateData(data);
				}

                // クエスト情報の更新
                QuestData.AddData( login_result_.quest );

                // ショップ情報の更新
                ShopData.AddData(login_result_.shop.list);

                // 課金ショップの更新
                PayShopData.AddData( login_result_.pay_shop.list );
                ShopEffect.System.SetActive( login_result_.shop_effect );

                // 召喚所情報の更新
                SummonListData.AddData( login_result_.summon );

                // Applies the bgm, se and language options stored on the server to the local save.
                SaveData.SaveOption( login_result_.bgm, login_result_.se, login_result_.lang, true );

                state_ = State.GET_MAIL_LIST;
                break;

			case State.GET_MAIL_LIST:
				if(api_get_mail_list_ == null)
				{
					api_get_mail_list_ = new Web.ApiGetMailList();
				}
				else if(api_get_mail_list_.Done)
				{
					// メール情報の更
					MailData.AddData(api_get_mail_list_.Result.mail_list);

					api_get_mail_list_ = null;
					state_ = State.GET_ENEMY_LIST;
                }
                break;

            case State.GET_ENEMY_LIST:
                if ( api_get_enemy_list_ == null )
                {
					// Uses the Floor written in UPDATE_COMMONDATA, so this request must come after
					// that state.
					api_get_enemy_list_ = new Web.ApiGetEnemyList(CommonData.Floor);
                }
                else if ( api_get_enemy_list_.Done )
                {
					FloorData.AddDataList(api_get_enemy_list_.Result.floor_enemys);

                    api_get_enemy_list_ = null;

					// A new user deletes any leftover unsent-data file before the existence check
					// below.
					if(is_new_user_)
					{
						UnsentData.DeleteJsonFile();
                    }

                    if( UnsentData.ExistJsonFile )
                    {
                        state_ = State.UNSENT;
                    }
                    else
                    {
                        // Purchase setup is started once, here or after the upload, and is then
                        // polled in INIT_IAP.
                        IAP.InAppPurchase.Init();
                        state_ = State.INIT_IAP;
                    }
                }
                break;

            case State.UNSENT:
                if( api_unsend_ == null )
                {
                    api_unsend_ = new Web.ApiUnsendDataPreLogin( user_id_, UnsentData.JsonFile );
                }
                else if( api_unsend_.Done )
                {
                    // The local file is deleted once the request is Done; its result is not
                    // inspected.
                    UnsentData.DeleteJsonFile();

                    IAP.InAppPurchase.Init();

                    state_ = State.INIT_IAP;
                }
                break;

            case State.INIT_IAP:
                // Polled every frame; the sequence stays in this state until IsReady is true.
                IAP.InAppPurchase.Update();
                if( IAP.InAppPurchase.IsReady ) state_ = State.END;
                break;

			case State.END:
				// FBase.Login is called just before Done is set, and the machine then returns to
				// idle.
				FBase.Login();
				Done = true;
				state_ = State.NONE;
				break;

			case State.NONE:
				break;
        }
    }
}
