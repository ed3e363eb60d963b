// Stand-in for the launch-stat web server that Menu46.SendStat calls (version.php?do=new|visit): a small HTTP
// server on loopback, reached as the http_proxy, that answers "provider\nfrequency" from its own settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class StatServer : IDisposable
{
	public int Provider, Frequency;
	public readonly List<string> Requests = new List<string>();
	private readonly TcpListener listener;

	public StatServer(int port, int provider, int frequency)
	{
		Provider = provider;
		Frequency = frequency;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(Serve);
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	private async Task Serve()
	{
		while (true)
		{
			TcpClient c;
			try { c = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			using (c)
			{
				NetworkStream s = c.GetStream();
				StreamReader r = new StreamReader(s);
				string[] line = ((await r.ReadLineAsync()) ?? "").Split(' ');
				string url = line.Length > 1 ? line[1] : "";
				while (!string.IsNullOrEmpty(await r.ReadLineAsync())) { }
				bool ok = url.Contains("version.php?do=new") || url.Contains("version.php?do=visit");
				string body = ok ? Provider + "\n" + Frequency : "";
				lock (Requests) Requests.Add(url);
				Console.WriteLine("StatServer: " + url + (ok ? " -> " + Provider + " " + Frequency : " -> 404"));
				byte[] b = Encoding.ASCII.GetBytes("HTTP/1.1 " + (ok ? "200 OK" : "404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
				await s.WriteAsync(b, 0, b.Length);
			}
		}
	}

	public void Dispose() { listener.Stop(); }
}
