using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The bag page: the lists, equipping, weapon level-up, selling, auto-sell, sort.</summary>
public class BagTests
{
	/// <summary>A new account on the bag page after its tutorial, the weapon list showing.</summary>
	const string BAG = "until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\nwait 30\ntap 90 -890\nuntil Weapons and items\nwait 15\ntap 0 -350\nwait 20\n";
	/// <summary>The first row's button, and the dialogs' buttons.</summary>
	const string ROW0 = "tap 340 -77\nwait 20\n", LEFT = "tap -300 -510\nwait 20\n", MIDDLE = "tap 0 -510\nwait 20\n", RIGHT = "tap 300 -510\nwait 20\n", LOWER = "tap -300 -390\nwait 20\n";

	static JsonNode Unit(Game game, string label)
	{
		return game.User()["unit"].AsArray().First(u => (string)u["label"] == label);
	}

	[Fact]
	public void BothListsShowAndAGivenWeaponMovesBetweenHeroesOnClientAndServer()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Finn's rod (the fourth row once scrolled) goes to Gale, the other priest; the hero in battle loses it.
			string output = game.Install(BAG + "drag -300 -500 500\nwait 30\ntap -300 -400\nwait 20\ntap 340 -240\nwait 30\ntap -210 70\nwait 20\n", speed: 100);
			Assert.Matches("14 text14 \\S+ 0x0 \"Sword\"", output);
			Assert.Matches("30 text30 \\S+ 0x0 \"Gale\"", output);
			Assert.Matches("spine HR_FINN \\S+ \\w+ hp \\d+/50\n", output.Substring(output.LastIndexOf("scene Main")));
			Assert.Equal((0, 6), ((int)Unit(game, "HR_FINN")["weapon_id"], (int)Unit(game, "HR_GALE")["weapon_id"]));
			Assert.Contains("api weapon/equip retry=0", game.ServerLog);
			// The item list: "count / max".
			Assert.Matches("7 text7 0,0 0x0 \"50\"\n  8 .*\n  9 text9 0,0 0x0 \"2\"", output);
		}
	}

	[Fact]
	public void AWeaponLevelUpTakesMoneyAndMaterialAndOneWithoutTheMaterialIsRefused()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// +1 costs 33 and a hammer; +10 wants ten hammers of the two left, so its window never opens.
			string output = game.Install(BAG + ROW0 + LOWER + MIDDLE + "wait 10\n" + RIGHT, speed: 100);
			string after = output.Substring(output.LastIndexOf("ae LEVELUP_DIALOG"));
			Assert.Contains("60 text60 0,0 0x0 \"967\"", after);
			Assert.Contains("72 text72 0,0 0x0 \"2\"", after);
			Assert.Contains("76 text76 0,0 0x0 \"2\"", after);
			string last = output.Substring(output.LastIndexOf("scene Main"));
			Assert.Contains("ae WEAPON_DIALOG", last);
			Assert.DoesNotContain("ae LEVELUP_DIALOG", last);
		}
	}

	[Fact]
	public void AWeaponLevelUpAndAnItemSaleReachTheServerAndSurviveANewStart()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// The sword +1 (33 gold, a hammer), then one hammer sold (20 gold): one hammer is left.
			game.Install(BAG + ROW0 + LOWER + MIDDLE + LEFT + "tap -210 70\nwait 20\n" + ROW0 + RIGHT + LOWER + LEFT, speed: 100);
			var user = game.User();
			Assert.Equal(2, (int)user["weapon"][0]["lv"]);
			Assert.Equal(1, (int)user["item"].AsArray().First(i => (string)i["label"] == "IT_HAMMER")["count"]);
			Assert.Contains("api weapon/lv_up retry=0", game.ServerLog);
			Assert.Contains("api item/sell retry=0", game.ServerLog);

			// A new start reopens the bag: the hammers show one, the sword (last by level) its level 2.
			string output = game.Restart("wait 30\ndrag -300 -500 500\nwait 30\ntap -210 70\nwait 20\n");
			Assert.Matches("11 text11 \\S+ 0x0 \"2\"\n(  .*\n)*  14 text14 \\S+ 0x0 \"Sword\"", output);
			Assert.Matches("9 text9 \\S+ 0x0 \"1\"\n(  .*\n)*  14 text14 \\S+ 0x0 \"Hammer\"", output);
		}
	}

	[Fact]
	public void SellingOneTenAndAllOfAnItemAddsTheMoney()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Three hammers at 20: one sells, ten are refused, the two left sell.
			string output = game.Install(BAG + "tap -210 70\nwait 20\n" + ROW0 + RIGHT + LOWER + MIDDLE, speed: 100);
			Assert.Contains("192 text192 0,0 0x0 \"1000\"", output);
			int one = output.IndexOf("192 text192 0,0 0x0 \"1020\"");
			Assert.True(one > 0);
			Assert.Contains("184 text184 0,0 0x0 \"2\"", output.Substring(one - 200, 200));
			Assert.Contains("192 text192 0,0 0x0 \"1060\"", output.Substring(one));
			Assert.DoesNotContain("\"1040\"", output.Substring(one));
		}
	}

	[Fact]
	public void AnAutoSellRankSurvivesARestartAndSellsTheNextDroppedWeapon()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Rank 1 (star 1) on, then closed; floor 2's first enemy drops a rank-1 sword.
			string output = game.Install(BAG + "tap 210 70\nuntil Auto-sell dropped\nwait 15\ntap 300 -390\nwait 5\n" + LEFT, speed: 100);
			Assert.Contains("\"AutoSell0\":1", System.IO.File.ReadAllText(game.AppFile("PlayerPrefs.json")));
			Assert.Contains("43 text43 0,0 0x0 \"On\"\n  44 text44 0,0 0x0 \"On\"\n  45 text45 0,0 0x0 \"Off\"\n  46 text46 0,0 0x0 hidden \"Off\"", output);
			// A second away at least, so that the login's away bonus window shows; the game reopens on the bag page, its list filled.
			output = game.Restart("wait 4000\n");
			Assert.Contains("9 text9 0,0 0x0 \"7\"", output);
			Assert.DoesNotContain("9 text9 0,0 0x0 \"0\"", output);
			var user = game.User();
			Assert.True(System.Math.Max((int)user["floor"], (int)(user["back"] ?? 0)) >= 3, user.ToJsonString());
			Assert.Equal(7, user["weapon"].AsArray().Count);
		}
	}

	[Fact]
	public void TheWeaponSortReordersTheListAndFiltersThePartysAndBackToAll()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// By attack, lowest first: the rods (8) lead. Then the party's weapons only (Gale's left out), then all again.
			const string SORT = "tap 420 70\nuntil Sort weapons\nwait 15\n", PARTY = "tap 300 -390\nwait 20\n";
			string output = game.Install(BAG + SORT + LEFT + MIDDLE + SORT + PARTY + MIDDLE + SORT + PARTY + MIDDLE, speed: 100);
			Assert.Matches("9 text9 0,0 0x0 \"6\"(.|\n)*9 text9 0,0 0x0 \"7\"", output);
			string last = output.Substring(output.LastIndexOf("scene Main"));
			Assert.Contains("9 text9 0,0 0x0 \"7\"", last);
			Assert.Matches("0 frame -480,-162.5 960x170\n(  .*\n)*  14 text14 \\S+ 0x0 \"Rod\"", last);
			Assert.Matches("0 frame -480,-650 960x170\n(  .*\n)*  14 text14 \\S+ 0x0 \"Sword\"", last);
		}
	}
}
