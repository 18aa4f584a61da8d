/*
 * Tests of the start-up download, the title screen, reading a table and writing a file. The two
 * download tests start the stub server and drive the game by script. The second test runs the same
 * game twice, so its second start finds the data the first one installed. The last two tests call
 * the game's code directly, with no server.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The resource download, the master data and the title screen.</summary>
[Collection("InProcess")]
public class DownloadTests
{
	/// <summary>
	/// The download dialog's two buttons: the left one refuses and the right one accepts.
	/// </summary>
	const string NO = "tap -230 -190\n", YES = "tap 230 -190\n";

	[Fact]
	public void NoToTheDownloadQuits()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Run("until Download the game data now?\n" + NO + "wait 5\n");
			Assert.EndsWith("quit\n", output);
		}
	}

	[Fact]
	public void TheFirstStartDownloadsThenTheNextGoesStraightToTheTitle()
	{
		using (var game = new Game())
		{
			game.StartServer();
			string output = game.Run("until Download the game data now?\n" + YES + "until Tap to start\n");
			// The count rises to the manifest's item count, the bar with it.
			var counts = System.Text.RegularExpressions.Regex.Matches(output, "\"(\\d+) / 105\"");
			// More than two counts, the first below 105, show the count rising rather than only
			// reaching its end.
			Assert.True(counts.Count > 2 && counts[0].Groups[1].Value != "105", output);
			Assert.Equal("105", counts[counts.Count - 1].Groups[1].Value);
			Assert.Contains("13 gauge -450,-580 900x40", output);
			Assert.Contains("scene Title\n", output);
			Assert.Contains("48 tap_start -400,-190 800x100 \"Tap to start\"", output);
			Assert.Contains("52 ver -200,810 300x50 \"1.2\"", output);

			// Same game and data folder as the first run, so the data is already installed.
			output = game.Run("until Tap to start\n");
			Assert.DoesNotContain("Download the game data now?", output);
		}
	}

	[Fact]
	public void ATableReadsBackFieldByField()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-table-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
		// Where the game reads its tables: the data path, or the one an earlier run in this process set.
		string tables = Path.Combine(AssetManager.DataPath + "res", "BYTES");
		Directory.CreateDirectory(tables);
		// The game finds a table by its Id.Bytes number, so the copy of res/Bytes/EFFSKILLLIST is
		// saved under that number.
		File.WriteAllBytes(Path.Combine(tables, ((int)Id.Bytes.EFFSKILLLIST).ToString()), ResConv.Load(Path.Combine(UnityEngine.Resources.Root, "..", "Bytes", "EFFSKILLLIST")));
		OriginSkillEffect.Init();
		var e = OriginSkillEffect.GetData("EF_SLASH");
		Assert.Equal(("EF_SLASH", "Slash", 1, 0.5f, 0, 3f, 2f, 0, Id.Se.YOUTOBE_SE_15, 0.1f, Id.Prefab.EFFECT_SLASH_LINE, (Id.Prefab)(-1)),
			(e.Label, e.Name, e.RangeType, e.Front, e.Fig, e.Width, e.Height, e.Info, e.Se, e.SeTime, e.Prefab1, e.Prefab2));
		Assert.Equal(3, OriginSkillEffect.Count);
		if (Directory.Exists(data)) { Directory.Delete(data, true); }
	}

	[Fact]
	public void AFileThatCannotBeWrittenSaysSoAndIsLeftClosed()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-file-" + Guid.NewGuid().ToString("N"));
		// The parent folder does not exist, and the write throws.
		Assert.ThrowsAny<IOException>(() => Garrimex.File.Write(Path.Combine(dir, "missing", "manifest"), new byte[] { 1 }));
		// A write that fails leaves the file free for the next one.
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "manifest");
		// A null buffer throws; the write after it must still succeed on the same file.
		Assert.Throws<NullReferenceException>(() => Garrimex.File.Write(file, null));
		Garrimex.File.Write(file, new byte[] { 1, 2 });
		Assert.Equal(new byte[] { 1, 2 }, Garrimex.File.Read(file));
		Directory.Delete(dir, true);
	}
}
