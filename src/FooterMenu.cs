/*
 * Owns the out-game footer. It creates the five pages, keeps one current page that it updates and
 * draws, and switches pages on footer taps, saving the choice in SaveData.OutGameTab so it can be
 * restored on the next start. Update moves through LOAD, which constructs the pages, then INIT,
 * which waits for the loader and starts the saved page, then MAIN and OPTION. It also drives the
 * ticker text on layer 1, alternating server tickers with local information lines, and refreshes
 * the currency bar and the unread-mail badge. The currency bar is drawn by a separate task that
 * draws only after Disp has run in that frame.
 */
using UnityEngine;
using System.Collections.Generic;
using OutFrame;

public class FooterMenu
{
	public FooterMenu()
	{
		// Init sets the edge and font size on env_ and then assigns it to each footer label layer.
		env_ = new Garrimex.Text.Environment(Garrimex.Define.TEXT_SIZE, TextAlignment.Center);
		step_ = Step.LOAD;
	
		Instance_ = this;
	}

	public BasePage NowPage	{
		get { return page_; }
	}

	public void ChangeLanguage()
	{
		// layers and str are paired by index: layer 16 gets MENU_MAIL, and so on down to layer 11,
		// which gets MENU_OPTION.
		for( int i=0; i<layers.Length; i++ )
		{
			foot_ae_[layers[i]].String = OriginSysText.GetData( str[i] ).Text;
		}

		// Random.Range with int arguments excludes the upper bound, so any index from 0 to Count
		// minus 1 can be picked.
		int index = UnityEngine.Random.Range( 0, OriginInformation.Count );
		foot_ae_[1].String = OriginInformation.GetData( index ).Text;
	
		brave_page_.ChangeLanguage();
		baggage_page_.ChangeLanguage();
		shop_page_.ChangeLanguage();
		mail_page_.ChangeLanguage();
	}
//*************************************************
// 初期化
//*************************************************
	public void Init()
	{
		common_atlas_ = Loader.Atlas.Load( Id.Atlas.COMMON );
		// foot_ae_ and common_ae_ are created here, so ChangeLanguage, InfoInit and the MAIN step
		// all need Init to have run first.
		foot_ae_ = Loader.AePlayer.Load( Id.Ae.FOOTER_MENU, common_atlas_, false );
		foot_ae_.Loop = false;

		env_.SetEdge( 5.0f, Garrimex.ColorEx.White );
		env_.FontSize = 36;
		for( int i=0; i<layers.Length; i++ )
		{
			foot_ae_[layers[i]].Environment = env_;
			foot_ae_[layers[i]].String = OriginSysText.GetData( str[i] ).Text;
		}

		foot_ae_.Play();

		common_ae_ = Loader.AePlayer.Load( Id.Ae.COMMON_BAR, common_atlas_, false );
		BottomCommonSet();

		common_ae_.Loop = false;
		common_ae_.Play();

		// DispCommonBar runs as a Garrimex task at USER_OVER_SPINE_UPDATE priority.
		task_ = new Garrimex.Task( DispCommonBar, Garrimex.Priority.USER_OVER_SPINE_UPDATE );
		disp_common_bar_flg_ = false;
	}

	public void BottomCommonSet()
	{
		// Each currency is capped at a display maximum from OriginInitial. For example, Money
		// 1500000 with MoneyDispMax 999999 shows 999999, and smaller values show unchanged.
		common_ae_[10].Number = CommonData.Money > OriginInitial.GetLong( "MoneyDispMax" ) ? OriginInitial.GetLong( "MoneyDispMax" ) : CommonData.Money;
		common_ae_[8].Number = CommonData.SmileCoin > OriginInitial.GetLong( "SmileCoinDispMax" ) ? OriginInitial.GetLong( "SmileCoinDispMax" ) : CommonData.SmileCoin;
		common_ae_[6].Number = CommonData.Popular > OriginInitial.GetLong( "PopularDispMax" ) ? OriginInitial.GetLong( "PopularDispMax" ) : CommonData.Popular;
	}

	public void InfoInit()
	{
		ticker_disp_count_ = TICKER_REMAIN;
		draw_str_no_ = 0;
		
	    info_normal_ = new List<InfoData>();
	    info_mail_ = new List<InfoData>();

		// Entries whose Use is 0 go to the normal list, and all others go to the mail list.
		foreach( var info in OriginInformation.List )
		{
			InfoData data = new InfoData();
			data.Time = info.Time;
			data.Text = info.Text;

			if( info.Use == 0 )
			{
				info_normal_.Add( data );
			}
			else
			{
				info_mail_.Add( data );
			}
		}

		// The ticker starts blank, and a server ticker is requested straight away.
		foot_ae_[1].String = string.Empty;
		api_get_ticker_ = new Web.ApiGetTicker();

		// With time_ at 0, the first InfoUpdate takes it below zero and handles the pending
		// request.
		time_ = 0.0f;
	}
	
	private const int TICKER_PERCENT = 10;
	private const int TICKER_REMAIN = 10;
	public void InfoUpdate()
	{
		// time_ counts down in seconds, and nothing changes until it goes below zero. A new
		// request starts only when none is pending, either by chance or because ticker_disp_count_
		// has reached 0.
		time_ -= Time.deltaTime;

		if( 0.0f > time_ )
		{
			if( api_get_ticker_ == null )
			{
				// 残り回数によって、通信が入る確率が 100% になる
				if( ticker_disp_count_ <= 0 )
				{
					api_get_ticker_ = new Web.ApiGetTicker();
					ticker_disp_count_ = TICKER_REMAIN;
				}
				// 10%の確率でtickerを流す
				else if( Garrimex.Rand.Get( 100 ) < TICKER_PERCENT )
				{
					api_get_ticker_ = new Web.ApiGetTicker();
					ticker_disp_count_ = TICKER_REMAIN;
				}
			}
			
			// While a request is pending, InfoUpdate returns every frame until it is Done. On
			// success the server's text and time are used; on failure a normal line is shown
			// instead.
			if( api_get_ticker_ != null )
			{
				if( !api_get_ticker_.Done )	{ return; }
				
				if( !api_get_ticker_.Result.success )
				{
					api_get_ticker_ = null;
					NormalInfo();
					return;
				}
				
				time_ = api_get_ticker_.Result.time;
				foot_ae_[1].String = api_get_ticker_.Result.text;
				
				api_get_ticker_ = null;
				return;
			}
		
			// With no request, the line comes from the mail list when the saved tab is MAIL and
			// from the normal list otherwise, prefixed with a colour code. Each local line lowers
			// ticker_disp_count_, so after ten local lines it reaches 0 and the next expiry forces
			// a request.
			int tab = SaveData.OutGameTab;
			switch( tab )
			{
				case (int)FooterPage.MAIL:
					{
						if(info_mail_ == null || info_mail_.Count <= 0)
							
						{
							// An empty mail list returns without resetting time_, so this check
							// runs again on the next frame.
							return;
						}

						draw_str_no_ = UnityEngine.Random.Range( 0, info_mail_.Count );
						
						time_ = info_mail_[draw_str_no_].Time;
						
						foot_ae_[1].String = "#FF0000" + info_mail_[draw_str_no_].Text;
					
						ticker_disp_count_--;
					}
					break;
					
				default:
					{
						NormalInfo();
					}
					break;
			}
		}
	}
	
	public void MailIconUpdate()
	{
		// Both badge layers are shown only while at least one mail is unread; layer 18 shows the
		// count.
		int count = MailData.UnreadMail();
		if( foot_ae_ == null ) return;
		foot_ae_[17].Visible = count > 0;
		foot_ae_[18].Visible = count > 0;
		foot_ae_[18].String = count.ToString();
	}
	
	void NormalInfo()
	{
		if( info_normal_ == null || info_normal_.Count <= 0 ){	return; }
		
		// The chosen line stays up for its own Time in seconds before InfoUpdate replaces it.
		draw_str_no_ = Garrimex.Rand.Get( info_normal_.Count );
		time_ = info_normal_[draw_str_no_].Time;
		
		foot_ae_[1].String = "#FFFFFF" + info_normal_[draw_str_no_].Text;
		
		ticker_disp_count_--;
	}

//*************************************************
// 更新
//*************************************************
	public void Update()
	{
		switch( step_ )
		{
			case Step.LOAD:
			{
				// All pages are constructed in one frame, and INIT then waits until
				// Loader.System.Loading is false.
				quest_page_ = new QuestPage();
				brave_page_ = new BravePage();
				baggage_page_ = new BaggagePage();
				shop_page_ = new ShopPage();
				mail_page_ = new MailPage();

				step_ = Step.INIT;
			}
			break;

			case Step.INIT:
			{
				if( !Loader.System.Loading )
				{
					// The array order matches the FooterPage values, so OutGameTab indexes it
					// directly. A saved value past the end is reset to QUEST; for example, 7
					// exceeds 4 and becomes 0.
					BasePage[] pages = {
							quest_page_,
							brave_page_,
							baggage_page_,
							shop_page_,
							mail_page_,
					};

					//ゲーム復帰時前回選択していた画面に自動で切り替える時に使用
					if( SaveData.OutGameTab > pages.Length - 1 ){
						SaveData.OutGameTab = (int)FooterPage.QUEST;
					}

					page_ = pages[SaveData.OutGameTab];

					mail_page_.Init();
					quest_page_.Init();
					brave_page_.Init();
					baggage_page_.Init();
					shop_page_.Init();
					// When the restored page is the baggage page, its weapon list is rebuilt and
					// sorted before Start, the same as after a footer tap.
					if( page_ == baggage_page_ )
					{
						baggage_page_.ListClear();
						baggage_page_.ListAdd();
						baggage_page_.WeaponSort();
					}
					page_.Start();
			
					InfoInit();

					step_ = Step.MAIN;
				}
			}
			break;
			
			case Step.MAIN:
			{
				BottomCommonSet();
				
				InfoUpdate();
				
				MailIconUpdate();

				// The current page updates first. Footer taps are then ignored while
				// OutGame.PauseTab is set.
				page_.UpdateAll();
		
				if( !OutGame.PauseTab )
				{
					{
						// Layers 10 to 6 select pages and layer 5 opens the options; only the
						// first tapped layer, in that order, is acted on.
						if( foot_ae_[10].Tap )
						{
							ChangePage( mail_page_, (int)FooterPage.MAIL );
						}
						else if( foot_ae_[9].Tap )
						{
							ChangePage( quest_page_, (int)FooterPage.QUEST );
						}
						else if( foot_ae_[8].Tap )
						{
							// The brave page's cursor is reset to LIST before that page starts.
							brave_page_.ChangeTabCursor( BravePage.Type.LIST );
							ChangePage( brave_page_, (int)FooterPage.BRAVE );
						}
						else if( foot_ae_[7].Tap )
						{
							baggage_page_.ListClear();
							baggage_page_.ListAdd();
							baggage_page_.WeaponSort();
							ChangePage( baggage_page_, (int)FooterPage.ITEM );
						}
						else if( foot_ae_[6].Tap )
						{
							ChangePage( shop_page_, (int)FooterPage.SHOP );
						}
						else if( foot_ae_[5].Tap )
						{
							option_.Start();
							step_ = Step.OPTION;
						}
					}
				}
			}
			break;
			
			case Step.OPTION:
			{
				// While in OPTION the pages, ticker and currency bar stop updating until option_
				// reports Done.
				option_.Update();

				if( option_.Done )
				{
					step_ = Step.MAIN;
				}
			}
			break;
		}
	}

//*************************************************
// 描画
//*************************************************
	public void Disp()
	{
		if( page_ != null ){ page_.DispAll(); }
		if( foot_ae_ != null ){ foot_ae_.Disp(); }

		// This flag lets DispCommonBar draw once for each Disp call.
		disp_common_bar_flg_ = true;
	}

	public void DispCommonBar()
	{
		if( !disp_common_bar_flg_ )	{	return; }
		disp_common_bar_flg_ = false;
		
		if( common_ae_ != null ){ common_ae_.Disp(); }
	}

//*************************************************
// 後始末
//*************************************************
	public void Destroy()
	{
		if( task_ != null )
		{
			// The task is cleared first, so DispCommonBar stops before the animations it draws are
			// deleted.
			task_.Clear();
			task_ = null;
		}
		
		if( mail_page_ != null )
		{
			mail_page_.Destroy();
			mail_page_ = null;
		}

		if( shop_page_ != null )
		{
			shop_page_.Destroy();
			shop_page_ = null;
		}

		if( baggage_page_ != null )
		{
			baggage_page_.Destroy();
			baggage_page_ = null;
		}

		if( brave_page_ != null )
		{
			brave_page_.Destroy();
			brave_page_ = null;
		}
		if( quest_page_ != null )
		{
			quest_page_.Destroy();
			quest_page_ = null;
		}

		if( foot_ae_ != null )
		{
			foot_ae_.Delete();
			foot_ae_ = null;
		}

		if( common_ae_ != null )
		{
			common_ae_.Delete();
			common_ae_ = null;
		}
		
		if( info_normal_ != null )
		{
			info_normal_.Clear();
			info_normal_ = null;
		}
		
		if( info_mail_ != null )
		{
			info_mail_.Clear();
			info_mail_ = null;
		}
		
		if( api_get_ticker_ != null )
		{
			api_get_ticker_ = null;
		}
	}
	
	public void ChangePage( BasePage next, int page_num )
	{
		// Tapping the button of the current page ends it and then starts it again.
		page_.End();
		SaveData.OutGameTab = page_num;
		page_ = next;
		page_.Start();
	}

    public struct InfoData
    {
		public string Text;
		public int Time;
    }
    

//*************************************************
// メンバ変数
//*************************************************
	Garrimex.Atlas common_atlas_;

	BasePage page_;
	QuestPage		quest_page_;
	BravePage		brave_page_;
	BaggagePage		baggage_page_;
	ShopPage		shop_page_;
	MailPage		mail_page_;
	Garrimex.AePlayer foot_ae_;
	Garrimex.AePlayer common_ae_;
	Garrimex.Text.Environment env_;
	Option option_;

    int ticker_disp_count_;
    int draw_str_no_;
    float time_;

	Web.ApiGetTicker api_get_ticker_;

	public List<InfoData> info_normal_;
	public List<InfoData> info_mail_;

	private Garrimex.Task task_;
	bool	disp_common_bar_flg_;

	private int[] layers	= { 16, 15, 14, 13, 12, 11 };
	private string[] str	= { "MENU_MAIL", "MENU_QUEST", "MENU_HERO", "MENU_ITEM", "MENU_SHOP", "MENU_OPTION" };

	/// <summary>
	/// These values index the pages array in INIT and are stored in SaveData.OutGameTab.
	/// </summary>
	enum FooterPage
	{
		QUEST = 0,
		BRAVE,
		ITEM,
		SHOP,
		MAIL,
	}
	
	enum Step
	{
		NONE = -1,
		
		LOAD,
		INIT,
		MAIN,
		OPTION,
	}
	
	Step step_ = Step.NONE;

	public static FooterMenu Instance_ = null;
}
