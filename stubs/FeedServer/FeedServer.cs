// Stands in for New York's open-data results feeds and the app's jackpot endpoint, which can't be
// reached here: an HTTP server on 127.0.0.1 that serves each from a data file named after the
// last part of its path (/resource/d6yy-54nr.json from d6yy-54nr.json, getJackpotInfo.php from
// getJackpotInfo.json). Arguments: the port (default 5080) and the data folder (default data/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public static class FeedServer {

	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
		string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
		Start(port, data);
		Console.WriteLine("Serving " + data + " on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(int port, string data) {
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => {
			while (listener.IsListening) {
				Serve(listener.GetContext(), data);
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	/// <summary>
	/// A file that holds an array of rows is a feed: $where=FIELD &gt; 'VALUE' keeps the rows whose
	/// field is later, and $order=FIELD ASC orders them; otherwise they keep the file's order. Any
	/// other file is served as it is.
	/// </summary>
	static void Serve(HttpListenerContext context, string data) {
		string file = Path.Combine(data, Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath) + ".json");
		byte[] body = new byte[0];
		if (File.Exists(file)) {
			string json = File.ReadAllText(file);
			if (json.TrimStart().StartsWith("[")) {
				IEnumerable<Dictionary<string, string>> rows = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(json);
				Match where = Regex.Match(context.Request.QueryString["$where"] ?? "", @"(\w+)\s*>\s*'([^']*)'");
				if (where.Success) {
					rows = rows.Where(r => string.CompareOrdinal(r[where.Groups[1].Value], where.Groups[2].Value) > 0);
				}
				Match order = Regex.Match(context.Request.QueryString["$order"] ?? "", @"^(\w+)\s+ASC");
				if (order.Success) {
					rows = rows.OrderBy(r => r[order.Groups[1].Value], StringComparer.Ordinal);
				}
				json = JsonSerializer.Serialize(rows);
			}
			body = Encoding.UTF8.GetBytes(json);
			context.Response.ContentType = "application/json";
		} else {
			context.Response.StatusCode = 404;
		}
		context.Response.OutputStream.Write(body);
		context.Response.Close();
	}
}
