using System.Collections.Generic;

namespace Web
{
	/// <summary>
	/// Runs the requests, one at a time, in the order they registered. Error is set by a request
	/// while its error window is up.
	/// </summary>
	public static class System
	{
		private static readonly List<Api> list_ = new List<Api>();
		private static Garrimex.Task task_;
		private static bool init_;

		public static bool Error;

		/// <summary>The account's id, as stored under "UserId".</summary>
		public static string UserId
		{
			get { return UnityEngine.PlayerPrefs.GetString("UserId"); }
		}

		/// <summary>A request is running.</summary>
		public static bool Active
		{
			get { return list_.Count > 0; }
		}

		/// <summary>Set up and idle, so a new request starts at once.</summary>
		public static bool Ready
		{
			get { return init_ && list_.Count == 0 && !Error; }
		}

		public static void Init()
		{
			list_.Clear();
			Error = false;
			Icon.Active = false;
			task_ = new Garrimex.Task(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
			init_ = true;
		}

		public static void OnDestroy()
		{
			if (task_ != null)
			{
				task_.Clear();
				task_ = null;
			}
			list_.Clear();
			init_ = false;
		}

		public static void SetApi(Api api)
		{
			list_.Add(api);
		}

		/// <summary>The running request is finished; the next one starts on the next frame.</summary>
		public static void EndApi()
		{
			if (list_.Count > 0) { list_.RemoveAt(0); }
		}

		/// <summary>Drops every request, as a scene change does.</summary>
		public static void ClearApi()
		{
			list_.Clear();
			Icon.Active = false;
		}

		private static void Update()
		{
			if (list_.Count > 0) { list_[0].Update(); }
		}
	}

	public enum ResultCode
	{
		NORMAL = 0,
		MAINTENANCE = 1000,
		RESTART = 1001,
		USER_BAN = 1002,
		USER_ERROR = 1003,
		RETRY_ERROR = 1004,
		SERVER_MSG = 1005,
		TRANS_ERROR = 2000,
		ERROR_API = 2001,
		USER_WARNNING = 8000,
	}

	/// <summary>
	/// The network activity mark, on while a request waits for its answer.
	/// </summary>
	public static class Icon
	{
		public static bool Active;
	}
}
