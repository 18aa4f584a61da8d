/*
 * Gives the dialogs' named parts fixed layer numbers. id holds 82 constants that rise by four from
 * 0 to 324, and LayerIdEx.My adds an offset to one of them to reach a sub-layer of the same part.
 * Callers take a constant from id and call My on it when they need a sub-layer. Neither class
 * keeps any state.
 */
namespace Popup
{
	/// <summary>
	/// Layer numbers of the dialogs' named parts. One table serves the six dialogs that use it: each
	/// name has the same number in every dialog's animation, with three free layers after it for the
	/// part's own sub-layers (My).
	/// </summary>
	public static class id
	{
		/// <summary>
		/// Each number is four above the one before it. A new name therefore fits without moving
		/// any other number only at the end, at 328; putting it in the middle would shift every
		/// later name away from the layer it stands for.
		/// </summary>
		public const int AFTER_MONEY_NUM = 0;
		public const int AFTER_MONEY_TEXT = 4;
		public const int AFTER_SMILE_NUM = 8;
		public const int AF_ATK = 12;
		public const int AF_POWER = 16;
		public const int ANY_TEXT_ALL = 20;
		public const int ANY_TEXT_ALL_ON = 24;
		public const int ANY_TEXT_ATK = 28;
		public const int ANY_TEXT_ATK_ON = 32;
		public const int ANY_TEXT_DOWN = 36;
		public const int ANY_TEXT_DOWN_ON = 40;
		public const int ANY_TEXT_HP = 44;
		public const int ANY_TEXT_HP_ON = 48;
		public const int ANY_TEXT_LV = 52;
		public const int ANY_TEXT_LV_ON = 56;
		public const int ANY_TEXT_PARTY = 60;
		public const int ANY_TEXT_PARTY_ON = 64;
		public const int ANY_TEXT_RARE = 68;
		public const int ANY_TEXT_RARE_ON = 72;
		public const int ANY_TEXT_UP = 76;
		public const int ANY_TEXT_UP_ON = 80;
		public const int ATK_BTN = 84;
		public const int AWARD_ICON = 88;
		public const int BACK_BTN = 92;
		public const int BACK_BTN_TEXT = 96;
		public const int CANCEL_BTN = 100;
		public const int COST_NUM = 104;
		public const int COST_ONE_NUM = 108;
		public const int COST_ONE_TEXT = 112;
		public const int COST_TEN_NUM = 116;
		public const int COST_TEN_TEXT = 120;
		public const int COST_TEXT = 124;
		public const int CUR_ATK = 128;
		public const int CUR_POWER = 132;
		public const int CUR_SUM_SELL = 136;
		public const int DESCRIPTION_TEXT = 140;
		public const int DES_TEXT = 144;
		public const int EXPLAIN_TEXT = 148;
		public const int GACHA_NAME = 152;
		public const int GIVE_BTN = 156;
		public const int GIVE_NO_BTN = 160;
		public const int GIVE_NO_TEXT = 164;
		public const int GIVE_TEXT = 168;
		public const int HP_BTN = 172;
		public const int ICON = 176;
		public const int ITEM_NAME = 180;
		public const int ITEM_NUM = 184;
		public const int LV_BTN = 188;
		public const int MONEY_NUM = 192;
		public const int NAME_ATK = 196;
		public const int NAME_POWER = 200;
		public const int NO_BTN = 204;
		public const int NO_TEXT = 208;
		public const int NUM_TEXT = 212;
		public const int OK_BTN = 216;
		public const int QUESTION_TEXT = 220;
		public const int RANK_NUM = 224;
		public const int RARE_BTN = 228;
		public const int RATE_BTN = 232;
		public const int SELL_1 = 236;
		public const int SELL_10 = 240;
		public const int SELL_ALL_BTN = 244;
		public const int SELL_ALL_NUM = 248;
		public const int SELL_ALL_TEXT = 252;
		public const int SELL_BTN = 256;
		public const int SELL_ONE_BTN = 260;
		public const int SELL_ONE_NUM = 264;
		public const int SELL_ONE_TEXT = 268;
		public const int SELL_ONE_T_TEXT = 272;
		public const int SELL_TEN_BTN = 276;
		public const int SELL_TEN_NUM = 280;
		public const int SELL_TEN_TEXT = 284;
		public const int SELL_TEXT = 288;
		public const int SMILE_NAME = 292;
		public const int SMILE_NUM = 296;
		public const int TITLE_TEXT = 300;
		public const int UNIT_NAME_BOTTOM = 304;
		public const int UNIT_NAME_TOP = 308;
		public const int UP_DOWN_BTN = 312;
		public const int USE_SMILE_TEXT = 316;
		public const int YES_BTN = 320;
		public const int YES_TEXT = 324;
	}

	/// <summary>
	/// My works on any int, not only the constants of id, and it does no range check.
	/// </summary>
	public static class LayerIdEx
	{
		/// <summary>The part's n-th sub-layer.</summary>
		public static int My(this int layer, int n)
		{
			// For n from 1 to 3 the result stays inside the part's block, and My(0) is the part's
			// own layer. n = 4 already lands on the next name: for example, AFTER_MONEY_NUM.My(4)
			// is 4, the value of AFTER_MONEY_TEXT.
			return layer + n;
		}
	}
}
