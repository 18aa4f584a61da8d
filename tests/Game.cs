using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host example in its own process with a fresh data folder, against the game server
/// stand-in on a free port of 127.0.0.1 (once StartServer has started it), and returns what the
/// host printed.
/// </summary>
public sealed class Game : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly int Port;
	private readonly StringBuilder server_log_ = new StringBuilder();
	private Process server_;

	/// <summary>The port of every game in this process: the addresses are read once a process.</summary>
	private static readonly Lazy<int> in_process_port_ = new Lazy<int>(FreePort);

	/// <summary>A game on a free port; one that Launch runs in this process takes this process's port.</summary>
	public Game(bool in_process = false)
	{
		Port = in_process ? in_process_port_.Value : FreePort();
		Directory.CreateDirectory(Path.Combine(DataPath, "app"));
	}

	private static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>What the server has printed so far: a line a request.</summary>
	public string ServerLog
	{
		get { lock (server_log_) { return server_log_.ToString(); } }
	}

	/// <summary>Waits up to five seconds for the server to print text; the log so far.</summary>
	public string WaitLog(string text)
	{
		for (int i = 0; i < 100 && !ServerLog.Contains(text); i++) { Thread.Sleep(50); }
		return ServerLog;
	}

	public string AppFile(string name)
	{
		return Path.Combine(DataPath, "app", name);
	}

	private static ProcessStartInfo Dotnet(string dll, params string[] args)
	{
		var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
		foreach (var a in args) { psi.ArgumentList.Add(a); }
		return psi;
	}

	public void StartServer(params string[] flags)
	{
		StopServer();
		var args = new[] { "--port", Port.ToString(), "--data", Path.Combine(DataPath, "server") };
		var psi = Dotnet("GameServer.dll", args);
		foreach (var f in flags) { psi.ArgumentList.Add(f); }
		server_ = Process.Start(psi);
		server_.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (server_log_) { server_log_.Append(e.Data).Append('\n'); } } };
		server_.BeginOutputReadLine();
		for (int i = 0; i < 100 && !ServerLog.Contains("listening"); i++) { Thread.Sleep(50); }
	}

	public void StopServer()
	{
		if (server_ != null && !server_.HasExited) { server_.Kill(); server_.WaitForExit(); }
		server_ = null;
	}

	/// <summary>Starts the host, feeds it the script line by line, and returns its output.</summary>
	public string Run(string script, int frames = 0, string scene = "_Start_", Action<string> between = null, int speed = 20, int seed = 7)
	{
		var psi = Dotnet("Host.dll", "--scene", scene, "--speed", speed.ToString(), "--frames", frames.ToString(), "-");
		psi.Environment["UNITY_DATA_PATH"] = Path.Combine(DataPath, "app");
		psi.Environment["PROJECT_MANAGER_URL"] = "http://127.0.0.1:" + Port + "/Api/abs_api";
		psi.Environment["RESOURCE_URL"] = "http://127.0.0.1:" + Port + "/res/";
		psi.Environment["UNITY_NETWORK_SYNC"] = "1";
		psi.Environment["UNITY_RANDOM_SEED"] = seed.ToString();
		using (var p = Process.Start(psi))
		{
			var output = new StringBuilder();
			p.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (output) { output.Append(e.Data).Append('\n'); } } };
			p.BeginOutputReadLine();
			var err = p.StandardError.ReadToEndAsync();
			string last_until = "";
			foreach (var line in script.Split('\n'))
			{
				if (line.StartsWith("!"))
				{
					// The test's own step, once the host has printed what the previous lines wait for.
					for (int i = 0; i < 600 && !Has(output, last_until); i++) { Thread.Sleep(50); }
					between(line.Substring(1));
					continue;
				}
				if (line.StartsWith("until ")) { last_until = line.Substring(6); }
				p.StandardInput.WriteLine(line);
			}
			p.StandardInput.Close();
			p.WaitForExit();
			string text;
			lock (output) { text = output.ToString(); }
			Assert.True(p.ExitCode == 0, "host failed:\n" + text + err.Result);
			return text;
		}
	}

	private static bool Has(StringBuilder output, string until)
	{
		int sp = until.LastIndexOf(' ');
		if (sp > 0 && int.TryParse(until.Substring(sp + 1), out int n)) { until = until.Substring(0, sp); }
		lock (output) { return output.ToString().Contains(until); }
	}

	/// <summary>
	/// A new start of the game a second after the last (so the away bonus has something to pay):
	/// the title's tap, the bonus window closed, the Main scene, then the script.
	/// </summary>
	public string Restart(string script)
	{
		Thread.Sleep(1100);
		return Run("until tap_start\nwait 15\ntap 0 -140\nuntil While you were away\ntap 0 -190\nuntil scene Main\n" + script, speed: 100);
	}

	/// <summary>Run, after agreeing to the download on a first start.</summary>
	public string Install(string script, int speed = 20, int seed = 7)
	{
		return Run((File.Exists(AppFile("res/manifest")) ? "" : "until Download the game data now?\ntap 230 -190\n") + script, speed: speed, seed: seed);
	}

	/// <summary>
	/// The game in this process, from the scene given, for a test that reads or sets its state
	/// itself; the caller resets the PlayerLoop at the end.
	/// </summary>
	public Runner Launch(string scene, StringWriter screen)
	{
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(DataPath, "app"));
		Environment.SetEnvironmentVariable("PROJECT_MANAGER_URL", "http://127.0.0.1:" + Port + "/Api/abs_api");
		Environment.SetEnvironmentVariable("RESOURCE_URL", "http://127.0.0.1:" + Port + "/res/");
		Environment.SetEnvironmentVariable("UNITY_NETWORK_SYNC", "1");
		// A quit app keeps AutoSellSetting's instance with its flags dropped; a new process has none.
		typeof(AutoSellSetting).GetField("instance_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		var runner = new Runner(screen, 100);
		runner.Launch(scene);
		return runner;
	}

	/// <summary>The server's state of the one account it holds.</summary>
	public System.Text.Json.Nodes.JsonNode User()
	{
		return System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(DataPath, "server"), "*.json")[0]));
	}

	public void Dispose()
	{
		StopServer();
		if (Directory.Exists(DataPath)) { Directory.Delete(DataPath, true); }
	}
}
