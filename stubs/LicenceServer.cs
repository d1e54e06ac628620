// Stand-in for the licence server that the activation window posts the device id and the key to
// (Activation.phpFile). There is no licence server here and no key is valid: this one listens on
// 127.0.0.1 at a free port, records the form fields of each request, and refuses every one.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class LicenceServer : IDisposable
{
	/// <summary>What it answers to every request: never "Activated".</summary>
	public const string Refusal = "Refused";

	readonly HttpListener listener = new HttpListener();
	readonly List<NameValueCollection> received = new List<NameValueCollection>();

	/// <summary>The address to set as the activation window's phpFile.</summary>
	public string Url { get; }

	public LicenceServer()
	{
		string root = "http://127.0.0.1:" + FreePort() + "/";
		Url = root + "activate";
		listener.Prefixes.Add(root);
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>A port on 127.0.0.1 that was free a moment ago (bound, read, let go).</summary>
	public static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>The form fields of each request received, in order.</summary>
	public List<NameValueCollection> Requests { get { lock (received) return new List<NameValueCollection>(received); } }

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				NameValueCollection fields = HttpUtility.ParseQueryString(reader.ReadToEnd());
				lock (received) received.Add(fields);
			}
			byte[] answer = Encoding.UTF8.GetBytes(Refusal);
			context.Response.ContentLength64 = answer.Length;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }
}
