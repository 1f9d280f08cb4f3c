// Stand-in for Unity's built-in components and assets: Animator with clips and animation events,
// Camera, AudioSource, ParticleSystem, Collider2D, textures, sprites, fonts, Gizmos and WWW.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        sealed class Clip { public float length; public (float time, string method)[] events; }

        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        float stateTime;
        /// <summary>The state last played.</summary>
        public string state;

        /// <summary>Host side: the clip that the scene holds for a state, with its animation events.</summary>
        public void SetClip(string stateName, float length, params (float time, string method)[] events)
        {
            clips[stateName] = new Clip { length = length, events = events.OrderBy(e => e.time).ToArray() };
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = -1;
        }

        internal void Advance(float delta)
        {
            // Only states given a clip through SetClip advance, and an unknown state just stays
            // still; each event fires at most once per Play, as in a clip that does not loop.
            if (!enabled || state == null || !gameObject.activeInHierarchy || !clips.TryGetValue(state, out Clip clip)) return;
            string playing = state;
            float from = stateTime < 0 ? -1 : stateTime;
            stateTime = Math.Max(stateTime, 0) + delta;
            foreach (var e in clip.events)
                if (e.time > from && e.time <= stateTime && state == playing && !destroyed) gameObject.SendMessage(e.method);
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => EngineHost.liveObjects.FirstOrDefault(g => g.activeInHierarchy && g.CompareTag("MainCamera"))?.GetComponent<Camera>();

        /// <summary>A fixed orthographic mapping: one world unit is one pixel, the world origin the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed constants here, where Unity's Screen.width and height are properties
        /// that give the current window size.
        /// </summary>
        public const int width = 1080, height = 1920;
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play and Stop only flip isPlaying: no sound is made, and isPlaying stays true past the
        /// clip's end, where Unity turns it false.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class ParticleSystem : Component { }
    public sealed class CanvasRenderer : Component { }

    public class Collider2D : Behaviour
    {
        internal bool Overlaps(Collider2D other)
        {
            Vector3[] a = new Vector3[4], b = new Vector3[4];
            ((RectTransform)transform).GetWorldCorners(a);
            ((RectTransform)other.transform).GetWorldCorners(b);
            return a[0].x <= b[2].x && b[0].x <= a[2].x && a[0].y <= b[2].y && b[0].y <= a[2].y;
        }
    }

    public sealed class BoxCollider2D : Collider2D { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        public Color[] pixels;
        public uint updateCount { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The format and mipChain are ignored; every texture keeps one Color per pixel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new Color[Math.Max(width, 0) * Math.Max(height, 0)];
        }

        /// <summary>Copies a region of the screen, which is blank (black) here, into the texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height)
            {
                Debug.LogError("Trying to read pixels out of bounds");
                return;
            }
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = Color.black;
        }

        /// <summary>
        /// This only counts the calls, where Unity uploads the pixel data to the GPU.
        /// </summary>
        public void Apply() { updateCount++; }
    }

    public sealed class WebCamTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class Sprite : Object { }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public static class Gizmos
    {
        public static readonly List<(Vector3 center, string name)> drawnIcons = new List<(Vector3, string)>();
        public static void DrawIcon(Vector3 center, string name) { drawnIcons.Add((center, name)); }
    }

    /// <summary>A real HTTP request through HttpClient; the http_proxy setting, when set, carries every request.</summary>
    public class WWW
    {
        readonly Task<HttpResponseMessage> request;
        byte[] body;

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
            // SSL_CERT_FILE names the certificate authorities that this device trusts, as OpenSSL reads it.
            string authorities = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            if (!string.IsNullOrEmpty(authorities))
                handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                {
                    chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                    chain.ChainPolicy.CustomTrustStore.ImportFromPemFile(authorities);
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    return (errors & ~SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.None && chain.Build(certificate);
                };
            var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
            request = client.GetAsync(url);
            EngineHost.requests.Add(request);
        }

        public bool isDone => request.IsCompleted;

        public string error
        {
            get
            {
                if (!request.IsCompleted) return null;
                if (!request.IsCompletedSuccessfully) return request.Exception?.GetBaseException().Message ?? "cancelled";
                HttpResponseMessage r = request.Result;
                return r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase;
            }
        }

        byte[] bytes => body ??= request.IsCompletedSuccessfully ? request.Result.Content.ReadAsByteArrayAsync().Result : new byte[0];

        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>A Texture2D of the PNG's size when the body is a PNG image, else null.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                if (b.Length < 24 || b[0] != 0x89 || b[1] != (byte)'P' || b[2] != (byte)'N' || b[3] != (byte)'G') return null;
                // Only the size is read, as big-endian integers from the PNG header at bytes 16 to
                // 23 (00 00 01 00 gives 256). No pixels are decoded, and JPEG data gives null,
                // whereas Unity decodes both formats.
                int w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                return new Texture2D(w, h);
            }
        }
    }
}
