using UnityEngine;

/// <summary>
/// The scenes the game loads by name, with the components and serialized fields Unity's scene
/// files would give them.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		PlayerLoop.RegisterScene("_Start_", () =>
		{
			var go = new GameObject("GameStart");
			go.AddComponent<GameStart>().input_text_ = go.AddComponent<InputText>();
		});
		PlayerLoop.RegisterScene("Restart", () => new GameObject("Restart").AddComponent<Restart>());
	}
}
