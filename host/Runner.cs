using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Garrimex;
using UnityEngine;

/// <summary>
/// Runs the frames at Define.FRAME_RATE, follows a script of input, and prints the screen each
/// time it changes: the scene, then each animation drawn with its layers.
/// </summary>
public class Runner
{
	private readonly TextWriter out_;
	private readonly double speed_;
	private string last_screen_ = "";

	public Runner(TextWriter output, double speed)
	{
		out_ = output;
		speed_ = speed;
	}

	public string Screen { get; private set; } = "";

	public void Launch(string first_scene)
	{
		Scenes.Register();
		PlayerLoop.Launch(first_scene);
	}

	/// <summary>One frame; false once the app has quit.</summary>
	public bool Frame()
	{
		var start = DateTime.UtcNow;
		PlayerLoop.RunFrame(1f / Define.FRAME_RATE);
		Screen = Describe();
		if (Screen != last_screen_)
		{
			out_.WriteLine("--- frame " + PlayerLoop.FrameCount);
			out_.Write(Screen);
			last_screen_ = Screen;
		}
		if (PlayerLoop.OpenedUrl != null)
		{
			out_.WriteLine("open url " + PlayerLoop.OpenedUrl);
			PlayerLoop.OpenedUrl = null;
		}
		if (PlayerLoop.QuitRequested)
		{
			out_.WriteLine("quit");
			return false;
		}
		double wait = 1000.0 / (Define.FRAME_RATE * speed_) - (DateTime.UtcNow - start).TotalMilliseconds;
		if (wait > 0) { Thread.Sleep((int)wait); }
		return true;
	}

	private static string Describe()
	{
		var sb = new StringBuilder();
		sb.Append("scene ").Append(PlayerLoop.SceneName).Append('\n');
		if (WebViewManager.Url != null)
		{
			sb.Append("webview ").Append(WebViewManager.Url).Append('\n');
		}
		if (DialogManager.Instance.Message != null)
		{
			sb.Append("dialog \"").Append(DialogManager.Instance.Message).Append("\" ").Append(string.Join(" / ", DialogManager.Instance.Labels)).Append('\n');
		}
		foreach (var kv in Graphic.Drawn)
		{
			var ae = kv.Value as Garrimex.AePlayer;
			if (ae == null)
			{
				// The framework's own figures (bars, lines, the fade) are left out; the rest say what they show.
				string name = kv.Value.GetType().Name;
				if (name == "DrawFade") { sb.Append('[').Append(kv.Key).Append("] fade\n"); }
				else if (!name.StartsWith("Draw")) { sb.Append('[').Append(kv.Key).Append("] ").Append(kv.Value).Append('\n'); }
				continue;
			}
			sb.Append('[').Append(kv.Key).Append("] ae ").Append(ae.Name).Append('\n');
			int i = 0;
			foreach (var layer in ae.Layers)
			{
				AeLayer l = layer.Value;
				string text = l.String;
				if (l.W != 0 || l.H != 0 || !string.IsNullOrEmpty(text))
				{
					sb.Append("  ").Append(i).Append(' ').Append(layer.Key).Append(' ');
					sb.Append(F(l.X)).Append(',').Append(F(l.Y)).Append(' ').Append(F(l.W)).Append('x').Append(F(l.H));
					if (!l.Visible) { sb.Append(" hidden"); }
					if (!string.IsNullOrEmpty(text)) { sb.Append(" \"").Append(text).Append('"'); }
					sb.Append('\n');
				}
				i++;
			}
		}
		// The uGUI texts and sliders of the scene, the sounds playing and the effects shown.
		foreach (var t in PlayerLoop.FindAll<UnityEngine.UI.Text>())
		{
			if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)) { sb.Append("text ").Append(t.gameObject.name).Append(" \"").Append(t.text).Append("\"\n"); }
		}
		foreach (var s in PlayerLoop.FindAll<UnityEngine.UI.Slider>())
		{
			if (s.gameObject.activeInHierarchy) { sb.Append("slider ").Append(s.gameObject.name).Append(' ').Append(s.value.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n'); }
		}
		foreach (var a in PlayerLoop.FindAll<AudioSource>())
		{
			if (a.isPlaying) { sb.Append("sound ").Append(a.clip.name).Append(" volume ").Append(a.volume.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n'); }
		}
		foreach (var ps in PlayerLoop.FindAll<ParticleSystem>())
		{
			if (ps.gameObject.activeInHierarchy && ps.isPlaying) { sb.Append("effect ").Append(ps.gameObject.name).Append('\n'); }
		}
		// The Spine figures, at the place a tap on them aims for (to 20 units), named by the unit they show.
		var units = new Dictionary<GameObject, Character>();
		foreach (var list in new Character[][] { InGame.HeroList, InGame.EnemyList })
		{
			if (list == null) { continue; }
			foreach (var c in list) { if (c != null && c.Spine != null && c.Spine.GameObject != null) { units[c.Spine.GameObject] = c; } }
		}
		foreach (var sa in PlayerLoop.FindAll<Spine.Unity.SkeletonAnimation>())
		{
			if (!sa.gameObject.activeInHierarchy) { continue; }
			var p = sa.transform.position;
			var track = sa.state.GetCurrent(0);
			units.TryGetValue(sa.gameObject, out Character unit);
			sb.Append("spine ").Append(unit != null && unit.Chara != null ? unit.Chara.OriginBase.Label : sa.gameObject.name).Append(' ')
				.Append(System.Math.Round(p.x / 20) * 20).Append(',').Append(System.Math.Round((p.y + Config.IN_GAME_CAMERA_Y) / 20) * 20)
				.Append(' ').Append(track == null ? "-" : track.Animation);
			if (unit != null) { sb.Append(" hp ").Append(unit.Hp).Append('/').Append(unit.HpMax); }
			foreach (var slot in sa.skeleton.Slots) { if (slot.Attachment != null && slot.Name.StartsWith("WPI_")) { sb.Append(" holds ").Append(slot.Attachment.Name); } }
			sb.Append('\n');
		}
		return sb.ToString();
	}

	/// <summary>A field of the scene's component (a serialized panel), or null.</summary>
	private static object Field(object target, string name)
	{
		return target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)?.GetValue(target);
	}

	private static string F(float v)
	{
		return v.ToString("0.#", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Script lines: "tap X Y", "wait N" (frames), "until TEXT [N]" (until the screen shows
	/// TEXT, at most N frames), "key escape", "dialog yes|no", "type TEXT" (into the text entry),
	/// "ui [PANEL.]METHOD [ARG]" (a UI button of the scene), "slide NAME VALUE" (a slider), "close" (the web view), "tapspine NAME" (a
	/// tap on the battle unit of that label, or the owl for OWL, once it is on screen), "drag X Y DY"
	/// (pressed at X Y, moved by DY, released).
	/// Returns false when the app quit or an until ran out.
	/// </summary>
	public bool Run(string line)
	{
		string[] p = line.Trim().Split(' ', 2);
		switch (p[0])
		{
			case "":
			case "#":
				return true;
			case "tap":
				var xy = p[1].Split(' ');
				float x = float.Parse(xy[0], CultureInfo.InvariantCulture), y = float.Parse(xy[1], CultureInfo.InvariantCulture);
				float sx = (x + Define.DISP_W * 0.5f) * UnityEngine.Screen.width / Define.DISP_W, sy = (y + Define.DISP_H * 0.5f) * UnityEngine.Screen.height / Define.DISP_H;
				Input.SetMouse(sx, sy, true);
				if (!Frame()) { return false; }
				Input.SetMouse(sx, sy, false);
				return Frame();
			case "tapspine":
				// A tap where SpineManager looks for the unit (or the owl) of that name.
				SpineObject target = p[1] == "OWL" ? InGame.Owl : null;
				foreach (var list in new Character[][] { InGame.HeroList, InGame.EnemyList })
				{
					foreach (var c in list ?? new Character[0]) { if (c.Chara != null && c.Chara.OriginBase.Label == p[1] && c.Spine != null) { target = c; } }
				}
				if (target == null || target.Spine == null) { out_.WriteLine("no spine " + p[1]); return false; }
				// It is tapped once it is on screen.
				for (int i = 0; i < 3000 && !target.InCamera; i++) { if (!Frame()) { return false; } }
				var aim = target.Spine.Position;
				return Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", aim.x, aim.y + target.CenterY + Config.IN_GAME_CAMERA_Y));
			case "drag":
				// Pressed at X Y, moved by DY over ten frames, then released.
				var d = p[1].Split(' ');
				float x0 = float.Parse(d[0], CultureInfo.InvariantCulture), y0 = float.Parse(d[1], CultureInfo.InvariantCulture), dy = float.Parse(d[2], CultureInfo.InvariantCulture);
				for (int i = 0; i <= 10; i++)
				{
					Input.SetMouse((x0 + Define.DISP_W * 0.5f) * UnityEngine.Screen.width / Define.DISP_W, (y0 + dy * i / 10 + Define.DISP_H * 0.5f) * UnityEngine.Screen.height / Define.DISP_H, true);
					if (!Frame()) { return false; }
				}
				Input.SetMouse((x0 + Define.DISP_W * 0.5f) * UnityEngine.Screen.width / Define.DISP_W, (y0 + dy + Define.DISP_H * 0.5f) * UnityEngine.Screen.height / Define.DISP_H, false);
				return Frame();
			case "wait":
				for (int i = int.Parse(p[1]); i > 0; i--) { if (!Frame()) { return false; } }
				return true;
			case "until":
				string text = p[1];
				int limit = 3000;
				int sp = text.LastIndexOf(' ');
				if (sp > 0 && int.TryParse(text.Substring(sp + 1), out int n)) { limit = n; text = text.Substring(0, sp); }
				for (int i = 0; i < limit; i++)
				{
					if (Screen.Contains(text)) { return true; }
					if (!Frame()) { return false; }
				}
				out_.WriteLine("until ran out: " + text);
				return false;
			case "key":
				Input.PressKey(KeyCode.Escape);
				return Frame();
			case "dialog":
				DialogManager.Instance.Answer(p[1] == "yes");
				return Frame();
			case "ui":
				// A uGUI button's OnClick: a method of the scene's component, or of one of its
				// panels (PANEL.METHOD), with its argument: a panel of the scene, or a text.
				var ui = p[1].Split(' ');
				object scene = Garrimex.SceneManager.Current, button = scene;
				string method = ui[0];
				if (method.Contains('.')) { button = Field(scene, method.Split('.')[0]); method = method.Split('.')[1]; }
				button.GetType().GetMethod(method).Invoke(button, ui.Length > 1 ? new object[] { Field(scene, ui[1]) ?? ui[1] } : null);
				return Frame();
			case "slide":
				// A slider of the scene moved to a value.
				var slide = p[1].Split(' ');
				foreach (var s in PlayerLoop.FindAll<UnityEngine.UI.Slider>()) { if (s.gameObject.name == slide[0]) { s.value = float.Parse(slide[1], CultureInfo.InvariantCulture); } }
				return Frame();
			case "close":
				WebViewManager.CloseWebView();
				return Frame();
			case "type":
				foreach (var t in PlayerLoop.FindAll<InputText>()) { t.Text = p[1]; }
				return true;
			default:
				throw new ArgumentException("unknown script line: " + line);
		}
	}
}
