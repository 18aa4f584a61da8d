/*
 * Starts the server with flags that fail or alter one start-up step, runs the host up to the
 * window that step brings, and checks the host's output, the server log or the prefs file. Server
 * log lines arrive asynchronously, so checks that need a line present go through WaitLog.
 */
using System.IO;
using Xunit;

/// <summary>The start-up's server steps and the request error paths (Web.Api).</summary>
public class ServerRequestTests
{
	const string OK = "tap 0 -190\n", LEFT = "tap -230 -190\n", RIGHT = "tap 230 -190\n";

	[Fact]
	public void ProjectUrlThenVersionCheckThenTheInstaller()
	{
		using (var game = new Game())
		{
			game.StartServer();
			game.Run("until Download the game data now?\n");
			string log = game.WaitLog("manifest");
			// IndexOf gives -1 for a missing line, so url >= 0 together with the strict chain
			// requires all three lines and this order.
			int url = log.IndexOf("api api/project_url retry=0"), version = log.IndexOf("api system/check_version retry=0"), manifest = log.IndexOf("get /res/1.2/Android/manifest");
			Assert.True(url >= 0 && url < version && version < manifest, log);
		}
	}

	[Theory]
	[InlineData("project_url")]
	[InlineData("check_version")]
	public void MaintenanceShowsItsWindowThenQuits(string where)
	{
		using (var game = new Game())
		{
			game.StartServer("--maintenance", where);
			// Maintenance at either step must end the host's output with quit.
			string output = game.Run("until The game is under maintenance.\n" + OK + "wait 5\n");
			Assert.EndsWith("quit\n", output);
		}
	}

	[Fact]
	public void AnotherPackageOpensTheStore()
	{
		using (var game = new Game())
		{
			game.StartServer("--pkgver", "1.3");
			string output = game.Run("until A new version is out.\n" + OK + "wait 5\n");
			Assert.Contains("open url https://store.example/app/com.example.tower\n", output);
			// The new-version window ends the start: check_version is not sent again.
			Assert.DoesNotContain("check_version retry=1", game.ServerLog);
		}
	}

	[Fact]
	public void ADownServerIsRetriedOnceItIsUp()
	{
		using (var game = new Game())
		{
			// No server runs at first; the !server line waits for the unreachable window, then the
			// callback starts the server before OK retries.
			game.Run("until Could not reach the server.\n!server\n" + OK + "until Download the game data now?\n", between: s => game.StartServer());
			// The first project_url attempt found no server, so the server's first line already
			// carries retry=1.
			Assert.Contains("api api/project_url retry=1\napi system/check_version retry=0\n", game.WaitLog("check_version"));
		}
	}

	[Fact]
	public void AnApiErrorResendsOnTheLeftAndRestartsOnTheRight()
	{
		using (var game = new Game())
		{
			game.StartServer("--fail", "system/check_version=2001");
			game.Run("until A server error occurred. (system/check_version)\n" + LEFT + "until Download the game data now?\n");
			Assert.Contains("api system/check_version retry=1\nget /res/1.2/Android/manifest", game.WaitLog("manifest"));

			// StartServer kills the running server and starts another on the same port and data
			// folder; the log keeps both runs' lines.
			game.StartServer("--fail", "system/check_version=2001");
			string output = game.Run("until A server error occurred.\n" + RIGHT + "until scene Restart 100\n");
			Assert.Contains("scene Restart", output);
		}
	}

	[Theory]
	[InlineData(1000, "")]
	[InlineData(1001, "The game restarts.")]
	public void ResultCodesThatRestart(int code, string window)
	{
		using (var game = new Game())
		{
			game.StartServer("--fail", "system/check_version=" + code);
			// Code 1000 shows no window, so the script only waits for the Restart scene.
			string output = game.Run((window == "" ? "" : "until " + window + "\n" + OK) + "until scene Restart 200\n");
			Assert.Contains("scene Restart", output);
		}
	}

	[Fact]
	public void AUserErrorClearsThePrefsBeforeTheRestart()
	{
		using (var game = new Game())
		{
			// Prefs written before the start give the host a user id that the 1003 answer must
			// clear.
			File.WriteAllText(game.AppFile("PlayerPrefs.json"), "{\"UserId\":\"gone\"}");
			game.StartServer("--fail", "system/check_version=1003");
			game.Run("until Your user data was not found.\n" + OK + "until scene Restart 100\n");
			Assert.DoesNotContain("gone", File.ReadAllText(game.AppFile("PlayerPrefs.json")));
		}
	}

	[Fact]
	public void AServerMessageShowsItsTextAndButtonThenItsScene()
	{
		using (var game = new Game())
		{
			game.StartServer("--fail", "system/check_version=1005", "--msg", "{\"msg\":\"Hello from the server\",\"jump\":\"Restart\",\"btn\":\"Go\"}");
			string output = game.Run("until Hello from the server\n" + OK + "until scene Restart 100\n");
			Assert.Contains("\"Go\"", output);
			Assert.Contains("scene Restart", output);
		}
	}
}
