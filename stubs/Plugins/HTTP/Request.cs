// Stand-in for UnityHTTP's HTTP.Request: a real HTTP request sent through HttpClient. Send() starts
// it in the background; the caller polls isDone/Progress from a coroutine and then reads response
// or exception. The static cookie jar is sent with every request and takes the Set-Cookie replies.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace HTTP
{
	public class Request
	{
		public static CookieContainer cookies = new CookieContainer();

		static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { UseCookies = false });

		public Headers headers = new Headers();
		public byte[] bytes;
		// Assigned by the caller, not used: no request goes through the code's fixed proxy host.
		public string proxy_addr;
		public int proxy_port;

		string m_method;
		CancellationTokenSource m_cancel;
		volatile bool m_isDone;
		volatile float m_progress;

		public Uri uri { get; private set; }
		public Response response { get; private set; }
		public Exception exception { get; private set; }
		public bool isDone { get { return m_isDone; } }
		/// <summary>Share of the body received, 0 to 1 (stays 0 while the length is unknown).</summary>
		public float Progress { get { return m_progress; } }

		public Request(string method, string url)
		{
			m_method = method;
			uri = new Uri(url);
		}

		// ----------------------------------------------------------------
		public void Send()
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(m_method), uri);
			if (bytes != null)
			{
				message.Content = new ByteArrayContent(bytes);
			}
			foreach (var header in headers.All)
			{
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
				{
					message.Content.Headers.Remove(header.Key);
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			string cookieHeader = cookies.GetCookieHeader(uri);
			if (cookieHeader.Length > 0)
			{
				message.Headers.TryAddWithoutValidation("Cookie", cookieHeader);
			}

			m_cancel = new CancellationTokenSource();
			CancellationToken token = m_cancel.Token;
			// The frame loop waits a little per frame while a request is out, so replies keep pace.
			Interlocked.Increment(ref UnityEngine.EngineHost.PendingIO);
			Task.Run(() => Run(message, token)).ContinueWith(t => Interlocked.Decrement(ref UnityEngine.EngineHost.PendingIO));
		}

		public void Abort()
		{
			if (m_cancel != null)
			{
				m_cancel.Cancel();
			}
		}

		// ----------------------------------------------------------------
		async Task Run(HttpRequestMessage message, CancellationToken token)
		{
			try
			{
				using (HttpResponseMessage res = await s_client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
				{
					Response r = new Response();
					r.status = (int)res.StatusCode;
					foreach (var header in res.Headers)
					{
						foreach (string value in header.Value) r.headers.Add(header.Key, value);
					}
					foreach (var header in res.Content.Headers)
					{
						foreach (string value in header.Value) r.headers.Add(header.Key, value);
					}
					System.Collections.Generic.IEnumerable<string> setCookies;
					if (res.Headers.TryGetValues("Set-Cookie", out setCookies))
					{
						foreach (string setCookie in setCookies)
						{
							cookies.SetCookies(uri, setCookie);
						}
					}

					long? length = res.Content.Headers.ContentLength;
					using (Stream body = await res.Content.ReadAsStreamAsync(token))
					using (MemoryStream received = new MemoryStream())
					{
						byte[] buffer = new byte[16384];
						int n;
						while ((n = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
						{
							received.Write(buffer, 0, n);
							if (length.HasValue && length.Value > 0)
							{
								m_progress = (float)received.Length / length.Value;
							}
						}
						r.Bytes = received.ToArray();
					}
					response = r;
				}
			}
			catch (Exception e)
			{
				exception = Translate(e);
			}
			finally
			{
				message.Dispose();
			}
			m_isDone = true;
		}

		/// <summary>
		/// Reports a socket failure or a timeout by its own type, as the callers tell those apart;
		/// anything else becomes an HTTPException.
		/// </summary>
		static Exception Translate(Exception e)
		{
			for (Exception inner = e; inner != null; inner = inner.InnerException)
			{
				if (inner is SocketException || inner is TimeoutException) return inner;
			}
			return new HTTPException(e.Message, e);
		}
	}
}
