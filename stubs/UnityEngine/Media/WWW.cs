// Stand-in for Unity's WWW: a real HTTP GET through System.Net.Http.HttpClient, started on construction.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new EnvProxy() }) { Timeout = TimeSpan.FromSeconds(30) };

		// The standard http_proxy (https_proxy) setting, read at each request: HttpClient's own reading is once per process.
		private sealed class EnvProxy : IWebProxy
		{
			public ICredentials Credentials { get; set; }
			public Uri GetProxy(Uri u)
			{
				string p = Environment.GetEnvironmentVariable(u.Scheme + "_proxy") ?? Environment.GetEnvironmentVariable(u.Scheme.ToUpperInvariant() + "_PROXY");
				return string.IsNullOrEmpty(p) ? u : new Uri(p.Contains("://") ? p : "http://" + p);
			}
			public bool IsBypassed(Uri u) { return GetProxy(u) == u; }
		}

		private readonly string _url;
		private volatile bool _done;
		private byte[] _bytes = new byte[0];
		private string _error;

		public WWW(string url)
		{
			_url = url;
			Task.Run(() => Fetch());
		}

		private async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(_url).ConfigureAwait(false))
				{
					_bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e is OperationCanceledException ? "Request timeout" : e.Message;
			}
			_done = true;
		}

		public bool isDone { get { return _done; } }
		public string error { get { return _done ? _error : null; } }
		public string text { get { return _done ? System.Text.Encoding.UTF8.GetString(_bytes) : ""; } }
	}
}
