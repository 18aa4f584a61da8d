using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes the game loads by name, with the components and serialized fields Unity's scene
/// files would give them.
/// </summary>
public static class Scenes
{
	/// <summary>A [SerializeField] field, as the scene file sets it.</summary>
	private static void Serialize(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	public static void Register()
	{
		PlayerLoop.RegisterScene("_Start_", () =>
		{
			var go = new GameObject("GameStart");
			go.AddComponent<GameStart>().input_text_ = go.AddComponent<InputText>();
		});
		PlayerLoop.RegisterScene("Restart", () => new GameObject("Restart").AddComponent<Restart>());
		PlayerLoop.RegisterScene("Title", () =>
		{
			var go = new GameObject("Title");
			var title = go.AddComponent<Title>();
			title.input_text_ = go.AddComponent<InputText>();
			Serialize(title, "debug_canvas", new GameObject("DebugCanvas"));
			Serialize(title, "debug_langbutton", new GameObject("DebugLangButton"));
			Serialize(title, "debug_panel", new GameObject("DebugPanel"));
			Serialize(title, "debug_lang", go.AddComponent<UnityEngine.UI.Text>());
		});
		PlayerLoop.RegisterScene("Main", () => new GameObject("Main").AddComponent<Main>());
	}
}
