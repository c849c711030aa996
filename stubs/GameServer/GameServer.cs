// Stand-in for the game's server: an HTTP server on 127.0.0.1 that serves the asset bundles, each
// folder of the bundle root zipped in memory (GET /bundles/<Name>, ".xab" stripped).
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GameServer
{
	public class GameServer
	{
		private readonly string m_bundleRoot;

		private HttpListener m_listener;

		/// <summary>The game's API, answered from Data/.</summary>
		public readonly Api Api;

		// A null root serves no bundles.
		public GameServer(string bundleRoot)
		{
			m_bundleRoot = bundleRoot == null ? null : Path.GetFullPath(bundleRoot);
			Api = new Api(FindRoot(Path.Combine("stubs", "GameServer", "Data")));
		}

		// Listens on 127.0.0.1; port 0 picks a free port. Returns the port.
		public int Start(int port)
		{
			for (int attempt = 0; ; attempt++)
			{
				int tried = port != 0 ? port : FreePort();
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + tried + "/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					// A free port may be taken between picking and listening; pick again.
					listener.Close();
					if (port != 0 || attempt >= 5)
					{
						throw;
					}
					continue;
				}
				m_listener = listener;
				Task.Run(() => Serve(listener));
				return tried;
			}
		}

		public void Stop()
		{
			if (m_listener != null)
			{
				m_listener.Close();
				m_listener = null;
			}
		}

		// Bundles in 002_LandeLor/Assets/Bundles, walking up from the current directory, then from
		// the program's own; null when neither leads to one.
		public static string FindBundleRoot()
		{
			return FindRoot(Path.Combine("002_LandeLor", "Assets", "Bundles"));
		}

		// The folder of the repo at that relative path, walking up from the current directory,
		// then from the program's own; null when neither leads to one.
		private static string FindRoot(string relative)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string path = Path.Combine(dir.FullName, relative);
					if (Directory.Exists(path))
					{
						return path;
					}
				}
			}
			return null;
		}

		private static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Serve(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					// Stopped.
					return;
				}
				Task.Run(() => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			try
			{
				Route(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				try
				{
					Reply(context, 500, "text/plain", System.Text.Encoding.UTF8.GetBytes(e.Message));
				}
				catch (Exception)
				{
					// The answer had begun or the client left.
				}
			}
			finally
			{
				context.Response.Close();
			}
		}

		// Every request comes here: the method and path decide the answer.
		private void Route(HttpListenerContext context)
		{
			string method = context.Request.HttpMethod;
			string path = context.Request.Url.AbsolutePath;
			if (method == "GET" && path.StartsWith("/bundles/", StringComparison.Ordinal))
			{
				string name = Uri.UnescapeDataString(path.Substring("/bundles/".Length));
				if (name.EndsWith(".xab", StringComparison.Ordinal))
				{
					name = name.Substring(0, name.Length - ".xab".Length);
				}
				byte[] bundle = ZipBundle(name);
				if (bundle != null)
				{
					Reply(context, 200, "application/octet-stream", bundle);
					return;
				}
			}
			if (method == "POST" && path.StartsWith("/quiz/", StringComparison.Ordinal))
			{
				MemoryStream body = new MemoryStream();
				context.Request.InputStream.CopyTo(body);
				Reply(context, 200, "application/octet-stream", Api.Answer(path, body.ToArray()));
				return;
			}
			Reply(context, 404, "text/plain", System.Text.Encoding.UTF8.GetBytes("Not Found"));
		}

		// The folder of the bundle zipped, entries named by their path in it with '/'; null when absent.
		private byte[] ZipBundle(string name)
		{
			if (m_bundleRoot == null || name.Length == 0)
			{
				return null;
			}
			string folder = Path.GetFullPath(Path.Combine(m_bundleRoot, name));
			if (!folder.StartsWith(m_bundleRoot + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !Directory.Exists(folder))
			{
				return null;
			}
			string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			using (MemoryStream output = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(output, ZipArchiveMode.Create, true))
				{
					foreach (string file in files)
					{
						string entryName = Path.GetRelativePath(folder, file).Replace(Path.DirectorySeparatorChar, '/');
						ZipArchiveEntry entry = zip.CreateEntry(entryName, CompressionLevel.Fastest);
						using (Stream input = File.OpenRead(file))
						using (Stream stream = entry.Open())
						{
							input.CopyTo(stream);
						}
					}
				}
				return output.ToArray();
			}
		}

		private static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
