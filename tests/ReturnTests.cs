using System.Text.RegularExpressions;
using Xunit;

/// <summary>The quest page's return to the first floor, with its bonus.</summary>
public class ReturnTests
{
	[Fact]
	public void ReturningTo1FPaysTheBonusAndStartsAgainFromFloor1()
	{
		using (var game = new Game())
		{
			game.StartServer();
			// Some floors climbed, then the quest page's return button and Yes.
			string output = game.Install("until tap_start\nwait 15\ntap 0 -140\nuntil Heroes climb\ntap 0 -350\nuntil Finish quests\nwait 15\ntap 0 -350\n" + QuestTests.COMPLETE + "wait 600\n"
				+ "tap -270 -890\nwait 30\ntap -420 70\nuntil Restart bonus\nwait 15\ntap -300 -510\nwait 900\n", speed: 100);
			int dialog = output.LastIndexOf("38 text38 0,0 0x0 \"Return to 1F\"");
			int bonus = int.Parse(Regex.Match(output.Substring(0, dialog), "text22 0,0 0x0 \"\\+(\\d+)\"", RegexOptions.RightToLeft).Groups[1].Value);
			long before = long.Parse(Regex.Match(output.Substring(0, dialog), "money 240,132 300x60 \"(\\d+)\"", RegexOptions.RightToLeft).Groups[1].Value);
			Assert.True(bonus > 0);
			// The time played and the heroes that escaped count towards the bonus.
			Assert.Matches("29 text29 0,0 0x0 \"[1-9]\\d*Defeated\"\n(  .*\n)*  32 text32 0,0 0x0 \"\\d\\d:\\d\\d\"", output.Substring(0, dialog));
			Assert.DoesNotContain("32 text32 0,0 0x0 \"00:00\"", output);
			Assert.Contains("money 240,132 300x60 \"" + (before + bonus) + "\"", output.Substring(dialog));
			Assert.True((int)game.User()["floor"] <= 2, game.User().ToJsonString());
		}
	}
}
