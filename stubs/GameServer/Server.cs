// Stand-in for the game server: listens on 127.0.0.1 and answers each request path
// (/socialsv/<module>/<Action>.do) with the JSON file data/<module>/<Action>.json, decoding the SIM
// server's encrypted `param` field the way ServerParamsUtil.Encrypt_Core builds it. Paths under
// /socialsv/assets/ are served from data/assets/: the asset lists as they are, and each bundle built
// from the plain file it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using SharpCompress.Compressors.LZMA;

namespace GameServerStub
{
	public class Server
	{
		// ----------------------------------------------------------------
		// A request received: its path below /socialsv/ and its decoded form fields.
		public class Request
		{
			public string Path;
			public Dictionary<string, string> Fields;
		}

		// res sent for an endpoint without a data file or an undecodable param; GetBaseData's
		// resCodeList lists it as fatal (state 2).
		public const int RES_NO_DATA = 999;

		HttpListener m_listener;
		readonly List<Request> m_requests = new List<Request>();
		readonly string m_data_dir = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data");

		public string RootURL { get; private set; }

		public List<Request> Requests
		{
			get { lock (m_requests) { return new List<Request>(m_requests); } }
		}

		// ----------------------------------------------------------------
		// Starts listening on 127.0.0.1 (a free port when port is 0); returns the root URL
		// http://127.0.0.1:<port>/socialsv/.
		public string Start(int port = 0)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			m_listener = new HttpListener();
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Start();
			RootURL = "http://127.0.0.1:" + port + "/socialsv/";
			Task.Run(Listen);
			return RootURL;
		}

		public void Stop()
		{
			m_listener.Close();
		}

		async Task Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await m_listener.GetContextAsync();
				}
				catch (Exception)
				{
					return; // closed by Stop
				}
				_ = Task.Run(() => Answer(context));
			}
		}

		// ----------------------------------------------------------------
		void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			string path = context.Request.Url.AbsolutePath;
			byte[] body;
			if (!path.StartsWith("/socialsv/"))
			{
				response.StatusCode = 404;
				body = new byte[0];
			}
			else if (path.StartsWith("/socialsv/assets/"))
			{
				string file = Path.Combine(m_data_dir, "assets", path.Substring("/socialsv/assets/".Length));
				body = File.Exists(file) ? File.ReadAllBytes(file) : Bundle(file);
				response.StatusCode = body != null ? 200 : 404;
				body = body ?? new byte[0];
				Console.WriteLine("GameServer: " + path + " " + response.StatusCode);
			}
			else
			{
				body = Encoding.UTF8.GetBytes(Reply(path.Substring("/socialsv/".Length), ReadForm(context.Request)));
				response.ContentType = "application/json; charset=utf-8";
			}
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}

		// A bundle "<asset>.unity3d.lzma" is made at serve time from the plain file <asset> under
		// data/assets: a zip archive holding it under its file name (an asset bundle of the engine
		// stand-in), packed as LZMA-alone (5 property bytes, the 8-byte unpacked size, the stream) as
		// the download routine unpacks it. Null when there is no such file.
		static byte[] Bundle(string file)
		{
			const string suffix = ".unity3d.lzma";
			string asset = file.EndsWith(suffix) ? file.Substring(0, file.Length - suffix.Length) : null;
			if (asset == null || !File.Exists(asset))
			{
				return null;
			}
			MemoryStream zip = new MemoryStream();
			using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			{
				archive.CreateEntryFromFile(asset, Path.GetFileName(asset));
			}
			MemoryStream packed = new MemoryStream();
			byte[] properties;
			using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed))
			{
				lzma.Write(zip.ToArray(), 0, (int)zip.Length);
				properties = lzma.Properties;
			}
			return properties.Concat(BitConverter.GetBytes(zip.Length)).Concat(packed.ToArray()).ToArray();
		}

		// GET: the query string; POST: the application/x-www-form-urlencoded body.
		static string ReadForm(HttpListenerRequest request)
		{
			if (request.HttpMethod == "POST")
			{
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.ASCII))
				{
					return reader.ReadToEnd();
				}
			}
			return request.Url.Query.TrimStart('?');
		}

		string Reply(string path, string form)
		{
			Dictionary<string, string> fields = ParseForm(form);
			string param;
			// SIM requests carry one encrypted field `param`; CHAT requests send the plain form.
			if (fields.TryGetValue("param", out param))
			{
				string decoded = Decrypt(param);
				fields = decoded == null ? null : ParseForm(decoded);
			}
			Console.WriteLine("GameServer: " + path + " " + (fields == null ? "(bad param)" : string.Join("&", fields.Select(f => f.Key + "=" + f.Value))));
			if (fields == null)
			{
				return "{\"res\":" + RES_NO_DATA + ",\"msg\":\"bad param\"}";
			}
			lock (m_requests)
			{
				m_requests.Add(new Request { Path = path, Fields = fields });
			}

			string name = path.EndsWith(".do") ? path.Substring(0, path.Length - 3) : path;
			string file = Path.Combine(m_data_dir, name + ".json");
			if (!File.Exists(file))
			{
				return "{\"res\":" + RES_NO_DATA + ",\"msg\":\"no data for " + name + "\"}";
			}
			// {ROOT_HTTP}: the root URL with its scheme in capitals ("HTTP://"), which the code's
			// "http:" -> "https:" rewrite of the Common* and DbgDbgRegistAccount requests leaves as it is.
			return File.ReadAllText(file)
				.Replace("{ROOT}", RootURL)
				.Replace("{ROOT_HTTP}", "HTTP" + RootURL.Substring("http".Length))
				.Replace("\"{NOW}\"", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
		}

		static Dictionary<string, string> ParseForm(string form)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				fields[WebUtility.UrlDecode(key)] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return fields;
		}

		// ----------------------------------------------------------------
		// Reverses ServerParamsUtil.Encrypt_Core: hex(md5(p)[0..3]) + hex(p XOR md5(md5(p)[0..3]))
		// + md5hex(p + account part). The key is the first part; it must equal md5(p)[0..3].
		// Returns null when the param is not in that form.
		public static string Decrypt(string param)
		{
			if (param.Length < 40 || param.Length % 2 != 0)
			{
				return null;
			}
			byte[] key;
			byte[] data;
			try
			{
				key = Convert.FromHexString(param.Substring(0, 8));
				data = Convert.FromHexString(param.Substring(8, param.Length - 40));
			}
			catch (FormatException)
			{
				return null;
			}
			byte[] mask = MD5.HashData(key);
			for (int i = 0; i < data.Length; i++)
			{
				data[i] ^= mask[i % mask.Length];
			}
			byte[] hash = MD5.HashData(data);
			for (int i = 0; i < key.Length; i++)
			{
				if (hash[i] != key[i])
				{
					return null;
				}
			}
			return Encoding.ASCII.GetString(data);
		}
	}
}
