// Stand-in for UnityEngine.WWW and WWWForm: file:// URLs and plain paths are read from disk, http(s) URLs
// are fetched in the background; a coroutine that yields the WWW waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		Task<(byte[] data, string error)> task;
		byte[] data;
		string _error;

		public string url { get; private set; }

		public WWW(string url) : this(url, (WWWForm)null) {}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			HttpContent content = form == null ? null : new FormUrlEncodedContent(form.fields);
			Start(content);
		}

		public WWW(string url, byte[] postData) : this(url, postData, null) {}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpContent content = postData == null ? null : new ByteArrayContent(postData);
			if (content != null && headers != null)
				foreach (KeyValuePair<string, string> h in headers)
					if (!content.Headers.TryAddWithoutValidation(h.Key, h.Value)) client.DefaultRequestHeaders.TryAddWithoutValidation(h.Key, h.Value);
			Start(content);
		}

		void Start(HttpContent content)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				task = Fetch(content);
				return;
			}
			string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
			if (!url.StartsWith("file://") && !Path.IsPathRooted(path)) path = Path.Combine(AppContext.BaseDirectory, path);
			if (File.Exists(path)) data = File.ReadAllBytes(path);
			else _error = "Couldn't open file " + path;
		}

		async Task<(byte[], string)> Fetch(HttpContent content)
		{
			try
			{
				HttpResponseMessage response = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content);
				byte[] body = await response.Content.ReadAsByteArrayAsync();
				return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
			}
			catch (Exception e)
			{
				return (new byte[0], e.InnerException?.Message ?? e.Message);
			}
		}

		void Complete()
		{
			if (task == null) return;
			(data, _error) = task.Result;
			task = null;
		}

		/// Frames are simulated, so a frame waiting on the request lets it finish first.
		internal void WaitDone() { task?.Wait(10000); }

		public bool isDone { get { if (task != null && task.IsCompleted) Complete(); return task == null; } }

		/// <summary>
		/// Jumps from 0 to 1, unlike Unity, which reports the fraction downloaded.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public string error { get { if (!isDone) return null; return _error; } }

		public byte[] bytes { get { if (!isDone) return new byte[0]; return data ?? new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(url) };
				tex.LoadImage(bytes);
				return tex;
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

		/// <summary>
		/// Does nothing, unlike Unity, which aborts a download still running.
		/// </summary>
		public void Dispose() {}
	}
}
