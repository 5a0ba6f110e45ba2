// Stand-in for the Unity engine (UnityEngine.WWW): a real HTTP GET (or POST with data) run on a background
// task; file:// URLs read the file. Yielding a WWW in a coroutine waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
  public class WWW : IDisposable
  {
    static readonly HttpClient client = new HttpClient ();

    readonly CancellationTokenSource cancel = new CancellationTokenSource ();
    readonly object sync = new object ();
    volatile bool done;
    float progressValue;
    byte[] data;
    string errorText;

    public WWW (string url) : this (url, null, null)
    {
    }

    public WWW (string url, byte[] postData, Dictionary<string, string> headers)
    {
      Task.Run (() => Fetch (url, postData, headers));
    }

    public bool isDone
    {
      get { return done; }
    }

    public float progress
    {
      get { lock (sync) return progressValue; }
    }

    public string error
    {
      get { lock (sync) return errorText; }
    }

    public byte[] bytes
    {
      get { lock (sync) return data ?? new byte[0]; }
    }

    public string text
    {
      get
      {
        byte[] d = bytes;
        int skip = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
        return Encoding.UTF8.GetString (d, skip, d.Length - skip);
      }
    }

    public Texture2D texture
    {
      get
      {
        Texture2D t = new Texture2D (2, 2);
        if (done && error == null)
          t.LoadImage (bytes);
        return t;
      }
    }

    async Task Fetch (string url, byte[] postData, Dictionary<string, string> requestHeaders)
    {
      try
      {
        Uri uri = new Uri (url);
        if (uri.IsFile)
        {
          byte[] fileBytes = File.ReadAllBytes (uri.LocalPath);
          Complete (fileBytes, null);
          return;
        }
        using (HttpRequestMessage request = new HttpRequestMessage (postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
        {
          if (postData != null)
            request.Content = new ByteArrayContent (postData);
          if (requestHeaders != null)
            foreach (KeyValuePair<string, string> h in requestHeaders)
              if (!request.Headers.TryAddWithoutValidation (h.Key, h.Value) && request.Content != null)
                request.Content.Headers.TryAddWithoutValidation (h.Key, h.Value);
          using (HttpResponseMessage response = await client.SendAsync (request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
          {
            long? total = response.Content.Headers.ContentLength;
            MemoryStream ms = new MemoryStream ();
            using (Stream s = await response.Content.ReadAsStreamAsync (cancel.Token))
            {
              byte[] buffer = new byte[65536];
              int n;
              while ((n = await s.ReadAsync (buffer, 0, buffer.Length, cancel.Token)) > 0)
              {
                ms.Write (buffer, 0, n);
                if (total.HasValue && total.Value > 0)
                  lock (sync)
                    progressValue = Math.Min (0.99f, (float)ms.Length / total.Value);
              }
            }
            string err = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
            Complete (ms.ToArray (), err);
          }
        }
      }
      catch (OperationCanceledException)
      {
        Complete (null, "Aborted");
      }
      catch (Exception e)
      {
        Complete (null, e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message);
      }
    }

    void Complete (byte[] result, string err)
    {
      lock (sync)
      {
        data = result;
        errorText = err;
        progressValue = 1f;
      }
      done = true;
    }

    public void Dispose ()
    {
      if (!done)
        cancel.Cancel ();
    }

    public static string UnEscapeURL (string s)
    {
      return s == null ? null : Uri.UnescapeDataString (s.Replace ('+', ' '));
    }
  }
}
