using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The hero page: list, detail, level-up, evolution, dismissal, sort, summon list.</summary>
public class HeroTests
{
	/// <summary>A new account on the hero page, its list showing.</summary>
	const string HEROES = "until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\nwait 30\ntap -90 -890\nuntil Level up and evolve\nwait 15\ntap 0 -350\nwait 10\n";
	/// <summary>The list's first and second rows, the detail window's buttons, the level-up window's OK.</summary>
	const string ROW0 = "tap 340 -77\nuntil \"Back\"\nwait 15\n", ROW1 = "tap 340 -240\n";
	const string CLOSE = "tap -300 -510\nwait 5\n", LV1 = "tap 0 -390\n", LV10 = "tap -300 -390\n", LV100 = "tap 300 -510\n", EVO = "tap 0 -510\n";
	const string OK = "until Raise the level\nwait 10\ntap 0 -510\nwait 5\n";
	/// <summary>The sort window: by rarity, highest first.</summary>
	const string SORT_RARITY = "tap 420 70\nuntil Sort heroes\nwait 15\ntap 0 -390\nwait 2\ntap -300 -270\nwait 2\ntap 0 -510\nwait 20\n";

	static JsonNode Unit(Game game, string label)
	{
		return game.User()["unit"].AsArray().First(u => (string)u["label"] == label);
	}

	[Fact]
	public void LevelUpsTakeTheirCostOnClientAndServerAndTooLittleMoneyIsRefused()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Lv1 -> 2 costs round(((2*3*5 - 1*2*3) / 18) + 9) = 10; Lv2 -> 12 costs round(((12*13*25 - 30) / 18) + 90) = 305.
			string output = game.Install(HEROES + ROW0 + LV1 + OK + LV10 + OK + LV100 + "wait 20\n" + CLOSE + "wait 30\n", speed: 100);
			Assert.Contains("115 text115 0,0 0x0 \"Aldo\"", output);
			Assert.Contains("money 240,132 300x60 \"685\"", output);
			Assert.Equal(12, (int)Unit(game, "HR_ALDO")["lv"]);
			Assert.Equal("685", (string)game.User()["money"]);
			// Lv12 -> 112 costs far more than 685: the window never opens.
			Assert.True(output.LastIndexOf("ae LEVELUP_DIALOG") < output.IndexOf("money 240,132 300x60 \"685\""));
		}
	}

	[Fact]
	public void DismissalsAndAnEvolutionReachTheServerAndSurviveANewStart()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Dismiss mode; two heroes leave for their popularity, then Aldo (20 popularity and an evolution stone) evolves.
			const string DISMISS = "until \"Yes\"\nwait 15\ntap -300 -510\nwait 10\n";
			string output = game.Install(HEROES + "tap 210 70\nwait 5\n" + ROW1 + DISMISS + ROW1 + DISMISS + "tap 210 70\nwait 5\n"
				+ ROW0 + EVO + "until ae STATUS\nwait 15\ntap -300 -510\nwait 30\n", speed: 100);
			// Bran (rank 0) gives (0 + 1) * 10, Cora (rank 1) gives (1 + 1) * 10.
			Assert.Contains("popular -480,132 260x60 \"30\"", output);
			Assert.Matches("30 text30 \\S+ 0x0 \"Aldo\\+\"", output);
			// The evolution's status window: the hit points' up arrow shows, its down arrow not.
			Assert.Matches("55 mark55 \\S+ \\S+ hidden\n  56 mark56 \\S+ \\S+\n", output);
			var aldo = game.User()["unit"].AsArray().First(u => (int)u["id"] == 1);
			Assert.Equal(("HR_ALDO_EX", 1), ((string)aldo["label"], (int)aldo["rank"]));
			// The evolved hero's hit points rise with its maximum (the new hero's hp base, 130).
			Assert.Equal(GameCalc.HpCalc(130, 1), (int)aldo["max_hp"]);
			Assert.Contains("api hero/rank_up retry=0", game.ServerLog);
			Assert.Equal(("30", 5), ((string)game.User()["popular"], game.User()["unit"].AsArray().Count));

			// After a new start the two stay gone and the popularity stays.
			output = game.Restart("wait 30\n");
			Assert.Contains("popular -480,132 260x60 \"30\"", output);
			Assert.DoesNotContain("\"Bran\"", output);
		}
	}

	[Fact]
	public void AHiredHeroJoinsWithTheServersIdLevelsUpAndStaysAfterANewStart()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Hugo (400 gold) hired from the summon list; by rarity, highest first, he leads the list and goes up a level.
			const string HIRE = "tap -210 70\nuntil \"Hugo\"\nwait 15\ntap 340 -77\nuntil \"Hugo 400\"\nwait 15\ntap 230 -190\nwait 20\ntap -420 70\nwait 20\n";
			string output = game.Install(HEROES + HIRE + SORT_RARITY + ROW0 + LV1 + OK + CLOSE + "wait 30\n", speed: 100);
			Assert.DoesNotContain("server error", output);
			var hugo = Unit(game, "HR_HUGO");
			Assert.Equal((8, 2), ((int)hugo["id"], (int)hugo["lv"]));
			Assert.Contains("api summon/summon retry=0", game.ServerLog);
			Assert.Contains("api hero/lv_up retry=0", game.ServerLog);

			output = game.Restart("wait 30\ntap -90 -890\nwait 20\n");
			Assert.Matches("30 text30 \\S+ 0x0 \"Hugo\"", output);
			Assert.DoesNotContain("\"Hugo 400\"", output);
		}
	}

	[Fact]
	public void NearTheLevelCapNoButtonGoesPastItAndAHeroWithoutItsEvolutionStoneShowsNone()
	{
		using (var game = new Game())
		{
			game.StartServer();
			game.Install(HEROES, speed: 100);
			// Aldo at Lv 95, money for 1000 levels (the buttons count 10, 100 and 1000), his stone gone; by level, highest first, he leads.
			var user = game.User();
			user["money"] = "100000000000";
			user["unit"].AsArray().First(u => (string)u["label"] == "HR_ALDO")["lv"] = 95;
			user["item"].AsArray().Remove(user["item"].AsArray().First(i => (string)i["label"] == "IT_EVO_STONE"));
			System.IO.File.WriteAllText(System.IO.Directory.GetFiles(System.IO.Path.Combine(game.DataPath, "server"), "*.json")[0], user.ToJsonString());
			string output = game.Restart("wait 30\ntap -90 -890\nwait 20\n"
				+ "tap 420 70\nuntil Sort heroes\nwait 15\ntap -300 -270\nwait 2\ntap 0 -510\nwait 20\n" + ROW0 + LV1 + "wait 20\n" + LV10 + "wait 20\n" + LV100 + "wait 20\n" + CLOSE + "wait 30\n");
			Assert.Contains("115 text115 0,0 0x0 \"Aldo\"", output);
			Assert.Contains("66 text66 0,0 0x0 \"0\"", output);
			Assert.DoesNotContain("ae LEVELUP_DIALOG", output);
			Assert.Equal(95, (int)Unit(game, "HR_ALDO")["lv"]);
		}
	}

	[Fact]
	public void TheSortReordersTheListAndSurvivesARestart()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// By rarity, highest first: Gale (rank 2) leads.
			string output = game.Install(HEROES + SORT_RARITY, speed: 100);
			Assert.Matches("ae EQUIP_LIST\n(  .*\n)*  30 text30 \\S+ 0x0 \"Gale\"", output.Substring(output.LastIndexOf("scene Main")));
			output = game.Restart("wait 30\ntap -90 -890\nwait 20\n");
			Assert.Contains("\"BRAVE-TYPE\":1", System.IO.File.ReadAllText(game.AppFile("PlayerPrefs.json")));
			int list = output.IndexOf("ae EQUIP_LIST", output.LastIndexOf("scene Main"));
			Assert.Matches("30 text30 \\S+ 0x0 \"Gale\"", output.Substring(list, 3000));
		}
	}

	[Fact]
	public void TheSummonListShowsAndRefreshesWhenItsTimeIsUp()
	{
		using (var game = new Game())
		{
			game.StartServer("--summon-update", "2");
			// The list's time is wall-clock seconds: 2400 frames at speed 20 are 4 seconds.
			string output = game.Install(HEROES + "tap -210 70\nuntil \"Hugo\"\nwait 2400\n", speed: 20);
			Assert.Matches("text14 \\S+ 0x0 \"Hugo\"", output);
			Assert.Contains("api summon/get_summon_list retry=0", game.WaitLog("summon"));
		}
	}
}
