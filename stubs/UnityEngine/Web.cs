// Stand-in for the Unity engine: WWW and WWWForm over HttpClient (which follows the http_proxy setting).
// The request is made at once, inside the constructor, so the answer is there when a coroutine resumes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine {

public sealed class WWW : IDisposable {
	static readonly HttpClient client = new HttpClient();

	public string text { get; private set; }
	public string error { get; private set; }
	public byte[] bytes { get; private set; }
	public bool isDone { get { return true; } }

	public WWW(string url) : this(url, null) { }

	// GET without a form, POST with one; error is set on a failure or a status other than 2xx.
	public WWW(string url, WWWForm form) {
		try {
			HttpResponseMessage response;
			if (form == null) {
				response = client.GetAsync(url).Result;
			} else {
				ByteArrayContent content = new ByteArrayContent(form.data);
				content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				response = client.PostAsync(url, content).Result;
			}
			bytes = response.Content.ReadAsByteArrayAsync().Result;
			if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
		} catch (Exception e) {
			bytes = new byte[0];
			error = e.GetBaseException().Message;
		}
		text = Encoding.UTF8.GetString(bytes);
	}

	public Texture2D texture { get { return new Texture2D(bytes); } }

	public void Dispose() { }
}

public sealed class WWWForm {
	readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

	public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

	// url-encoded, as a form post sends it
	public byte[] data {
		get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)))); }
	}
}
}
