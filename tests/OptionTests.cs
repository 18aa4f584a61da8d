using System.IO;
using Xunit;

/// <summary>The footer's options, and the back key.</summary>
public class OptionTests
{
	const string MAIN = "until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\nwait 30\n";

	[Fact]
	public void TheOptionsTurnMusicAndSoundOffAndAreSaved()
	{
		using (var game = new Game())
		{
			game.StartServer();
			game.Install(MAIN + "tap 450 -890\nuntil Options: BGM\nwait 15\ntap -230 -190\nuntil Options: SE\nwait 15\ntap -230 -190\nwait 20\n", speed: 100);
			string prefs = File.ReadAllText(game.AppFile("PlayerPrefs.json"));
			Assert.Contains("\"BGM_Flag\":0", prefs);
			Assert.Contains("\"SE_Flag\":0", prefs);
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
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "\nquit\n"));
			Assert.True(output.IndexOf("\nquit\n") > output.LastIndexOf("dialog \"Quit the game?\""));
		}
	}
}
