using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

// The game's servers: the requests go to this machine (GAME_SERVER_HOST), where the test answers.
public class ServerTests
{
	// A server on a free port of this machine that answers every GET with the given text and keeps the requests.
	sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly List<Uri> Requests = new List<Uri>();

		public Server(string answer)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1:" + port);
			listener.BeginGetContext(Answer, Encoding.UTF8.GetBytes(answer));
		}

		void Answer(IAsyncResult result)
		{
			HttpListenerContext context;
			try { context = listener.EndGetContext(result); }
			catch (Exception) { return; }
			lock (Requests) Requests.Add(context.Request.Url);
			byte[] body = (byte[])result.AsyncState;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
			listener.BeginGetContext(Answer, body);
		}

		public void Dispose()
		{
			listener.Close();
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", null);
		}
	}

	[Fact]
	public void TheRedeemCodeIsSentToItsServiceAtStart()
	{
		using (Server server = new Server("{\"flag\":\"001\",\"body\":{}}"))
		{
			Isolated.Run(Program.Boot);
			lock (server.Requests)
				Assert.Contains(server.Requests, u => u.AbsolutePath == "/PayMobilePbs/servlet/JoinActivity"
					&& u.Query.Contains("appId=7") && u.Query.Contains("activityCode=000010010001"));
		}
	}
}
