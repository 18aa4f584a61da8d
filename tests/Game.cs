using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host example in its own process, with a fresh data folder, and returns what it printed.
/// </summary>
public sealed class Game : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public string Run(string script, int frames = 0, string scene = "_Start_")
	{
		var psi = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--scene", scene, "--speed", "20", "--frames", frames.ToString(), "-" })
		{
			psi.ArgumentList.Add(a);
		}
		psi.Environment["UNITY_DATA_PATH"] = DataPath;
		using (var p = Process.Start(psi))
		{
			p.StandardInput.Write(script);
			p.StandardInput.Close();
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Assert.True(p.ExitCode == 0, "host failed:\n" + output + err.Result);
			return output;
		}
	}

	public void Dispose()
	{
		if (Directory.Exists(DataPath)) { Directory.Delete(DataPath, true); }
	}
}
