// Stand-in for the game's minigame tracker server (the address written in MiniGameInfoManager): listens on
// 127.0.0.1 at a free port, records the query of every GET it receives and answers it with `status`.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;

public sealed class TrackerServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly List<NameValueCollection> requests = new List<NameValueCollection>();
	public readonly string Url;
	public int status = 200;

	public TrackerServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string root = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(root);
		listener.Start();
		Url = root + "game-client/trackminigame";
		Serve();
	}

	// The decoded queries of the GETs received so far, in order.
	public NameValueCollection[] Requests { get { lock (requests) return requests.ToArray(); } }

	async void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
			lock (requests) requests.Add(context.Request.QueryString);
			context.Response.StatusCode = status;
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }
}
