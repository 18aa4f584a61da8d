/*
 * Draws one row of the premium or bargain shop list, and runs the tab that scrolls those rows and
 * carries a tapped item through purchase. PremiumTab keeps five PremiumFrame objects. In Disp it
 * hands each product in the visible range to the next frame, so a frame shows different products
 * as the list scrolls. In Update the tab reads frame taps in FREE mode, then steps through its
 * Mode values: a confirm window, the shop-buy API call, and any event or popup showing what was
 * bought, before returning to FREE. OutGame.Command is raised when a purchase flow starts and
 * lowered when it returns to FREE, while the weapon popup uses Main.Pause instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace OutFrame {
  /// <summary>
  /// プレミアムフレーム.
  /// </summary>
  public class PremiumFrame : BaseFrame {
    // 残り時間の分割単位.
    private const int TIME = 60;
    /// <summary>
    /// Product shown by this frame; while it is null, Disp draws nothing and TapBuy returns false.
    /// </summary>
    private ShopData data_;
    /// <summary>
    /// Icon atlas requested in SetData; the icon layer is filled only once the atlas reports Ready.
    /// </summary>
    private Garrimex.Atlas icon_atlas_;
    /// <summary>
    /// Slide state of the page swipe, captured in SetData; while true, TapBuy ignores taps so a
    /// scroll gesture is not read as a buy.
    /// </summary>
    private bool swipe_slide_;

    /// <summary>
    /// constructor.
    /// </summary>
    /// <param name="atlas">Atlas.</param>
    public PremiumFrame(Garrimex.Atlas atlas) :
    base(atlas, Id.Ae.PREMIUM_LIST) {
      data_ = null;
      ae_.Loop = false;
      // Layer 16 starts hidden; it is shared by the remaining-time group and the notice, see
      // HideLeftTime and SetNotice.
      ae_[16].Visible = false;
      ae_.Play();
      swipe_slide_ = false;
    }

    public ShopData DispData {
      get {
        return data_;
      }
    }

    /// <summary>
    /// デストラクタ
    /// </summary>
    public override void Destroy() {
      data_ = null;
      Clear();
    }

    public override void Update() {
    }

    /// <summary>
    /// 描画.
    /// </summary>
    public override void Disp(float pos) {
      if (ae_ == null || data_ == null) {
        return;
      }
      ae_.Y = pos;
      ae_[5].String = data_.Name;
      // Layer 4 is reset to the plain text on every call, so text added by the coin prefixes or
      // AddBonusText does not pile up from one draw to the next.
      ae_[4].String = data_.Text;
      // The notice text starts empty on each call and is filled only by SetNotice.
      ae_[20].String = string.Empty;
      if (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_COIN_A) {
        // Coin items prefix the description with the amount they give, taken from GameCalc for
        // SPM_COIN_A or SPM_COIN_B.
        ae_[4].String = GameCalc.GetShopMoneyADS().ToString() + data_.Text;
      } else if (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_COIN_B) {
        ae_[4].String = GameCalc.GetShopMoney().ToString() + data_.Text;
      }

      // 効果の残り時間.
      if (data_.Effect != null && data_.Effect.Active) {
        ae_[16].Visible = true;
        ae_[17].Visible = true;
        // LeftTime is split by TIME into an upper and a lower count: for example 125 shows 2 in
        // layer 17 and 5 in layer 18.
        ae_[17].Number = data_.LeftTime / TIME;
        ae_[18].Visible = true;
        ae_[18].Number = data_.LeftTime % TIME;
        ae_[19].Visible = true;
      } else {
        HideLeftTime();
      }

      // ボーナス倍率と購入制限.
      if (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_POPULARUY ||
        data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_REBOOT) {
        // These two kinds never show a remaining time, even while an effect is active.
        HideLeftTime();
        if (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_POPULARUY) {
          // Bonus text is added only when the rate is above 1.
          if (CommonData.PopularBonusRate > 1f) {
            AddBonusText(CommonData.PopularBonusRate);
          }
        } else if (CommonData.ContinueBonusRate > 1f) {
          AddBonusText(CommonData.ContinueBonusRate);
        }
        // The limit notice appears only for products that have a limit (LimitMax above 0) and have
        // used it up (Limit at 0 or below).
        SetNotice(data_.LimitMax > 0 && data_.Limit <= 0, "DIALOG_SHOP_LIMIT_OVER");
      }

      // 所持上限チェック.
      if (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_A ||
        data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_B) {
        // Because SetNotice also sets layer 16, this check overrides the visibility the
        // remaining-time block chose above.
        SetNotice(HeroData.GetList().Count >= CommonData.HeroMax, "INGAME_HERO_FULL");
      } else if (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_A ||
        data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_B) {
        SetNotice(WeaponData.GetList().Count >= CommonData.WeaponMax, "INGAME_ITEM_FULL");
      }

      // 価格表示.
      switch (data_.CostType) {
      // Money and coin prices both show the cost and the buy label; they differ only in layer 9
      // and the button texture. Ad items clear the price and show the ad labels instead. Any other
      // cost type leaves these layers as the previous draw left them.
      case ID.COST_TYPE.MONEY:
        ae_[12].String = string.Empty;
        ae_[11].String = string.Empty;
        ae_[10].String = OriginSysText.GetData("DIALOG_SHOP_BUY").Text;
        ae_[7].Number = data_.Cost;
        ae_[9].Visible = false;
        ae_[6].Texture = atlas_[29];
        break;
      case ID.COST_TYPE.SXCOIN:
      case ID.COST_TYPE.SXCOIN_PAY:
        ae_[12].String = string.Empty;
        ae_[11].String = string.Empty;
        ae_[10].String = OriginSysText.GetData("DIALOG_SHOP_BUY").Text;
        ae_[7].Number = data_.Cost;
        ae_[9].Visible = true;
        ae_[6].Texture = atlas_[16];
        break;
      case ID.COST_TYPE.AD:
        ae_[12].String = OriginSysText.GetData("DIALOG_SHOP_ADS").Text;
        ae_[11].String = OriginSysText.GetData("DIALOG_SHOP_PLAY").Text;
        ae_[10].String = string.Empty;
        ae_[7].String = string.Empty;
        ae_[9].Visible = false;
        ae_[6].Texture = atlas_[29];
        break;
      }

      // 購入不可の表示.
      bool disabled = !data_.CheckBuy();
      ae_[13].Visible = disabled;
      ae_[14].Visible = disabled;
      ae_[15].Visible = disabled;

      // Without an icon atlas the icon is cleared; with one that is still loading, the layer keeps
      // whatever texture it already had.
      if (icon_atlas_ != null) {
        if (icon_atlas_.Ready) {
          ae_[3].Texture = icon_atlas_[0];
        }
      } else {
        ae_[3].Texture = null;
      }
      ae_.Disp();
    }

    /// <summary>
    /// True when the buy button (layer 6) was tapped, but only if the frame has data and the page
    /// was not sliding when SetData last ran.
    /// </summary>
    public bool TapBuy {
      get {
        if (ae_ != null && data_ != null && !swipe_slide_) {
          return ae_[6].Tap;
        }
        return false;
      }
    }

    /// <summary>
    /// データのセット.
    /// </summary>
    public void SetData(ShopData data, Swipe page_swipe) {
      // Called for each visible row on every Disp of the tab; the icon comes from the OriginShop
      // entry for the product label. A null product leaves the icon atlas and slide flag
      // unchanged.
      data_ = data;
      if (data_ != null) {
        icon_atlas_ = Loader.Atlas.LoadAsync(OriginShop.GetData(data_.Label).Icon);
        swipe_slide_ = page_swipe.Slide;
      }
    }

    /// <summary>
    /// Hides layers 16 to 19, the remaining-time group.
    /// </summary>
    private void HideLeftTime() {
      ae_[16].Visible = false;
      ae_[17].Visible = false;
      ae_[18].Visible = false;
      ae_[19].Visible = false;
    }

    /// <summary>
    /// Layer 16 follows active, and layer 20 gets the system text for label, or empty text when
    /// inactive.
    /// </summary>
    private void SetNotice(bool active, string label) {
      ae_[16].Visible = active;
      ae_[20].String = active ? OriginSysText.GetData(label).Text : string.Empty;
    }

    private void AddBonusText(float rate) {
      // Turns the rate into a bonus percent: 1.25 gives Math.Round(125) - 100 = 25.
      int percent = (int)(Math.Round(rate * 100f) - 100.0);
      // Appends two lines to the description: the colored bonus percent, then the purchase count
      // against the product limit, such as 3/5.
      ae_[4].String = ae_[4].String
        + "\n" + Config.BONUS_TEXT_COLOR + string.Format(OriginSysText.GetData("DIALOG_SHOP_BONUS_RATE").Text, percent)
        + "\n                                                  " + Config.SHOP_LIMIT_TEXT_COLOR + data_.Count + "/" + data_.Origin.Limit;
    }
  }
}

/// <summary>
/// premium_page.
/// </summary>
public class PremiumTab : BaseTab {

  /// <summary>
  /// States of the purchase flow driven by Update; FREE is the only state that reads taps on the
  /// list.
  /// </summary>
  private enum Mode {
    NONE = -1,
    FREE,
    DIALOG,
    GACHA_DIALOG,
    COM,
    ADS,
    WEAPON_GET_DIALOG,
    EVENT_BUY,
    EVENT_SUMMON,
  }

  /// <summary>
  /// Pool of five frames reused for whatever rows are visible; Disp fills at most this many per
  /// call.
  /// </summary>
  private OutFrame.PremiumFrame[] frames_ = new OutFrame.PremiumFrame[5];
  private PremiumTab.Mode mode_;
  /// <summary>
  /// Product of the last tapped frame; it stays set through the dialog, API and event states that
  /// follow.
  /// </summary>
  private ShopData fetch_data_;
  /// <summary>
  /// Product list for shop_mode_, fetched again in Start when its count no longer matches
  /// item_count_.
  /// </summary>
  private List<ShopData> ref_products_;
  private ShopPage.ShopMode shop_mode_;

  // api
  private Web.ApiShopBuy api_buy_;

  // リザルト用
  private Web.Api.ResultUnitData result_hero_;

  // イベント
  private Event.Buy event_buy_;
  private Event.Summon event_summon_;

  // ダイアログ.
  private Popup.SxCoinWindow sx_buy_win_;
  private Popup.GachaWindow gacha_win_;

  // ウィジェット.
  private Popup.OneWindow win_;

  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="atlas">Atlas.</param>
  public PremiumTab(Garrimex.Atlas atlas, ShopPage.ShopMode mode) {
    // プレミアム フレーム生成します.
    for (int i = 0; i < frames_.Length; ++i) {
      frames_[i] = new OutFrame.PremiumFrame(atlas);
    }

    shop_mode_ = mode;
    mode_ = PremiumTab.Mode.FREE;
    frame_height_ = 0.0f;
    fetch_data_ = null;
  }

  /// <summary>
  /// デストラクタ
  /// </summary>
  public override void Destroy() {
    foreach (var f in frames_) {
      f.Destroy();
    }
    base.Destroy();
  }

  /// <summary>
  /// 初期化.
  /// </summary>
  /// <param name="range_layer">Range layer.</param>
  public override void Init(Garrimex.AeLayer range_layer) {
    // The shop mode's enum value serves as the list index passed to ShopData.GetList.
    ref_products_ = ShopData.GetList((int)shop_mode_);
    SwipeInit(range_layer, 0.25f);
    SetItemCount(ref_products_.Count, 4);
    is_ready_ = true;
  }

  /// <summary>
  /// Start this instance.
  /// </summary>
  public override void Start() {
    // Start fetches the list again only when its count has changed since the last SetItemCount.
    if (ref_products_.Count != item_count_) {
      ref_products_ = ShopData.GetList((int)shop_mode_);
      SetItemCount(ref_products_.Count, 4);
    }
  }

  public override void End() {
  }

  /// <summary>
  /// 毎フレーム通る
  /// </summary>
  public override void Update() {
    if (!is_ready_) {
      return;
    }
    // The swipe updates first, so tap and slide states are current before the frames are checked.
    swipe_.Update();
    switch (mode_) {
    case Mode.FREE:
      // アイテムが押された時の処理.
      for (int i = 0; i < frames_.Length; ++i) {
        // Taps are ignored while the touch is outside the swipe area.
        if (!SwipeAreaTouchCheck()) {
          break;
        }
        if (frames_[i].TapBuy) {
          fetch_data_ = frames_[i].DispData;
          // Items that fail CheckBuy do nothing when tapped.
          if (fetch_data_.CheckBuy()) {
            OutGame.Command = true;
            if (fetch_data_.CostType != ID.COST_TYPE.AD) {
              // SPM_HERO_A and SPM_WEAPON_A purchases confirm through the gacha window; every
              // other non-ad item uses the coin window in USE mode.
              if (fetch_data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_A ||
                fetch_data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_A) {
                gacha_win_ = new Popup.GachaWindow(fetch_data_);
                mode_ = PremiumTab.Mode.GACHA_DIALOG;
              } else {
                sx_buy_win_ = new Popup.SxCoinWindow(Popup.SxCoinWindow.Mode.USE, fetch_data_);
                mode_ = PremiumTab.Mode.DIALOG;
              }
              break;
            } else {
              if (fetch_data_.CostType == ID.COST_TYPE.AD) {
                // Ad items skip the confirm window and go straight to ADS, which waits for
                // Ads.Finish.
                Ads.Play(fetch_data_.Label);
                mode_ = PremiumTab.Mode.ADS;
              }
            }
          }
        }
      }
      break;
    case Mode.DIALOG:
      // Confirming starts the shop-buy API for the product label; cancelling returns to FREE and
      // lowers OutGame.Command.
      if (sx_buy_win_.Done) {
        if (sx_buy_win_.Result) {
          // api生成.
          api_buy_ = new Web.ApiShopBuy(fetch_data_.Label);
          mode_ = PremiumTab.Mode.COM;
        } else {
          mode_ = PremiumTab.Mode.FREE;
          OutGame.Command = false;
        }
        sx_buy_win_ = null;
        break;
      }
      break;

    case Mode.GACHA_DIALOG:
      // Same handling as DIALOG, for the gacha window.
      if (gacha_win_.Done) {
        if (gacha_win_.Result) {
          // api生成.
          api_buy_ = new Web.ApiShopBuy(fetch_data_.Label);
          mode_ = PremiumTab.Mode.COM;
        } else {
          mode_ = PremiumTab.Mode.FREE;
          OutGame.Command = false;
        }
        gacha_win_ = null;
      }
      break;

    case Mode.COM:
      if (api_buy_.Done) {
        // On completion the coin balance is taken from the response, and money is subtracted
        // locally only for MONEY-priced items.
        CommonData.UpdateSmileCoin(api_buy_.Result.sx_coin);
        if (fetch_data_.CostType == ID.COST_TYPE.MONEY) { CommonData.Money -= fetch_data_.Cost; }
        mode_ = PremiumTab.Mode.FREE;
        OutGame.Command = false;
        if (api_buy_.Result.items != null) {
          // Each item kind ends the loop with break, so only the first entry of a recognized kind
          // in items is applied.
          fetch_data_.UpdateShopData(api_buy_.Result.count, api_buy_.Result.limit);
          foreach (Web.ApiShopBuy.ResultBuyItemData itemData in api_buy_.Result.items) {
            if (itemData.weapon != null && itemData.weapon.label != null) {
              var wd = WeaponData.AddWeapon(itemData.weapon);
              event_buy_ = Event.Buy.Create(wd);
              // When Event.Buy.Create returns no event, a pausing popup names the weapon instead,
              // and WEAPON_GET_DIALOG waits for it to close.
              if (event_buy_ != null) {
                this.mode_ = Mode.EVENT_BUY;
                OutGame.Command = true;
              } else {
                Main.Pause = true;
                win_ = new Popup.OneWindow(wd.Name + OriginSysText.GetData("DIALOG_SHOP_GET").Text,
                  UserText.QUIT_CLOSE);
                mode_ = PremiumTab.Mode.WEAPON_GET_DIALOG;
              }
              break;
            } else if (itemData.hero != null && itemData.hero.label != null) {
              // The hero is held here and added to HeroData only after the summon event finishes,
              // in EVENT_SUMMON.
              result_hero_ = itemData.hero;
              event_summon_ = Event.Summon.Create(OriginHero.GetData(result_hero_.label));
              mode_ = Mode.EVENT_SUMMON;
              OutGame.Command = true;
              break;
            } else if (itemData.money != null && itemData.money != string.Empty) {
              // The credited amount comes from GameCalc.GetShopMoney, the same value Disp shows
              // for SPM_COIN_B, not from the response.
              CommonData.Money += GameCalc.GetShopMoney();
              break;
            } else if (itemData.item != null) {
              // Popular and reboot items change the bonus rates that PremiumFrame.Disp reads; any
              // other item starts a shop effect.
              if (itemData.item.mode == (int)ID.SHOP_MODE.SPM_POPULARUY) {
                CommonData.PopularBonusRate = GameCalc.CalcPopularBonusRate(fetch_data_);
              } else if (itemData.item.mode == (int)ID.SHOP_MODE.SPM_REBOOT) {
                CommonData.ContinueBonusRate = GameCalc.CalContinueBonusRate(fetch_data_);
              } else {
                ShopEffect.System.SetActive(itemData.item);
              }
              break;
            }
          }
        }
        // The API object is dropped whether or not the response carried items.
        api_buy_ = null;
      }
      break;

    case Mode.ADS:
      // Ads.Update is called every frame until the ad reports Finish.
      Ads.Update();
      if (Ads.Finish) {
        OutGame.Command = false;
        mode_ = PremiumTab.Mode.FREE;
      }
      break;

    case Mode.EVENT_BUY:
      if (event_buy_.Done) {
        event_buy_ = null;
        OutGame.Command = false;
        mode_ = Mode.FREE;
      }
      break;

    case Mode.EVENT_SUMMON:
      if (event_summon_.Done) {
        // The new hero is added and the hero list sorted only once the summon event is done.
        HeroData.AddData(result_hero_);
        HeroData.Sort();
        result_hero_ = null;
        event_summon_ = null;
        OutGame.Command = false;
        mode_ = PremiumTab.Mode.FREE;
      }
      break;
    case Mode.WEAPON_GET_DIALOG:
      if (win_.Done) {
        win_ = null;
        // Lifts the pause that COM set for the weapon popup.
        Main.Pause = false;
        mode_ = PremiumTab.Mode.FREE;

        break;
      }
      break;
    }
  }

  /// <summary>
  /// 描画.
  /// </summary>
  public override void Disp() {
    if (!is_ready_) {
      return;
    }
    // Walks the products from the scroll offset, lowering pos by frame_height_ per product, and
    // gives the pooled frames in order to those inside the display range; if products 3 to 7 are
    // visible, they take frames 0 to 4.
    int frame = 0;
    float pos = SwipeY;
    foreach (var data in ref_products_) {
      if (IsDispRange(pos)) {
        frames_[frame].SetData(data, swipe_);
        frames_[frame++].Disp(pos);
        // At most five rows are drawn; later products are skipped even if they are in range.
        if (frame >= frames_.Length) {
          break;
        }
      }
      pos -= frame_height_;
    }
    swipe_.DispScrollBar();
  }
}
