// Stand-in for Unity's WWW: a real HTTP GET run in the background, waited on by yielding it from a coroutine (an IEnumerator
// that runs while the request is not done). The URL's host is replaced by env GAME_SERVER_HOST ("host" or "host:port",
// default 127.0.0.1), so no run calls the fixed addresses the game names; with nothing listening there, error is set.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IEnumerator
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly Task m_Request;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url)
		{
			this.url = url;
			m_Request = Get(ToThisMachine(url));
		}

		static Uri ToThisMachine(string url)
		{
			UriBuilder builder = new UriBuilder(url);
			string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
			if (string.IsNullOrEmpty(host))
				host = "127.0.0.1";
			int colon = host.IndexOf(':');
			if (colon >= 0)
			{
				builder.Port = int.Parse(host.Substring(colon + 1));
				host = host.Substring(0, colon);
			}
			builder.Host = host;
			return builder.Uri;
		}

		async Task Get(Uri uri)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(uri).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		public string url { get; private set; }

		public bool isDone { get { return m_Request.IsCompleted; } }

		// null while running or after a success.
		public string error { get { return isDone ? m_Error : null; } }

		public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// The downloaded image is not decoded: a blank placeholder.
		public Texture2D texture { get { return new Texture2D(2, 2); } }

		object IEnumerator.Current { get { return null; } }

		bool IEnumerator.MoveNext() { return !isDone; }

		void IEnumerator.Reset() { }
	}
}
