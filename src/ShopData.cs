/*
 * Keeps the player's shop entries received from the server, each wrapping an OriginShop record
 * plus the server's count and remaining limit. AddData also sets the popularity and continue bonus
 * rates in CommonData when an entry has the matching mode. Init must be called before AddData, and
 * CheckBuy combines stock, active effect, currency and capacity checks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ショップ情報.
/// </summary>
public class ShopData
{
	static Dictionary<String, ShopData> dic_;
	static List<ShopData> list_;

	public OriginShop Origin{get; private set;}
	public Int32 Tab{ get{ return Origin.Tab;}}
	public String Label{get{ return Origin.Label;}}
	public ID.COST_TYPE CostType{ get{ return Origin.CostType;}}
	public Int32 Cost{ get{ return Origin.Cost;}}
	public Int32 Count{get; private set;}
	public Int32 Limit{get; private set;}
	public Int32 LimitMax{ get{ return Origin.Limit;}}
	public ShopEffect.Base Effect{ get{ return Origin.BuyTask;}}
	public String Name{get{ return Origin.Name;}}
	public String Text{get{ return Origin.Text;}}
	public int LeftTime{ get{ return Effect.Second;}}

    public static void AddData(Web.Api.ResultShopData[] list)
	{
		foreach(var data in list)
		{
			var init = new ShopData();
			init.Origin = OriginShop.GetData( data.label );
			init.Count = data.count;
			init.Limit = data.limit;

			// Dictionary.Add throws on a label already present, so sending the same label twice
			// without Init in between aborts the loop partway, leaving the earlier entries added.
			dic_.Add( init.Label, init );
			list_.Add( init );
            // 人気度、連続発注の補正、加減算の値を割合で設定
            if (init.Origin.ItemMode1 == ID.SHOP_MODE.SPM_POPULARUY)
            {
                CommonData.PopularBonusRate = GameCalc.CalcPopularBonusRate(init);
            }
            else if (init.Origin.ItemMode1 == ID.SHOP_MODE.SPM_REBOOT)
            {
                CommonData.ContinueBonusRate = GameCalc.CalContinueBonusRate(init);
            }
        }
    }

	public static ShopData GetData( String label )
	{
		ShopData ret = null;
		dic_.TryGetValue( label, out ret );
		return ret;
	}

	/// <summary>
	/// Builds a new list on each call, in the order entries were added. An unknown tab gives an
	/// empty list.
	/// </summary>
	public static List<ShopData> GetList(Int32 tab)
	{
		List<ShopData> ret = new List<ShopData>();
		foreach(var data in list_)
		{
			if (tab == data.Tab) { ret.Add( data);}
		}
		
		return ret;
	}

	public static List<ShopData> GetPayList()
	{
		List<ShopData> ret = new List<ShopData>();
		foreach(var data in list_)
		{
			if (data.CostType == ID.COST_TYPE.CASH ) { ret.Add( data );}
		}
		
		return ret;
	}

	public bool CheckBuy()
	{
		// A LimitMax of zero or less means no purchase limit. With LimitMax 3 and Limit 0, the
		// item cannot be bought.
		if( 0 < LimitMax && Limit <= 0 )
		{
			return false;
		}

		if ( Effect != null && Effect.Active == true )
		{
			return false;
		}

		// Only the three listed cost types are checked against a balance. Any other cost type,
		// such as CASH, skips straight to the capacity check.
		if( CostType == ID.COST_TYPE.MONEY )
		{
			if( CommonData.Money < Cost )
			{
				return false;
			}
		}
		else if( CostType == ID.COST_TYPE.SXCOIN )
		{
			if( CommonData.SmileCoin < Cost )
			{
				return false;
			}
		}
		else if( CostType == ID.COST_TYPE.SXCOIN_PAY )
		{
			if( CommonData.SmileCoinPay < Cost )
			{
				return false;
			}
		}

		// Hero and weapon products also need a free slot: with HeroMax 50 and 50 heroes held,
		// buying is refused.
		if( IsProductUnit() == true )
		{
			if( CommonData.HeroMax <= HeroData.GetList().Count )
			{
				return false;
			}
		}
		else if( IsProductWeapon() == true )
		{
			if( CommonData.WeaponMax <= WeaponData.GetList().Count )
			{
				return false;
			}
		}

		return true;
	}

		public bool IsProductUnit()
		{
			return Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_A || Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_B;
		}

		public bool IsProductWeapon()
		{
			return Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_A || Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_B;
		}

		public void UpdateShopData( Int32 count, Int32 limit )
		{
			Count = count;
			Limit = limit;
		}

    public static void Init()
    {
        dic_ = new Dictionary<String, ShopData>();
        list_ = new List<ShopData>();
    }

    public static void OnDestroy()
    {
        if (dic_ != null)
        {
            dic_.Clear();
            dic_ = null;
        }
        if (list_ != null)
        {
            list_.Clear();
            list_ = null;
        }
    }
}
