/*
 * Holds the layout and gameplay constants shared across scenes, most of them derived from the 1080
 * by 1920 display size in Garrimex.Define. The in-game view is a 1080 by 768 band and the out-game
 * view a 1080 by 1088 band, both centered horizontally. INGAME_RECT and OUTGAME_RECT pack these
 * into Rects built once when the type initializes.
 */
using UnityEngine;

public static class Config {
	#region @const パブリック定数
	/** フェードの速さ */
	public const	float		FADE_SPEED			= 0.3f;						// 秒
	/// <summary>
	/// Worked value: OUTGAME_Y is -960, so this gives -960 * -0.6 = 576. A const may refer to
	/// constants declared further down because all of them are compile-time values.
	/// </summary>
	public const	float		IN_GAME_CAMERA_Y	= Config.OUTGAME_Y * -0.6f;	// カメラのY座標
	/** 背景カメラのサイズ */
	public const	float		BG_CAMERA_W			= Config.INGAME_W;
	public const	float		BG_CAMERA_H			= Config.INGAME_H;
	/** 背景に使うテクスチャのサイズ */
	public const	float		BG_TEX_W			= 2048f;
	public const	float		BG_TEX_H			= 2048f;
	/** 背景のサイズ */
	public const	float		BG_BACK_H			= Config.BG_TEX_H * 0.25f;
	public const	float		BG_MAIN_H			= Config.BG_TEX_H * 0.375f;
	public const	float		BG_TEX_HEIGHT_MAX	= Config.BG_TEX_H * 0.375f;
	/** 背景スクロールの倍率 */
	public const	float		BG_BACK_SCROLL_RATE	= 0.75f;
	public const	float		BG_FRONT_SCROLL_RATE= 1.5f;
	/** 背景カメラの中心 */
	public const	float		BG_CAMERA_CENTER	= Config.INGAME_W * 0.25f;
	/** キャラクターのデフォルトサイズ */
	public const	float		CHARA_DEFAULT_SIZE	= 100f;		// キャラクターのデフォルトサイズ
	public const	float		UNIQUE_CHARA_SIZE	= 150f;		//「ユニーク」になった際のキャラクターのデフォルトサイズ
	/** キャラクターの上下ズレの範囲 */
	public const	float		RANGE_CHARA_Y		= 300f;
	/** インゲーム画面の画角 */
	public const	float		INGAME_X			= -Config.INGAME_W * 0.5f;
	public const	float		INGAME_Y			= 192f;
	public const	float		INGAME_W			= Garrimex.Define.DISP_W;
	public const	float		INGAME_H			= Garrimex.Define.DISP_H * 0.4f;
	/** プレイヤーの数 */
	public const	int			PLAYER_MAX			= 6;
	public const	int			ENEMY_MAX			= 10;
	
	public const	int			MAX_HERO_RANK		= 6;
	public const	int			MAX_WEAPON_RARE		= 5;
	
	public const	int			GAMEOVER_DEAD_COUNT	= 6;
	public const	float		WITHDRAWAL_SPEED	= 700f;

	public const	int			SKILLCREST_MAX		= 9;	// スキルクレストの種類の数
	/** アウトゲーム画面の画角 */
	public const	float		OUTGAME_X			= -Config.OUTGAME_W * 0.5f;
	public const	float		OUTGAME_Y			= -Garrimex.Define.DISP_H * 0.5f;
	public const	float		OUTGAME_W			= Garrimex.Define.DISP_W;
	public const	float		OUTGAME_H			= Garrimex.Define.DISP_H * 0.5f + 128f;
	/// <summary>
	/// This is a static field rather than a const because a Quaternion cannot be a compile-time
	/// constant.
	/// </summary>
	public static	Quaternion	DEG_Y_180			= Quaternion.Euler( 0f, 180f, 0f );

	public	const	string		BONUS_TEXT_COLOR		= "#ffff00";
	public	const	int			BONUS_FONT_SIZE		= 30;

	public  const	string		SHOP_LIMIT_TEXT_COLOR = "#008000";

	public static	readonly Rect	INGAME_RECT		= new Rect( Config.INGAME_X, Config.INGAME_Y, Config.INGAME_W, Config.INGAME_H );
	public static	readonly Rect	OUTGAME_RECT	= new Rect( Config.OUTGAME_X, Config.OUTGAME_Y, Config.OUTGAME_W, Config.OUTGAME_H );
	#endregion
}
