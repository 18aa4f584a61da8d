using Xunit;

/// <summary>The quest page: counts from kills, a completed quest's window and its reward, the tutorials.</summary>
public class QuestTests
{
	/// <summary>The completion window, then the popularity window of a point-gain quest.</summary>
	public const string COMPLETE = "until Quest complete! 6000\nwait 15\ntap -300 -510\nuntil Popularity gained!\nwait 15\ntap -300 -510\nwait 30\n";

	[Fact]
	public void KillsCompleteAQuestThatPaysPopularityAndOpensTheNext()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Install("until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\n" + COMPLETE, speed: 100);
			Assert.Contains("text8 0,-162.5 0x0 \"0/3\"", output);
			// Skeleton hunt asks for 3 skeletons and pays 3 popularity: 0 -> 3.
			Assert.Contains("text16 0,0 0x0 \"3(+3)\"", output);
			Assert.Contains("text23 0,0 0x0 \"Skeleton hunt\"", output);
			Assert.Contains("13 text13 0,0 0x0 \"3\"\n  14 text14 0,0 0x0 \"0\"\n  16 text16 0,0 0x0 \"3Popularity\"", output);
			Assert.Contains("popular -480,132 260x60 \"3\"", output);
			Assert.Contains("text14 0,-325 0x0 \"Goblin hunt\"", output);
			Assert.Equal("3", (string)game.User()["popular"]);
			Assert.True((int)game.User()["quest"][0]["count"] >= 3);

			// Each tutorial shows once: after a restart neither the opening's nor the quest page's.
			output = game.Restart("wait 60\n");
			Assert.DoesNotContain("Finish quests", output);
			Assert.DoesNotContain("Heroes climb", output);
			Assert.DoesNotContain("text24 0,0 0x0 \"Quest complete!\"", output);
		}
	}
}
