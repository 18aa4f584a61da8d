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
		PlayerLoop.RegisterScene("SoundDebug", () =>
		{
			// The panels show the master data, so the scene comes up once the start-up has installed it.
			var go = new GameObject("SoundDebug");
			go.SetActive(false);
			new GameObject("AfterStartUp").AddComponent<AfterStartUp>().Scene = go;
			var scene = go.AddComponent<SoundDebugManager>();
			var bgm = Panel<SoundDebug.BgmDebug>(scene, "BgmPlayer", "Title", "PlayButton", "VolumeTitle");
			var se = Panel<SoundDebug.SeDebug>(scene, "SePlayer", "Title", "PlayButton", "VolumeTitle");
			Volume(bgm).onValueChanged.AddListener(v => bgm.OnChangeVolume());
			Volume(se).onValueChanged.AddListener(v => se.OnChangeVolume());
			var hero = Panel<SoundDebug.HeroDebug>(scene, "HeroPlayer", "Title", "PlayButton");
			Serialize(hero, "InGameRender", new Texture());
			var bg = new GameObject("InGameBG");
			bg.transform.parent = go.transform;
			bg.AddComponent<InGameBG>();
			Serialize(hero, "InGameBG", bg);
			Panel<SoundDebug.EffectDebug>(scene, "EffectPlayer", "Title", "PlayButton");
		});
	}

	/// <summary>A panel of the scene, with its texts, each named panel.field.</summary>
	private static T Panel<T>(SoundDebugManager scene, string field, params string[] texts) where T : Component, new()
	{
		var go = new GameObject(field);
		go.transform.parent = scene.transform;
		var panel = go.AddComponent<T>();
		foreach (var text in texts)
		{
			var t = new GameObject(field + "." + text);
			t.transform.parent = go.transform;
			Serialize(panel, text, t.AddComponent<UnityEngine.UI.Text>());
		}
		Serialize(scene, field, panel);
		return panel;
	}

	/// <summary>A sound panel's volume slider.</summary>
	private static UnityEngine.UI.Slider Volume(Component panel)
	{
		var go = new GameObject(panel.gameObject.name + ".Volume");
		go.transform.parent = panel.transform;
		var slider = go.AddComponent<UnityEngine.UI.Slider>();
		Serialize(panel, "Volume", slider);
		return slider;
	}

	/// <summary>Brings a scene's objects up once the start-up has run.</summary>
	private class AfterStartUp : MonoBehaviour
	{
		public GameObject Scene;

		private void Update()
		{
			if (!UserEntry.Ready) { return; }
			Scene.SetActive(true);
			Destroy(gameObject);
		}
	}
}
