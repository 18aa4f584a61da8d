namespace Garrimex
{
	/// <summary>
	/// The component of each scene that the framework updates once a frame while scenes are active.
	/// </summary>
	public abstract class BaseScene : UnityEngine.MonoBehaviour
	{
		protected void Awake()
		{
			SceneManager.Current = this;
		}

		public virtual void UpdateMain()
		{
		}
	}

	public static class SceneManager
	{
		private static bool active_ = true;

		public static BaseScene Current { get; internal set; }

		public static void LoadScene(string name)
		{
			Current = null;
			UnityEngine.SceneManagement.SceneManager.LoadScene(name);
		}

		/// <summary>While inactive, no scene's UpdateMain runs.</summary>
		public static void SetActive(bool active)
		{
			active_ = active;
		}

		internal static void Init()
		{
			active_ = true;
			Current = null;
			Task.Create(Update, Priority.USER_SCENE_MAIN);
		}

		private static void Update()
		{
			if (active_ && Current) { Current.UpdateMain(); }
		}
	}
}
