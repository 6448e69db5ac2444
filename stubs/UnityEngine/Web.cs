// Stand-in for the Unity engine (UnityEngine): JsonUtility over System.Text.Json, and WWW downloads (http/https, file:// and plain paths).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        // Fills the public fields of a new T from the JSON; keys without a field are skipped.
        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    // Starts at once; a coroutine that yields it waits until isDone.
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();

        public readonly string url;
        volatile bool done;
        byte[] data;
        string failure;
        Texture2D tex;

        public bool isDone => done;
        public string error => done ? failure : null;
        public byte[] bytes => done ? data ?? new byte[0] : null;

        public string text
        {
            get
            {
                if (!done || data == null) return "";
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // A blank texture of the image's size (PNG or JPEG header); 0x0 when the data is no image.
        public Texture2D texture
        {
            get
            {
                if (!done) return null;
                if (tex == null) { var (w, h) = ImageSize(data); tex = new Texture2D(w, h); }
                return tex;
            }
        }

        public WWW(string url)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                _ = Download();
            else
            {
                try { data = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url); }
                catch (Exception e) { failure = e.Message; }
                done = true;
            }
        }

        async Task Download()
        {
            try
            {
                using (HttpResponseMessage r = await http.GetAsync(url).ConfigureAwait(false))
                {
                    data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.Message; }
            done = true;
        }

        static (int, int) ImageSize(byte[] d)
        {
            if (d == null) return (0, 0);
            // PNG: 8-byte signature, then the IHDR chunk with big-endian width and height.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G' && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R')
                return (BigEndian(d, 16, 4), BigEndian(d, 20, 4));
            // JPEG: walk the segments up to a start-of-frame marker (C0..CF but C4, C8, CC).
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
                for (int i = 2; i + 9 < d.Length && d[i] == 0xFF; i += 2 + BigEndian(d, i + 2, 2))
                {
                    byte m = d[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                        return (BigEndian(d, i + 7, 2), BigEndian(d, i + 5, 2));
                }
            return (0, 0);
        }

        static int BigEndian(byte[] d, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }
}
