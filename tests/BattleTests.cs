using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The Main scene: the battle floor by floor, the footer's ticker, the owl.</summary>
public class BattleTests
{
	/// <summary>A new account, in the Main scene after the opening.</summary>
	const string MAIN = "until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\n";

	[Fact]
	public void HeroesFightFloorsAdvanceAndTheDropsReachTheServer()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install(MAIN + QuestTests.COMPLETE + "wait 4000\n", speed: 100);
			// Each kill pays GameCalc.DropMoney(1) = ceil(0.1 + 9) = 10 on the first floor.
			Assert.Contains("money 240,132 300x60 \"1000\"", output);
			Assert.Contains("money 240,132 300x60 \"1010\"", output);
			Assert.Matches("spine EN_\\w+ -?\\d+,-?\\d+ DEAD", output);
			// A wiped party goes down again, keeping the floor it reached as "back".
			var user = game.User();
			Assert.True(System.Math.Max((int)user["floor"], (int)(user["back"] ?? 0)) >= 3, user.ToJsonString());
			Assert.True(long.Parse((string)user["money"]) > 1000, user.ToJsonString());
			// A new account holds 7 weapons and 4 items (3 hammers, a stone); a drop adds to one of them.
			Assert.True(user["weapon"].AsArray().Count > 7 || user["item"].AsArray().Sum(i => (int)i["count"]) > 4, user.ToJsonString());
			Assert.Contains("api unsent/send retry=0", game.ServerLog);
		}
	}

	[Fact]
	public void ATappedHeroWithACrestUsesItsSkill()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Heroes use their skill only when tapped; ATTACK_02 is the skill motion.
			string output = game.Install(MAIN + "until spine EN_GOBLIN\nwait 200\ntapspine HR_ALDO\nwait 60\n", speed: 100);
			Assert.Matches("spine HR_ALDO -?\\d+,-?\\d+ ATTACK_02", output);
		}
	}

	[Fact]
	public void AWipedPartyIsReportedAndClimbsOnFromTheFloorGivenBack()
	{
		using (var game = new Game())
		{
			game.StartServer("--enemy-lv", "60");
			string output = game.Install(MAIN + "until hp 0/56\nwait 3000\n", speed: 100);
			Assert.Contains("api floor/defeat retry=0", game.ServerLog);
			// The server stands the party up again on floor 1 (a wipe on floor 1 goes back to 1).
			Assert.Equal(1, (int)game.User()["floor"]);
			Assert.Matches("spine HR_ALDO -?\\d+,-?\\d+ \\w+ hp 56/56", output.Substring(output.IndexOf("hp 0/56")));
		}
	}

	[Fact]
	public void TwoOwlsEachPlayAnAdAndPayCoins()
	{
		using (var game = new Game())
		{
			game.StartServer("--enemy-lv", "1");
			const string OWL = "until spine SPINE_OWL 20000\ntapspine OWL\n";
			string output = game.Install(MAIN + QuestTests.COMPLETE + OWL + "until \"310\" 3000\nwait 300\n" + OWL + "until \"320\" 3000\n", speed: 100, seed: 4);
			Assert.Contains("coin -120,132 260x60 \"320\"", output);
			Assert.DoesNotContain("No ad is available now.", output);
			Assert.Equal(2, game.ServerLog.Split("api ad_movie/play_ad_movie retry=0\n").Length - 1);
			Assert.Equal(20, (int)game.User()["sx_coin"]["ads"]);
		}
	}

	[Fact]
	public void TheTickerShowsServerAndLocalLines()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install(MAIN + "wait 1500\n", speed: 100);
			Assert.Contains("ticker -540,-760 1080x60 \"News from the tower: floor 1 and climbing!\"", output);
			Assert.Matches("ticker -540,-760 1080x60 \"#FFFFFF(Welcome to the tower!|Bosses drop chests.|Heroes who flee come back.)\"", output);
		}
	}
}
