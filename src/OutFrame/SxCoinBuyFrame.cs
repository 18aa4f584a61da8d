/*
 * Draws one row of the paid coin list (name, description, price with a currency prefix and a
 * shared coin-pack icon) and reports taps on its buy button. The owning tab sets its data on every
 * draw and passes null to unused frames, which makes Disp draw nothing and TapBuy return false.
 */
using System;
using Garrimex;

namespace OutFrame {
  /// <summary>
  /// バナーフレーム.
  /// </summary>
  public class SxCoinBuyFrame : BaseFrame {
    private PayShopData data_;
    private Atlas icon_atlas_;

    /// <summary>
    /// constructor.
    /// </summary>
    /// <param name="atlas">Atlas.</param>
    public SxCoinBuyFrame(Atlas atlas) :
    base(atlas, Id.Ae.SXCOINBUY_LIST) {
      ae_.Play();
      ae_[8].String = OriginSysText.GetData("DIALOG_SHOP_BUY").Text;
      icon_atlas_ = Loader.Atlas.LoadAsync(Id.Atlas.ICON_IC_SXCOINPAY);
      data_ = null;
    }

    public PayShopData DispData {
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

    public void SetData(PayShopData data) {
      data_ = data;
    }

    /// <summary>
    /// 描画.
    /// </summary>
    public override void Disp(float pos) {
      if (ae_ != null && data_ != null) {
        ae_.Y = pos;
        ae_[7].String = OriginSysText.GetData("DIALOG_SHOP_CURRENCY").Text + data_.Price;
        ae_[5].String = data_.Name;
        string str = data_.Text;
        if (OriginShop.GetData(data_.Label).Opt1BInt != 0) {
          // A bonus line appears only when Opt1BInt is nonzero; with Opt1AInt 100 and Opt1BInt 20
          // it reads "100 + 20 " followed by the bonus label.
          str += "\n" + Config.BONUS_TEXT_COLOR + OriginShop.GetData(data_.Label).Opt1AInt + " + " + OriginShop.GetData(data_.Label).Opt1BInt + " "
            + OriginSysText.GetData("DIALOG_SHOP_SXBONUS").Text;
        }
        ae_[4].String = str;

        if (icon_atlas_.Ready) {
          ae_[3].Texture = icon_atlas_[0];
        }
        ae_.Disp();
      }
    }

    public bool TapBuy {
      get {
        if (ae_ != null && data_ != null && ae_[6].Tap) {
          return true;
        }
        return false;
      }
    }
  }
}
