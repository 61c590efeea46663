// The engine's stand-in (UnityEngine): WWW and WWWForm. file:// URLs and plain paths read the file; http(s):// goes
// over HTTP with HttpClient (POST when a form or post data is given). A request completes on a later frame.
// Asset bundles are engine assets that are not here: a *.unity3d/*.assetbundle URL that is not found (404, no file)
// completes without error and its assetBundle is a placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> s_pending = new List<WWW>();
		/// <summary>Longest real time a frame waits for the HTTP requests in flight (so that frame time does not run ahead of them).</summary>
		const int WaitMilliseconds = 30000;

		readonly string m_Url;
		Task<Result> m_Task;
		bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		AssetBundle m_Bundle;

		class Result
		{
			public byte[] bytes;
			public string error;
			public Dictionary<string, string> headers = new Dictionary<string, string>();
		}

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }

		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }

		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDict(headers)) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url ?? "";
			Dictionary<string, string> h = headers != null ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
			if (m_Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				m_Task = Task.Run(() => Http(m_Url, postData, h));
			else
				m_Task = Task.FromResult(ReadFile(m_Url));
			// asset bundles are engine assets that are not here: a bundle that is not found still gives its placeholder
			if (IsBundleUrl(m_Url))
				m_Task = m_Task.ContinueWith(t => { Result r = t.Result; if (r.error != null && (r.error.StartsWith("404") || r.error.StartsWith("Couldn't open file"))) r.error = null; return r; });
			s_pending.Add(this);
		}

		static Dictionary<string, string> ToDict(Hashtable h)
		{
			if (h == null) return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (DictionaryEntry e in h) d[e.Key.ToString()] = e.Value?.ToString();
			return d;
		}

		static Result ReadFile(string url)
		{
			string path = url;
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				path = path.Substring(7);
				if (path.StartsWith("/") && path.Length > 2 && path[2] == ':') path = path.Substring(1);
			}
			path = Uri.UnescapeDataString(path);
			try { return new Result { bytes = File.ReadAllBytes(path) }; }
			catch (Exception) { return new Result { bytes = new byte[0], error = "Couldn't open file " + path }; }
		}

		static async Task<Result> Http(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Result r = new Result();
			try
			{
				using (HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
				{
					string contentType = null;
					foreach (KeyValuePair<string, string> kv in headers)
					{
						if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = kv.Value; continue; }
						req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					}
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage resp = await s_client.SendAsync(req).ConfigureAwait(false))
					{
						r.bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						r.headers["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> kv in resp.Headers) r.headers[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> kv in resp.Content.Headers) r.headers[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
						if ((int)resp.StatusCode < 200 || (int)resp.StatusCode >= 300) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
			}
			catch (TaskCanceledException) { r.error = "Request timeout"; }
			catch (HttpRequestException e) { r.error = e.InnerException != null ? e.InnerException.Message : e.Message; }
			catch (Exception e) { r.error = e.Message; }
			if (r.bytes == null) r.bytes = new byte[0];
			return r;
		}

		/// <summary>Start of a frame: waits (bounded) for the requests in flight and completes them.</summary>
		internal static void Pump()
		{
			if (s_pending.Count == 0) return;
			List<Task> tasks = new List<Task>();
			foreach (WWW w in s_pending) tasks.Add(w.m_Task);
			try { Task.WaitAll(tasks.ToArray(), WaitMilliseconds); } catch (AggregateException) { }
			foreach (WWW w in s_pending.ToArray())
			{
				if (!w.m_Task.IsCompleted) continue;
				s_pending.Remove(w);
				Result r = w.m_Task.IsFaulted ? new Result { bytes = new byte[0], error = w.m_Task.Exception?.InnerException?.Message } : w.m_Task.Result;
				w.m_Bytes = r.bytes;
				w.m_Error = r.error;
				w.m_ResponseHeaders = r.headers;
				w.m_Done = true;
			}
		}

		internal static void Reset() { s_pending.Clear(); }

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		/// <summary>Transport error text, or the HTTP status ("404 Not Found") when it is not 2xx; null when fine.</summary>
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public Dictionary<string, string> responseHeaders { get { return m_ResponseHeaders; } }

		public string text { get { return TextAsset.Decode(m_Bytes); } }

		/// <summary>A placeholder bundle (the real bundles are engine assets).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && m_Done && m_Error == null) m_Bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(m_Url.Split('?')[0]) };
				return m_Bundle;
			}
		}

		public void Dispose() { s_pending.Remove(this); }

		static bool IsBundleUrl(string url)
		{
			string path = url.Split('?')[0];
			return path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".assetbundle", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Escapes as the engine does: UTF-8, space as '+', hex in lower case.</summary>
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	/// <summary>Form fields, url-encoded as the engine does (UTF-8, WWW.EscapeURL).</summary>
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_Fields)
					sb.Append(sb.Length > 0 ? "&" : "").Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value));
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
