// Stands in for UnityEngine.WWW: a real HTTP GET in the background (HttpClient; a proxy named by
// the http_proxy or HTTP_PROXY variable, read when the request starts, is used).
using System;
using System.Net;
using System.Net.Http;
using System.Web;

namespace UnityEngine
{
	public class WWW
	{
		volatile bool done;
		string failure, body;

		public WWW(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
			Get(new HttpClient(handler), url);
		}

		async void Get(HttpClient client, string url)
		{
			try
			{
				using (client)
				using (var response = await client.GetAsync(url))
				{
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone => done;
		public string error => done ? failure : null;
		public string text => done ? body ?? "" : "";

		/// <summary>UTF-8 form escaping: a space becomes '+', other reserved bytes %xx.</summary>
		public static string EscapeURL(string s) => HttpUtility.UrlEncode(s);
	}
}
