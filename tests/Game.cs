// Test helpers: the stand-in server and the console player, each run as its own process as the
// README's start command runs them, so that every test starts from a fresh scene and device.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class Server : IDisposable {
	/// <summary>
	/// Root is the folder holding Quiz.sln, found by walking up from the test binaries.
	/// </summary>
	public static readonly string Root = FindRoot();
	public readonly int Port;
	/// <summary>
	/// A fresh temp file per server keeps tests from sharing state; Dispose deletes it.
	/// </summary>
	public readonly string State = Path.Combine(Path.GetTempPath(), "quiz-" + Guid.NewGuid().ToString("N") + ".json");
	Process process;

	public Server() {
		// Binding port 0 lets the OS pick a free port, which is then released so the server
		// process can bind it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Start();
	}

	static string FindRoot() {
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Quiz.sln"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	public static string Built(string project, string dll) {
		// The server and player builds are taken from the same configuration as the tests, judged
		// by "/Release/" in the test binaries' path.
		string config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
		return Path.Combine(Root, "stubs", project, "bin", config, "net10.0", dll);
	}

	public void Start() {
		process = Process.Start(new ProcessStartInfo("dotnet") {
			ArgumentList = { Built("Server", "QuizServer.dll"), Port.ToString(), State },
			RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		});
		// Stderr is read and dropped so the child does not block on a full pipe.
		process.ErrorDataReceived += (s, e) => { };
		process.BeginErrorReadLine();
		string line;
		// Start returns once the server prints a line containing "listening", or once its output
		// ends, so callers can send requests right away.
		while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
	}

	public void Stop() {
		if (process != null && !process.HasExited) { process.Kill(); process.WaitForExit(); }
		// Cleared so that Stop can run twice, as Dispose does after a test has already stopped the
		// server.
		process = null;
	}

	public void Dispose() {
		Stop();
		File.Delete(State);
	}
}

public sealed class Game : IDisposable {
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	int read, marks;
	public readonly string Device;

	public Game(Server server, string fbUser = null, string lang = "fr_FR.UTF-8", string device = null) {
		// Passing an earlier game's Device restarts the same phone, keeping its prefs and device
		// id; by default each game gets a new folder.
		Device = device ?? Path.Combine(Path.GetTempPath(), "quiz-device-" + Guid.NewGuid().ToString("N"));
		var info = new ProcessStartInfo("dotnet") {
			ArgumentList = { Server.Built("Player", "ConsolePlayer.dll") },
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8
		};
		info.Environment["URL_SERVER"] = "http://127.0.0.1:" + server.Port + "/";
		info.Environment["http_proxy"] = "http://127.0.0.1:" + server.Port;
		info.Environment["DEVICE_DIR"] = Device;
		// An empty value means no Facebook user, which the tests show as a failed login.
		info.Environment["FB_USER"] = fbUser ?? "";
		info.Environment["LC_ALL"] = lang;
		process = Process.Start(info);
		// Lines are collected on a reader thread, hence the lock shared with Do.
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.ErrorDataReceived += (s, e) => { };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	/// <summary>Sends the commands, one a line, and returns what the game printed for them.</summary>
	public string Do(params string[] commands) {
		foreach (string command in commands) process.StandardInput.WriteLine(command);
		// This is a marker line. Do waits until the output holds as many "> wait 0" lines as
		// markers sent (2 on the second call), then returns only the output added since the
		// previous call.
		process.StandardInput.WriteLine("wait 0");
		marks++;
		var clock = Stopwatch.StartNew();
		while (true) {
			lock (output) {
				string all = output.ToString();
				if (Count(all, "> wait 0") >= marks) {
					string text = all.Substring(read);
					read = all.Length;
					return text;
				}
			}
			// A player that has exited, or 60 s without the marker, fails the test with all output
			// so far.
			if (process.HasExited || clock.Elapsed > TimeSpan.FromSeconds(60)) throw new TimeoutException(output.ToString());
			Thread.Sleep(10);
		}
	}

	static int Count(string text, string line) {
		return text.Split('\n').Count(l => l.TrimEnd('\r') == line);
	}

	public void Dispose() {
		// Stdin is closed after quit; an IOException means the player already exited. A player
		// still running after 10 s is killed.
		try { process.StandardInput.WriteLine("quit"); process.StandardInput.Close(); } catch (IOException) { }
		if (!process.WaitForExit(10000)) process.Kill();
	}
}
