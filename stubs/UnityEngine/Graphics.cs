// Stand-in for the Unity engine (UnityEngine): textures, the device camera, cameras, renderers, GUI,
// audio and animation. There is no renderer: render textures stay blank. Not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    /// <summary>Pixels in rows from the top.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();

        /// <summary>Copies from RenderTexture.active, which is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = default;
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var bgra = pixels.SelectMany(p => new[] { p.b, p.g, p.r, p.a }).ToArray();
            return BigGustave.PngBuilder.FromBgra32Pixels(bgra, width, height, true).Save();
        }

        /// <summary>Decodes a PNG or JPEG (StbImageSharp: BigGustave misreads 1-bit palette PNGs).</summary>
        public bool LoadImage(byte[] data)
        {
            var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color32[width * height];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = new Color32(image.Data[4 * i], image.Data[4 * i + 1], image.Data[4 * i + 2], image.Data[4 * i + 3]);
            return true;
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

    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
    }

    /// <summary>The device camera: a playing camera's frame is the picture the host put before it,
    /// blank (640x480) when there is none.</summary>
    public class WebCamTexture : Texture
    {
        /// <summary>Host-set: the picture before each camera, by device name.</summary>
        public static readonly Dictionary<string, Texture2D> pictures = new Dictionary<string, Texture2D>();
        public static WebCamDevice[] devices => new[]
        {
            new WebCamDevice { name = "back" },
            new WebCamDevice { name = "front", isFrontFacing = true }
        };

        readonly string deviceName;
        public bool isPlaying { get; private set; }

        public WebCamTexture(string deviceName) { this.deviceName = deviceName; }

        Texture2D frame => isPlaying && pictures.TryGetValue(deviceName, out var p) && p ? p : null;
        public override int width => frame ? frame.width : 640;
        public override int height => frame ? frame.height : 480;
        public Color32[] GetPixels32() => frame ? frame.GetPixels32() : new Color32[width * height];
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class GUI
    {
        /// <summary>Stand-in only: what was drawn this frame, for the host to print.</summary>
        public static readonly List<string> drawn = new List<string>();
        public static void Label(Rect position, string text) => drawn.Add(text);
        public static void DrawTexture(Rect position, Texture image) => drawn.Add("[texture " + image.width + "x" + image.height + "]");
    }

    public class Camera : Behaviour
    {
        const float FieldOfView = 60;
        public RenderTexture targetTexture;

        /// <summary>A plain pinhole projection from the camera's position, looking along +z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = position - transform.position;
            float focal = Screen.height / 2f / (float)System.Math.Tan(FieldOfView * Mathf.PI / 360);
            return new Vector3(Screen.width / 2f + focal * p.x / p.z, Screen.height / 2f + focal * p.y / p.z, p.z);
        }
    }

    public class Renderer : Component
    {
        public bool isVisible => gameObject.activeInHierarchy;
    }

    public class RectTransform : Component
    {
        public Rect rect;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; set by the host, which makes the clips.</summary>
        public float length;
    }

    /// <summary>Plays no sound: time advances with frames while playing and stops at the clip's end.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip;
        public void Pause() => isPlaying = false;
        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        void Awake()
        {
            if (playOnAwake) Play();
        }

        void Update()
        {
            if (isPlaying && (time += Time.deltaTime) >= clip.length) Stop();
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the last trigger set.</summary>
        public string lastTrigger { get; private set; }
        public void SetTrigger(string name) => lastTrigger = name;
    }
}
