// Stand-in for the Unity engine (UnityEngine), not the engine: application, input fed by the host for
// one frame, a blank 640x480 screen, screen-space colliders, animators, audio, textures and WWW.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, LinuxEditor }
    public enum KeyCode { Escape }
    public enum TouchPhase { Began }
    public enum TextureFormat { RGB24 }

    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class WaitForEndOfFrame { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Ray(Vector3 origin) { this.origin = origin; }
    }

    public struct RaycastHit { public Transform transform; }
    public struct Touch { public TouchPhase phase; public Vector3 position; }
    public struct AnimatorStateInfo { public int nameHash; }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float time, realtimeSinceStartup;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640x480 in this stub, where Unity reports the device's own resolution.
        /// </summary>
        public const int width = 640, height = 480;
        /// <summary>
        /// Starts all zero and this stub draws nothing into it, so ReadPixels and screenshots come
        /// out black; Unity reads the rendered frame.
        /// </summary>
        internal static readonly byte[] sPixels = new byte[width * height * 3];
    }

    public static class Input
    {
        /// <summary>Set by the host; cleared after each frame.</summary>
        public static readonly List<string> keys = new List<string>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static bool mouseDown;
        public static Vector3 mousePosition;

        public static bool GetKey(string name) { return keys.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString().ToLower()); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string dataPath, persistentDataPath;

        public static void LoadLevel(string name) { PlayerLoop.LoadAtEndOfFrame(name, false); }
        public static void LoadLevelAdditive(string name) { PlayerLoop.LoadAtEndOfFrame(name, true); }

        public static void CaptureScreenshot(string filename)
        {
            Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            shot.Apply();
            try { File.WriteAllBytes(persistentDataPath + "/" + filename, shot.EncodeToPNG()); }
            catch (Exception e) { Debug.Log("Failed to store screen shot: " + e.Message); }
        }
    }

    /// <summary>A box laid out in screen coordinates.</summary>
    public class BoxCollider : Component
    {
        public Vector3 center, size;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Tests the ray's origin, which ScreenPointToRay sets to the screen point itself,
            // against boxes in screen pixels, ignoring z, cameras and distance, and takes the
            // first box in scene order; Unity casts into 3D space and returns the nearest hit.
            BoxCollider box = PlayerLoop.FindAll<BoxCollider>().FirstOrDefault(b => b.gameObject.activeInHierarchy
                && Math.Abs(ray.origin.x - b.center.x) <= b.size.x / 2 && Math.Abs(ray.origin.y - b.center.y) <= b.size.y / 2);
            hitInfo = new RaycastHit { transform = box ? box.transform : null };
            return box;
        }
    }

    public class Camera : Component
    {
        public static Camera main { get { return PlayerLoop.FindAll<Camera>().FirstOrDefault(c => c.gameObject.activeInHierarchy); } }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position); }
    }

    /// <summary>An Animator Controller whose states are named after their parameters.</summary>
    public class Animator : Component
    {
        Dictionary<string, bool> mBools = new Dictionary<string, bool>();
        string mState = "";

        public bool GetBool(string name) { bool value; return mBools.TryGetValue(name, out value) && value; }

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value) Debug.Log(gameObject.name + ": " + name + " = " + (value ? "true" : "false"));
            mBools[name] = value;
            if (value) Play(name);
        }

        /// <summary>
        /// This stub switches state at once; in Unity a trigger is a parameter that a transition
        /// consumes.
        /// </summary>
        public void SetTrigger(string name) { Play(name); }

        public void Play(string stateName)
        {
            if (mState != stateName) Debug.Log(gameObject.name + ": state " + stateName);
            mState = stateName;
        }

        /// <summary>
        /// string.GetHashCode can differ from run to run in .NET and does not match
        /// Animator.StringToHash, which Unity's nameHash uses.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = mState.GetHashCode() }; }
    }

    /// <summary>A blank placeholder: a clip is its name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        bool mMute;

        public bool mute
        {
            get { return mMute; }
            set { if (mMute != value) Debug.Log(gameObject.name + ": audio " + (value ? "muted" : "unmuted")); mMute = value; }
        }

        /// <summary>
        /// Only logs in this stub; no sound is played.
        /// </summary>
        public void Play() { Debug.Log(gameObject.name + ": plays " + (clip ? clip.name : "no clip") + (mMute ? " (muted)" : "")); }
    }

    public class Texture2D : Object
    {
        int mWidth, mHeight;
        byte[] mPixels, mRead;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            mWidth = width;
            mHeight = height;
            mPixels = new byte[width * height * 3];
        }

        /// <summary>Reads the rectangle of the screen at (destX, destY); Apply makes the read the texture's pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            mRead = (byte[])mPixels.Clone();
            for (int y = 0; y < (int)source.height; y++)
                Array.Copy(Screen.sPixels, (((int)source.y + y) * Screen.width + (int)source.x) * 3, mRead, ((destY + y) * mWidth + destX) * 3, (int)source.width * 3);
        }

        public void Apply() { if (mRead != null) mPixels = mRead; mRead = null; }

        public byte[] EncodeToPNG()
        {
            MemoryStream rows = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(rows, CompressionLevel.Fastest, true))
                for (int y = 0; y < mHeight; y++) { zlib.WriteByte(0); zlib.Write(mPixels, y * mWidth * 3, mWidth * 3); }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, mWidth);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), mHeight);
            header[8] = 8;
            header[9] = 2;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", rows.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
            }
            byte[] word = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
            png.Write(word);
            png.Write(typed);
            BinaryPrimitives.WriteUInt32BigEndian(word, ~crc);
            png.Write(word);
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { mFields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    /// <summary>A real HTTP GET, or a POST of the url-encoded form. A frame that resumes a coroutine
    /// yielding it waits for the request to end; text is the body, "" when the request fails.</summary>
    public class WWW
    {
        static readonly HttpClient sClient = new HttpClient();
        readonly Task<string> mRequest;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form) { mRequest = Send(url, form); }

        static async Task<string> Send(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null ? await sClient.GetAsync(url) : await sClient.PostAsync(url, new FormUrlEncodedContent(form.mFields));
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception e)
            {
                Debug.Log("WWW " + url + " failed: " + e.Message);
                return "";
            }
        }

        internal void Wait() { mRequest.Wait(); }
        public string text { get { return mRequest.Result; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}
