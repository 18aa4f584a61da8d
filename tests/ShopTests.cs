using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The shop: premium and bargain goods, the gacha, ad goods, boosts, coin purchases, legal pages.</summary>
[Collection("InProcess")]
public class ShopTests
{
	/// <summary>A new account on the shop page after its tutorial, the premium list showing.</summary>
	const string SHOP = "until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\nwait 30\ntap 270 -890\nuntil 800x80 \"Shop\"\nwait 15\ntap 0 -350\nwait 20\n";
	const string BARGAIN = "tap -210 70\nwait 20\n", COINS = "tap 0 70\nwait 20\n", YES = "tap -300 -510\nwait 30\n";

	[Fact]
	public void CoinGoodsSummonAHeroAndDrawAWeaponAfterTheRatePage()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// The hero summon (100 coins): its rate page, then Yes; then the weapon draw (50 coins).
			string output = game.Install(SHOP + "tap 340 -77\nuntil Drop rates\nwait 15\ntap 300 -510\nwait 20\ntap 0 -510\nwait 300\n"
				+ "tap 340 -240\nuntil Drop rates\nwait 15\ntap 0 -510\nwait 300\n", speed: 100);
			Assert.Contains("webview http://127.0.0.1:" + game.Port + "/web/Gacha/hero_rate?lang=English&label=SH_HERO", output);
			Assert.Contains("event \"Glad to join!\"", output);
			Assert.Contains("coin -120,132 260x60 \"150\"", output);
			var user = game.User();
			Assert.Equal(150, (int)user["sx_coin"]["free"]);
			Assert.Contains("HR_HUGO", user["unit"].AsArray().Select(u => (string)u["label"]));
			Assert.Equal(8, user["weapon"].AsArray().Count);
		}
	}

	[Fact]
	public void ACoinGoodTakesItsCostAndAGoodBeyondThePaidCoinsShowsTheCover()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// The paid coin trade (10 paid coins, none held) is covered and its tap opens nothing; then the continue bonus (50 coins).
			string output = game.Install(SHOP + "tap 340 -403\nwait 30\n" + BARGAIN + "tap 340 -403\nuntil Use coins?\nwait 15\n" + YES, speed: 100);
			Assert.Matches("\"Paid coin trade\"\n(  .*\n)*  13 cover -480,-487.5 960x170\n", output);
			Assert.Matches("22 text22 0,0 0x0 \"250\"\n(  .*\n)*  25 text25 0,0 0x0 \"300\"\n(  .*\n)*  27 text27 0,0 0x0 \"Continue bonus\"", output);
			Assert.True(output.IndexOf("ae SXCOIN_DIALOG") > output.IndexOf("\"Continue bonus\""));
			string last = output.Substring(output.LastIndexOf("scene Main"));
			Assert.Contains("Now 10%", last);
			Assert.Contains("coin -120,132 260x60 \"250\"", last);
			Assert.Equal(250, (int)game.User()["sx_coin"]["free"]);
		}
	}

	[Fact]
	public void ABoostDoublesTheGoldAndItsTimeCountsDown()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Gold rush (20 coins, 200% for 60 seconds), the fourth bargain row.
			string output = game.Install(SHOP + BARGAIN + "tap 340 -565\nuntil Use coins?\nwait 15\n" + YES + "wait 6000\n", speed: 100);
			Assert.Contains("17 text17 0,-650 0x0 \"1\"\n  18 text18 0,-650 0x0 \"0\"", output);
			Assert.Contains("17 text17 0,-650 0x0 \"0\"\n  18 text18 0,-650 0x0 \"59\"", output);
			// Each first-floor kill pays 10, 20 while the boost runs.
			int bought = output.IndexOf("coin -120,132 260x60 \"280\"");
			Assert.Matches("money 240,132 300x60 \"(\\d+)\"(.|\n)*money 240,132 300x60 \"\\d+[02468]0\"", output.Substring(bought));
			Assert.Equal(8, (int)game.User()["shop_effect"][0]["mode"]);
		}
	}

	[Fact]
	public void TwoAdGoodsEachPlayTheAdAndPayTheirGold()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install(SHOP + BARGAIN + "tap 340 -77\nwait 400\ntap 340 -77\nwait 400\n", speed: 100);
			Assert.Equal(2, game.ServerLog.Split("api ad_movie/end_ad_movie retry=0").Length - 1);
			// GameCalc.GetShopMoneyADS on floor 1: round(1 / 10 + 10) * 100, twice.
			Assert.Matches("money 240,132 300x60 \"30[0-9]0\"", output);
			Assert.True(long.Parse((string)game.User()["money"]) >= 3000);
		}
	}

	[Fact]
	public void TheLegalPagesOpenAndCloseAndAnUnpaidCoinPurchaseFails()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install(SHOP + COINS + "tap -420 -710\nwait 20\nclose\nwait 10\ntap -210 -710\nwait 20\nclose\nwait 10\n"
				+ "tap 340 -110\nuntil Buy these coins?\nwait 15\n" + YES + "until The purchase failed.\n", speed: 100);
			Assert.Contains("\"Back to title\"", output);
			Assert.Contains("webview http://127.0.0.1:" + game.Port + "/web/tokusho?lang=English", output);
			Assert.Contains("webview http://127.0.0.1:" + game.Port + "/web/payment?lang=English", output);
			// The coin list's background shows with the coin tab's buttons alone.
			int bg = output.IndexOf("ae SXCOINBUY_LIST_BG");
			Assert.Contains("ae SXCOINBUY_LIST_BUTTON", output.Substring(bg, output.IndexOf("--- frame", bg) - bg));
			Assert.Equal(0, (int)game.User()["sx_coin"]["pay"]);
		}
	}

	[Fact]
	public void APaidCoinPurchaseRaisesTheCoinsOnClientAndServer()
	{
		using (var game = new Game(in_process: true))
		{
			game.StartServer();
			game.Install(SHOP);
			// The same game in this process, so that this test's own call makes the store pay.
			System.Threading.Thread.Sleep(1100);
			var screen = new StringWriter();
			var runner = game.Launch("_Start_", screen);
			try
			{
				foreach (var line in ("until tap_start\nwait 15\ntap 0 -140\nuntil While you were away\ntap 0 -190\nuntil scene Main\nwait 30\n"
					+ "tap 270 -890\nwait 30\n" + COINS + "tap 340 -110\nuntil Buy these coins?\nwait 15\n").TrimEnd().Split('\n'))
				{
					Assert.True(runner.Run(line), line + "\n" + screen);
				}
				UnityEngine.Purchasing.StandInStore.Pay();
				foreach (var line in (YES + "wait 120").Split('\n')) { Assert.True(runner.Run(line), line); }
				Assert.Contains("coin -120,132 260x60 \"400\"", runner.Screen);
			}
			finally
			{
				UnityEngine.PlayerLoop.Reset();
			}
			Assert.Equal(100, (int)game.User()["sx_coin"]["pay"]);
			Assert.Contains("api shop/purchase retry=0", game.ServerLog);
		}
	}
}
