// Stand-in for the game engine (UnityEngine): textures with real pixels (PNG through StbImageSharp),
// sprites, web requests (real HTTP and file:// reads), JSON of serializable fields, and plain
// holders for sound, animation, cameras and 2D collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32, DXT1, DXT5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// mipChain is ignored and format is only stored, so pixels are kept as float colours
        /// whatever the format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            Resize(width, height);
            this.format = format;
        }

        public TextureFormat format { get; }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return block;
        }

        /// <summary>
        /// Coordinates outside the texture give Color.clear here, whereas Unity clamps or repeats
        /// them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return x < 0 || y < 0 || x >= width || y >= height ? Color.clear : pixels[y * width + x]; }

        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = c;
            }
        }

        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

        /// <summary>
        /// Does nothing here, because GetPixel and EncodeToPNG read the pixel array directly; in
        /// Unity, Apply uploads SetPixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        /// <summary>
        /// Fills the destination area with black instead of copying from the active render target
        /// or screen as Unity does; the source x and y are ignored and only the size is used.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                StbImageSharp.ImageResult img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                Resize(img.Width, img.Height);
                for (int y = 0; y < img.Height; y++)
                {
                    for (int x = 0; x < img.Width; x++)
                    {
                        int i = ((img.Height - 1 - y) * img.Width + x) * 4;
                        pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    raw[i] = (byte)(Mathf.Clamp01(c.r) * 255);
                    raw[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255);
                    raw[i + 2] = (byte)(Mathf.Clamp01(c.b) * 255);
                    raw[i + 3] = (byte)(Mathf.Clamp01(c.a) * 255);
                }
            }
            using (MemoryStream ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(raw, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        /// <summary>
        /// pixelsPerUnit is ignored here, while Unity keeps it on the sprite to size it in world
        /// units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? string.Empty };
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        byte[] data = new byte[0];

        public string url { get; }
        public string error { get; private set; }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string>()) { }

        public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string>()) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Task.Run(() => Fetch(postData, headers));
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    data = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    if (headers != null && headers.TryGetValue("Content-Type", out string type))
                    {
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                }
                foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                {
                    if (h.Key != "Content-Type")
                    {
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                HttpResponseMessage response = await client.SendAsync(request);
                data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        internal void Wait() { task.Wait(TimeSpan.FromSeconds(20)); }

        public bool isDone { get { return task.IsCompleted; } }

        /// <summary>
        /// Progress jumps from 0 to 1 when the task ends, unlike Unity, which reports fractional
        /// download progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }

        public byte[] bytes { get { Wait(); return data; } }

        public string text { get { Wait(); return System.Text.Encoding.UTF8.GetString(data); } }

        public Texture2D texture
        {
            get
            {
                Wait();
                Texture2D tex = new Texture2D(2, 2);
                return error == null && tex.LoadImage(data) ? tex : null;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            Wait();
            tex.LoadImage(data);
        }

        /// <summary>
        /// Does nothing, so a request in flight keeps running; Unity's Dispose aborts the download.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }

        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return Write(obj).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            object obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object target)
        {
            if (JsonNode.Parse(json) is JsonObject o)
            {
                Fill(o, target);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !typeof(Object).IsAssignableFrom(f.FieldType));
        }

        static JsonNode Write(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case int i: return JsonValue.Create(i);
                case long l: return JsonValue.Create(l);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IList list:
                    JsonArray array = new JsonArray();
                    foreach (object item in list)
                    {
                        array.Add(Write(item));
                    }
                    return array;
            }
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(value.GetType()))
            {
                o[f.Name] = Write(f.GetValue(value));
            }
            return o;
        }

        static void Fill(JsonObject o, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (o.TryGetPropertyValue(f.Name, out JsonNode node) && node != null)
                {
                    f.SetValue(target, Read(node, f.FieldType));
                }
            }
        }

        static object Read(JsonNode node, Type type)
        {
            if (type == typeof(string)) return node.ToString();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type == typeof(int)) return node.GetValue<int>();
            if (type == typeof(long)) return node.GetValue<long>();
            if (type == typeof(float)) return (float)node.GetValue<double>();
            if (type == typeof(double)) return node.GetValue<double>();
            if (type.IsArray)
            {
                JsonArray a = node.AsArray();
                Array result = Array.CreateInstance(type.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++)
                {
                    result.SetValue(Read(a[i], type.GetElementType()), i);
                }
                return result;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in node.AsArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            Fill(node.AsObject(), obj);
            return obj;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged, whereas Unity plays the clip once on this
        /// source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        public void Stop() { isPlaying = false; }

        public void Pause() { isPlaying = false; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() { isPlaying = true; return true; }

        /// <summary>
        /// The name is ignored and true is returned; Unity plays the named clip and returns false
        /// when there is no such clip.
        /// </summary>
        public bool Play(string name) { return Play(); }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Unlike Unity's Animator, this one has no state machine: calls are only recorded here in
        /// order.
        /// </summary>
        public readonly List<string> Triggers = new List<string>();

        public void SetTrigger(string name) { Triggers.Add(name); }

        public void SetBool(string name, bool value) { Triggers.Add(name + "=" + value); }

        public void Play(string state) { Triggers.Add(state); }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first active Camera found, with no tag check; Unity returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public RenderTexture targetTexture;

        public void Render() { }
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public Collider2D collider { get { return gameObject?.GetComponent<Collider2D>(); } }
        public Transform transform { get { return gameObject?.transform; } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public int ListenerCount { get { return listeners.Count; } }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
            {
                call(arg);
            }
        }
    }
}
