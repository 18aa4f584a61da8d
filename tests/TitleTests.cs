/*
 * Drives the title screen against a fresh server: account creation and login, the hack check, a
 * takeover by id, language changes and the inquiry page. Several tests run more than one start on
 * one data folder; later runs rely on the prefs and account earlier runs left, and on the server
 * log, which keeps every run's lines.
 */
using System.IO;
using Xunit;

/// <summary>The title screen's jobs: new account, login, takeover, language, inquiry.</summary>
public class TitleTests
{
	const string START = "until tap_start\nwait 15\ntap 0 -140\n", OK = "tap 0 -190\n", YES = "tap 230 -190\n";

	static string Prefs(Game game)
	{
		// A missing prefs file reads as empty, so checks on a wiped folder see no keys instead of
		// throwing.
		return File.Exists(game.AppFile("PlayerPrefs.json")) ? File.ReadAllText(game.AppFile("PlayerPrefs.json")) : "";
	}

	[Fact]
	public void AFirstStartMakesAnAccountAndLogsInThenTheNextGetsTheBonus()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install(START + "until scene Main\n");
			Assert.Contains("\"UserId\"", Prefs(game));
			// Creation, hack check and login must be consecutive log lines in this order.
			Assert.Contains("api user/create retry=0\napi user/check_hack retry=0\napi user/login retry=0\n", game.WaitLog("user/login"));

			// Over a second must pass before the next start so the away-bonus window shows for the
			// script to close.
			System.Threading.Thread.Sleep(1100);
			output = game.Run(START + "until While you were away\n" + OK + "until scene Main\n");
			// The log spans both runs, so a single create means the second start logged into the
			// existing account.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.ServerLog, "user/create"));
		}
	}

	[Theory]
	[InlineData("8000", "Irregular play was detected.", "scene Main")]
	[InlineData("1002", "This account is suspended.", "scene Restart")]
	public void TheHackCheckWarnsOrBans(string check, string window, string scene)
	{
		using (var game = new Game())
		{
			game.StartServer("--hack", check);
			string output = game.Install(START + "until " + window + "\n" + OK + "until " + scene + "\n");
			Assert.Contains(scene, output);
		}
	}

	[Fact]
	public void ATakeoverLogsIntoTheAccountOfItsIdAndAnUnknownIdIsRefused()
	{
		using (var game = new Game())
		{
			game.StartServer();
			game.Install(START + "until scene Main\n");
			string first = Prefs(game);
			// The prefixes with their quotes are 11 and 10 characters; the 9 and 32 characters
			// after them are the takeover id and the user id.
			string smile_id = first.Substring(first.IndexOf("\"SmileId\":\"") + 11, 9);
			string user_id = first.Substring(first.IndexOf("\"UserId\":\"") + 10, 32);

			// Wiping the app folder drops the prefs and the downloaded data, so Install answers
			// the download prompt as a new device would.
			Directory.Delete(game.AppFile(""), true);
			Directory.CreateDirectory(game.AppFile(""));
			string output = game.Install("until tap_start\nwait 15\ntype 123456789x\ntap -350 -600\nuntil Could not create the user.\n" + OK + "wait 5\n");
			// The refused takeover must leave no user id behind.
			Assert.DoesNotContain("UserId", Prefs(game));

			System.Threading.Thread.Sleep(1100);
			output = game.Run("until tap_start\nwait 15\ntype " + smile_id + "\ntap -350 -600\nuntil While you were away\n" + OK + "until scene Main\n");
			// Taking over with the first id brings its user id to the new device.
			Assert.Contains("\"UserId\":\"" + user_id + "\"", Prefs(game));
		}
	}

	[Fact]
	public void TheLanguageMenuRestartsInJapaneseAndTheNextLoginKeepsItOnTheServer()
	{
		using (var game = new Game())
		{
			game.StartServer();
			game.Install(START + "until scene Main\n");
			System.Threading.Thread.Sleep(1100);
			// The language choice restarts the game; the script waits for the Japanese title text
			// before starting again.
			string output = game.Run("until tap_start\nwait 15\ntap 350 -600\nwait 2\ntap 210 500\nuntil Select a language\n" + YES + "until タップしてスタート\n"
				+ START + "until While you were away\n" + OK + "until scene Main\n");
			Assert.Contains("scene Restart", output);
			Assert.Contains("\"Language\":\"Japanese\"", Prefs(game));
			Assert.Equal("Japanese", (string)game.User()["lang"]);
		}
	}

	[Fact]
	public void TheDebugLanguagePanelRestartsInSimplifiedChinese()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install("until tap_start\nwait 15\nui OnLangChange\nui OnLangChangeButton cs\nuntil 点击开始\n");
			Assert.Contains("scene Restart", output);
		}
	}

	[Fact]
	public void TheDebugLanguagePanelCancelledLeavesTheTitleTakingTaps()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install("until tap_start\nwait 15\nui OnLangChange\nui OnCancelLangChange\ntap 0 -140\nuntil scene Main\n");
			Assert.Contains("scene Main", output);
		}
	}

	[Fact]
	public void TheInquiryButtonOpensTheInquiryPage()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install("until tap_start\nwait 15\ntap 0 -600\nuntil webview\n");
			Assert.Contains("webview http://127.0.0.1:" + game.Port + "/web/inquiry?user_id=", output);
		}
	}
}
