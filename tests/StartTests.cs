/*
 * Runs the host without a server; the download screen fades in, with no fade left in its last
 * frame.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartShowsTheDownloadScreenFadedIn()
	{
		using (var game = new Game())
		{
			string output = game.Run("until ae DOWNLOAD 5\nwait 20\n");
			Assert.Contains("scene _Start_\n[MAIN] ae DOWNLOAD\n", output);
			Assert.Contains("] fade\n", output);
			Assert.DoesNotContain("] fade\n", output.Substring(output.LastIndexOf("--- frame")));
		}
	}
}
