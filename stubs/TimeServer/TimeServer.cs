// Stands in for the public time service that NTPTime asks (nist.time.gov/actualtime.cgi): a small
// HTTP server on 127.0.0.1 answering `<timestamp time="MICROSECONDS" delay="0"/>` from this
// machine's clock. Point http_proxy at Url and the game's request lands here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class TimeServer : IDisposable
{
	TcpListener listener;
	readonly int port;

	/// <summary>port 0: a free port is chosen at Start.</summary>
	public TimeServer(int port = 0) { this.port = port; }

	public int Port { get; private set; }
	public string Url => "http://127.0.0.1:" + Port + "/";

	public void Start()
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Accept(listener);
	}

	public void Stop()
	{
		listener?.Stop();
		listener = null;
	}

	public void Dispose() => Stop();

	static async void Accept(TcpListener l)
	{
		while (true)
		{
			TcpClient client;
			try { client = await l.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Answer(client));
		}
	}

	/// <summary>GET of any path ending in actualtime.cgi (as a proxy or a plain server) gets the time.</summary>
	static void Answer(TcpClient client)
	{
		using (client)
		try
		{
			var stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string path = request.Length > 1 ? request[1].Split('?')[0] : "";
			bool ok = request[0] == "GET" && path.EndsWith("/actualtime.cgi");
			long micros = (DateTime.UtcNow - DateTime.UnixEpoch).Ticks / 10;
			string body = ok ? "<timestamp time=\"" + micros + "\" delay=\"0\"/>" : "not found";
			byte[] answer = Encoding.ASCII.GetBytes((ok ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
				"\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
			stream.Write(answer, 0, answer.Length);
		}
		catch (IOException) { }
	}
}
