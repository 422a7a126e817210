// Stand-in for the engine's WWW: a real HTTP GET on a background task; isDone is polled.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] body;
		string failure;

		public WWW(string url) {
			task = Task.Run(async () => {
				try {
					using (HttpResponseMessage r = await client.GetAsync(url)) {
						body = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				} catch (Exception e) {
					failure = e.InnerException != null ? e.InnerException.Message : e.Message;
				}
			});
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone && body != null ? Encoding.UTF8.GetString(body) : ""; } }
	}
}
