/*
 * Sends analytics to Firebase. Create records the IDFA and the language as user properties and
 * picks a currency label from the language; each other method logs one named event with its
 * arguments as parameters. The currency label is the only shared state and is attached only to the
 * two purchase events, so Create should run before them. Before Create, or after Destroy, those
 * events pass null as the currency.
 */
using Firebase.Analytics;
using Garrimex;

public class FBase {
	
	/** 初期化 */
	public static void Create() {
		FirebaseAnalytics.SetUserProperty( "IDFA", WebUtility.GetIdfa() );
		FirebaseAnalytics.SetUserProperty( "ランゲージ", CommonData.Language.ToString() );
		// カレンシー
		switch( CommonData.Language ) {
			case UnityEngine.SystemLanguage.Japanese:
				currency_ = "日本円"; break;
			case UnityEngine.SystemLanguage.ChineseSimplified:
			case UnityEngine.SystemLanguage.ChineseTraditional:
			case UnityEngine.SystemLanguage.Chinese:
				currency_ = "人民元"; break;
			default:
				currency_ = "米国ドル"; break;
		}
	}
	
	/** 解放 */
	public static void Destroy() {
		currency_ = null;
	}
	
	/** ログイン */
	public static void Login() {
		FirebaseAnalytics.LogEvent( "ログイン" );
	}
	/** 言語変更 */
	public static void Language() {
		FirebaseAnalytics.SetUserProperty( "ランゲージ", CommonData.Language.ToString() );
		FirebaseAnalytics.LogEvent( "ランゲージ変更", "ランゲージ", CommonData.Language.ToString() );
	}
	/** 商品購入確認 */
	public static void CheckOut( string itemID, int quantity, float price ) {
		FirebaseAnalytics.LogEvent( "商品購入確認", new Parameter("購入物", itemID), new Parameter( "通貨", currency_), new Parameter("個数", quantity), new Parameter("値段", price ));
	}
	/** 商品購入 */
	public static void Purchase( string itemID, int quantity, float price ) {
		FirebaseAnalytics.LogEvent( "商品購入", new Parameter("購入物", itemID), new Parameter( "通貨", currency_), new Parameter("個数", quantity), new Parameter("値段", price ));
	}
	/** フロア到達 */
	public static void FloorArrival( int floor ) {
		FirebaseAnalytics.LogEvent( "フロア到達情報", new Parameter("到達フロア", floor ) );
	}
	/** クエスト達成 */
	public static void AchievementOfQuest( string label, string name ) {
		FirebaseAnalytics.LogEvent( "クエスト達成", new Parameter("クエスト名", label ), new Parameter( "クエスト内容", name ));
	}
	/** 広告タップ */
	public static void AdTap( string item ) {
		FirebaseAnalytics.LogEvent( "広告タップ", new Parameter("項目", item ));
	}
	/** サインアップ */
	public static void SignUp() {
		FirebaseAnalytics.LogEvent( "サインアップ" );
	}
	/// <summary>
	/// The tutorial type is sent by its enum name, so renaming an enum member changes the logged
	/// value.
	/// </summary>
	public static void Tutorial( Popup.TutorialWindow.Type type ) {
		FirebaseAnalytics.LogEvent( "チュートリアル", "クリア", type.ToString() );
	}
	/** ヒーロー */
	public static void EmployHero( int id ) {
		FirebaseAnalytics.LogEvent( "雇用ヒーローID", "ヒーローID", id );
	}
	public static void RankUpHero( int id ) {
		FirebaseAnalytics.LogEvent( "ランクアップヒーロー", "ID", id );
	}
	public static void LevelUpHero( int id, int level ) {
		FirebaseAnalytics.LogEvent( "レベルアップヒーロー", new Parameter("ID", id ), new Parameter( "レベル", level ));
	}
	/** 装備 */
	public static void EquipWeapon( string label) {
		FirebaseAnalytics.LogEvent( "装備武器",  "ラベル", label);
	}
	public static void LevelUpWeapon( string label, int level ) {
		FirebaseAnalytics.LogEvent( "レベルアップ武器", new Parameter("ラベル", label ), new Parameter( "レベル", level ));
	}

	static private string	currency_ = null;
}
