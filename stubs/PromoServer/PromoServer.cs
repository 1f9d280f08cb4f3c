// Replacement for the cross-promotion server (a stand-in, not the real one).
// The game reaches it through the http_proxy environment variable: it answers plain
// HTTP GET requests (absolute-URI or origin-form) by serving the files found under the
// output folder's content/ directory, and a host's front page ("/") with an empty page.
// CONNECT (https) is answered on the spot over TLS, with a certificate for the asked-for host
// issued by a certificate authority made at start, whose certificate goes to the file that
// the game's SSL_CERT_FILE setting names.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class PromoServer : IDisposable
{
	private readonly TcpListener listener;
	private readonly CancellationTokenSource stop = new CancellationTokenSource();
	private readonly string contentRoot =
		Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "content")) + Path.DirectorySeparatorChar;

	private readonly ECDsa authorityKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
	private readonly X509Certificate2 authority;

	public PromoServer(int port, string authorityFile)
	{
		var request = new CertificateRequest("CN=Promotion stand-in authority", authorityKey, HashAlgorithmName.SHA256);
		request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
		request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
		authority = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
		File.WriteAllText(authorityFile, authority.ExportCertificatePem());
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(AcceptLoop);
	}

	public void Dispose()
	{
		if (stop.IsCancellationRequested) return;
		stop.Cancel();
		listener.Stop();
		authority.Dispose();
		authorityKey.Dispose();
	}

	private async Task AcceptLoop()
	{
		while (!stop.IsCancellationRequested)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(stop.Token); }
			catch (Exception) { return; } // listener stopped
			_ = Task.Run(() => Handle(client));
		}
	}

	private void Handle(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 10000;
				Serve(stream);
			}
			catch (Exception) { } // broken or timed-out connection: just drop it
		}
	}

	private void Serve(Stream stream)
	{
		var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
		string requestLine = reader.ReadLine();
		if (string.IsNullOrEmpty(requestLine)) return;
		string header;
		while (!string.IsNullOrEmpty(header = reader.ReadLine())) { } // headers are not needed
		string[] parts = requestLine.Split(' ');
		string method = parts[0].ToUpperInvariant();
		if (method == "CONNECT" && parts.Length > 1) { Tunnel(stream, parts[1].Split(':')[0]); return; }
		if (method != "GET" || parts.Length < 2) { Send(stream, "405 Method Not Allowed", "text/plain", Encoding.ASCII.GetBytes("only GET\n")); return; }
		string path = PathOf(parts[1]);
		if (path == "/") { Send(stream, "200 OK", "text/html", new byte[0]); return; }
		string file = MapToFile(path);
		if (file == null || !File.Exists(file)) { Send(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("not found\n")); return; }
		Send(stream, "200 OK", ContentType(file), File.ReadAllBytes(file));
	}

	// Accepts the tunnel and serves the request inside it over TLS as the host itself.
	private void Tunnel(Stream stream, string host)
	{
		byte[] accepted = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
		stream.Write(accepted, 0, accepted.Length);
		using ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
		var request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
		var names = new SubjectAlternativeNameBuilder();
		names.AddDnsName(host);
		request.CertificateExtensions.Add(names.Build());
		byte[] serial = new byte[8];
		RandomNumberGenerator.Fill(serial);
		using X509Certificate2 issued = request.Create(authority, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1), serial);
		using X509Certificate2 certificate = issued.CopyWithPrivateKey(key);
		using var tls = new SslStream(stream);
		tls.AuthenticateAsServer(certificate);
		Serve(tls);
	}

	// The request target's path (absolute-URI or origin-form), without query or fragment, unescaped.
	private static string PathOf(string target)
	{
		string path = target;
		if (Uri.TryCreate(target, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
			path = uri.AbsolutePath;
		int cut = path.IndexOfAny(new[] { '?', '#' });
		if (cut >= 0) path = path.Substring(0, cut);
		return Uri.UnescapeDataString(path);
	}

	// Turns a request path into a file under content/, or null when it does not belong there.
	private string MapToFile(string path)
	{
		if (!path.StartsWith("/content/", StringComparison.Ordinal)) return null;
		string relative = path.Substring("/content/".Length);
		foreach (string segment in relative.Split('/', '\\'))
			if (segment == "..") return null;
		string full = Path.GetFullPath(Path.Combine(contentRoot, relative.Replace('/', Path.DirectorySeparatorChar)));
		return full.StartsWith(contentRoot, StringComparison.Ordinal) ? full : null;
	}

	private static string ContentType(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
			case ".xml": return "text/xml";
			case ".png": return "image/png";
			default: return "application/octet-stream";
		}
	}

	private static void Send(Stream stream, string status, string contentType, byte[] body)
	{
		string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType +
			"\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
		stream.Flush();
	}

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
		using (new PromoServer(port, args.Length > 1 ? args[1] : "authority.pem"))
		{
			Console.WriteLine("promotion server on 127.0.0.1:" + port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
