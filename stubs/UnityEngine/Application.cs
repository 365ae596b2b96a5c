// Stands in for the Unity engine's application services: the persistent data folder, PlayerPrefs,
// screenshots and WWW downloads. Settings: UNITY_PERSISTENT_DATA_PATH (the data folder) and
// UNITY_WWW_ORIGIN (an origin such as http://127.0.0.1:5080 that takes the place of the scheme and
// host of every http and https URL).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Application {
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) {
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "lottery-simulator");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// There is no renderer: the screenshot is a blank 1x1 PNG, written at the end of the frame as
		/// the engine does. It is written whole under another name first, so that a read never sees
		/// half a file.
		/// </summary>
		public static void CaptureScreenshot(string filename) {
			string path = Path.Combine(persistentDataPath, filename);
			Engine.endOfFrame.Add(() => {
				File.WriteAllBytes(path + ".part", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
				File.Move(path + ".part", path, true);
			});
		}
	}

	/// <summary>
	/// Kept in a file in the persistent data folder, so values last from one start to the next.
	/// </summary>
	public static class PlayerPrefs {
		static string file {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Load() {
			return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		public static int GetInt(string key) {
			return Load().TryGetValue(key, out string value) ? int.Parse(value) : 0;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, string> prefs = Load();
			prefs[key] = value.ToString();
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>
	/// A GET request that runs in the background; a coroutine that yields it waits until isDone.
	/// </summary>
	public class WWW {
		Task<byte[]> request;

		public WWW(string url) : this(url, null, null) {
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			request = Networking.Download.Get(url, headers);
		}

		public bool isDone {
			get { return request.IsCompleted; }
		}

		byte[] bytes {
			get {
				try {
					return request.Result;
				} catch (AggregateException) {
					return new byte[0];
				}
			}
		}

		/// <summary>
		/// The body, or "" when the request failed.
		/// </summary>
		public string text {
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>
		/// A texture of the PNG's size, read from its header.
		/// </summary>
		public Texture2D texture {
			get {
				byte[] png = bytes;
				return png.Length < 24 ? new Texture2D(0, 0) : new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
			}
		}

		static int BigEndian(byte[] b, int i) {
			return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		}
	}
}

namespace UnityEngine.Networking {

	static class Download {
		static HttpClient client = new HttpClient();

		/// <summary>
		/// A file:// URL (any case) reads the local file. The Host header comes from the URL.
		/// </summary>
		internal static async Task<byte[]> Get(string url, Dictionary<string, string> headers) {
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				return await File.ReadAllBytesAsync(url.Substring(7));
			}
			string origin = Environment.GetEnvironmentVariable("UNITY_WWW_ORIGIN");
			if (!string.IsNullOrEmpty(origin)) {
				int path = url.IndexOf('/', url.IndexOf("://") + 3);
				url = origin.TrimEnd('/') + (path < 0 ? "/" : url.Substring(path));
			}
			HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, url);
			foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>()) {
				if (h.Key != "Host") {
					message.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			HttpResponseMessage response = await client.SendAsync(message);
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsByteArrayAsync();
		}
	}
}
