using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

/// <summary>The sound, hero-motion and effect debug scene, as the first scene.</summary>
[Collection("InProcess")]
public class DebugSceneTests
{
	[Fact]
	public void ThePanelsPlayMusicSoundsAHeroWithItsSkillAndAnEffectAndBackGoesToTheStart()
	{
		using (var game = new Game(in_process: true))
		{
			game.StartServer();
			// In this process, so that the hero panel's hit window can be read.
			var screen = new StringWriter();
			var runner = game.Launch("SoundDebug", screen);
			try
			{
				// The start-up downloads and installs the data, then the scene comes up.
				Run(runner, screen, "until Download the game data now?\ntap 230 -190\nuntil text HeroPlayer.PlayButton \"PLAY\"\n"
					+ "ui BgmPlayer.OnClickNext\nui BgmPlayer.OnClickPlay\nwait 30\nslide BgmPlayer.Volume 0.3\nui SePlayer.OnClickPlay\n");
				Assert.Contains("text BgmPlayer.VolumeTitle \"BGM Volume [0.30]\"", runner.Screen);
				Assert.Contains("sound BGM_BATTLE volume 0.30", runner.Screen);
				Assert.Contains("sound YOUTOBE_SE_01 volume 0.50", runner.Screen);

				// Aldo with his second sword: idle, then the attack; the next hero browsed while he loads leaves him his sword.
				Run(runner, screen, "ui HeroPlayer.OnClickEquipNext\nui HeroPlayer.OnClickPlay\n");
				Assert.Contains("text HeroPlayer.Title \"HERO [Aldo] + EQUIP [Great sword]\"", runner.Screen);
				Run(runner, screen, "ui HeroPlayer.OnClickNext\nuntil IDLE holds WPI_SWORD_02\nui HeroPlayer.OnClickAttack\n");
				Assert.Contains("spine SPINE_HERO -280,300 ATTACK_01 holds WPI_SWORD_02", runner.Screen);

				// The slash effect on him: the skill motion, its effect, and the hit window of SK_SLASH (0.2 s to 0.7 s).
				Run(runner, screen, "until IDLE holds WPI_SWORD_02\nui EffectPlayer.OnClickPlay HeroPlayer\n");
				Assert.Contains("ATTACK_02", runner.Screen);
				var hero = UnityEngine.PlayerLoop.FindAll<SoundDebug.HeroDebug>()[0];
				var hits = new List<bool>();
				for (int i = 0; i < 40; i++)
				{
					hits.Add((bool)typeof(SoundDebug.HeroDebug).GetField("SkillHitDisp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hero));
					Run(runner, screen, "wait 1\n");
				}
				Assert.Contains("effect EFFECT_SLASH_LINE", screen.ToString().Substring(screen.ToString().LastIndexOf("ATTACK_01")));
				int open = hits.IndexOf(true), shut = hits.IndexOf(false, Math.Max(open, 0));
				Assert.True(open > 0 && shut - open >= 0.5f * Garrimex.Define.FRAME_RATE - 1 && shut - open <= 0.5f * Garrimex.Define.FRAME_RATE + 1, string.Join(",", hits));

				Run(runner, screen, "ui OnClickBack\nuntil scene Title\n");
				Assert.DoesNotContain("BGM_BATTLE", runner.Screen);
			}
			finally
			{
				UnityEngine.PlayerLoop.Reset();
			}
		}
	}

	private static void Run(Runner runner, StringWriter screen, string script)
	{
		foreach (var line in script.TrimEnd().Split('\n')) { Assert.True(runner.Run(line), line + "\n" + screen); }
	}
}
