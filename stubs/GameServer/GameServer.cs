// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that answers each request path with the JSON
// file of that path ("/shop/list" -> <folder>/shop/list.json, else the file named as the path, an image) and prints each request (method, path, form fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public sealed class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	readonly Thread thread;

	/// <summary>Every request served so far: "METHOD /path field=value&…".</summary>
	public readonly List<string> Requests = new List<string>();

	public GameServer(string folder, int port)
	{
		this.folder = folder;
		Port = port;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
	}

	public int Port { get; private set; }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			try
			{
				Answer(context);
			}
			catch (Exception)
			{
				// Closed while answering, or the client went away: the request is dropped.
			}
		}
	}

	void Answer(HttpListenerContext context)
	{
		var request = context.Request;
		string form;
		using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
			form = Uri.UnescapeDataString(reader.ReadToEnd().Replace('+', ' '));
		var line = request.HttpMethod + " " + request.Url.PathAndQuery + (form.Length > 0 ? " " + form : "");
		lock (Requests)
			Requests.Add(line);
		Console.WriteLine(line);

		var file = Path.Combine(folder, request.Url.AbsolutePath.Trim('/') + ".json");
		var asIs = Path.Combine(folder, request.Url.AbsolutePath.Trim('/'));
		var response = context.Response;
		byte[] body;
		if (File.Exists(file))
		{
			body = File.ReadAllBytes(file);
			response.ContentType = "application/json";
		}
		else if (File.Exists(asIs))
		{
			// Any other file (an image) of the path is served as it is.
			body = File.ReadAllBytes(asIs);
		}
		else
		{
			response.StatusCode = 404;
			body = Encoding.UTF8.GetBytes("{}");
		}
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body, 0, body.Length);
		response.Close();
	}

	public void Dispose()
	{
		listener.Close();
	}

	static void Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: GameServer <folder of JSON replies> [port]");
			return;
		}
		int port = args.Length > 1 ? int.Parse(args[1]) : 18080;
		using (new GameServer(Path.GetFullPath(args[0]), port))
		{
			Console.WriteLine("serving " + Path.GetFullPath(args[0]) + " on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
