/*
 * Holds the server base addresses. RESOURCE is assembled once from the RESOURCE_URL environment
 * variable, or a fixed default when it is unset, followed by RES_VERSION and "/Android/", so a
 * base of "base/" yields "base/1.2/Android/"; no separator is added after the base.
 */
namespace Garrimex {
	public static class ServerUrl {
		/** プロジェクトマネージャー */
		public const string	PROJECT_MANAGER	= "https://project-manager.studio.example/";
		/** 使用プラットフォーム */
		public const string	PLATFORM		= "/Android/";
		/** API */
		public static string	API				= "https://api.studio.example/";
		/** WEB */
		public static string	WEB				= "https://web.studio.example/";
		/** リソース */
		public static string	RESOURCE		= (System.Environment.GetEnvironmentVariable("RESOURCE_URL") ?? "https://s3-ap-northeast-1.amazonaws.com/example-bucket/") + Define.RES_VERSION + "/Android/";
	}
}
