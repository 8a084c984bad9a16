// Replacement for the sync service, which can't be had here: a small HTTP server that serves one
// local folder to the users given to it, each request carrying HTTP Basic credentials.
// Start: mono Stubs.exe <prefix, e.g. http://127.0.0.1:8765/> <folder> <user:password>...
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Serves a request only when its Authorization header is Basic with the Base64 of one given
/// user:password; /list returns the matching names under path one per line, PUT /file stores the
/// body, GET /file sends the file, /login returns an empty 200, and anything else a 404 with a
/// message.
/// </summary>
public class SyncService : IDisposable
{
	private HttpListener listener = new HttpListener();

	private string root;

	private string[] users;

	public SyncService(string prefix, string folder, params string[] users)
	{
		root = Path.GetFullPath(folder);
		this.users = users;
		listener.Prefixes.Add(prefix);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static void Main(string[] args)
	{
		string[] users = new string[args.Length - 2];
		Array.Copy(args, 2, users, 0, users.Length);
		new SyncService(args[0], args[1], users);
		Console.WriteLine("Serving " + args[1] + " at " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	private void Serve()
	{
		try
		{
			while (true)
			{
				Handle(listener.GetContext());
			}
		}
		catch (Exception) when (!listener.IsListening)
		{
		}
	}

	private void Handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		HttpListenerResponse response = context.Response;
		string action = request.Url.AbsolutePath;
		string remotePath = request.QueryString["path"] ?? "";
		string path = Path.Combine(root, remotePath.TrimStart('/'));
		string text = null;
		if (!Array.Exists(users, user => request.Headers["Authorization"] == "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user))))
		{
			response.StatusCode = 401;
			text = "Unknown user or wrong password";
		}
		else if (action == "/list" && Directory.Exists(path))
		{
			SearchOption option = (request.QueryString["recursive"] == "1") ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			string[] found = (request.QueryString["folders"] == "1") ? Directory.GetDirectories(path, request.QueryString["pattern"], option) : Directory.GetFiles(path, request.QueryString["pattern"], option);
			text = string.Join("\n", Array.ConvertAll(found, name => name.Substring(path.Length).TrimStart('/')));
		}
		else if (action == "/file" && request.HttpMethod == "PUT")
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (FileStream file = File.Create(path))
			{
				request.InputStream.CopyTo(file);
			}
		}
		else if (action == "/file" && File.Exists(path))
		{
			using (FileStream file = File.OpenRead(path))
			{
				file.CopyTo(response.OutputStream);
			}
		}
		else if (action != "/login")
		{
			response.StatusCode = 404;
			text = "'" + remotePath + "' does not exist";
		}
		if (text != null)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}
		response.Close();
	}

	public void Dispose()
	{
		listener.Close();
	}
}
