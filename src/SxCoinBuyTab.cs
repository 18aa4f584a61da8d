/*
 * Runs the tab that sells coin packs through in-app purchase. It stays in INIT_IAP until
 * IAP.InAppPurchase reports ready. In FREE, a tapped pack opens a confirm window and logs a
 * checkout. Confirming pauses the game and starts the store purchase; COM waits for it, logs the
 * purchase if it went through, and unpauses. IAP.InAppPurchase.Update runs every frame in every
 * mode, and Disp lays out the five pooled frames like the premium tab and clears the ones left
 * over.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スマイルコイン購入タブ.
/// </summary>
public class SxCoinBuyTab : BaseTab {

  private enum Mode {
    NONE = -1,
    INIT_IAP,
    FREE,
    DIALOG,
    COM,
  }

  private OutFrame.SxCoinBuyFrame[] frames_ = new OutFrame.SxCoinBuyFrame[5];
  /// <summary>
  /// The constructor replaces this FREE with INIT_IAP.
  /// </summary>
  private SxCoinBuyTab.Mode mode_ = SxCoinBuyTab.Mode.FREE;
  private PayShopData fetch_data_;
  private List<PayShopData> ref_products_;

  // ダイアログ.
  private Popup.SxCoinWindow sx_buy_win_;

  /// <summary>
  /// constructor.
  /// </summary>
  /// <param name="atlas">Atlas.</param>
  public SxCoinBuyTab(Garrimex.Atlas atlas) {
    // フレーム生成します.
    for (int i = 0; i < frames_.Length; ++i) {
      frames_[i] = new OutFrame.SxCoinBuyFrame(atlas);
    }
    mode_ = Mode.INIT_IAP;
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
    ref_products_ = PayShopData.GetList();
    SwipeInit(range_layer, 0.25f);
    SetItemCount(ref_products_.Count, 4);

    for (int i = 0; i < ref_products_.Count; ++i) {
      Loader.Atlas.LoadAsync(Id.Atlas.ICON_IC_SXCOINPAY);
    }

    is_ready_ = true;
  }

  /// <summary>
  /// Start this instance.
  /// </summary>
  public override void Start() {
    // 5枚分出力できるように.
    frame_height_ = range_roll_.H * 0.3f;
    // Rows are set 30% of the scroll range apart; a range of 1000 gives rows 300 apart.
    SetItemCount(ref_products_.Count + 2, 5);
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
    swipe_.Update();
    IAP.InAppPurchase.Update();

    switch (mode_) {
    case Mode.INIT_IAP:
      // No taps are read until the store is ready.
      if (IAP.InAppPurchase.IsReady) {
        mode_ = Mode.FREE;
      }
      break;

    case Mode.FREE:
      // アイテムが押された時の処理.
      for (int i = 0; i < frames_.Length; ++i) {
        if (!SwipeAreaTouchCheck()) {
          break;
        }

        if (frames_[i].TapBuy) {
          // A tap made before the store is ready is used up without opening anything.
          if (IAP.InAppPurchase.IsReady) {
            fetch_data_ = null;
            fetch_data_ = frames_[i].DispData;

            sx_buy_win_ = new Popup.SxCoinWindow(Popup.SxCoinWindow.Mode.GET, fetch_data_);

            // The analytics checkout gets the label, the total coin count Opt1AInt + Opt1BInt, and
            // the price.
            FBase.CheckOut(fetch_data_.Label, OriginShop.GetData(fetch_data_.Label).Opt1AInt + OriginShop.GetData(fetch_data_.Label).Opt1BInt
              , fetch_data_.Price);

            mode_ = Mode.DIALOG;
          }
          break;
        }
      }
      break;

    case Mode.DIALOG:
      if (sx_buy_win_.Done) {
        if (sx_buy_win_.Result) {
          // The game stays paused from the store request until COM sees it done, whether it
          // succeeded or not.
          Main.Pause = true;

          IAP.InAppPurchase.Buy(fetch_data_.Label);
          mode_ = Mode.COM;
        } else {
          mode_ = Mode.FREE;
        }
        sx_buy_win_ = null;
        break;
      }
      break;

    case Mode.COM:
      if (IAP.InAppPurchase.Done) {
        // Only a completed purchase is logged; a failed or cancelled one just returns to FREE.
        if (IAP.InAppPurchase.IsBuy) {
          ///解析購入時コール.
          FBase.Purchase(fetch_data_.Label, OriginShop.GetData(fetch_data_.Label).Opt1AInt + OriginShop.GetData(fetch_data_.Label).Opt1BInt
            , fetch_data_.Price);
        }
        Main.Pause = false;
        sx_buy_win_ = null;
        mode_ = Mode.FREE;;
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
    int frame = 0;
    float pos = SwipeY;
    foreach (var data in ref_products_) {
      if (IsDispRange(pos)) {
        frames_[frame].SetData(data);
        frames_[frame++].Disp(pos);
        if (frame >= frames_.Length) {
          break;
        }
      }
      pos -= frame_height_;
    }
    // Frames not used in this draw get null data, so they draw nothing and ignore taps.
    for (; frame < frames_.Length; ++frame) {
      frames_[frame].SetData(null);
    }
    swipe_.DispScrollBar();
  }
}
