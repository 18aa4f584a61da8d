/*
 * Drives the host through the options window and the back key against a fresh server, then checks
 * the screen log, PlayerPrefs.json and the server's account. The options test runs three starts on
 * one data folder: install, a later login, then a takeover after the app folder is wiped.
 */
using System.IO;
using Xunit;

/// <summary>The footer's options, and the back key.</summary>
public class OptionTests
{
	const string MAIN = "until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\nwait 30\n";

	[Fact]
	public void TheOptionsTurnMusicAndSoundOffAndTheServerKeepsThemForANewStartAndATakeover()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install(MAIN + "tap 450 -890\nuntil Options: BGM\nwait 15\ntap -230 -190\nuntil Options: SE\nwait 15\ntap -230 -190\nwait 20\n", speed: 100);
			Assert.Contains("sound BGM_BATTLE volume 0.80", output);
			// The substring starts at the SE window, so 0.00 there shows the BGM toggle already
			// took effect, after the 0.80 seen before it.
			Assert.Contains("sound BGM_BATTLE volume 0.00", output.Substring(output.LastIndexOf("Options: SE")));
			string prefs = File.ReadAllText(game.AppFile("PlayerPrefs.json"));
			Assert.Contains("\"BGM_Flag\":0", prefs);
			Assert.Contains("\"SE_Flag\":0", prefs);

			// The next login carries them: the server keeps them, and the device keeps them after it.
			const string LOGIN = "until While you were away\ntap 0 -190\nuntil scene Main\nwait 30\n";
			// The next start has to come over a second later so the away-bonus window shows, which
			// LOGIN waits for.
			System.Threading.Thread.Sleep(1100);
			output = game.Run("until tap_start\nwait 15\ntap 0 -140\n" + LOGIN, speed: 100);
			Assert.Contains("\"BGM_Flag\":0", File.ReadAllText(game.AppFile("PlayerPrefs.json")));
			Assert.Equal((0, 0), ((int)game.User()["bgm"], (int)game.User()["se"]));
			Assert.Contains("sound BGM_BATTLE volume 0.00", output.Substring(output.LastIndexOf("scene Main")));

			// A takeover on a new device brings the account's options.
			string smile_id = prefs.Substring(prefs.IndexOf("\"SmileId\":\"") + 11, 9);
			// Wiping the app folder drops the prefs and res/manifest, so Install answers the
			// download prompt again as a new device.
			Directory.Delete(game.AppFile(""), true);
			Directory.CreateDirectory(game.AppFile(""));
			System.Threading.Thread.Sleep(1100);
			game.Install("until tap_start\nwait 15\ntype " + smile_id + "\ntap -350 -600\n" + LOGIN, speed: 100);
			Assert.Contains("\"BGM_Flag\":0", File.ReadAllText(game.AppFile("PlayerPrefs.json")));
		}
	}

	[Fact]
	public void TheBackKeyAsksToQuitAndYesQuits()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install(MAIN + "key\nwait 10\ndialog no\nwait 10\nkey\nwait 10\ndialog yes\nwait 20\n", speed: 100);
			Assert.Contains("dialog \"Quit the game?\" Yes / No / Close", output);
			// One quit only: the first back key, answered No, must not quit.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "\nquit\n"));
			Assert.True(output.IndexOf("\nquit\n") > output.LastIndexOf("dialog \"Quit the game?\""));
		}
	}
}
