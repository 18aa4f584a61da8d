/*
 * Central engine settings: frame rate, design resolution, touch thresholds, text, sound, loader
 * and area values, and version strings.
 */
namespace Garrimex {
	public static class Define {
		/** プロジェクト */
		public const	string		PROJECT				= "bravetobe";
		public const	string		VERSION				= "1.2";
		/** フレームレート */
		public const	int			FRAME_RATE			= 30;
		/** 画面サイズ */
		public const	float		DISP_W				= 1080f;
		public const	float		DISP_H				= 1920f;
		public const	uint		BACK_COLOR			= 0x000000ffu;
		/** カメラ */
		public const	bool		THREE_D_CAMERA		= true;
		public const	float		THREE_D_FAR			= 1499.9077f;
		/** タッチ */
		public const	int			MAX_TOUCH			= 1;
		public const	float		LONG_TAP_TIME		= 0.5f;
		public const	float		TAP_OVER_LENGTH		= 64f;
		public const	float		FLICK_LENGTH		= 16f;
		/** テキスト */
		public const	int			TEXT_SIZE			= 64;
		public const	string		TEXT_FONT_FILE		= "Font/DFUDMaruGothicStdN-W4";
		public const	int			TEXT_LINE_MAX		= 50;
		public const	int			AE_SKIP_FRAME		= 4;
		/** サウンド */
		public const	int			SOUND_SE_MAX		= 8;
		public const	int			MAX_VOICE_CHANNEL	= 1;
		/** ローダー */
		public const	int			LOADER_MAX			= 4;
		public const	int			LOADER_READER_MAX	= 4;
		public const	int			LOADER_LOADING_MAX	= 8;
		public const	UnityEngine.ThreadPriority	INSTALL_SPEED	= UnityEngine.ThreadPriority.High;
		public const	int			EVENT_CHARA_MAX		= 8;
		/** エリア */
		public const	int			AREA_SIZE			= 10;
		public const	int			AREA_RANDOM_SEED	= 1312;
		/** 音量 */
		public const	float		BGM_VOLUME			= 0.8f;
		public const	float		SE_VOLUME			= 0.5f;
		public const	float		BGM_OFF				= 0f;
		public const	float		SE_OFF				= 0f;
		/** リソースバージョン */
		public static	string		RES_VERSION			= "1.2";
	}
}
