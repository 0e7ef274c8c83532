/*
 * Test harness: Play points the host at its own saved-settings file, resets its static state,
 * captures console output and feeds it commands, while Server runs the score server on a free
 * local port for the tests that talk to it. Play must be created before any scene access and
 * disposed to restore the console; Server outlives the Play that uses its url.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's host on its own saved settings and runs its commands.</summary>
public sealed class Play : IDisposable
{
	readonly StringWriter _out = new StringWriter();
	readonly TextWriter _console = Console.Out;
	public readonly string prefs;

	public Play(int scene = 0, bool editor = false, string url = "http://localhost:9/score/score.php", string prefs = null)
	{
		// Without a file from a previous run, a new temporary file gives the host empty settings.
		this.prefs = prefs ?? Path.GetTempFileName();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", this.prefs);
		// These statics keep their values between tests, so each Play resets them before the host
		// starts.
		EnviromentController.paused = false;
		SelScreenCont.selected = 0;
		Console.SetOut(_out);
		Host.Start(editor, url);
		if (scene > 0) Engine.LoadScene(scene);
	}

	/// <summary>Runs the commands and gives what they printed.</summary>
	public string Run(params string[] lines)
	{
		// Only text written after this point is returned, so each call sees its own output.
		int from = _out.GetStringBuilder().Length;
		foreach (string line in lines) Host.Run(line);
		return _out.ToString().Substring(from);
	}

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	public static List<GameObject> All(string name) { return Engine.Scene().FindAll(g => g.name == name); }
	public static CarController Car { get { return EnviromentController.instance.playerCar; } }
	public static ScoreHandler Score { get { return EnviromentController.scoreHandler; } }
	public static float Action { get { return Get<UIProgressBar>("ActionBar").value; } }

	public void Dispose() { Console.SetOut(_console); }
}

/// <summary>The score server stand-in on a free port.</summary>
public sealed class Server : IDisposable
{
	readonly HttpListener _listener;
	public readonly string url;

	public Server()
	{
		// Binding to port 0 lets the system pick a free port, which is read and then released for
		// the score server.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		_listener = ScoreServer.Program.Start(port, 0);
		url = "http://localhost:" + port + "/score/score.php";
	}

	public string Post(string form)
	{
		using (HttpClient client = new HttpClient())
			return client.PostAsync(url, new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
	}

	public void Dispose() { _listener.Stop(); }
}
