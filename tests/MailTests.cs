using Xunit;

/// <summary>The mail page: the badge, taking a reward, and a reward taken twice.</summary>
public class MailTests
{
	[Fact]
	public void ARewardIsTakenOnceOnClientAndServerAndTheBadgeCountsDown()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// The second mail (1000 gold): Yes; then again, which the server answers COMPLETED.
			const string MAIL = "tap 340 -240\nuntil Take this present?\nwait 15\ntap 0 -510\nwait 30\n";
			string output = game.Install("until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\nwait 30\ntap -450 -890\nwait 30\n" + MAIL + MAIL, speed: 100);
			Assert.Contains("18 mail_count -420,-840 60x60 \"3\"", output);
			Assert.Contains("18 mail_count -420,-840 60x60 \"2\"", output);
			Assert.Contains("\"This present was already taken.\"", output);
			var user = game.User();
			Assert.Equal(1, (int)user["mail"][1]["state"]);
			Assert.True(long.Parse((string)user["money"]) >= 2000, user.ToJsonString());
			Assert.Matches("money 240,132 300x60 \"20\\d0\"", output);
		}
	}
}
