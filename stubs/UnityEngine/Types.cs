// Unity 引擎的替身（stand-in）：数值类型、纹理、声音、资源、输入与平台信息。没有声卡，也没有渲染器。
using System;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public enum TextureFormat { ARGB32, RGB24 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public TextureWrapMode wrapMode;
        public FilterMode filterMode;
        Color[] pixels;

        /// <summary>
        /// format and mipChain are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>真正解码 PNG/JPEG（StbImageSharp）；像素按 Unity 的方式从左下角开始</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            width = img.Width;
            height = img.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            return true;
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped, whatever wrapMode is set, while Unity
            // repeats them when the wrap mode is Repeat.
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public void Compress(bool highQuality) { }
    }

    public class AudioClip : Object { }

    /// <summary>没有声卡：只记住剪辑、音量、循环与播放状态</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Component
    {
        public static Camera main;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Component
    {
        public RenderMode renderMode;
    }

    /// <summary>读 Application.dataPath/Resources 下的文件；路径不带扩展名，不分大小写</summary>
    public sealed class Resources
    {
        public static Object Load(string path)
        {
            string root = Path.Combine(Application.dataPath, "Resources");
            if (!Directory.Exists(root)) return null;
            string file = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
                string.Equals(Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLower())
            {
                case ".png":
                case ".jpg":
                    Texture2D tex = new Texture2D(0, 0) { name = name };
                    return tex.LoadImage(File.ReadAllBytes(file)) ? tex : null;
                case ".wav":
                case ".mp3":
                case ".ogg":
                    return new AudioClip { name = name };
            }
            // Other extensions give null here, while Unity loads a .txt file as a TextAsset.
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>替身没有原生内存，没有可卸载的东西</summary>
        public static void UnloadUnusedAssets() { }
    }

    public enum KeyCode { Escape }

    /// <summary>输入状态由宿主设置；按下/松开只持续一帧</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp, mouseHeld, escapeDown;
        public static int touchCount;

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        /// <summary>
        /// The key argument is ignored, so any key reports the Escape flag, while Unity checks the
        /// given key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return escapeDown; }

        internal static void EndFrame() { mouseDown = mouseUp = escapeDown = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 960 by 540, whereas Unity reports the real display size.
        /// </summary>
        public static int width = 960, height = 540;
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath, streamingAssetsPath, persistentDataPath;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }
}
