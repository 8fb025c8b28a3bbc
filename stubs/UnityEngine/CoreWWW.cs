// Stand-in for Unity's WWW (engine stand-in): a real HTTP GET on a background task through the host's proxy.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static HttpClient client;
		static object clientProxy;
		readonly string link;
		volatile bool done;
		byte[] data = new byte[0];
		string err;

		public WWW(string url)
		{
			link = url;
			if (client == null || clientProxy != Engine.Proxy)
			{
				clientProxy = Engine.Proxy;
				client = new HttpClient(new HttpClientHandler { Proxy = Engine.Proxy, UseProxy = Engine.Proxy != null });
			}
			HttpClient http = client;
			Task.Run(delegate { Fetch(http); });
		}

		void Fetch(HttpClient http)
		{
			try
			{
				using (HttpResponseMessage r = http.GetAsync(link).GetAwaiter().GetResult())
				{
					data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode)
						err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				err = e.GetBaseException().Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// Jumps from 0 to 1 at completion, whereas Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; } }
		/// <summary>
		/// Always null here, whereas Unity builds a Texture2D from the downloaded bytes.
		/// </summary>
		public Texture2D texture { get { return null; } }

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}
}
