/*
 * Loads shop entries, each with a localized name and text, a tab, a cost type and cost, an icon,
 * and two item slots made of a mode and two option strings, followed by a limit, a display value
 * and an enable flag. The first slot's mode also selects the purchase handler from
 * ShopEffect.System. Options are kept as strings and, where the mode allows, also parsed to
 * integers. The icon is looked up in OriginIcon by row index, so OriginIcon.Init must come first.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;
using Garrimex;

/// <summary>
/// ショップクラス
/// </summary>
public class OriginShop
{
	// ショップのリスト
	private static OriginShop[] list_ = null;
	private static Dictionary<string,  int> dic_ = null;

	// プロパティ
	public bool Enable { get; private set; }
	public string Label { get; private set; }
	public string Name { get; private set; }
	public string Text { get; private set; }
	public ID.COST_TYPE CostType { get; private set; }
	public int Cost { get; private set; }
	public Id.Atlas Icon { get; private set; }
	public ID.SHOP_MODE ItemMode1 { get; private set; }
	public int Opt1AInt { get; private set; }
	public string Opt1AStr { get; private set; }
	public int Opt1BInt { get; private set; }
	public string Opt1BStr { get; private set; }
	public ID.SHOP_MODE ItemMode2 { get; private set; }
	public int Opt2AInt { get; private set; }
	public string Opt2AStr { get; private set; }
	public int Opt2BInt { get; private set; }
	public string Opt2BStr { get; private set; }
	public int Limit { get; private set; }
	public int IsDisplay { get; private set; }
	public int Tab { get; private set; }
	/// <summary>
	/// Chosen from ItemMode1 only; ItemMode2 gets no handler of its own here.
	/// </summary>
	public ShopEffect.Base BuyTask { get; private set; }

	/// <summary>
	/// ID指定でのデータ取得
	/// </summary>
	public static OriginShop GetData(int id) {
		return list_[id];
	}
	/// <summary>
	/// ラベル指定でのデータ取得
	/// </summary>
	public static OriginShop GetData(string label) {
		if (!dic_.ContainsKey(label)) {
			return null;
		}
		return list_[dic_[label]];
	}
	/// <summary>
	/// ショップ総数
	/// </summary>
	public static int Count {
		get { return list_.Length; }
	}
	/// <summary>
	/// ラベルからID取得
	/// </summary>
	public static int GetId(string label) {
		if (!dic_.ContainsKey(label)) {
			return -1;
		}
		return dic_[label];
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{
		Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.DATSHOPLIST);
		
		// データ1行目は汎用データ
		reader.Pos = OriginData.BYTES_HEADER;

		// 総行数取得
		int max = reader.GetInt();
		
		// リスト初期化
		list_ = new OriginShop[max];
		dic_ = new Dictionary<string, int>();
		
		// データ登録
		for (int i = 0; i < max; i++) {
			OriginShop data = new OriginShop();
			data.Label             = reader.GetString();

			// 日本語,英語,中国語(簡体字),中国語(繁体字)
			switch (CommonData.Language) {
			// Two four-column blocks follow the label, name then text. Each branch reads all eight
			// strings so that Tab lines up as the next field.
			case SystemLanguage.Japanese:
				data.Name              = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text              = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				reader.GetString();
				reader.GetString();
				data.Name              = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text              = reader.GetString();
				reader.GetString();
				break;
			case SystemLanguage.ChineseTraditional:
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Name              = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text              = reader.GetString();
				break;
			default:
				reader.GetString();
				data.Name              = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();
				data.Text              = reader.GetString();
				reader.GetString();
				reader.GetString();
				break;
			}
				
			data.Tab             = reader.GetInt();
			data.CostType        = (ID.COST_TYPE)reader.GetInt();
			data.Cost            = reader.GetInt();
			
			// Unlike in the item and quest tables, the icon column here is an integer row index
			// into OriginIcon, not a label, so an index at or past OriginIcon.Count throws.
			int icon = reader.GetInt();
			data.Icon = OriginIcon.GetData(icon).Atlas;
			
			data.ItemMode1       = (ID.SHOP_MODE)reader.GetInt();
			data.BuyTask = ShopEffect.System.GetObject(data.ItemMode1);
			data.Opt1AStr = reader.GetString ();
			// For the SPM_HERO_B, SPM_WEAPON_B, SPM_COIN_B and SPM_COIN_A modes, the A option is
			// left as text and Opt1AInt stays 0. Every other mode requires it to be an integer, or
			// int.Parse throws FormatException.
			if(	data.ItemMode1 != ID.SHOP_MODE.SPM_HERO_B && data.ItemMode1 != ID.SHOP_MODE.SPM_WEAPON_B &&
				data.ItemMode1 != ID.SHOP_MODE.SPM_COIN_B && data.ItemMode1 != ID.SHOP_MODE.SPM_COIN_A )
				data.Opt1AInt = int.Parse(data.Opt1AStr);
			data.Opt1BStr = reader.GetString();
			// The B option is parsed for every mode, so it must always hold an integer.
			data.Opt1BInt = int.Parse(data.Opt1BStr);
			
			data.ItemMode2       = (ID.SHOP_MODE)reader.GetInt();
			data.Opt2AStr = reader.GetString();
			// Slot two follows the same rule as slot one, applied to ItemMode2 and the second pair
			// of options.
			if(	data.ItemMode2 != ID.SHOP_MODE.SPM_HERO_B && data.ItemMode2 != ID.SHOP_MODE.SPM_WEAPON_B &&
				data.ItemMode2 != ID.SHOP_MODE.SPM_COIN_B && data.ItemMode2 != ID.SHOP_MODE.SPM_COIN_A )
				data.Opt2AInt = int.Parse(data.Opt2AStr);
			data.Opt2BStr = reader.GetString();
			data.Opt2BInt = int.Parse(data.Opt2BStr);
			
			data.Limit           = reader.GetInt();
			data.IsDisplay       = reader.GetInt();
			data.Enable          = reader.GetInt() != 0;


			// リストに登録
			list_[i] = data;
			if (!dic_.ContainsKey(data.Label)) {
				dic_.Add(data.Label, i);
			}
		}
	}
	
	public static void OnDestroy() {
		list_ = null;
		if (dic_ != null) {
			dic_.Clear();
			dic_ = null;
		}
	}
}
