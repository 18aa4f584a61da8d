/*
 * Runs the shop screen: three tabs (premium, bargain and paid coins) under a top menu, plus
 * payment and legal-notice views on the coin tab. Init sets state ICON_LOAD. Update then requests
 * the icon atlases of both item lists, sets up the three tabs with their swipe layers in TAB_INIT,
 * and stays in MAIN, passing each frame to the current tab and switching tabs on menu taps.
 * PAYMENT and TOKUSHO hand control to those helpers until they report Done. mode_ picks the swipe
 * layer, the background and bottom menu that are drawn, and whether the legal buttons respond.
 */
using UnityEngine;
using System;

/// <summary>
/// ショップページ.
/// </summary>
public class ShopPage : BasePage {
  /// <summary>
  /// ショップモード
  /// </summary>
  public enum ShopMode {
    NONE = -1,
    PREMIUM,
    BARGAIN,
    SXCOIN,
  }

  /// <summary>
  /// ICON_LOAD and TAB_INIT each last a single Update; MAIN is where input is read.
  /// </summary>
  private enum ShopState {
    NONE = -1,
    ICON_LOAD,
    TAB_INIT,
    TOKUSHO,
    PAYMENT,
    MAIN,
  }

  /// <summary>
  /// プレミアムタブ.
  /// </summary>
  private PremiumTab tab_premium_;

  /// <summary>
  /// お得タブ.
  /// </summary>
  private PremiumTab tab_bargain_;

  /// <summary>
  /// スマイルコイン購入タブ.
  /// </summary>
  private SxCoinBuyTab tab_buy_coin_;

  /// <summary>
  /// 特商法.
  /// </summary>
  private Tokusho tokusho_;

  /// <summary>
  /// 支払い方法.
  /// </summary>
  private Payment payment_;

  // レイヤー.
  private Garrimex.AeLayer default_layer_;
  private Garrimex.AeLayer sxcoin_layer_;

  // 背景.
  private Garrimex.AePlayer sxcoin_bg_ae_;

  // メニューAE.
  private Garrimex.AePlayer menu_ae_;
  private Garrimex.AePlayer menu_bottom_;

  // 状態.
  private ShopState state_ = ShopState.NONE;
  /// <summary>
  /// Current tab; PREMIUM and BARGAIN share the default swipe layer, while SXCOIN uses the coin
  /// background's layer.
  /// </summary>
  private ShopMode mode_ = ShopMode.NONE;

  /// <summary>
  /// constructor.
  /// </summary>
  public ShopPage() {
    atlas_ = Loader.Atlas.Load(Id.Atlas.SHOP);
    ae_bg_ = Loader.AePlayer.Load(Id.Ae.SHOP_BG, atlas_, false);
    sxcoin_bg_ae_ = Loader.AePlayer.Load(Id.Ae.SXCOINBUY_LIST_BG, atlas_, false);

    menu_ae_ = Loader.AePlayer.Load(Id.Ae.SHOP_TOP, atlas_, false);
    menu_bottom_ = Loader.AePlayer.Load(Id.Ae.SXCOINBUY_LIST_BUTTON, atlas_, false);

    // Premium and bargain are the same tab class, told apart only by the mode passed in, which
    // selects their product list.
    tab_premium_ = new PremiumTab(atlas_, ShopMode.PREMIUM);
    tab_bargain_ = new PremiumTab(atlas_, ShopMode.BARGAIN);
    tab_buy_coin_ = new SxCoinBuyTab(atlas_);
    tab_ = tab_premium_;

		ae_bg_.Loop = false;
    ae_bg_.Play();

		sxcoin_bg_ae_.Loop = false;
    sxcoin_bg_ae_.Play();
  }

  /// <summary>
  /// 初期化.
  /// </summary>
  public override void Init() {
    atlas_ = Loader.Atlas.Load(Id.Atlas.SHOP);

    menu_ae_[3].String = OriginShopTab.GetData("TAB_01").Text;
    menu_ae_[6].String = OriginShopTab.GetData("TAB_02").Text;
    menu_ae_[10].String = OriginShopTab.GetData("TAB_03").Text;
    menu_ae_.Loop = false;
    menu_ae_.Play();

    menu_bottom_[7].String = OriginSysText.GetData("DIALOG_SHOP_LAW1").Text;        // 支払い方法
    menu_bottom_[5].String = OriginSysText.GetData("DIALOG_SHOP_LAW2").Text;      // 特定商取引に基づく表記
    menu_bottom_.Loop = false;
    menu_bottom_.Play();

    mode_ = ShopMode.PREMIUM;

    // Puts the cursor on the first tab to match mode_.
    ChangeTabCursor(0);

    state_ = ShopState.ICON_LOAD;
  }

  protected override void SetSwipeRect() {
    // Both layer fields are set only here, so this must have run before TAB_INIT hands them to the
    // tabs.
    default_layer_ = ae_bg_[3];
    sxcoin_layer_ = sxcoin_bg_ae_[1];
    if (mode_ == ShopMode.PREMIUM ||
      mode_ == ShopMode.BARGAIN) {
      SetSwipeLayer(default_layer_);
    } else {
      SetSwipeLayer(sxcoin_layer_);
    }
  }

  /// <summary>
  /// 毎フレーム通る.
  /// </summary>
  protected override void Update() {
    switch (state_) {
    case ShopState.ICON_LOAD:
      // Lists 0 and 1 are the premium and bargain lists (the ShopMode values), so their icons
      // start loading before the tabs are built.
      var data = ShopData.GetList(0);
      for (int i = 0; i < data.Count; ++i) {
        Loader.Atlas.LoadAsync(data[i].Origin.Icon);
      }

      data = ShopData.GetList(1);
      for (int i = 0; i < data.Count; ++i) {
        Loader.Atlas.LoadAsync(data[i].Origin.Icon);
      }

      state_ = ShopState.TAB_INIT;
      break;

    case ShopState.TAB_INIT:
      tab_premium_.Init(default_layer_);
      tab_bargain_.Init(default_layer_);
      tab_buy_coin_.Init(sxcoin_layer_);
      tab_ = tab_premium_;

      state_ = ShopState.MAIN;

      // チュートリアル確認.
      if (PlayerPrefs.GetInt(SaveData.TUTORIAL + Popup.TutorialWindow.Type.SHOP.ToString()) == 0) {
        tutorial_ = new Popup.TutorialWindow(Popup.TutorialWindow.Type.SHOP);
      }
      break;

    case ShopState.MAIN:
      // The current tab updates every frame; tab and legal buttons are read only while
      // OutGame.PauseTab is false.
      tab_.Update();
      if (!OutGame.PauseTab) {
        if (menu_ae_[1].Tap) {
          mode_ = ShopMode.PREMIUM;
          // Each tab switch sets mode_ first, since SetSwipeRect picks the layer from it.
          SetSwipeRect();
          ChangeTab(tab_premium_);
          ChangeTabCursor(0);
        } else if (menu_ae_[4].Tap) {
          mode_ = ShopMode.BARGAIN;
          SetSwipeRect();
          ChangeTab(tab_bargain_);
          ChangeTabCursor(1);
        } else if (menu_ae_[7].Tap) {
          mode_ = ShopMode.SXCOIN;
          SetSwipeRect();
          ChangeTab(tab_buy_coin_);
          ChangeTabCursor(2);
        }else if (mode_ == ShopMode.SXCOIN && menu_bottom_[6].Tap){
          payment_.Start();
          state_ = ShopState.PAYMENT;
        } else if (mode_ == ShopMode.SXCOIN && menu_bottom_[4].Tap) {
          tokusho_.Start();
          state_ = ShopState.TOKUSHO;
        }
      }
      break;

    case ShopState.PAYMENT:
      // While either view is open, the tab and the menus get no Update.
      payment_.Update();
      if (payment_.Done) {
        state_ = ShopState.MAIN;
      }
      break;

    case ShopState.TOKUSHO:
      tokusho_.Update();
      if (tokusho_.Done) {
        state_ = ShopState.MAIN;
      }
      break;
    }
  }

  /// <summary>
  /// 描画.
  /// </summary>
  protected override void Disp() {
    Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
    // The coin list's background is drawn only on the coin tab.
    if (mode_ == ShopMode.SXCOIN && sxcoin_bg_ae_.Ready) {
      sxcoin_bg_ae_.Disp();
    }

    Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
    if (tab_ != null) {
      tab_.Disp();
    }

    // Each menu is drawn on MAIN, and the layer is then set back to BACK.
    if (menu_ae_ != null) {
      Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
      menu_ae_.Disp();
      Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
    }
    if (mode_ == ShopMode.SXCOIN && menu_bottom_ != null) {
      Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
      menu_bottom_.Disp();
      Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
    }
  }

  /// <summary>
  /// スタートの処理.
  /// </summary>
  public override void Start() {
    // Each time the page starts, it returns to the premium tab.
    mode_ = ShopMode.PREMIUM;
    ae_bg_.Play();
    ChangeTab(tab_premium_);
  }

  /// <summary>
  /// 終わりの処理.
  /// </summary>
  public override void End() {
    ae_bg_.Stop();
    tab_.End();
  }

  /// <summary>
  /// デストラクタ.
  /// </summary>
  public override void Destroy() {
    // Tabs are destroyed first, then the AE players this class loaded itself, then the base page.
    tab_buy_coin_.Destroy();
    tab_buy_coin_ = null;
    tab_bargain_.Destroy();
    tab_bargain_ = null;
    tab_premium_.Destroy();
    tab_premium_ = null;
    tab_ = null;

    if (sxcoin_bg_ae_ != null) {
      sxcoin_bg_ae_.Delete();
      sxcoin_bg_ae_ = null;
    }

    if (menu_bottom_ != null) {
      menu_bottom_.Delete();
      menu_bottom_ = null;
    }

    if (menu_ae_ != null) {
      menu_ae_.Delete();
      menu_ae_ = null;
    }

    base.Destroy();
  }

  /// <summary>
  /// Sets the same texts as Init again after a language change.
  /// </summary>
  public override void ChangeLanguage() {
    menu_ae_[3].String = OriginShopTab.GetData("TAB_01").Text;
    menu_ae_[6].String = OriginShopTab.GetData("TAB_02").Text;
    menu_ae_[10].String = OriginShopTab.GetData("TAB_03").Text;

    menu_bottom_[7].String = OriginSysText.GetData("DIALOG_SHOP_LAW1").Text;        // 支払い方法
    menu_bottom_[5].String = OriginSysText.GetData("DIALOG_SHOP_LAW2").Text;      // 特定商取引に基づく表記
  }

  /// <summary>
  /// Layers 2, 5 and 9 are the cursors of tabs 0, 1 and 2, and exactly one is shown; any other
  /// value changes nothing.
  /// </summary>
  private void ChangeTabCursor(int tab) {
    switch (tab) {
    case 0:
      menu_ae_[2].Visible = true;
      menu_ae_[5].Visible = false;
      menu_ae_[9].Visible = false;
      break;
    case 1:
      menu_ae_[2].Visible = false;
      menu_ae_[5].Visible = true;
      menu_ae_[9].Visible = false;
      break;
    case 2:
      menu_ae_[2].Visible = false;
      menu_ae_[5].Visible = false;
      menu_ae_[9].Visible = true;
      break;
    }
  }
}
