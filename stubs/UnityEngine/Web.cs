// Stand-in for the Unity engine: WWW and WWWForm over HttpClient (file:// URLs read the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        /// <summary>application/x-www-form-urlencoded, as the engine sends a form without files.</summary>
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in m_fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        internal HttpContent Content()
        {
            return new FormUrlEncodedContent(m_fields);
        }
    }

    /// <summary>A GET (or a POST with a form) that runs in the background; a coroutine can wait for it.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly string m_url;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            m_url = url;
            Task.Run(async () =>
            {
                try
                {
                    await Fetch(form);
                }
                catch (Exception e)
                {
                    m_error = (e.InnerException ?? e).Message;
                }
                finally
                {
                    m_done = true;
                }
            });
        }

        async Task Fetch(WWWForm form)
        {
            Uri uri = new Uri(m_url);
            if (uri.IsFile)
            {
                if (File.Exists(uri.LocalPath)) m_bytes = File.ReadAllBytes(uri.LocalPath);
                else m_error = "Couldn't open file " + uri.LocalPath;
                return;
            }
            using (HttpResponseMessage response = form == null ? await s_client.GetAsync(uri) : await s_client.PostAsync(uri, form.Content()))
            {
                m_bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_done ? 1f : 0f; } }

        /// <summary>null when the request succeeded (read it after isDone).</summary>
        public string error { get { return m_done ? m_error : null; } }

        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>A texture of the downloaded image's size (nothing is decoded for drawing).</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                int w = 4, h = 4;
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P')
                {
                    w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                    h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                }
                Texture2D tex = new Texture2D(w, h);
                tex.name = Path.GetFileNameWithoutExtension(new Uri(m_url).AbsolutePath);
                return tex;
            }
        }

        public Texture2D textureNonReadable { get { return texture; } }

        // The request runs to its end; there is nothing to release.
        public void Dispose() { }
    }
}
