/*
 * Text layer that shows a number in abbreviated unit form, rebuilding its string only when the
 * value changes or a reset is pending.
 */
using Garrimex;

// 数値省略表示クラス
public class AeLayerNumberAbbr : AeLayerText
{
	/*===========================================================*/
	// コンストラクタ
	public AeLayerNumberAbbr(AeLayer copy) : base(copy.String, copy.Environment, copy.Color)
	{
	}

	// 数値プロパティ
	public override long Number
	{
		get
		{
			return number_;
		}

		set
		{
			// reset_ forces one rebuild even when the same value is set again, and is cleared
			// here.
			if(number_ != value || reset_)
			{
				reset_ = false;
				number_ = value;
				Str = GameCalc.NumUnitConversion(number_);
			}
		}
	}
}
