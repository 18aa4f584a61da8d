using UnityEngine;

namespace Garrimex
{
	/// <summary>
	/// The start: made once when the app launches and kept across scene loads. It sets the game
	/// going with UserEntry.Init, then runs the framework's frame: touch, tasks (the active scene's
	/// UpdateMain among them), fade, figures and drawing.
	/// </summary>
	public class Framework : MonoBehaviour
	{
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		private static void Create()
		{
			GameObject go = new GameObject("Garrimex");
			go.AddComponent<Framework>();
			DontDestroyOnLoad(go);
		}

		private void Awake()
		{
			Task.ClearAll();
			SceneManager.Init();
			Fade.Init();
			Fig.Init();
			UserEntry.Init();
		}

		private void Update()
		{
			Touch.Update();
			Fig.Update();
			Task.Run();
			Fade.Update();
			Graphic.Draw();
		}

		private void OnDestroy()
		{
			UserEntry.OnDestroy();
		}
	}
}
