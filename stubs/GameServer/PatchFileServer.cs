// Stand-in for the patch download server: answers HTTP GET requests on 127.0.0.1 with the files of
// a folder (e.g. /Android/FullPatch/patch_count.txt, /Android/FullPatch/FullPatch_0.zip), 404 for
// anything else. Paths that would leave the folder are refused.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
  internal class PatchFileServer
  {
    private readonly string folder;
    private TcpListener listener;

    /// <summary>
    /// The folder may be null: then every request is answered 404.
    /// </summary>
    internal PatchFileServer (string folder)
    {
      this.folder = folder == null ? null : Path.GetFullPath(folder);
    }

    internal IPEndPoint EndPoint
    {
      get { return (IPEndPoint)listener.LocalEndpoint; }
    }

    internal void Start ()
    {
      listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      Thread thread = new Thread(AcceptLoop);
      thread.IsBackground = true;
      thread.Name = "GameServer patch files";
      thread.Start();
    }

    internal void Stop ()
    {
      listener.Stop();
    }

    private void AcceptLoop ()
    {
      while (true)
      {
        TcpClient client;
        try
        {
          client = listener.AcceptTcpClient();
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
        {
          return;
        }
        ThreadPool.QueueUserWorkItem(_ => Serve(client));
      }
    }

    private void Serve (TcpClient client)
    {
      using (client)
      {
        try
        {
          NetworkStream stream = client.GetStream();
          string requestLine = ReadHeaders(stream);
          string[] parts = requestLine == null ? new string[0] : requestLine.Split(' ');
          string file = parts.Length >= 2 && parts[0] == "GET" ? FileFor(parts[1]) : null;
          if (file == null)
          {
            Respond(stream, "404 Not Found", Encoding.ASCII.GetBytes("Not found"));
          }
          else
          {
            Respond(stream, "200 OK", File.ReadAllBytes(file));
          }
        }
        catch (Exception e) when (e is IOException || e is SocketException)
        {
        }
      }
    }

    /// <summary>
    /// The file under the folder that the request path names, or null.
    /// </summary>
    private string FileFor (string requestPath)
    {
      if (folder == null)
      {
        return null;
      }
      int query = requestPath.IndexOf('?');
      string path = Uri.UnescapeDataString(query < 0 ? requestPath : requestPath.Substring(0, query)).TrimStart('/');
      string file = Path.GetFullPath(Path.Combine(folder, path));
      if (!file.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
      {
        return null;
      }
      return file;
    }

    /// <summary>
    /// Reads the request up to the empty line and returns its first line.
    /// </summary>
    private static string ReadHeaders (NetworkStream stream)
    {
      StringBuilder text = new StringBuilder();
      int b;
      while ((b = stream.ReadByte()) >= 0)
      {
        text.Append((char)b);
        if (text.Length >= 4 && text.ToString(text.Length - 4, 4) == "\r\n\r\n")
        {
          break;
        }
      }
      string request = text.ToString();
      int end = request.IndexOf("\r\n", StringComparison.Ordinal);
      return end < 0 ? null : request.Substring(0, end);
    }

    private static void Respond (NetworkStream stream, string status, byte[] body)
    {
      string headers = "HTTP/1.1 " + status + "\r\n"
        + "Content-Type: application/octet-stream\r\n"
        + "Content-Length: " + body.Length + "\r\n"
        + "Connection: close\r\n\r\n";
      byte[] headerBytes = Encoding.ASCII.GetBytes(headers);
      stream.Write(headerBytes, 0, headerBytes.Length);
      stream.Write(body, 0, body.Length);
      stream.Flush();
    }
  }
}
