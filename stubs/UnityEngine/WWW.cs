// Stands in for the Unity engine: WWW (real HTTP GET through HttpClient on a worker thread, file://
// reads), WWWForm (url-encoded fields), TextAsset and AssetBundle (a zip archive, below). A downloaded
// texture is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		long m_total = -1, m_received;

		public WWW(string url) : this(url, null, null) { }
		/// <summary>
		/// postData is ignored here: every request is a GET carrying only the given headers,
		/// whereas Unity's WWW sends a POST when postData is given.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment(ref EngineHost.PendingIO);
			m_task = Task.Run(() => Fetch(headers)).ContinueWith(t => Interlocked.Decrement(ref EngineHost.PendingIO));
		}

		async Task Fetch(Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					var path = url.Substring(7);
					while (path.StartsWith("//")) path = path.Substring(1);
					if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
					if (!File.Exists(path)) { m_error = "Couldn't open file " + path; return; }
					m_bytes = File.ReadAllBytes(path);
					m_received = m_total = m_bytes.Length;
					return;
				}
				var req = new HttpRequestMessage(HttpMethod.Get, url);
				if (headers != null)
					foreach (var h in headers) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (var resp = await s_client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token))
				{
					m_total = resp.Content.Headers.ContentLength ?? -1;
					var ms = new MemoryStream();
					using (var s = await resp.Content.ReadAsStreamAsync())
					{
						var buf = new byte[16384];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length, m_cancel.Token)) > 0) { ms.Write(buf, 0, n); m_received += n; }
					}
					m_bytes = ms.ToArray();
					if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e is OperationCanceledException ? "Aborted" : e.Message;
			}
		}

		readonly string url;
		public bool isDone { get { return m_task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : m_total > 0 ? (float)m_received / m_total : 0f; } }
		public int bytesDownloaded { get { return (int)m_received; } }
		// The results wait for the download, as they cannot be read before it ends.
		public string error { get { m_task.Wait(); return m_error; } }
		public byte[] bytes { get { m_task.Wait(); return m_bytes; } }
		public Texture2D texture { get { return error == null ? new Texture2D(8, 8) : null; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public AssetBundle assetBundle { get { return error == null ? new AssetBundle { m_bytes = m_bytes } : null; } }
		public void Dispose() { m_cancel.Cancel(); }

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	// The engine's bundle format is not read. A bundle of this stand-in is a zip archive whose entries
	// are the named assets; an entry is loaded by its full name, or by its file name without extension,
	// as a TextAsset. Bytes that are no zip archive hold no assets.
	public class AssetBundle : Object
	{
		internal byte[] m_bytes;
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle { m_bytes = binary }; }
		public Object LoadAsset(string name)
		{
			if (m_bytes == null || m_bytes.Length < 4 || m_bytes[0] != 'P' || m_bytes[1] != 'K') return null;
			using (var zip = new System.IO.Compression.ZipArchive(new System.IO.MemoryStream(m_bytes)))
			{
				string file = System.IO.Path.GetFileNameWithoutExtension(name);
				foreach (var entry in zip.Entries)
				{
					if (entry.FullName != name && System.IO.Path.GetFileNameWithoutExtension(entry.Name) != file) continue;
					var data = new System.IO.MemoryStream();
					using (var s = entry.Open()) s.CopyTo(data);
					return new TextAsset(data.ToArray());
				}
			}
			return null;
		}
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }
		/// <summary>
		/// The argument is ignored and only m_destroyed is set. In Unity, true also destroys the
		/// objects already loaded from the bundle, which here stay as they are.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}
}
