using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the feed replacement on this machine from a data folder of its own, and builds the
/// example's scene against it.
/// </summary>
static class Harness {
	static string data = Directory.CreateTempSubdirectory("feeds").FullName;

	static Harness() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		FeedServer.Start(port, data);
		Environment.SetEnvironmentVariable("UNITY_WWW_ORIGIN", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("persistent").FullName);
	}

	/// <summary>
	/// Starts the app on the sample data, with json in place of the sample file where one is
	/// given, and lets the feeds load unless told not to.
	/// </summary>
	public static Scene Open(string file = null, string json = null, bool settle = true) {
		foreach (string sample in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"))) {
			File.Copy(sample, Path.Combine(data, Path.GetFileName(sample)), true);
		}
		if (file != null) {
			File.WriteAllText(Path.Combine(data, file), json);
		}
		MobileNativeMessage.open = null;
		Scene scene = new Scene();
		if (settle) {
			scene.Settle();
		}
		return scene;
	}

	/// <summary>
	/// A feed of draws a day apart from 2016 on; extraKey names the extra ball's field, or null
	/// where it ends winning_numbers.
	/// </summary>
	public static string Feed(int draws, string extraKey, Func<int, IEnumerable<int>> whites, Func<int, int> extra) {
		return "[" + string.Join(",", Enumerable.Range(0, draws).Select(i => "{\"draw_date\":\"" + new DateTime(2016, 1, 1).AddDays(i).ToString("yyyy-MM-dd") + "T00:00:00.000\",\"winning_numbers\":\"" + string.Join(" ", whites(i)) + (extraKey == null ? " " + extra(i) + "\"" : "\",\"" + extraKey + "\":\"" + extra(i) + "\"") + "}")) + "]";
	}

	public static GameObject Find(this Scene scene, string path) {
		Transform t = scene.canvas.transform;
		foreach (string name in path.Split('/')) {
			t = t.children.First(c => c.gameObject.name == name);
		}
		return t.gameObject;
	}

	public static T Get<T>(this Scene scene, string path) {
		return scene.Find(path).GetComponent<T>();
	}

	public static string Text(this Scene scene, string path) {
		return scene.Get<Text>(path).text;
	}

	public static void Run(this Scene scene, params string[] lines) {
		foreach (string line in lines) {
			scene.Command(line);
		}
	}
}
